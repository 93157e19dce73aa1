/*
 * Unit checks below the scene level: Card's packing of type and number into one int, the shell's
 * command-line parser, and two Zalrevik utilities, local-day and epoch conversion under a UTC+8
 * zone and reflection-based ToString over a list.
 */
using System;
using System.Collections.Generic;
using Xunit;
using Zalrevik.Shell;

public class CardTests
{
    [Fact]
    public void PacksTypeAndNumberIntoOneIntAndBack()
    {
        var card = Card.CreateCard(CardType.Bomb, 5);
        // The type sits in the bits from 8 up and the number in the low 8; number 5 displays as
        // 2^5 = 32.
        Assert.Equal(((int)CardType.Bomb << 8) | 5, card.Value);

        // Converted back through Card's implicit conversion from int.
        Card back = card.Value;
        Assert.Equal(CardType.Bomb, back.Type);
        Assert.Equal(5, back.Number);
        Assert.Equal(32, back.DisplayNumber);
    }
}

public class CmdParserTests
{
    [Fact]
    public void SplitsACommandLineKeepingQuotedTextAndDroppingOptions()
    {
        // -f and --name=x are dropped and take no argument slot, so "3" becomes argument 2.
        var cmd = new CmdParser().Parse("set-level 12 \"two words\" -f --name=x 3");
        Assert.Equal("set-level", cmd.Name);
        Assert.Equal("12", cmd.Arguments.Get(0));
        Assert.Equal("two words", cmd.Arguments.Get(1));
        Assert.Equal("3", cmd.Arguments.Get(2));
        Assert.False(cmd.Arguments.Has(3));
    }

    [Fact]
    public void AnUnclosedQuoteRaisesShellException()
    {
        Assert.Throws<ShellException>(() => new CmdParser().Parse("say \"unclosed text"));
    }
}

public class ZalrevikUtilsTests
{
    [Fact]
    public void LocalTimesKeepTheirDayAndInstantAheadOfUtc()
    {
        var tz = Environment.GetEnvironmentVariable("TZ");
        Environment.SetEnvironmentVariable("TZ", "Asia/Shanghai"); // UTC+8: 01:00 there is still yesterday in UTC
        // Makes TimeZoneInfo.Local read TZ again; the finally repeats it so later tests get the
        // original zone back.
        TimeZoneInfo.ClearCachedData();
        try
        {
            // 01:00 local today is 17:00 yesterday in UTC; IsToday must still answer today, and
            // GetTimeMillis must give the same instant.
            var early = DateTime.Today.AddHours(1);
            var millis = new DateTimeOffset(early).ToUnixTimeMilliseconds();
            Assert.True(Zalrevik.DateUtils.IsToday(millis));
            Assert.Equal(millis, Zalrevik.DateUtils.GetTimeMillis(early));
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", tz);
            TimeZoneInfo.ClearCachedData();
        }
    }

    [Fact]
    public void ReflectionToStringSkipsAnIndexer()
    {
        // List<int> has an indexer, which ToStringReflection must skip, since reading it without
        // an index would throw; the output ends with the Count property.
        Assert.EndsWith("Count = 1}", Zalrevik.ObjectUtils.ToStringReflection(new List<int> { 7 }));
    }
}
