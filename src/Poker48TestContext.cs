/*
 * Adds test-only bindings to the base Poker48 context, a mediator for I18nFooView and a singleton
 * GSLogReportTests, then resolves GmManager once all bindings are in place.
 */
using Logic;
using Game.UI;

public class Poker48TestContext : Poker48Context
{
    public Poker48TestContext(UnityEngine.MonoBehaviour view) : base(view) { }
    public Poker48TestContext(UnityEngine.MonoBehaviour view, strange.extensions.context.api.ContextStartupFlags flags) : base(view, flags) { }

    protected override void mapBindings()
    {
        // The base bindings run first, so the bindings below are added on top of them.
        base.mapBindings();
        mediationBinder.Bind<I18nFooView>().To<I18nFooMediator>();

        injectionBinder.Bind<GSLogReportTests>().ToSingleton();
    }

    protected override void postBindings()
    {
        base.postBindings();

        // The returned instance is discarded. The call only forces GmManager to be resolved at
        // startup.
        injectionBinder.GetInstance<GmManager>();
    }
}
