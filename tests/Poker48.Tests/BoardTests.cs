using System;
using System.Linq;
using Xunit;

/// <summary>
/// The board: each move played through the main scene as a new user would (press, move, release, click, dump),
/// checked on the screen and in the saved player; then the rules those moves rest on. Boards start from a saved player.
/// Cards are written as saved: "3,2" is a column of 8 under 4 (number n shows 2^n; type in the bits from 8; 0 a blank base).
/// </summary>
public class BoardTests
{
    const int Bomb = 1 << 8, Wild = 2 << 8, Rocky = 3 << 8, Undo = 4 << 8;
    const string Blank = "0", Full = "1,2,1,2,1,2,1,2", Seven = "1,2,1,2,1,2,1";

    /// <summary>The game entered on a saved board: four columns (bottom first) and the two deck cards.</summary>
    static Play Board(string[] cols, string deck, Action<PlayerData> more = null)
    {
        Card[] cards(string s) => s.Split(',').Select(v => (Card)int.Parse(v)).ToArray();
        var p = Play.NewPlayer().Player;
        for (int i = 0; i < 4; i++) p.SetCardsInSlot(i, cards(cols[i]));
        p.SpawnCards = cards(deck);
        p.isGuide = 0;
        more?.Invoke(p);
        StrangeIocUtils.GetInstance<PlayerManager>().SavePlayerData();
        return Enter(Play.Restart());
    }

    static Play Enter(Play play) { play.Do("wait 1", "click StartBtn", "wait 1"); return play; }

    /// <summary>Drags the front deck card over the point (held past 0.12 s) and lets go, then lets the merges run out.</summary>
    static void Drop(Play play, int x, int y = 1400)
    {
        play.Do("press 540 420", "wait 0.2", $"move {x} {y}", "wait 0.1");
        UnityEngine.Random.InitState(7); // the same card drawn next on every run
        play.Do("release", "wait 3");
    }

    static string Text(Play play, string path) => play.Dump(path).Split('"')[1];
    static bool Shown(Play play, string path) => !play.Dump(path).Split('\n')[0].Contains("(inactive)");
    static string Slots(Play play) => play.Dump("Canvas/GameView/cardSlotsContent") + "\n";
    static string Front(Play play) => play.Dump("cardPos1").Split("body (540,420) img=MyImg/CarSkin/1001/")[1].Split('\n')[0];
    static int Blanks(Play play) => Slots(play).Split("freeBg").Length - 1;

    /// <summary>The player as saved now: what a restart loads.</summary>
    static PlayerData Saved() => LitJson.JsonMapper.ToObject<PlayerData>(UnityEngine.PlayerPrefs.GetString(PlayerManager.PREFS_KEY));
    static string Column(PlayerData p, int col) => string.Join(",", p.GetCardsInSlot(col).TakeWhile(c => c != null).Select(c => c.Value));
    static string Deck(PlayerData p) => string.Join(",", p.SpawnCards.Select(c => c.Value));
    static bool Cleared(PlayerData p, int col) => Column(p, col).Trim('0', ',') == "";

    [Fact]
    public void StartShowsTheHudAndANewPlayersBlankBoardAndGuide()
    {
        var play = Play.NewPlayer();
        Assert.StartsWith("error: not on screen", play.Do("click Canvas/GameView/refreshBtn")); // only what is shown can be pressed
        Enter(play);
        Assert.False(Shown(play, "Canvas/StartView"));
        var hud = play.Dump("Canvas/GameView");
        foreach (var s in new[] { "levelLab (110,1780) \"1\"", "scoreLab (540,1780) \"0\"", "\"最高分：0\"", "expLab (930,1640) \"0%\"",
                                  "\"X 1\"", "undoLab (760,210) \"1\"", "rockyLab (960,210) \"1\"", "discardLab (200,330) \"2\"" })
            Assert.Contains(s, hud);
        Assert.Equal(4, Blanks(play));
        Assert.Equal(2, play.Dump("Canvas/GameView/cardSpawnContent").Split("body (").Length - 1);
        Assert.True(Shown(play, "guide"));

        play.Do("press 540 420", "release", "wait 0.2");
        Assert.False(Shown(play, "guide"));
        Assert.Equal(0, Saved().isGuide);
    }

