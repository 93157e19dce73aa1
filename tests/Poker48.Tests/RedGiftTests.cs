using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RedGift;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using S = RedGiftServer.GameServer;

/// <summary>Red-gift test helpers: a game started as a new process starts, and what the server stand-in received.</summary>
public static class RG
{
    private static readonly List<string> Received = new List<string>();
    /// <summary>A setting put before the others: while it holds the server URL, the server cannot be reached.</summary>
    public static readonly Hashtable Outage = new Hashtable();

    static RG()
    {
        Play.Server.Log = line => { lock (Received) Received.Add(line); };
        ((Zalrevik.AbstractEnvironment)Zalrevik.Env.SharedInstance).propertySources.AddFirst(new Zalrevik.MapPropertySource("outage", Outage));
    }

    /// <summary>A new player, with what the server received cleared.</summary>
    public static Play Fresh(string scene)
    {
        lock (Received) Received.Clear();
        return Play.NewPlayer(scene);
    }

    /// <summary>How many messages of this type the server received since Fresh.</summary>
    public static int Sent(string type)
    {
        lock (Received) return Received.Count(l => l.StartsWith("[GameServer] <- " + type + " "));
    }

    public static string LastSent(string type)
    {
        lock (Received) return Received.Last(l => l.StartsWith("[GameServer] <- " + type + " "));
    }

    /// <summary>The account of this device (desktop signs in as provider 56).</summary>
    public static S.Account Account => Play.Server.Accounts["56/" + SystemInfo.deviceUniqueIdentifier];

    public static string Text(this Play play, string path) => play.Find(path).GetComponent<Text>().text;

    public static bool Shown(this Play play, string path) => play.Find(path).activeInHierarchy;

    /// <summary>Drags the deck card onto a column and waits for the merge and the quest reply.</summary>
    public static void Drop(this Play play, int column)
    {
        play.Do("press 540 420", "wait 0.1", $"move {135 + 270 * column} 1400", "wait 0.1", "release", "wait 2");
    }

    /// <summary>main: signed in, the game started, a merge past 10 s of game time: AcceptView is offered.</summary>
    public static Play QuestOffered()
    {
        var play = Fresh("main");
        play.Do("wait 2", "click StartBtn", "wait 9");
        play.Drop(0);
        return play;
    }
}

public class RedGiftTests
{
    private const string Accept = "RedGift/AcceptView", Rewarded = "RedGift/RewardedView";

    [Fact]
    public void SignsInEvery15sUntilItHoldsATokenAndKeepsAliveEvery60s()
    {
        Play play;
        RG.Outage[GameHttpService.ServerUrlKey] = "http://127.0.0.1:1";
        try
        {
            play = RG.Fresh("redgift");
            play.Do("wait 20"); // tries at 1 s and 16 s
        }
        finally
        {
            RG.Outage.Clear();
        }
        Assert.Equal(2, play.Log.Count(l => l.Contains("account_sign_in_social failed")));
        play.Do("wait 12"); // the try at 31 s reaches the server
        Assert.Equal(1, RG.Sent(S.SignIn));
        Assert.True(play.Logged("[NetMessage] 登陆成功"));
        Assert.True(play.Logged("[NetMessage] 背包信息"));
        play.Do("wait 100");
        Assert.Equal(1, RG.Sent(S.SignIn));
        Assert.Equal(2, RG.Sent(S.KeepAlive)); // 61 s and 121 s
    }

    [Fact]
    public void AMergeAfter10sOffersTheQuestAtMostEvery10sWithGiveUp2sLater()
    {
        var play = RG.Fresh("main");
        play.Do("wait 2", "click StartBtn", "wait 2");
        play.Drop(0); // before 10 s of game time
        Assert.Equal(0, RG.Sent(S.QuestState));
        play.Do("wait 4");
        play.Drop(1);
        Assert.Equal(1, RG.Sent(S.QuestState));
        Assert.True(play.Shown(Accept + "/openBtn"));
        Assert.False(play.Shown(Accept + "/giveUpBtn"));
        play.Do("wait 2");
        Assert.True(play.Shown(Accept + "/giveUpBtn"));
        play.Drop(2); // within 10 s of the last request
        Assert.Equal(1, RG.Sent(S.QuestState));
    }

    [Fact]
    public void OpenPlaysTheRewardedAdThenShowsTheRewardAndTheNewBalance()
    {
        var play = RG.QuestOffered();
        var balance = RG.Account.balance + Play.Server.QuestAmount;
        play.Log.Clear();
        play.Do("click " + Accept + "/openBtn", "wait 1");
        Assert.True(play.Logged("激励播放"));
        Assert.Equal(balance, RG.Account.balance, 2);
        Assert.Equal($"{Play.Server.QuestAmount:N}元", play.Text(Rewarded + "/RewardAmountText"));
        Assert.Equal($"当前余额{balance:N}元", play.Text(Rewarded + "/BalanceAmountText"));
        Assert.Equal($"{balance:N}", play.Text("RedGift/ExchangeIcon/BalanceText"));
        Assert.True(play.Logged("源生播放"));
        play.Do("click " + Rewarded + "/ExchangeButton", "wait 0.5");
        Assert.True(play.Shown("RedGift/ExchangeGemView"));
    }

