/*
 * Opens the skin screen through host clicks and checks its rows, selection marks, lock and ad
 * marks, open count, and the skin images on the board and background. Any player other than a new
 * one is made by SavedPlayer, which edits the data, saves it and restarts, so the scene is built
 * from it. Row n of the list is skin 1001+n, in the order the first test checks. Visibility is
 * read from activeInHierarchy, so a row part under a hidden parent counts as hidden.
 */
using System;
using Xunit;

/// <summary>
/// The skin screen, from the start screen's skin button. Skin.json: 1001 level 1, 1002 level 4,
/// 1003 score 2000, 1004 level 8 with a rewarded ad, 1005 score 10000, 1006 level 12.
/// </summary>
public class SkinTests
{
    private const string Items = "SkinView/skinsScroll/skinsContent/SkinItem(Clone)";

    /// <summary>A saved player changed by <paramref name="change"/>, then the game started again on it.</summary>
    private static Play SavedPlayer(Action<PlayerData> change)
    {
        // NewPlayer wipes the saved data first, so only the change differs from a new player's
        // defaults. Saving before Restart is what lets the rebuilt scene see that change.
        var play = Play.NewPlayer();
        change(play.Player);
        StrangeIocUtils.GetInstance<PlayerManager>().SavePlayerData();
        return Play.Restart();
    }

    private static bool Shown(Play play, string path) => play.Find(path).activeInHierarchy;

    [Fact]
    public void TheSkinButtonOpensTheListWithTheCurrentSkinSelected()
    {
        var play = Play.NewPlayer();
        play.Do("wait 1", "click skinBtn", "wait 1");

        var screen = play.Dump("Canvas/SkinView");
        // A new player is level 1, so of the six skins only 1001 is open.
        Assert.Contains("lockLab (540,1180) \"1/6\"", screen);
        for (int i = 0; i < 6; i++) Assert.Contains("img=MyImg/CarSkin/" + (1001 + i) + "/skin", screen);
        Assert.Contains("SkinItem(Clone)[5]", screen);
        Assert.DoesNotContain("SkinItem(Clone)[6]", screen);
        Assert.True(Shown(play, Items + "[0]/select"));
        Assert.False(Shown(play, Items + "[1]/select"));
        Assert.Contains("selectSkinBgImg (540,1500) img=MyImg/CarSkin/1001/skinbg", screen);
        Assert.Contains("body (240,1500) img=MyImg/CarSkin/1001/2", screen);
        Assert.False(Shown(play, "Canvas/StartView"));
        Assert.True(play.Logged("banner关闭"));
    }

    [Fact]
    public void ClickingAnOpenSkinEquipsSavesAndRecoloursTheBoard()
    {
        // Level 4 opens 1002. The saved card on column 1 puts an image drawn from the current skin
        // on the board.
        var play = SavedPlayer(p => { p.Level = 4; p.isGuide = 0; p.SetCardsInSlot(0, new Card[] { Card.CreateCard(CardType.Normal, 3) }); });
        // A board with a card, left through pause and home, then the skin screen.
        play.Do("wait 1", "click StartBtn", "wait 1", "click pauseBtn", "wait 0.5", "click homeBtn", "wait 0.5", "click skinBtn", "wait 1");
        Assert.Contains("img=MyImg/CarSkin/1001/8", play.Dump("Canvas/GameView/cardSlotsContent"));

        // Row 1 is 1002, which is open by level alone, so the click equips it without an ad.
        play.Do("click " + Items + "[1]", "wait 0.5");

        Assert.Equal(1002, play.Player.CurSkinId);
        Assert.True(Shown(play, Items + "[1]/select"));
        Assert.False(Shown(play, Items + "[0]/select"));
        Assert.Contains("img=MyImg/CarSkin/1002/8", play.Dump("Canvas/GameView/cardSlotsContent"));
        Assert.Contains("img=MyImg/CarSkin/1002/gameBg", play.Dump("GameBgView"));
        Assert.Contains("img=MyImg/CarSkin/1002/skinbg", play.Dump("Canvas/SkinView/selectSkinBgImg"));
        Assert.Contains("body (240,1500) img=MyImg/CarSkin/1002/2", play.Dump("Canvas/SkinView/card1"));

        // The restart checks that the equip was saved and that the background uses it from
        // start-up.
        play = Play.Restart();
        Assert.Equal(1002, play.Player.CurSkinId);
        Assert.Contains("img=MyImg/CarSkin/1002/gameBg", play.Dump("GameBgView"));
    }

