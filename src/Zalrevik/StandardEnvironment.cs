/*
 * Concrete environment with no additions; it only makes AbstractEnvironment instantiable, as
 * Env.NewInstance needs.
 */
namespace Zalrevik {
    public class StandardEnvironment : AbstractEnvironment {}
}