    [Fact]
    public void GiveUpShowsNoPanelAndEverySecondGiveUpShowsAnInterstitial()
    {
        var play = RG.QuestOffered();
        var balance = RG.Account.balance;
        play.Do("wait 2", "click " + Accept + "/giveUpBtn", "wait 1");
        Assert.Contains("\"giveUpFlag\":1", RG.LastSent(S.ClaimReward));
        Assert.Empty(RG.Account.quests);
        Assert.Equal(balance, RG.Account.balance);
        Assert.False(play.Shown(Accept));
        Assert.False(play.Shown(Rewarded));
        Assert.Equal(1, play.Player.RedGiftGiveUpTimes);
        Assert.False(play.Logged("插屏播放"));
        play.Do("wait 8");
        play.Drop(1); // the next quest, 10 s on
        play.Do("wait 2", "click " + Accept + "/giveUpBtn", "wait 1");
        Assert.True(play.Logged("插屏播放")); // option 1408 is 2
        Assert.Equal(0, play.Player.RedGiftGiveUpTimes);
    }

    [Fact]
    public void AServerErrorShowsInTipViewUntilItsAnimationEnds()
    {
        var play = RG.Fresh("main");
        play.Do("wait 2");
        AccessTokenHolder.accessToken = "expired"; // a session the server does not know
        play.Do("click StartView/redPacketBtn", "wait 0.5");
        Assert.True(play.Shown("TipView/tip/lab"));
        Assert.Equal("登录已失效，请重新登录", play.Text("TipView/tip/lab"));
        play.Do("wait 1.5");
        Assert.False(play.Shown("TipView"));
    }

    [Fact]
    public void TheStandaloneSceneAnswersKeysASDF()
    {
        var play = RG.Fresh("redgift");
        play.Do("wait 2");
        var bags = RG.Sent(S.Bag);
        play.Do("key A", "wait 0.5");
        Assert.Equal(bags + 1, RG.Sent(S.Bag));
        Assert.Equal($"{RG.Account.balance:N}", play.Text("RedGift/ExchangeIcon/BalanceText"));
        play.Do("key S", "wait 0.5");
        Assert.True(play.Shown(Accept));
        play.Do("key F", "wait 0.5");
        Assert.True(play.Shown("RedGift/ExchangeGemView"));
        Assert.False(play.Shown(Accept));
        play.Do("key D", "wait 0.5");
        Assert.True(play.Shown(Accept));
        Assert.False(play.Shown("RedGift/ExchangeGemView"));
        play.Do("click " + Accept + "/openBtn", "wait 0.5"); // ExampleRedGiftListener accepts without an ad
        Assert.True(play.Shown(Rewarded));
        Assert.False(play.Logged("激励播放"));
    }

    [Fact]
    public void WithoutATokenEverySenderButSignInDropsItsMessage()
    {
        var play = RG.Fresh("redgift");
        play.Do("key A", "key S", "wait 0.5"); // before the first sign-in, at 1 s
        Assert.Equal(0, RG.Sent(S.Bag) + RG.Sent(S.QuestState));
        play.Do("wait 1");
        Assert.Equal(1, RG.Sent(S.SignIn));
        Assert.Equal(0, RG.Sent(S.KeepAlive)); // the first tick's, sent before the reply
        play.Do("key S", "wait 0.5");
        Assert.Equal(1, RG.Sent(S.QuestState));
    }

    [Fact]
    public void AQuestStateIsUsedOnceByOpenOrByGiveUp()
    {
        var play = RG.Fresh("redgift");
        play.Do("wait 2", "key S", "wait 2.5", "click " + Accept + "/giveUpBtn", "wait 0.5");
        Assert.Equal(1, RG.Sent(S.ClaimReward));
        play.Do("key D", "click " + Accept + "/openBtn", "wait 0.5");
        Assert.Equal(1, RG.Sent(S.ClaimReward));
        Assert.False(play.Shown(Rewarded));
        play.Do("key S", "wait 0.5", "click " + Accept + "/openBtn", "wait 0.5");
        Assert.Equal(2, RG.Sent(S.ClaimReward));
        Assert.True(play.Shown(Rewarded));
        play.Do("key D", "click " + Accept + "/openBtn", "wait 0.5");
        Assert.Equal(2, RG.Sent(S.ClaimReward));
    }
}
