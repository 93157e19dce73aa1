/*
 * Declares an empty internal class with no members.
 */
namespace Zalrevik
{
    internal class WechatIosClient
    {
    }
}
