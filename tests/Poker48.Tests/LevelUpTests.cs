using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The level-up flow: each test starts from a saved player one merge short of what it needs
/// (a 3 on column 1, the deck's front card a 3) and plays that merge through the main scene.
/// </summary>
public class LevelUpTests
{
    static Play Saved(Play play, Action<PlayerData> set)
    {
        var p = play.Player;
        p.isGuide = 0;
        p.SetCardsInSlot(0, new[] { Card.CreateCard(CardType.Normal, 3) });
        p.SpawnCards = new[] { Card.CreateCard(CardType.Normal, 3), Card.CreateCard(CardType.Normal, 1) };
        set(p);
        StrangeIocUtils.GetInstance<PlayerManager>().SavePlayerData();
        play = Play.Restart();
        play.Do("wait 1", "click StartBtn", "wait 1");
        return play;
    }

    static Play From(Action<PlayerData> set) => Saved(Play.NewPlayer(), set);

    // A seed whose first rolls draw a bomb (option 1105: 0.05), or no special card at all (1105..1108).
    static readonly int BombSeed = FindSeed(r => r.Next(0, 10000) <= 500);
    static readonly int PlainSeed = FindSeed(r => r.Next(0, 10000) > 500 && r.Next(0, 10000) > 400 && r.Next(0, 10000) > 400 && r.Next(0, 10000) > 300);

    static int FindSeed(Func<System.Random, bool> ok)
    {
        int seed = 0;
        while (!ok(new System.Random(seed))) seed++;
        return seed;
    }

    /// <summary>Drops the front deck card on a column; the card drawn after it comes from the seed.</summary>
    static void Drop(Play play, int x = 135, int seed = -1)
    {
        play.Do("press 540 420", "wait 0.2", "move " + x + " 1400");
        UnityEngine.Random.InitState(seed < 0 ? PlainSeed : seed);
        play.Do("release", "wait 1");
    }

    static bool Shown(Play play, string view) => !play.Dump("Canvas/" + view).Split('\n')[0].Contains("(inactive)");

    static int Interstitials(Play play) => play.Log.FindAll(l => l.Contains("插屏播放")).Count;

    [Fact]
    public void ASpecialCardOpenedShowsItsArtAndTextThenTheLevelUpScreen()
    {
        var play = From(p => { p.Level = 2; p.Exp = 44; });
        Drop(play);

        var open = play.Dump("Canvas/CardOpenView");
        Assert.Contains("cardImg (540,1150) img=MyImg/UI/CardUI/openbombImg", open);
        Assert.Contains("bgImg (540,960) img=MyImg/UI/CardUI/openbombBg", open);
        Assert.Contains("炸弹牌已经开启", open);
        Assert.False(Shown(play, "UpLevelView"));
        Assert.False(Shown(play, "NewCardView")); // a new player's own skin (1001, from level 1) is not news

        play.Do("click Canvas/CardOpenView/closeBtn", "wait 0.5");
        Assert.False(Shown(play, "CardOpenView"));
        Assert.True(Shown(play, "UpLevelView"));
        Assert.Contains("levelLab (540,1450) \"3\"", play.Dump("Canvas/UpLevelView"));
        Assert.Equal(1, Play.Restart().Player.IsBombOpen);
    }

    [Fact]
    public void TheFirstSpecialCardDrawnIsExplainedOnceAndItsClosePassesToTheInterstitialCheck()
    {
        var play = From(p => { p.Level = 6; p.IsBombOpen = 1; p.IsRockyOpen = 1; });
        Drop(play, seed: BombSeed);

        var show = play.Dump("Canvas/CardShowView");
        Assert.Contains("titleImg (540,1420) img=MyImg/UI/CardUI/bombTitle", show);
        Assert.Contains("cardImg (540,1150) img=MyImg/UI/CardUI/bombImg", show);
        Assert.Contains("合并炸弹可以消除整列的卡牌", show);
        Assert.Equal(0, Interstitials(play));

        // Level 6: from option 1405 (5) on, a multiple of option 1407 (3).
        play.Do("click Canvas/CardShowView/closeBtn", "wait 0.5");
        Assert.False(Shown(play, "CardShowView"));
        Assert.Equal(1, Interstitials(play));

        // The next bomb drawn is not explained again, in this run or after a restart.
        Drop(play, 405, BombSeed);
        Assert.False(Shown(play, "CardShowView"));
        Assert.Equal(1, Play.Restart().Player.IsFirstBombOpen);
    }

    [Fact]
    public void ANewSkinIsAnnouncedThenRecordedSoThatARestartDoesNotAnnounceItAgain()
    {
        var play = From(p => { p.Level = 3; p.Exp = 59; p.IsBombOpen = 1; });
        Drop(play);

        var skin = play.Dump("Canvas/NewCardView");
        Assert.Contains("CardImg (540,1150) img=MyImg/CarSkin/1002/skin", skin);
        Assert.Contains("等级达到4级", skin);
        Assert.False(Shown(play, "UpLevelView"));

        play.Do("click Canvas/NewCardView/closeBtn", "wait 0.5");
        Assert.False(Shown(play, "NewCardView"));
        Assert.Contains("levelLab (540,1450) \"4\"", play.Dump("Canvas/UpLevelView"));

        // The same level-up after a restart: the skin is recorded, and the level-up screen shows at once.
        play = Saved(Play.Restart(), p => { Assert.Equal(1002, p.NotAlertOpenSkinId); p.Level = 3; p.Exp = 59; });
        Drop(play);
        Assert.False(Shown(play, "NewCardView"));
        Assert.Contains("levelLab (540,1450) \"4\"", play.Dump("Canvas/UpLevelView"));
    }

