using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace RedGift
{
    /// <summary>
    /// Binds the red-gift module into a context (called from its mapBindings, after RedGiftListenerLike and
    /// IEnvironment are bound) and sets the module up once the context runs: on RedGiftEvents.CommandSetup
    /// (RedGiftContext) or ContextEvent.START (every context), whichever comes first.
    /// </summary>
    public class RedGiftConfiguration
    {
        public void DoContextConfig(MVCSContext context)
        {
            context.mediationBinder.Bind<RedGiftView>().To<RedGiftMediator>();

            var binder = context.injectionBinder;
            binder.Bind<RedGiftManager>().ToSingleton();
            binder.Bind<RenrerioMessageSender>().ToSingleton();
            binder.Bind<RenrerioMessageHandler>().ToSingleton();
            binder.Bind<RedGiftProperties>().ToSingleton();
            binder.Bind<RedGiftWechatManager>().ToSingleton();
            binder.Bind<IGameHttpService>().To<GameHttpService>().ToSingleton();
            binder.Bind<IEventDispatcher>().ToValue(new EventDispatcher()).ToName(RedGiftContextKeys.MESSAGE_DISPATCHER);

            var done = false;
            EmptyCallback setUp = () =>
            {
                if (done) return;
                done = true;
                SetUp(context);
            };
            context.dispatcher.AddListener(RedGiftEvents.CommandSetup, setUp);
            context.dispatcher.AddListener(ContextEvent.START, setUp);
        }

        /// <summary>
        /// Gives the manager the game's listener, creates the reply handler (its [PostConstruct] listens on the
        /// MESSAGE_DISPATCHER dispatcher), and answers the WeChat connect button with the WeChat manager, which is
        /// created on the first request.
        /// </summary>
        private static void SetUp(MVCSContext context)
        {
            var binder = context.injectionBinder;
            binder.GetInstance<RedGiftManager>().redGiftListener = binder.GetInstance<RedGiftListenerLike>();
            binder.GetInstance<RenrerioMessageHandler>();
            context.dispatcher.AddListener(RedGiftEvents.SocialAuthorizeReq,
                () => binder.GetInstance<RedGiftWechatManager>().Authorize());
        }
    }
}
