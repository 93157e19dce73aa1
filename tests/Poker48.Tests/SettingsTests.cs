/*
 * Drives settings through the test scene's developer panel (gui commands) and through
 * Setting_SetItemValueReq events on the context dispatcher, then reads their effects: the start
 * button's label, the music source's volume, the values kept across a restart, and the
 * Setting_ItemValues answer. The last test uses a StaticMessageSource on its own, with no scene,
 * and touches only the static locale holder.
 */
using System;
using System.Collections.Generic;
using Xunit;
using Zalrevik;
using Zalrevik.I18n;

/// <summary>
/// Settings and languages, driven through the test scene's developer panel and the context dispatcher.
/// </summary>
public class SettingsTests
{
    private static void Set(SettingItemType item, object value)
    {
        // The pair goes as an object array of item then value; the tests pass doubles, and the
        // answer to a settings request hands them back as doubles.
        StrangeIocUtils.GetContextDispatcher().Dispatch(ApplicationCmd.Setting_SetItemValueReq, new object[] { item, value });
    }

    /// <summary>
    /// Reads the AudioSource that plays the music, so a check sees the volume actually applied, not
    /// only the stored setting.
    /// </summary>
    private static float MusicVolume => AudioManager.Instance.bgmAudioSource.volume;

    [Fact]
    public void SettingTheLocaleRelabelsTheStartButton()
    {
        var play = Play.NewPlayer("test");
        Assert.Contains("\"开始游戏\"", play.Dump("Canvas/StartView/StartBtn"));

        play.Do("gui 设置-local-en", "wait 0.1");
        Assert.Contains("\"Start\"", play.Dump("Canvas/StartView/StartBtn"));

        play.Do("gui 设置-local-zhcn", "wait 0.1");
        Assert.Contains("\"开始游戏\"", play.Dump("Canvas/StartView/StartBtn"));
    }

    [Fact]
    public void SettingTheMusicVolumeAppliesItToTheMusic()
    {
        var play = Play.NewPlayer("test");
        play.Do("wait 0.1");
        Assert.Equal(1f, MusicVolume);

        Set(SettingItemType.SoundMusic, 0.25);
        // Nothing waits after Set, so the volume must change within the dispatch itself.
        Assert.Equal(0.25f, MusicVolume);
    }

    [Fact]
    public void TheSettingsHoldAfterARestart()
    {
        var play = Play.NewPlayer("test");
        play.Do("gui 设置-local-en", "wait 0.1");
        Set(SettingItemType.SoundMusic, 0.25);

        // Restart keeps the saved data but sets the locale holder back to null, so the English
        // label here can only come from the saved setting.
        play = Play.Restart("test");
        play.Do("wait 0.1");
        Assert.Contains("\"Start\"", play.Dump("Canvas/StartView/StartBtn"));
        Assert.Equal(0.25f, MusicVolume);
    }

    [Fact]
    public void AskingForTheSettingsAnswersWithTheCurrentValues()
    {
        var play = Play.NewPlayer("test");
        play.Do("gui 设置-local-en", "wait 0.1");
        Set(SettingItemType.SoundEffect, 0.5);
        IDictionary<SettingItemType, object> values = null;
        // The listener is added after the setup, so the dispatch from Set does not reach it.
        // Nothing waits after the gui command below, so the answer must arrive within that
        // command.
        StrangeIocUtils.GetContextDispatcher().AddListener(SettingManager.Setting_ItemValues,
            e => values = (IDictionary<SettingItemType, object>)e.data);

        play.Do("gui 设置-获取选项列表");

        Assert.Equal(Locale.ENGLISH, values[SettingItemType.SettingLocale]);
        Assert.Equal(1.0, values[SettingItemType.SoundMusic]);
        Assert.Equal(0.5, values[SettingItemType.SoundEffect]);
    }

    [Fact]
    public void MessagesFollowTheCurrentLocaleFallBackToTheDefaultAndFillTheirArguments()
    {
        var source = new StaticMessageSource();
        source.AddMessage("greet", Locale.SIMPLIFIED_CHINESE, "你好 {0}");
        source.AddMessage("greet", Locale.ENGLISH, "Hello {0} and {1}");
        var accessor = new MessageSourceAccessor(source, null);

        LocaleContextHolder.SetLocale(Locale.ENGLISH);
        Assert.Equal("Hello Ann and Bo", accessor.GetMessage("greet", "Ann", "Bo"));
        LocaleContextHolder.SetLocale(Locale.SIMPLIFIED_CHINESE);
        Assert.Equal("你好 Ann", accessor.GetMessage("greet", "Ann"));
        // zh-TW has no message: the default locale (zh-CN) answers
        LocaleContextHolder.SetLocale(Locale.TRADITIONAL_CHINESE);
        Assert.Equal("你好 Ann", accessor.GetMessage("greet", "Ann"));
    }
}
