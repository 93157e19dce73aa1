// Stand-in for the MiniJSON serializer bundled with the TopOn SDK: hands on to LitJson.
namespace AnyThinkAds.ThirdParty.MiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj) { return LitJson.JsonMapper.ToJson(obj); }
    }
}
