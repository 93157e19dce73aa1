using System.Collections.Generic;
using System.Linq;
using RedGift;
using UnityEngine;
using WechatSdk;
using Xunit;

/// <summary>
/// Linking WeChat: the gem view's connect button, the WeChat helper behind the Android bridge, the server's link.
/// </summary>
public class WechatTests
{
    private const string View = "Canvas/RedGift/ExchangeGemView/WechatView";
    private const string NoNickname = "NicknameText (300,1720) \"\"";

    // One device, so one server account for all tests: no link is left from an earlier test.
    public WechatTests()
    {
        foreach (var account in Play.Server.Accounts.Values) account.connections.Clear();
    }

    private static RedGiftServer.GameServer.Account Account() => Play.Server.Accounts.Values.Single(a => a.token == AccessTokenHolder.accessToken);

    [Fact]
    public void ConnectShowsTheWechatNicknameAndAvatarAndTheServerHoldsTheLink()
    {
        var play = Play.NewPlayer();
        play.Do("wait 2", "click redPacketBtn", "wait 1");
        Assert.Contains(NoNickname, play.Dump(View));

        play.Do("click ConnectButton", "wait 1");

        var view = play.Dump(View);
        Assert.Contains("NicknameText (300,1720) \"" + WechatHelper.Nickname + "\"", view);
        Assert.Contains("HeadImage (110,1720) img=" + Zalrevik.Env.Get(GameHttpService.ServerUrlKey) + "/avatar.png", view);
        var link = Account().connections["7"];
        Assert.Equal(WechatHelper.OpenId, (string)link["providerUserId"]);
        Assert.Equal(WechatHelper.Nickname, (string)link["displayName"]);

        // Started again: the link comes back with the sign-in, while the gem view is hidden, and no avatar load is tried then.
        play = Play.Restart();
        play.Do("wait 2", "click redPacketBtn", "wait 1");
        Assert.Contains("NicknameText (300,1720) \"" + WechatHelper.Nickname + "\"", play.Dump(View));
        Assert.False(play.Logged("Coroutine couldn't be started"));
    }

    /// <summary>A WeChat helper that answers each step at once with the reply set for it, and records the callbacks it made.</summary>
    private class ScriptedHelper
    {
        public readonly List<string> Called = new List<string>();
        private readonly AndroidJavaProxy _listener;
        private readonly string[] _replies;

        public ScriptedHelper(AndroidJavaProxy listener, string[] replies) { _listener = listener; _replies = replies; }
        public void initialize(string appId, string appSecret) { }
        public void authorize() => Reply("onAuthorizeResult", 0);
        public void exchangeAccessToken(string code) => Reply("onAccessToken", 1);
        public void getUserInfo(string accessToken, string openid) => Reply("onUserInfo", 2);

        private void Reply(string callback, int step)
        {
            Called.Add(callback);
            _listener.Invoke(callback, new object[] {_replies[step]});
        }
    }

    [Fact]
    public void AnUnsuccessfulWechatReplyEndsTheChainWithoutAnError()
    {
        var play = Play.NewPlayer();
        var replies = new string[3];
        ScriptedHelper helper = null;
        AndroidBridge.RegisterObject(WechatHelper.JavaClass, args => helper = new ScriptedHelper((AndroidJavaProxy)args[0], replies));
        const string code = "{\"errcode\":0,\"code\":\"c1\"}", token = "{\"access_token\":\"t1\",\"openid\":\"o1\"}",
            user = "{\"openid\":\"o1\",\"nickname\":\"n1\",\"headimgurl\":\"\"}";
        var cases = new[]
        {
            (new[] {"{\"errcode\":-2,\"errmsg\":\"user cancel\"}", token, user}, "onAuthorizeResult"),
            (new[] {code, "{\"errcode\":40029,\"errmsg\":\"invalid code\"}", user}, "onAccessToken"),
            (new[] {code, token, "{\"errcode\":40001,\"errmsg\":\"invalid credential\"}"}, "onUserInfo"),
        };
        play.Do("wait 2", "click redPacketBtn", "wait 1");

        foreach (var (answers, last) in cases)
        {
            answers.CopyTo(replies, 0);
            helper?.Called.Clear();
            play.Do("click ConnectButton", "wait 1");

            Assert.Equal(last, helper.Called.Last());
            Assert.Contains(NoNickname, play.Dump(View));
        }
        Assert.Empty(Account().connections);
        Assert.False(play.Logged("[RedGift] Notice"));
    }
}