    [Fact]
    public void ASkinThatNeedsAnAdIsOpenedEquippedAndSavedAfterTheRewardedAd()
    {
        var play = SavedPlayer(p => p.Level = 8);
        play.Do("wait 1", "click skinBtn", "wait 1");
        // Level 8 meets 1004's level rule, so the row shows its ad mark instead of the lock.
        Assert.True(Shown(play, Items + "[3]/ad"));
        Assert.False(Shown(play, Items + "[3]/lock"));

        play.Do("click " + Items + "[3]", "wait 1");

        Assert.True(play.Logged("激励播放"));
        Assert.False(Shown(play, Items + "[3]/ad"));
        Assert.True(Shown(play, Items + "[3]/select"));
        Assert.Contains("img=MyImg/CarSkin/1004/gameBg", play.Dump("GameBgView"));

        play = Play.Restart();
        Assert.Equal(1004, play.Player.CurSkinId);
        Assert.True(play.Player.GetIsOpenSkin(1004));
        play.Do("wait 1", "click skinBtn", "wait 1");
        Assert.False(Shown(play, Items + "[3]/ad"));
        // The count is 3/6: 1001 and 1002 by level 8, and 1004 by its rule plus the ad. 1003 stays
        // shut, because this player's highest score was never raised to 2000.
        Assert.Contains("\"3/6\"", play.Dump("Canvas/SkinView/lockLab"));
    }

    [Fact]
    public void ALockedSkinShowsItsConditionAndItsCloseHidesIt()
    {
        var play = Play.NewPlayer();
        // At level 1, row 3 (1004) is locked, so the click opens UnlockCardView with its condition
        // instead of equipping the skin.
        play.Do("wait 1", "click skinBtn", "wait 1", "click " + Items + "[3]", "wait 0.5");
        Assert.Contains("openCondition (540,800) \"等级达到8级\"", play.Dump("Canvas/UnlockCardView"));
        Assert.Contains("img=MyImg/CarSkin/1004/skin", play.Dump("Canvas/UnlockCardView/CardImg"));

        play.Do("click UnlockCardView/closeBtn", "wait 0.5");
        Assert.False(Shown(play, "Canvas/UnlockCardView"));

        play.Do("click " + Items + "[2]", "wait 0.5");
        Assert.Contains("\"评分达到2000\"", play.Dump("Canvas/UnlockCardView/openCondition"));
        // Nothing is equipped or selected by a locked click.
        Assert.Equal(1001, play.Player.CurSkinId);
        Assert.True(Shown(play, Items + "[0]/select"));
        Assert.False(Shown(play, Items + "[2]/select"));
    }

    [Fact]
    public void CloseReturnsToTheStartScreenFromThereElseStartsTheGameAndReshowsTheBanner()
    {
        var play = Play.NewPlayer();
        play.Do("wait 1", "click skinBtn", "wait 1", "click SkinView/closeBtn", "wait 0.5");
        Assert.False(Shown(play, "Canvas/SkinView"));
        Assert.True(Shown(play, "Canvas/StartView"));
        Assert.False(Shown(play, "Canvas/GameView"));
        Assert.True(play.Logged("banner播放"));

        play.Log.Clear();
        // Opened this way, with argument 1, the screen closes into GameView. The log was cleared
        // first, so the banner check sees only this close.
        StrangeIocUtils.GetContextDispatcher().Dispatch(ApplicationCmd.MainGame_ShowSkinUI, 1);
        play.Do("wait 0.5", "click SkinView/closeBtn", "wait 0.5");
        Assert.False(Shown(play, "Canvas/SkinView"));
        Assert.True(Shown(play, "Canvas/GameView"));
        Assert.True(play.Logged("banner播放"));
    }

    [Fact]
    public void TheOpenCountNeedsBothTheRuleAndTheAdState()
    {
        // 1001 and 1002 by level, 1003 by a score at its parameter; 1004's rule is met but its ad is not watched.
        var play = SavedPlayer(p => { p.Level = 8; p.HighestScore = 2000; });
        play.Do("wait 1", "click skinBtn", "wait 1");
        // 1003 counts with a highest score of exactly 2000, so its rule is met at its parameter,
        // not only above it.
        Assert.Contains("\"3/6\"", play.Dump("Canvas/SkinView/lockLab"));

        // 1004's ad watched, but its rule no longer met.
        play.Player.SetSkinData(new SkinData { skinId = 1004, isOpen = 1 });
        play.Player.Level = 7;
        // Closing and reopening the screen makes the count read the data changed in memory, with
        // no save or restart.
        play.Do("click SkinView/closeBtn", "wait 0.5", "click skinBtn", "wait 1");
        // The count stays at 3 although 1004 is marked open: at level 7 its rule fails, so it is
        // counted out and shows the lock again.
        Assert.Contains("\"3/6\"", play.Dump("Canvas/SkinView/lockLab"));
        Assert.True(Shown(play, Items + "[3]/lock"));
    }
}
