/*
 * Builds one of the three scenes in code and then starts it. Every root is created inactive: a
 * context root chosen by the scene name, a camera, a canvas and, in the red-gift and test scenes,
 * a script root. MainUi, RedGiftUi, TipUi and TestUi fill the canvas and wire each view's fields
 * directly to the objects they need. The helpers stack: Obj creates, parents, places, sizes and
 * adds components, and View, Img, Label, Plain, Btn and Grid each add one thing on top. Hidden
 * records views in the shared _hidden list; Build then activates every root in list order and
 * afterwards deactivates those views.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Game.UI;
using RedGift;
using UnityEngine;
using UnityEngine.UI;

namespace Poker48Host
{
    /// <summary>
    /// Builds a scene in code with only the objects and fields the scripts look up, then wakes it with its root first.
    /// Positions are screen pixels of the 1080x1920 screen (y up), which the camera maps one to one to the world.
    /// </summary>
    public static class Scenes
    {
        public const string Main = "main", Test = "test", RedGift = "redgift";

        // Views that must wake (so they register with the context) but start hidden, as the scene shows them.
        private static List<GameObject> _hidden;

        /// <summary>Builds "main", "test" or "redgift" and activates it.</summary>
        public static void Build(string scene)
        {
            // This is reset on every call, since Hidden appends to it while building and the last
            // loop of this method hides whatever it holds.
            _hidden = new List<GameObject>();
            // The device's WeChat SDK; its user's avatar is served by the game-server stand-in.
            WechatSdk.WechatHelper.Register(() => Zalrevik.Env.Get(GameHttpService.ServerUrlKey) + "/avatar.png");
            // The context root goes in first, so the activation loop wakes it before the camera,
            // the canvas and the views that register with it.
            var roots = new List<GameObject>();
            if (scene == Main) roots.Add(Obj(null, "Poker48Root", 0, 0, 0, 0, typeof(Poker48Root)));
            else if (scene == Test) roots.Add(Obj(null, "Poker48TestRoot", 0, 0, 0, 0, typeof(TestContextView)));
            else roots.Add(Obj(null, "RedGiftContextView", 0, 0, 0, 0, typeof(RedGiftContextView)));

            // The camera and canvas are both centred on (540,960) with size 1080x1920, so the
            // absolute pixel positions used below line up with both.
            var camera = Obj(null, "Main Camera", 540, 960, 1080, 1920, typeof(Camera), typeof(AudioSource));
            camera.tag = "MainCamera";
            var canvas = Obj(null, "Canvas", 540, 960, 1080, 1920, typeof(Canvas), typeof(CanvasScaler), typeof(ScreenAdaptation));
            canvas.tag = "CanvasGame";
            // Links ScreenAdaptation to the CanvasScaler on the same object, a reference the scene
            // file would otherwise carry.
            canvas.GetComponent<ScreenAdaptation>().CanvasScaler = canvas.GetComponent<CanvasScaler>();
            roots.Add(camera);
            roots.Add(canvas);
            // Obj leaves this root inactive and it is not added to roots, so Build does not wake
            // the templates built under it; views reach them through their prefab fields.
            var prefabs = Obj(null, "Prefabs", 0, 0, 0, 0).transform; // stays inactive: the prefabs' holder

            // The redgift scene holds only the red-gift views and ExampleScript. Main and test
            // also get audio, the game views, the red-gift views and the tip, and test adds its
            // own views and script root.
            if (scene == RedGift)
            {
                RedGiftUi(canvas.transform, prefabs);
                roots.Add(Obj(null, "ExampleScript", 0, 0, 0, 0, typeof(ExampleScript)));
            }
            else
            {
                camera.AddComponent<AudioManager>();
                MainUi(canvas.transform, prefabs);
                RedGiftUi(canvas.transform, prefabs);
                TipUi(canvas.transform);
                if (scene == Test) roots.Add(TestUi(canvas.transform));
            }

            // Order matters: activation wakes each view, so the hidden ones register first and are
            // switched off only afterwards. Hiding them before activation would keep them from
            // waking at all.
            foreach (var root in roots) root.SetActive(true);
            foreach (var view in _hidden) view.SetActive(false);
        }

        /// <summary>
        /// Children are placed in absolute screen pixels because Obj sets the world position after
        /// parenting; for example, levelLab sits at (110,1780) whatever GameView's position is.
        /// </summary>
        private static void MainUi(Transform c, Transform prefabs)
        {
            var bg = Img(c, "GameBgView", 540, 960, 1080, 1920);
            bg.gameObject.AddComponent<GameBgView>().bgImg = bg;

            var start = View<StartView>(c, "StartView"); var s = start.transform;
            start.hightScoreLab = Label(s, "hightScoreLab", 540, 1500);
            var startBtn = Plain(s, "StartBtn", 540, 900, 400, 150, "开始游戏");
            // Plain names its caption child "Text", which is what this Find looks up; the
            // I18nedText carrying common_start goes on that caption's object.
            startBtn.transform.Find("Text").gameObject.AddComponent<I18nedText>().MessageCode = R.strings.common_start;
            start.skinBtn = Plain(s, "skinBtn", 300, 600, 160, 160, "皮肤");
            start.redPacketBtn = Plain(s, "redPacketBtn", 780, 600, 160, 160, "红包");
            // Without a caption, musicBtn gets no Text child.
            start.musicBtn = Plain(s, "musicBtn", 990, 1830, 100, 100);

            var game = View<GameView>(c, "GameView"); var g = game.transform;
            game.levelLab = Label(g, "levelLab", 110, 1780, "", 150);
            game.scoreLab = Label(g, "scoreLab", 540, 1780, "", 400);
            game.multiplierLab = Label(g, "multiplierLab", 880, 1780, "", 200);
            game.highScoreLab = Label(g, "highScoreLab", 540, 1710, "", 400);
            game.expBar = Img(g, "expBar", 540, 1640, 600, 24).GetComponent<RectTransform>();
            game.expLab = Label(g, "expLab", 930, 1640, "", 150);
            game.pauseBtn = Plain(g, "pauseBtn", 990, 1880, 80, 80, "||");
            game.cardSlotsContent = Obj(g, "cardSlotsContent", 540, 1400, 1080, 300);
            game.cardSlots = new Transform[4];
            // Four slots across one row: x = 135 + 270*i gives 135, 405, 675 and 945, each 200x280
            // at y 1400.
            for (int i = 0; i < 4; i++) game.cardSlots[i] = Obj(game.cardSlotsContent.transform, "slot" + (i + 1), 135 + 270 * i, 1400, 200, 280).transform;
            game.cardSpawnContent = Obj(g, "cardSpawnContent", 540, 420, 1080, 300);
            game.cardSpawn = new[] { Obj(game.cardSpawnContent.transform, "cardPos1", 540, 420, 200, 280).transform,
                                     Obj(game.cardSpawnContent.transform, "cardPos2", 810, 420, 200, 280).transform };
            // Obj sizes the BoxCollider2D to the object, here 200x280, the same as a playable
            // card's box.
            var discard = Obj(g, "Discard", 200, 420, 200, 280, typeof(Image), typeof(BoxCollider2D), typeof(DiscardButton));
            discard.tag = "Discard";
            discard.GetComponent<DiscardButton>().DropGlow = Img(discard.transform, "DropGlow", 200, 420, 220, 300);
            // A named sprite makes Dump list the glow as img=DropGlow while its Image is enabled;
            // an Image with no sprite shows no img entry.
            discard.GetComponent<DiscardButton>().DropGlow.sprite = new Sprite { name = "DropGlow" }; // placeholder art
            game.discardBtn = discard;
            game.discardLab = Label(discard.transform, "discardLab", 200, 330, "", 100, 60);
            game.refreshBtn = Plain(g, "refreshBtn", 700, 150, 150, 150, "洗牌");
            // With absolute coordinates, (760,210) puts undoLab 60 to the right of and 60 above
            // refreshBtn's centre at (700,150); rockyLab sits the same way on rollbackBtn.
            game.undoLab = Label(game.refreshBtn.transform, "undoLab", 760, 210, "", 60, 60);
            game.rollbackBtn = Plain(g, "rollbackBtn", 900, 150, 150, 150, "撤销");
            game.rockyLab = Label(game.rollbackBtn.transform, "rockyLab", 960, 210, "", 60, 60);
            game.guide = Plain(g, "guide", 540, 800, 800, 200, "按住下方的牌，拖到上方的一列");
            // The playable card template under Prefabs, with value 1 and its box, animations and
            // glow.
            game.cardPrefabs = Card(prefabs, "Card", 0, 0, 1, true);
            var mult = Obj(prefabs, "CardMultiplier", 0, 0, 200, 100, typeof(CardMultiplier)).GetComponent<CardMultiplier>();
            mult.lab = Label(mult.transform, "lab", 0, 0, "", 200, 100);
            game.cardMultiplierPrefabs = mult.gameObject;

            var pause = View<PauseView>(c, "PauseView"); var p = pause.transform;
            pause.continueBtn = Plain(p, "continueBtn", 540, 900, 400, 120, "继续");
            pause.restartBtn = Plain(p, "restartBtn", 540, 720, 400, 120, "重新开始");
            pause.homeBtn = Plain(p, "homeBtn", 540, 540, 400, 120, "主页");

            // Hidden views are still built under the canvas and wake with it; Build turns them off
            // only after activation.
            var open = Hidden(View<CardOpenView>(c, "CardOpenView")); var o = open.transform;
            open.bgImg = Img(o, "bgImg", 540, 960, 900, 1100);
            open.cardImg = Img(o, "cardImg", 540, 1150, 300, 420);
            open.lab = Label(o, "lab", 540, 750, "", 800, 160);
            open.closeBtn = Plain(o, "closeBtn", 540, 500, 300, 120, "确定");

            var show = Hidden(View<CardShowView>(c, "CardShowView")); var sh = show.transform;
            show.bgImg = Img(sh, "bgImg", 540, 960, 900, 1100);
            show.titleImg = Img(sh, "titleImg", 540, 1420, 600, 120);
            show.cardImg = Img(sh, "cardImg", 540, 1150, 300, 420);
            show.lab = Label(sh, "lab", 540, 750, "", 800, 160);
            show.closeBtn = Plain(sh, "closeBtn", 540, 500, 300, 120, "确定");

            var newCard = Hidden(View<NewCardView>(c, "NewCardView")); var n = newCard.transform;
            newCard.CardImg = Img(n, "CardImg", 540, 1150, 300, 420);
            newCard.openCondition = Label(n, "openCondition", 540, 800);
            newCard.closeBtn = Plain(n, "closeBtn", 540, 500, 300, 120, "确定");

            var skin = Hidden(View<SkinView>(c, "SkinView")); var k = skin.transform;
            skin.bgImg = Img(k, "bgImg", 540, 960, 1080, 1920);
            skin.selectSkinBgImg = Img(k, "selectSkinBgImg", 540, 1500, 1000, 500);
            skin.card1 = Card(k, "card1", 240, 1500, 1, false);
            skin.card2 = Card(k, "card2", 440, 1500, 2, false);
            skin.card3 = Card(k, "card3", 640, 1500, 3, false);
            skin.card4 = Card(k, "card4", 840, 1500, 4, false);
            skin.lockLab = Label(k, "lockLab", 540, 1180, "", 300);
            skin.skinsScroll = Obj(k, "skinsScroll", 540, 650, 900, 1000, typeof(ScrollRect));
            // Three columns of 277x277 cells in a 900x1000 area: HostGridLayout centres the first
            // active item at (540-450+138.5, 650+500-138.5) = (228.5, 1011.5) and starts the
            // second row with the fourth item, 277 lower.
            skin.skinsContent = Grid(Obj(skin.skinsScroll.transform, "skinsContent", 540, 650, 900, 1000), 3, 277, 277);
            skin.closeBtn = Plain(k, "closeBtn", 990, 1830, 100, 100, "X");
            // SkinItem template with children img, select, lock and ad; the last two each carry a
            // Text caption.
            var item = Obj(prefabs, "SkinItem", 0, 0, 252, 252, typeof(Image), typeof(SkinItem));
            Img(item.transform, "img", 0, 0, 220, 220);
            Img(item.transform, "select", 0, 0, 260, 260);
            Label(Img(item.transform, "lock", 0, 0, 80, 80).transform, "Text", 0, 0, "锁", 80, 80);
            Label(Img(item.transform, "ad", 80, -80, 60, 60).transform, "Text", 80, -80, "AD", 60, 60);
            skin.skinItem = item;

            var unlock = Hidden(View<UnlockCardView>(c, "UnlockCardView")); var u = unlock.transform;
            unlock.CardImg = Img(u, "CardImg", 540, 1150, 300, 420);
            unlock.openCondition = Label(u, "openCondition", 540, 800);
            unlock.closeBtn = Plain(u, "closeBtn", 540, 550, 300, 120, "确定");

            var up = Hidden(View<UpLevelView>(c, "UpLevelView")); var l = up.transform;
            up.bgImg = Img(l, "bgImg", 540, 960, 1080, 1920);
            up.levelLab = Label(l, "levelLab", 540, 1450, "", 300);
            // adBg is a bare object with no component, only a position and size.
            up.adBg = Obj(l, "adBg", 540, 950, 900, 500);
            up.closeBtn = Plain(l, "closeBtn", 540, 500, 300, 120, "确定");
        }

        private static void TipUi(Transform c)
        {
            // TipView is sized 800x200 at the screen centre rather than full screen like the
            // default View.
            var tip = View<TipView>(c, "TipView", 540, 960, 800, 200);
            tip.tipObj = Obj(tip.transform, "tip", 540, 960, 800, 200, typeof(Image), typeof(Animation), typeof(AnimEvents));
            tip.ani = tip.tipObj.GetComponent<Animation>();
            // TipAni lasts 1.5 s and ends with a PlayComplete event. AnimEvents sits on the same
            // object as the Animation, which is where an animation event looks for its receiving
            // method.
            AddClip(tip.ani, "TipAni", 1.5f, "PlayComplete");
            tip.lab = Label(tip.tipObj.transform, "lab", 540, 960, "", 780, 180);
        }

        private static void RedGiftUi(Transform c, Transform prefabs)
        {
            // Every red-gift view sits under one RedGift object on the canvas. They get ready
            // Buttons from Btn, while the main views get bare faces from Plain.
            var rg = Obj(c, "RedGift", 540, 960, 1080, 1920).transform;

            var accept = View<AcceptView>(rg, "AcceptView"); var a = accept.transform;
            // AcceptView keeps these buttons in private fields, so reflection fills them.
            SetPrivate(accept, "openButton", Btn(a, "openBtn", 540, 900, 400, 150, "开"));
            SetPrivate(accept, "giveUpButton", Btn(a, "giveUpBtn", 540, 600, 300, 100, "放弃"));

            var rewarded = View<RewardedView>(rg, "RewardedView"); var r = rewarded.transform;
            rewarded.RewardAmountText = Label(r, "RewardAmountText", 540, 1300);
            rewarded.BalanceAmountText = Label(r, "BalanceAmountText", 540, 1200);
            rewarded.NativeAd = Obj(r, "NativeAd", 540, 800, 900, 500);
            rewarded.ExchangeButton = Btn(r, "ExchangeButton", 540, 450, 400, 120, "提现");
            rewarded.CloseButton = Btn(r, "CloseButton", 990, 1600, 100, 100, "X");

            var gem = View<ExchangeGemView>(rg, "ExchangeGemView"); var e = gem.transform;
            gem.CloseButton = Btn(e, "CloseButton", 990, 1860, 100, 100, "X");
            gem.HistoryButton = Btn(e, "HistoryButton", 830, 1860, 180, 100, "提现记录");
            // The account view is nested inside ExchangeGemView and wakes with it; its parts sit
            // in a strip around y 1720.
            var wechat = View<RedGiftWechatView>(e, "WechatView", 300, 1720, 500, 140); var w = wechat.transform;
            wechat.HeadImage = Img(w, "HeadImage", 110, 1720, 100, 100);
            wechat.NicknameText = Label(w, "NicknameText", 300, 1720, "", 260);
            wechat.ConnectButton = Btn(w, "ConnectButton", 470, 1720, 160, 100, "绑定微信");
            gem.BalanceText = Label(e, "BalanceText", 540, 1550, "", 600);
            // The option grid holds three 300x150 cells and sits on the same object as the
            // ToggleGroup that ExchangeGemView also gets in a field of its own.
            gem.OptionGroup = Grid(Obj(e, "OptionGroup", 540, 1300, 900, 300, typeof(ToggleGroup)), 3, 300, 150);
            gem.ToggleGroup = gem.OptionGroup.GetComponent<ToggleGroup>();
            gem.RuleToggle = Obj(e, "RuleToggle", 250, 1050, 80, 80, typeof(Image), typeof(Toggle)).GetComponent<Toggle>();
            // The rule box starts unchecked.
            gem.RuleToggle.isOn = false;
            gem.RuleLinkButton = Btn(e, "RuleLinkButton", 600, 1050, 500, 80, "同意《提现规则》");
            gem.SubmitButton = Btn(e, "SubmitButton", 540, 850, 400, 130, "立即提现");
            gem.NativeAd = Obj(e, "NativeAd", 540, 400, 900, 450);
            // GemOption template: its Toggle sits on the option's own object and starts off, and
            // SelectedIcon is a 290x140 frame around the 260x80 Text.
            var option = Obj(prefabs, "GemOption", 0, 0, 280, 130, typeof(Image), typeof(Toggle), typeof(GemOptionView)).GetComponent<GemOptionView>();
            option.Toggle = option.GetComponent<Toggle>();
            option.Toggle.isOn = false;
            option.Text = Label(option.transform, "Text", 0, 0, "", 260, 80);
            option.SelectedIcon = Img(option.transform, "SelectedIcon", 0, 0, 290, 140).gameObject;
            option.NewbieIcon = Img(option.transform, "NewbieIcon", -100, 50, 80, 40).gameObject;
            Label(option.NewbieIcon.transform, "Text", -100, 50, "新人", 80, 40);
            gem.OptionPrefab = option.gameObject;

            var input = View<ExchangeInputView>(rg, "ExchangeInputView"); var i = input.transform;
            input.AmountText = Label(i, "AmountText", 540, 1400);
            input.AccountText = Label(i, "AccountText", 540, 1200);
            input.RealNameText = Label(i, "RealNameText", 540, 1050);
            input.PhoneText = Label(i, "PhoneText", 540, 900);
            input.SubmitButton = Btn(i, "SubmitButton", 540, 650, 400, 130, "提交");
            input.CloseButton = Btn(i, "CloseButton", 990, 1600, 100, 100, "X");

            var succ = View<ExchangeSuccView>(rg, "ExchangeSuccView"); var sc = succ.transform;
            succ.OrderNumText = Label(sc, "OrderNumText", 540, 1100);
            succ.AccountText = Label(sc, "AccountText", 540, 950);
            succ.CloseButton = Btn(sc, "CloseButton", 540, 700, 300, 120, "确定");

            // The only red-gift view that starts hidden.
            var history = Hidden(View<ExchangeHistoryView>(rg, "ExchangeHistoryView")); var h = history.transform;
            // One column of 900x130 rows: row i is centred at y = 1000 + 600 - 130*(i + 0.5),
            // which gives 1535 for the first row and 1405 for the second.
            history.ItemGroup = Grid(Obj(h, "ItemGroup", 540, 1000, 900, 1200), 1, 900, 130);
            history.EmptyHistoryText = Label(h, "EmptyHistoryText", 540, 1000, "暂无提现记录");
            history.CloseButton = Btn(h, "CloseButton", 990, 1700, 100, 100, "X");
            // The row template sits at (0,0), so its texts' positions act as offsets from the
            // row's centre: order number on the left, date in the middle, amount on the right.
            var row = Obj(prefabs, "HistoryItem", 0, 0, 900, 120, typeof(ExchangeHistoryItemView)).GetComponent<ExchangeHistoryItemView>();
            row.OrderNumText = Label(row.transform, "OrderNumText", -280, 0, "", 340, 60);
            row.CreateDateText = Label(row.transform, "CreateDateText", 60, 0, "", 340, 60);
            row.AmountText = Label(row.transform, "AmountText", 350, 0, "", 200, 60);
            history.ItemPrefab = row.gameObject;

            // The Image, Animation and Button go on the icon's own object before ExchangeIcon
            // itself, which View adds last.
            var icon = View<ExchangeIcon>(rg, "ExchangeIcon", 990, 1100, 150, 150, typeof(Image), typeof(Animation), typeof(Button));
            icon.Animation = icon.GetComponent<Animation>();
            icon.Button = icon.GetComponent<Button>();
            icon.BalanceText = Label(icon.transform, "BalanceText", 990, 1040, "", 150, 50);

            // Last, so that the views it holds have woken (and been injected) before its mediator uses them.
            var group = View<RedGiftView>(rg, "RedGiftView");
            // RedGiftView gets direct references to every view built above, the nested account
            // view included.
            group.AcceptView = accept; group.RewardedView = rewarded; group.ExchangeGemView = gem;
            group.ExchangeInputView = input; group.ExchangeSuccView = succ; group.ExchangeHistoryView = history;
            group.ExchangeIcon = icon; group.WechatView = wechat;
        }

        private static GameObject TestUi(Transform c)
        {
            // The localized label takes the top strip at y 1890, and the debug console takes the
            // bottom strip at y 60.
            var foo = View<I18nFooView>(c, "I18nFooView", 540, 1890, 600, 60);
            foo.label = Label(foo.transform, "label", 540, 1890, "", 600, 60);
            var console = View<DebugLogView>(c, "DebugLogView", 540, 60, 1080, 120);
            // The console's input is a plain Text, so the text command sets its content directly.
            console.input = Label(console.transform, "input", 430, 60, "", 840, 100);
            console.sendBtn = Plain(console.transform, "sendBtn", 970, 60, 200, 100, "发送");
            // GameDefManagerTest is a root of its own; Build adds it to roots so it wakes with the
            // others, and its Canvas field points at the canvas.
            var test = Obj(null, "GameDefManagerTest", 0, 0, 0, 0, typeof(GameDefManagerTest));
            test.GetComponent<GameDefManagerTest>().Canvas = c.gameObject;
            return test;
        }

        /// <summary>The card: CardUI with its Images, and for the playing card a box, the drop glow, the victory effect and the merge/stack animations.</summary>
        private static GameObject Card(Transform parent, string name, float x, float y, int value, bool playable)
        {
            // The playable card is 200x280 with a matching box and an Animation. The skin previews
            // are 160x224 with CardUI only, though both kinds get 200x280 body images.
            var card = playable ? Obj(parent, name, x, y, 200, 280, typeof(BoxCollider2D), typeof(Animation), typeof(CardUI))
                                : Obj(parent, name, x, y, 160, 224, typeof(CardUI));
            var ui = card.GetComponent<CardUI>();
            // The value is 1 for the template and 1 to 4 for the skin previews.
            ui.value = value;
            ui.body = Img(card.transform, "body", x, y, 200, 280);
            ui.text = Img(card.transform, "text", x, y, 120, 120);
            ui.PowerUpIcon = Img(card.transform, "PowerUpIcon", x + 60, y + 100, 60, 60);
            if (playable)
            {
                ui.cardDropGlow = Img(card.transform, "cardDropGlow", x, y, 220, 300);
                ui.cardDropGlow.sprite = new Sprite { name = "cardDropGlow" }; // placeholder art
                ui.VictoryEffect = Obj(card.transform, "VictoryEffect", x, y, 200, 280, typeof(ParticleSystem));
                // The effect is built inactive, so it stays off until something activates it.
                ui.VictoryEffect.SetActive(false);
                // The merge ends in PlayComplete. The stacking clip has no end event: PlayComplete finishes a merge and
                // reads the merged card, which a stacked card does not have.
                AddClip(card.GetComponent<Animation>(), "CardCompounAni", 0.5f, "PlayComplete");
                // Added second, so CardCompounAni stays the default clip of the card's Animation.
                AddClip(card.GetComponent<Animation>(), "CardAni", 0.3f, null);
            }
            return card;
        }

        private static void AddClip(Animation anim, string name, float length, string endEvent)
        {
            var clip = new AnimationClip { name = name, length = length };
            // The event fires at the clip's last moment and passes the clip's name as its string
            // parameter; for example, TipAni calls PlayComplete("TipAni") at 1.5 s.
            if (endEvent != null) clip.AddEvent(new AnimationEvent { functionName = endEvent, time = length, stringParameter = name });
            anim.AddClip(clip, name);
            // The first clip added becomes the default, and later ones don't replace it.
            if (anim.clip == null) anim.clip = clip;
        }

        /// <summary>A new object under parent (a root if null, made inactive until the scene wakes) at a screen position.</summary>
        private static GameObject Obj(Transform parent, string name, float x, float y, float w, float h, params Type[] components)
        {
            // Roots start inactive before any component is added, so none of their components
            // wakes until Build activates them; children added under an inactive root stay
            // inactive with it.
            var go = new GameObject(name);
            if (parent == null) go.SetActive(false);
            else go.transform.SetParent(parent);
            // This is set after SetParent, so x and y are world positions, which the camera maps
            // to screen pixels one to one.
            go.transform.position = new Vector3(x, y, 0);
            // sizeDelta carries the width and height; HostGridLayout reads it for a grid's extent.
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(w, h);
            foreach (var type in components) go.AddComponent(type);
            var box = go.GetComponent<BoxCollider2D>();
            // The box matches the object's size, for example 200x280 for a playable card.
            if (box != null) box.size = new Vector2(w, h);
            return go;
        }

        private static T View<T>(Transform parent, string name, float x = 540, float y = 960, float w = 1080, float h = 1920, params Type[] more) where T : Component
        {
            // T is added after the extra components.
            var types = new List<Type>(more) { typeof(T) };
            return Obj(parent, name, x, y, w, h, types.ToArray()).GetComponent<T>();
        }

        /// <summary>
        /// Returns the view so that Hidden can wrap a View call in place.
        /// </summary>
        private static T Hidden<T>(T view) where T : Component { _hidden.Add(view.gameObject); return view; }

        private static GameObject Grid(GameObject go, int columns, float cellW, float cellH)
        {
            // HostGridLayout puts active children into cells left to right and top to bottom, with
            // the given number of columns per row.
            var grid = go.AddComponent<HostGridLayout>();
            grid.columns = columns;
            grid.cell = new Vector2(cellW, cellH);
            return go;
        }

        private static Image Img(Transform parent, string name, float x, float y, float w, float h)
        {
            return Obj(parent, name, x, y, w, h, typeof(Image)).GetComponent<Image>();
        }

        private static Text Label(Transform parent, string name, float x, float y, string text = "", float w = 800, float h = 80)
        {
            // By default this is an 800x80 label with empty text.
            var label = Obj(parent, name, x, y, w, h, typeof(Text)).GetComponent<Text>();
            label.text = text;
            return label;
        }

        /// <summary>A button face whose Button the view adds itself: an Image with an optional caption.</summary>
        private static GameObject Plain(Transform parent, string name, float x, float y, float w, float h, string caption = null)
        {
            var go = Img(parent, name, x, y, w, h).gameObject;
            // The caption is a child named "Text" with the same position and size as the face.
            if (caption != null) Label(go.transform, "Text", x, y, caption, w, h);
            return go;
        }

        private static Button Btn(Transform parent, string name, float x, float y, float w, float h, string caption)
        {
            // The face from Plain plus its own Button.
            return Plain(parent, name, x, y, w, h, caption).AddComponent<Button>();
        }

        /// <summary>Fills a private [SerializeField] as the scene file would.</summary>
        private static void SetPrivate(object target, string field, object value)
        {
            // A misnamed field makes GetField return null, so SetValue throws and Build stops.
            target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }
    }
}
