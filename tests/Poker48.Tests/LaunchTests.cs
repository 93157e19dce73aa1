/*
 * Launch tests that drive the main scene through Play. They check a new player's defaults, then
 * write a score and skin through PlayerManager and restart to see them loaded back. They check
 * that the music toggle persists across a restart. They also check how Env layers one JSON file
 * per profile, swapping the shared environment out and back.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;
using Zalrevik;

/// <summary>
/// The game starts: the main scene wakes Poker48Root, the start screen shows the saved player and keeps the
/// music choice; the environment's layers.
/// </summary>
public class LaunchTests
{
    [Fact]
    public void LaunchShowsTheSavedHighestScoreOverTheCurrentSkin()
    {
        // NewPlayer deletes all PlayerPrefs before building the scene, so every value below is a
        // fresh default.
        var play = Play.NewPlayer();
        play.Do("wait 0.1");
        Assert.Contains("\"最高分：0\"", play.Dump("Canvas/StartView/hightScoreLab"));
        Assert.Contains("img=MyImg/CarSkin/1001/gameBg", play.Dump("GameBgView"));

        var player = play.Player;
        Assert.Equal(new[] { 1, 1001, 1, 1, 1, 2, 1 },
            new[] { player.Level, player.CurSkinId, player.Multiple, player.UndoNum, player.RockyNum, player.DiscardNum, player.isGuide });
        Assert.All(player.CardSlots, slot => Assert.Empty(slot.Cards));
        // The starting deck is kept so the restart can show it comes back from the save, not
        // redrawn.
        var deck = Array.ConvertAll(player.SpawnCards, card => card.Value);
        Assert.Equal(2, deck.Length);

        // Through the game's own save, as GameMediator and SkinMediator write it.
        var players = StrangeIocUtils.GetInstance<PlayerManager>();
        players.SetHighScore(2048);
        players.Player.CurSkinId = 1002;
        players.SavePlayerData();

        // Restart resets the engine host but leaves PlayerPrefs, so only the saved data carries
        // over.
        play = Play.Restart();
        play.Do("wait 0.1");
        Assert.Contains("\"最高分：2048\"", play.Dump("Canvas/StartView/hightScoreLab"));
        Assert.Contains("img=MyImg/CarSkin/1002/gameBg", play.Dump("GameBgView"));
        // No new-player log line shows the save was read rather than a fresh player made.
        Assert.False(play.Logged("[Player] new player"));
        Assert.Equal(deck, Array.ConvertAll(play.Player.SpawnCards, card => card.Value));
    }

    [Fact]
    public void TheMusicChoiceSurvivesARestart()
    {
        var play = Play.NewPlayer();
        play.Do("wait 0.1");
        AssertMusic(play, on: true);

        play.Do("click musicBtn", "wait 0.1");
        AssertMusic(play, on: false);

        play = Play.Restart();
        play.Do("wait 0.1");
        AssertMusic(play, on: false);
    }

    private static void AssertMusic(Play play, bool on)
    {
        // muteImg1 is the icon of music playing, muteImg of music off.
        Assert.Contains("img=MyImg/UI/StartUI/" + (on ? "muteImg1 " : "muteImg "), play.Dump("Canvas/StartView/musicBtn"));
        // The icon alone could be right while the audio state is wrong, so both are asserted.
        Assert.Equal(!on, AudioManager.Instance.IsMute);
        Assert.Equal(on, AudioManager.Instance.bgmAudioSource.isPlaying);
    }

    [Fact]
    public void ALaterProfileWinsDefaultComesLastAndAMissingKeyGivesNull()
    {
        // The cached instance is cleared through reflection so that SharedInstance rebuilds from
        // the files written here.
        var shared = typeof(Env).GetField("_sharedInstance", BindingFlags.Static | BindingFlags.NonPublic);
        var saved = shared.GetValue(null);
        var savedProfiles = Env.ActiveProfiles;
        var dir = Path.Combine(AppContext.BaseDirectory, "Resources", "Config");
        var files = new[]
        {
            ("default", "{\"k\": \"default\", \"in-demo\": \"default\", \"only-default\": \"d\"}"),
            ("demo", "{\"k\": \"demo\", \"in-demo\": \"demo\"}"),
            ("release", "{\"k\": \"release\"}"),
        };
        try
        {
            // One file a profile (Env's other form of the layers), so that the layers can hold test values.
            foreach (var (profile, json) in files) File.WriteAllText(Path.Combine(dir, "App-" + profile + ".json"), json);
            Env.MultiEnabled = false;
            shared.SetValue(null, null);
            // As Poker48Root sets them: channel first, then build.
            Env.ActiveProfiles = EnvCfg.GetProfiles(true, AppChannelType.demo, AppBuildType.release);

            var env = Env.SharedInstance;
            Assert.Equal("release", env["k"]);
            // "in-demo" is missing from release, so the lookup falls back to demo.
            Assert.Equal("demo", env["in-demo"]);
            Assert.Equal("d", Env.Get("only-default"));
            Assert.Null(env["no-such-key"]);
        }
        finally
        {
            foreach (var (profile, _) in files) File.Delete(Path.Combine(dir, "App-" + profile + ".json"));
            Env.MultiEnabled = true;
            Env.ActiveProfiles = savedProfiles;
            // Restoring the old instance brings back the server URL source that Play's static
            // constructor added for the other tests.
            shared.SetValue(null, saved);
        }
    }
}