    [Fact]
    public void ACardDroppedOnItsMatchMergesDownTheColumnAndTheBoardResumes()
    {
        var play = Board(new[] { "3,2", Blank, Blank, Blank }, "2,1");
        play.Do("press 540 420", "wait 0.2", "move 135 1400", "wait 0.1", "release", "wait 1.6");
        Assert.Contains("\"X 2\"", play.Dump("Canvas/GameView/cardSpawnContent"));
        play.Do("wait 1.5");
        Assert.DoesNotContain("CardMultiplier", play.Dump("Canvas/GameView/cardSpawnContent"));
        // 4 on 4 makes 8 (score 8), which merges with the 8 below into 16 at chain multiplier 2 (16 x 2).
        Assert.Equal(("40", "23%"), (Text(play, "Canvas/GameView/scoreLab"), Text(play, "expLab")));
        Assert.Contains("img=MyImg/CarSkin/1001/16\n", Slots(play));

        play = Enter(Play.Restart());
        Assert.Equal(("4", 40, 7), (Column(play.Player, 0), play.Player.Score, play.Player.Exp));
        Assert.Contains("img=MyImg/CarSkin/1001/16\n", Slots(play));
        Assert.Equal("2", Front(play));
    }

    [Fact]
    public void ADropOnTheDiscardAreaSpendsADiscardAndAnAdEarnsOne()
    {
        var play = Board(new[] { Blank, Blank, Blank, Blank }, "2,5");
        Drop(play, 200, 420);
        Assert.Equal(("1", "32"), (Text(play, "discardLab"), Front(play)));
        Assert.Equal((1, "5"), (Saved().DiscardNum, Deck(Saved()).Split(',')[0]));
        play.Do("press 135 1400", "release", "click Discard", "wait 0.2"); // a tapped column card is no drag
        Assert.Equal("2", Text(play, "discardLab"));

        play = Board(new[] { Blank, Blank, Blank, Blank }, "2,5", p => p.DiscardNum = 0);
        Drop(play, 200, 420);
        Assert.Equal(("0", "4"), (Text(play, "discardLab"), Front(play)));
        play.Do("click Discard", "wait 0.2");
        Assert.Equal("1", Text(play, "discardLab"));
        play.Do("click Discard", "wait 0.2");
        Assert.Equal("2", Text(play, "discardLab"));
        play.Do("click Discard", "wait 0.2");
        Assert.Equal("2", Text(play, "discardLab"));
    }

    [Fact]
    public void AHeldCardLightsTheGlowOfTheColumnTopOrTheDiscardAreaItIsOverUntilReleased()
    {
        var play = Board(new[] { "3,2", Blank, Blank, Blank }, "2,1");
        play.Do("press 540 420", "wait 0.2", "move 135 1400", "wait 0.1");
        Assert.Contains("img=cardDropGlow", Slots(play));
        play.Do("release", "wait 3");
        Assert.DoesNotContain("img=cardDropGlow", play.Dump("Canvas/GameView"));

        play.Do("press 540 420", "wait 0.2", "move 200 420", "wait 0.1");
        Assert.Contains("img=DropGlow", play.Dump("Canvas/GameView/Discard"));
        play.Do("release", "wait 1");
        Assert.DoesNotContain("img=DropGlow", play.Dump("Canvas/GameView/Discard"));
    }

    [Fact]
    public void RefreshReplacesTheDeckWhileUndoRemainsElseAnAdAddsOne()
    {
        var play = Board(new[] { Blank, Blank, Blank, Blank }, $"{Wild | 1},{Bomb | 1}");
        play.Do("click refreshBtn", "wait 0.2");
        Assert.Equal("0", Text(play, "undoLab"));
        var shown = play.Dump("Canvas/GameView/cardSpawnContent");
        Assert.DoesNotContain("Wild", shown);
        Assert.True(Deck(Saved()).Split(',').All(c => int.Parse(c) is >= 1 and <= 6), Deck(Saved()));
        Assert.Equal(0, Saved().UndoNum);

        play.Do("click refreshBtn", "wait 0.2");
        Assert.Equal("1", Text(play, "undoLab"));
        Assert.Equal(shown, play.Dump("Canvas/GameView/cardSpawnContent"));
    }

