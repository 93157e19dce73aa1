/*
 * Sets up the Poker48 StrangeIoC context. mapBindings first registers JSON conversion for Card. It
 * then binds the environment, player, SDK, ads, game definitions, localization, settings, GM and
 * red gift services, maps the start and settings commands, and pairs each view with its mediator.
 * postBindings runs after the base binding step and requests the SdkManager singleton, so it is
 * created at startup instead of on first injection.
 */
using Zalrevik;
using RedGift;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using Poker48.Helpers;
using UnityEngine;
using UnityEngine.UI;

public class Poker48Context : MVCSContext {
    public Poker48Context (MonoBehaviour view) : base(view)
    {
    }
    public Poker48Context (MonoBehaviour view, ContextStartupFlags flags) : base(view, flags)
    {
    }

    override protected void mapBindings ()
    {
        // Runs before any other binding so the Card converters are already registered when JSON is
        // read later.
        InitializeLitJson();

        IEnvironment env = Env.SharedInstance;

        // env
        injectionBinder.Bind<IEnvironment>().ToValue(env);

        // player
        injectionBinder.Bind<PlayerManager>().ToSingleton();

        // screen
        ScreenManager.Instance.CheckScale ();

        // sdk
        injectionBinder.Bind<SdkManager>().ToSingleton();

        // ads
        var adsConfig = new AdsConfig ();
        adsConfig.env = env;
        adsConfig.Initialize ();
        // AdsService is read only after Initialize has run on the configured AdsConfig.
        injectionBinder.Bind<AdsServiceLike> ().ToValue (adsConfig.AdsService);

        // 语言文件
        var gameDefManager = new GameDefManager ();
        injectionBinder.Bind<GameDefManager> ().ToSingleton ();

        var messageSourceAccessorCfg = I18nCfg.Create (Locale.SIMPLIFIED_CHINESE, gameDefManager);
        injectionBinder.Bind<MessageSourceAccessor>().ToValue(messageSourceAccessorCfg.MessageSourceAccessor).ToSingleton();


        // Once means StartCommand handles only the first START event.
        commandBinder.Bind (ContextEvent.START).To<StartCommand> ().Once ();
        commandBinder.Bind(ApplicationCmd.Setting_Command_Startup).To<SettingCommand>().Once();
        injectionBinder.Bind<SettingManager>().ToSingleton();

        // view
        mediationBinder.Bind<StartView>().To<StartMediator>();
        
        mediationBinder.Bind<GameView>().To<GameMediator>();

        mediationBinder.Bind<PauseView>().To<PauseMediator>();

        mediationBinder.Bind<CardOpenView>().To<CardOpenMediator>();
        
        mediationBinder.Bind<CardShowView>().To<CardShowMediator>();

        mediationBinder.Bind<SkinView>().To<SkinMediator>();

        mediationBinder.Bind<NewCardView>().To<NewCardMediator>();

        mediationBinder.Bind<UpLevelView>().To<UpLevelMediator>();

        mediationBinder.Bind<UnlockCardView>().To<UnlockCardMediator>();

        mediationBinder.Bind<TipView>().To<TipMediator>();

        // GM
        injectionBinder.Bind<GmManager>().ToSingleton();
        injectionBinder.Bind<GmPlayerHandler> ().ToSingleton ();
        injectionBinder.Bind<GmMetadataCommands> ().ToSingleton ();

        // 领红包
        injectionBinder.Bind<RedGiftListenerLike>().To<RedGiftListener>();
        // Passes this context to RedGiftConfiguration so it can add its own bindings.
        new RedGiftConfiguration ().DoContextConfig(this);
    }

    protected override void postBindings()
    {
        base.postBindings();

        // 在这管理sdk初始化
        injectionBinder.GetInstance<SdkManager>();
    }

    private void InitializeLitJson ()
    {
        LitJsonUtils.RegisterCustomImporter();
        // A Card travels in JSON as its int value: a Card whose Value is 12 is written as 12, and
        // 12 is read back through Card.FromValue.
        LitJson.JsonMapper.RegisterImporter<int, Card>(Card.FromValue);
        LitJson.JsonMapper.RegisterImporter<Card, int>(Card.ToValue);
        LitJson.JsonMapper.RegisterExporter<Card>((card, writer) =>
        {
            writer.Write(card.Value);
        });
    }
}
