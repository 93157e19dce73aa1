/*
 * These tests drive the game through Play, which runs scripted steps such as text, click, gui and
 * wait, then check the log with Logged and the UI tree with Dump. Gm sends one console line, and
 * the first test reloads the same player name to check that the GM settings were saved. The
 * remaining tests cover the developer panel buttons, relabelling on a locale change, argument
 * conversion in a shell built by hand, and a command-name clash.
 */
using System;
using Xunit;
using Zalrevik.Shell;

/// <summary>
/// The host's test scene: the GM console, the developer panel and the I18n test view.
/// </summary>
public class TestSceneTests
{
    private static void Gm(Play play, string line)
    {
        // The text must be typed before the send button is clicked, because the click submits
        // whatever the input holds.
        play.Do("text DebugLogView/input " + line, "click DebugLogView/sendBtn");
    }

    [Fact]
    public void GmCommandsSetTheSavedPlayerAndPrintTheTablesAndErrorsAreLogged()
    {
        var play = Play.NewPlayer("test");
        // A value-type argument that is missing or does not parse fails the command: nothing is set.
        foreach (var line in new[] { "no-such 2", "set-level 3", "set-score 120", "set-level abc", "set-level", "set-score abc", "set-undo 4", "set-rocky 5", "set-discard 6", "level 2", "option 1101", "say \"unclosed" })
            Gm(play, line);

        // "set-level 3" succeeds, and the later "set-level abc" and bare "set-level" fail, so the
        // level stays 3 and never drops to 0.
        Assert.True(play.Logged("[Shell] Evaluate level = 3."));
        Assert.False(play.Logged("[Shell] Evaluate level = 0."));
        Assert.True(play.Logged("[Shell] Invoke Error System.ArgumentException"));
        Assert.True(play.Logged("[Shell] Evaluate level 2 = { PlayerLevelDef Level = 2, LevelUpExp = 45}"));
        Assert.True(play.Logged("[Shell] Evaluate option 1101 = 3."));
        Assert.True(play.Logged("[Shell] Not found cmd handler no-such"));
        // The line `say "unclosed` produces this quotation error.
        Assert.True(play.Logged("[Shell] Evaluate cmd error not found end quotation"));
        // "set-level abc" and "set-score abc" fail while their arguments are parsed, before any
        // handler runs.
        Assert.True(play.Logged("[Shell] Parse Arg Error System.FormatException"));

        // Restarting under the same name reloads the saved player. The expected 3, 120, 4, 5 and 6
        // come from the five successful set-commands above.
        var again = Play.Restart("test");
        var saved = again.Player;
        Assert.Equal(new[] { 3, 120, 4, 5, 6 }, new[] { saved.Level, saved.Score, saved.UndoNum, saved.RockyNum, saved.DiscardNum });
        // This is sent before StartBtn, so the game view's level label shows the new value 5.
        Gm(again, "set-level 5");
        again.Do("click StartBtn");
        Assert.Contains("\"5\"", again.Dump("Canvas/GameView/levelLab"));
    }

    [Fact]
    public void TheDeveloperPanelButtonsLogTheirResults()
    {
        var play = Play.NewPlayer("test");
        play.Do("wait 2"); // signed in to the server stand-in

        play.Do("gui env", "gui sdk", "gui delay", "wait 1.9");
        Assert.True(play.Logged("[TEST] Env app-name = Poker48"));
        Assert.True(play.Logged("[TEST] properties { ReYunProperties AppKey = fake-reyun-app-key"));
        Assert.True(play.Logged("Cards [Normal#5,Bomb#1,Bomb#2]"));
        Assert.True(play.Logged("[TalkingData] OnLogin"));
        Assert.True(play.Logged("[test delay] delay start"));
        // After 1.9 seconds the delayed call has only started. One more 0.2 seconds runs it, so it
        // fires between 1.9 and 2.1 seconds after the button.
        Assert.False(play.Logged("[test delay] delay execute"));
        play.Do("wait 0.2");
        Assert.True(play.Logged("[test delay] delay execute"));
        Assert.Contains("\"TestMission\"", play.Dump("TestMissionButton"));

        play.Do("gui 玩家等级", "gui Test Ads Event", "wait 1", "gui I18n", "gui BeanUtils2");
        Assert.True(play.Logged("level = 10, levelDef = { PlayerLevelDef Level = 10, LevelUpExp = 165}"));
        Assert.True(play.Logged("reply {\"type\":\"system_client_report\""));
        Assert.True(play.Logged("[i18n] zh-TW -- common_collect -- 领取"));
        Assert.True(play.Logged("[i18n] en -- common_collect -- Collect"));
        Assert.True(play.Logged("[TEST] BeanUtils2{ MissionDef id = 1}"));
    }

    [Fact]
    public void TheI18nTestViewIsRelabelledWhenTheLocaleChanges()
    {
        var play = Play.NewPlayer("test");
        Assert.Contains("\"开始游戏\"", play.Dump("Canvas/I18nFooView"));

        play.Do("gui 设置-local-en", "wait 0.1");
        Assert.Contains("\"Start\"", play.Dump("Canvas/I18nFooView"));
        Assert.True(play.Logged("[I18nFoo] en: Start"));
    }

    public class ArgBean
    {
        /// <summary>
        /// This holds the converted arguments, boxed, in parameter order.
        /// </summary>
        public object[] Got;

        [ShellMethod("args")]
        public string Args(int n, double d, bool b, SettingItemType item)
        {
            Got = new object[] { n, d, b, item };
            return "ok";
        }
    }

    [Fact]
    public void TheShellConvertsEachArgumentToItsParameterType()
    {
        var bean = new ArgBean();
        var registrar = new StandardMethodTargetRegistrar();
        registrar.AddCommandBean(bean);
        var shell = new Shell { Registrar = registrar.Register };
        shell.Initialize();
        // GmCommandReceived is static, so this hand-built shell is unhooked from it and does not
        // stay attached to answer console lines from other tests.
        DebugLogView.GmCommandReceived -= shell.OnInput;

        // "1" becomes true, and "soundmusic" matches SettingItemType.SoundMusic even though the
        // letter case differs.
        shell.OnInput("args 7 0.5 1 soundmusic");
        Assert.Equal(new object[] { 7, 0.5, true, SettingItemType.SoundMusic }, bean.Got);
    }

    public class EchoBean
    {
        [ShellMethod]
        public string Echo(string s) => s;
    }

    public class OtherEchoBean
    {
        [ShellMethod("Echo")]
        public string Repeat(string s) => s + s;
    }

    [Fact]
    public void ADuplicateCommandNameIsRejectedAtRegistration()
    {
        var registrar = new StandardMethodTargetRegistrar();
        registrar.AddCommandBean(new EchoBean());
        registrar.AddCommandBean(new OtherEchoBean());
        // AddCommandBean accepts both beans, since both claim the name Echo only when Register
        // fills the registry.
        Assert.Throws<ArgumentException>(() => registrar.Register(new ConfigurableCommandRegistry()));
    }
}