    [Fact]
    public void RollBackRestoresTheLastSnapshotWhileRockyRemainsElseAnAdAddsOne()
    {
        var play = Board(new[] { "3,2", Blank, Blank, Blank }, "1,5", p => p.RockyNum = 2);
        Drop(play, 135); // the 2 stacks on column 1
        Drop(play, 405); // the 32 takes column 2's blank base
        // Each roll back restores the board and deck from before the last move, never an older one.
        for (int i = 0; i < 2; i++)
        {
            play.Do("click rollbackBtn", "wait 0.2");
            Assert.Equal(("3,2,1", "0", "32"), (Column(Saved(), 0), Column(Saved(), 1), Front(play)));
        }
        Assert.Equal(("0", 3), (Text(play, "rockyLab"), Blanks(play)));

        play = Enter(Play.Restart());
        Assert.Equal(("3,2,1", "0", 0), (Column(play.Player, 0), Column(play.Player, 1), play.Player.RockyNum));
        play.Do("click rollbackBtn", "wait 0.2");
        Assert.Equal("1", Text(play, "rockyLab"));

        // A merge, then a discard or a refresh: the roll back keeps the merged column with the deck of before the last move.
        foreach (Action<Play> move in new Action<Play>[] { p => Drop(p, 200, 420), p => p.Do("click refreshBtn", "wait 0.2") })
        {
            play = Board(new[] { "3,2", Blank, Blank, Blank }, "2,1");
            Drop(play, 135);
            move(play);
            play.Do("click rollbackBtn", "wait 0.2");
            Assert.Equal(("4", "2"), (Column(Saved(), 0), Front(play)));
        }
    }

    [Fact]
    public void SpecialCardsClearCountAndWin()
    {
        // A bomb 4 on a 4 clears its column (8 for the merge, then 8 + 8 for the cleared cards); a wild 2 on a 32 makes 64.
        var play = Board(new[] { "3,2", "5", Blank, Blank }, $"{Bomb | 2},{Wild | 1}");
        Drop(play, 135);
        Assert.Equal(("24", 3), (Text(play, "Canvas/GameView/scoreLab"), Blanks(play)));
        Assert.True(Cleared(Saved(), 0));
        Drop(play, 405);
        Assert.Contains("img=MyImg/CarSkin/1001/64\n", Slots(play));
        Assert.Equal("6", Column(Saved(), 1));

        // An undo card and a rocky card each add one of their count when merged.
        play = Board(new[] { Blank, "6", "2", Blank }, $"{Undo | 2},{Rocky | 6}", p => { p.UndoNum = 0; p.RockyNum = 0; });
        Drop(play, 675);
        Drop(play, 405);
        Assert.Equal(("1", "1"), (Text(play, "undoLab"), Text(play, "rockyLab")));
        Assert.Equal((1, 1, "3", "7"), (Saved().UndoNum, Saved().RockyNum, Column(Saved(), 2), Column(Saved(), 1)));

        // A 1024 on a 1024 clears the column as a 2048 (scored at Multiple 2): discards back to 2, Multiple raised.
        play = Board(new[] { Blank, Blank, Blank, "10" }, "10,1", p => p.DiscardNum = 0);
        Drop(play, 945);
        Assert.Equal(("2", "X 2", 4), (Text(play, "discardLab"), Text(play, "Canvas/GameView/multiplierLab"), Blanks(play)));
        Assert.Equal((true, 2, 2, 2 * 2048), (Cleared(Saved(), 3), Saved().DiscardNum, Saved().Multiple, Saved().Score));
    }