    [Fact]
    public void TheLevelUpScreenAsksForANativeAdOverAdBgHidesItOnCloseAndShowsTheInterstitial()
    {
        var shows = new List<Rect>();
        int hides = 0;
        var play = From(p => { p.Level = 5; p.Exp = 89; p.IsBombOpen = 1; p.IsRockyOpen = 1; p.NotAlertOpenSkinId = 1002; });
        var dispatcher = StrangeIocUtils.GetContextDispatcher();
        dispatcher.AddListener(RedGift.RedGiftEvents.NativeAdShowReq, e => shows.Add((Rect)e.data));
        dispatcher.AddListener(RedGift.RedGiftEvents.NativeAdHideReq, () => hides++);
        Drop(play);

        Assert.Contains("levelLab (540,1450) \"6\"", play.Dump("Canvas/UpLevelView"));
        // adBg is 900x500 at (540,950): its top-left corner in the Android screen's space (y down).
        var rect = Assert.Single(shows);
        Assert.Equal((90f, 720f, 900f, 500f), (rect.x, rect.y, rect.width, rect.height));
        Assert.True(play.Logged("源生播放"));
        Assert.Equal(0, Interstitials(play));

        play.Do("click Canvas/UpLevelView/closeBtn", "wait 0.5");
        Assert.False(Shown(play, "UpLevelView"));
        Assert.Equal(1, hides);
        Assert.True(play.Logged("源生关闭"));
        Assert.Equal(1, Interstitials(play));

        // A first bomb explained later at the same level passes to the check again: once per level-up, nothing more plays.
        Drop(play, 405, BombSeed);
        Assert.True(Shown(play, "CardShowView"));
        play.Do("click Canvas/CardShowView/closeBtn", "wait 0.5");
        Assert.Equal(1, Interstitials(play));
    }

    [Fact]
    public void OnlyTheLastOfSeveralUnlocksInOneCheckIsAnnounced()
    {
        // One level-up crosses one of the levels 3, 5, 7, 9; the check at game start can cross several.
        var play = From(p => { p.Level = 8; });

        var open = play.Dump("Canvas/CardOpenView");
        Assert.Contains("img=MyImg/UI/CardUI/openUndoImg", open);
        Assert.Contains("洗牌卡已经开启", open);
        var saved = Play.Restart().Player;
        Assert.Equal((1, 1, 1, 0), (saved.IsBombOpen, saved.IsRockyOpen, saved.IsUndoOpen, saved.IsWildOpen));
    }

    [Fact]
    public void AScoreSkinIsAnnouncedAndClosedBackToTheGameUnlessAtOrBelowNotAlertOpenSkinId()
    {
        // A highest score reaching skin 1003's 2000 announces it (1990 + a merged 4's 16) while only 1002 is recorded...
        var play = From(p => { p.Level = 2; p.Score = p.HighestScore = 1990; p.NotAlertOpenSkinId = 1002; });
        Drop(play);
        Assert.Contains("评分达到2000", play.Dump("Canvas/NewCardView"));
        // ...and its close records it and goes back to the game: no level was gained.
        play.Do("click Canvas/NewCardView/closeBtn", "wait 0.5");
        Assert.False(Shown(play, "NewCardView") || Shown(play, "UpLevelView") || play.Logged("源生播放"));
        Assert.Equal(1003, play.Player.NotAlertOpenSkinId);

        // ...but not once a later skin (1004) is recorded.
        play = From(p => { p.Level = 2; p.Score = p.HighestScore = 1990; p.NotAlertOpenSkinId = 1004; });
        Drop(play);
        Assert.Equal(2006, play.Player.HighestScore);
        Assert.False(Shown(play, "NewCardView"));
    }

    [Fact]
    public void TheInterstitialPlaysOnlyFromLevel1405OnAtMultiplesOf1407()
    {
        // Level 3 is a multiple of 3 but below 5; level 7 is not a multiple.
        foreach (var level in new[] { 2, 6 })
        {
            var play = From(p => { p.Level = level; p.Exp = 15 * level + 14; p.IsBombOpen = p.IsRockyOpen = p.IsUndoOpen = 1; p.NotAlertOpenSkinId = 1002; });
            Drop(play);
            Assert.Contains("levelLab (540,1450) \"" + (level + 1) + "\"", play.Dump("Canvas/UpLevelView"));
            play.Do("click Canvas/UpLevelView/closeBtn", "wait 0.5");
            Assert.Equal(0, Interstitials(play));
        }
    }
}