    [Fact]
    public void SpecialCardOptionsReadTheSameUnderACommaDecimalCulture()
    {
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            var play = Board(new[] { Blank, Blank, Blank, Blank }, "2,5", p => p.IsBombOpen = 1);
            Drop(play, 200, 420);
            Assert.True(Saved().SpawnCards[1].Value < Bomb, Deck(Saved()));
        }
        finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void AFullBoardEndsTheGameAndThePauseScreenLeadsOn()
    {
        var play = Board(new[] { Full, Full, Full, Seven }, "3,1", p => { p.Score = 50; p.UndoNum = 3; });
        play.Do("press 540 420", "wait 0.2", "move 945 1400", "wait 0.1", "release", "wait 1");
        Assert.Equal(("0", 4), (Text(play, "Canvas/GameView/scoreLab"), Blanks(play)));
        Assert.False(Shown(play, "Canvas/PauseView"));
        play.Do("wait 0.4");
        Assert.True(Shown(play, "Canvas/PauseView"));
        Assert.Equal((true, 0), (Cleared(Saved(), 3), Saved().Score));

        play.Do("click continueBtn", "wait 0.2");
        Assert.False(Shown(play, "Canvas/PauseView"));
        Drop(play, 135);
        Assert.Equal(3, Blanks(play));

        play.Do("click pauseBtn", "wait 0.2");
        Assert.True(Shown(play, "Canvas/PauseView"));
        play.Do("click restartBtn", "wait 1");
        Assert.Equal((4, "1"), (Blanks(play), Text(play, "undoLab")));
        Assert.Equal((true, 1), (Cleared(Saved(), 0), Saved().UndoNum));

        play.Do("click pauseBtn", "wait 0.2", "click homeBtn", "wait 0.2");
        Assert.True(Shown(play, "Canvas/StartView"));
        Assert.False(Shown(play, "Canvas/GameView"));
    }

    [Fact]
    public void HomeAfterAGameOverThenStartGivesABoardThatPlaysAndHomeMidGameKeepsTheGame()
    {
        var play = Board(new[] { Full, Full, Full, Seven }, "3,1");
        play.Do("press 540 420", "wait 0.2", "move 945 1400", "wait 0.1", "release", "wait 1.5");
        play.Do("click homeBtn", "wait 0.2", "click StartBtn", "wait 1");
        Drop(play, 135);
        Assert.Equal(3, Blanks(play));

        play.Do("click pauseBtn", "wait 0.2", "click homeBtn", "wait 0.2", "click StartBtn", "wait 1");
        Assert.Equal(3, Blanks(play));
    }

    [Fact]
    public void AColumnTakesAnyCardUntilFullThenOnlyAMatchOrAWildAndTheGameEndsOnlyWhenAllAreFull()
    {
        var play = Board(new[] { Full, Seven, Full, Blank }, "3,2");
        play.Do("press 540 420", "move 405 1400", "wait 0.05", "release", "wait 1"); // let go before 0.12 s: nothing drops
        Drop(play, 135); // an 8 on a full column topped by a 4: back to the deck
        Assert.Equal("8", Front(play));
        Assert.Equal((Full, Seven), (Column(Saved(), 0), Column(Saved(), 1)));
        Drop(play, 405); // on the seventh card: stacks
        Assert.Equal(Seven + ",3", Column(Saved(), 1));
        Drop(play, 135); // a 4 on the full column's 4: merges
        Assert.Equal(Seven + ",3", Column(Saved(), 0));
        Assert.False(Shown(play, "Canvas/PauseView"));
        Assert.Equal(8, Saved().Score);

        play = Board(new[] { Full, Blank, Blank, Blank }, $"{Wild | 5},1");
        Drop(play, 135);
        Assert.Equal(Seven + ",3", Column(Saved(), 0));
    }

    [Fact]
    public void AChainRaisesItsMultiplierEachStepAndALevelUpResetsExp()
    {
        // 4+4 (8 x1), 8+8 (16 x2), 16+16 (32 x3), each times Multiple 2; exp 25+3+4 passes 30: level 2, exp 0, then +5.
        var play = Board(new[] { "4,3,2", Blank, Blank, Blank }, "2,1", p => { p.Multiple = 2; p.Exp = 25; });
        Drop(play, 135);
        play.Do("wait 1"); // three merges: the chain ends later
        Assert.Equal("5", Column(Saved(), 0));
        Assert.Equal((16 + 64 + 192, 2, 5), (Saved().Score, Saved().Level, Saved().Exp));
        Assert.Equal("2", Text(play, "Canvas/GameView/levelLab"));
    }
}
