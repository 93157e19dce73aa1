/*
 * Exercises the red-gift exchange screens in the main scene against the RG test server: the gem
 * view with balance and amount options, the input form, the success and history views, and the
 * native ad that hides while those overlays are open. Opened waits for sign-in and sets the server
 * balance before opening, so the screen shows the balance of that moment; later changes to
 * RG.Account reach only the server's checks. Submit ticks the rule toggle and an option before
 * pressing submit. hbType in the bound RedGiftProperties decides whether a submit opens the form
 * (2) or exchanges at once (3).
 */
using System.Linq;
using RedGift;
using UnityEngine.UI;
using Xunit;
using S = RedGiftServer.GameServer;

public class ExchangeTests
{
    /// <summary>
    /// Tip is the label of the notice view that carries every error and success message checked
    /// here.
    /// </summary>
    private const string Gem = "RedGift/ExchangeGemView", Input = "RedGift/ExchangeInputView", Tip = "TipView/tip/lab";

    /// <summary>
    /// Options are clones under OptionGroup; [i] picks the i-th child of that name in order.
    /// </summary>
    private static string Option(int i) => Gem + "/OptionGroup/GemOption(Clone)[" + i + "]";

    /// <summary>main, signed in, the server holding this balance, the exchange screen opened from the start screen.</summary>
    private static Play Opened(double balance)
    {
        var play = RG.Fresh("main");
        play.Do("wait 2");
        RG.Account.balance = balance;
        play.Do("click StartView/redPacketBtn", "wait 0.5");
        return play;
    }

    /// <summary>Picks an option with the rule toggle on and submits it.</summary>
    private static void Submit(Play play, int option)
    {
        play.Do($"toggle {Gem}/RuleToggle on", $"toggle {Option(option)} on", $"click {Gem}/SubmitButton", "wait 0.5");
    }

    private static string Form(Play play, string account, string name, string phone)
    {
        play.Do($"text {Input}/AccountText {account}", $"text {Input}/RealNameText {name}", $"text {Input}/PhoneText {phone}",
            $"click {Input}/SubmitButton", "wait 0.5");
        return play.Text(Tip);
    }

    /// <summary>
    /// Written into the bound instance, so the value holds for the rest of the test with no
    /// restart.
    /// </summary>
    private static void HbType(int value) => StrangeIocUtils.GetInstance<RedGiftProperties>().hbType = value;

    /// <summary>
    /// Only the latest log line holding the native-ad marker counts; the ad is taken as shown when
    /// that line also holds the play marker.
    /// </summary>
    private static bool NativeAdShown(Play play) => play.Log.Last(l => l.Contains("源生")).Contains("播放");

    [Fact]
    public void TheExchangeScreenOpensWhenSignedInWithBalanceOptionsAndNativeAd()
    {
        var play = RG.Fresh("main");
        // Sign-in has not finished before the 2 s wait, so the press shows only the not-signed-in
        // notice.
        play.Do("click StartView/redPacketBtn", "wait 0.2"); // before sign-in
        Assert.False(play.Shown(Gem));
        Assert.Equal("账号未登录", play.Text(Tip));
        play.Do("wait 2");
        RG.Account.balance = 1.5;
        play.Do("click StartView/redPacketBtn", "wait 0.5");
        Assert.True(play.Shown(Gem));
        // Expected texts use the N format in the current culture, and the screen's text must match
        // them.
        Assert.Equal($"{1.5:N}", play.Text(Gem + "/BalanceText"));
        // Four options from the server's amounts; only the first has the newbie icon.
        Assert.Equal(4, play.Find(Gem + "/OptionGroup").transform.childCount);
        Assert.Equal($"{0.3:N}元", play.Text(Option(0) + "/Text"));
        Assert.Equal($"{50:N}元", play.Text(Option(3) + "/Text"));
        Assert.True(play.Shown(Option(0) + "/NewbieIcon"));
        Assert.False(play.Shown(Option(1) + "/NewbieIcon"));
        Assert.True(NativeAdShown(play));
        // Reopening from the in-game icon shows the screen again.
        play.Do($"click {Gem}/CloseButton", "click RedGift/ExchangeIcon", "wait 0.5");
        Assert.True(play.Shown(Gem));
    }

    [Fact]
    public void SubmitNeedsTheRuleToggleThenOpensTheFormOrWithHbType3ExchangesAtOnce()
    {
        var play = Opened(10);
        // With the rule toggle off the submit opens nothing.
        play.Do($"toggle {Option(0)} on", $"click {Gem}/SubmitButton", "wait 0.5");
        Assert.False(play.Shown(Input));
        Submit(play, 2);
        Assert.Equal("余额不足", play.Text(Tip));
        Assert.False(play.Shown(Input));
        play.Do("wait 1.5");
        Assert.False(play.Shown("TipView")); // hidden after its animation
        Submit(play, 0);
        // Option 0 is 0.3, and the form shows it as the amount.
        Assert.Equal($"提现金额：{0.3:N}元", play.Text(Input + "/AmountText"));
        play.Do($"click {Input}/CloseButton");
        // With hbType 3 the submit skips the form and exchanges at once: 10 − 0.3 leaves 9.7 on
        // the server.
        HbType(3);
        Submit(play, 0);
        Assert.False(play.Shown(Input));
        Assert.Equal("兑换成功", play.Text(Tip));
        Assert.Equal(9.7, RG.Account.balance, 2);
        play.Do("wait 1.5");
        Assert.False(play.Shown("TipView")); // the next notice played and hid again
    }

    [Fact]
    public void AValidFormExchangesAndARefusedAmountComesBackAsANotice()
    {
        var play = Opened(10);
        // Option 1 is 10: it passes the screen's check against the 10 it loaded, but the server
        // holds 5, so the server's refusal comes back as the tip and no success view opens.
        RG.Account.balance = 5; // spent elsewhere: the screen still shows 10
        Submit(play, 1);
        Assert.Equal("余额不足", Form(play, "a@b.c", "张三", "13800000000"));
        Assert.False(play.Shown("ExchangeSuccView"));
        play.Do($"click {Input}/CloseButton");
        Submit(play, 0);
        // The form still holds the fields from the refused try, so pressing submit alone sends
        // them: 5 − 0.3 = 4.7.
        play.Do($"click {Input}/SubmitButton", "wait 0.5");
        Assert.Equal(4.7, RG.Account.balance, 2);
        Assert.Equal($"{4.7:N}", play.Text(Gem + "/BalanceText"));
        Assert.False(play.Shown(Input));
        // The success view shows the id of the server's latest order and the account marked as
        // bound.
        Assert.Equal((string)RG.Account.orders.Last()["id"], play.Text("ExchangeSuccView/OrderNumText"));
        Assert.Equal("a@b.c(已绑定)", play.Text("ExchangeSuccView/AccountText"));
    }

    [Fact]
    public void HistoryListsTheOrdersOrShowsItsEmptyText()
    {
        var play = Opened(10);
        // With no orders on the server the view shows only its empty text.
        RG.Account.orders.Clear();
        play.Do($"click {Gem}/HistoryButton", "wait 0.5");
        Assert.True(play.Shown("ExchangeHistoryView/EmptyHistoryText"));
        Assert.False(play.Shown("ExchangeHistoryView/ItemGroup"));
        play.Do("click ExchangeHistoryView/CloseButton");
        HbType(3);
        Submit(play, 0);
        play.Do($"click {Gem}/HistoryButton", "wait 0.5");
        // Single: the one instant exchange made exactly one order.
        var order = RG.Account.orders.Single();
        const string item = "ExchangeHistoryView/ItemGroup/HistoryItem(Clone)";
        Assert.Equal("订单号:" + order["id"], play.Text(item + "/OrderNumText"));
        Assert.Equal("日期:" + order["createdAt"], play.Text(item + "/CreateDateText"));
        Assert.Equal($"金额:{0.3:N}", play.Text(item + "/AmountText"));
        Assert.False(play.Shown("ExchangeHistoryView/EmptyHistoryText"));
    }

    [Fact]
    public void TheRuleLinkOpensTheRuleFileUrl()
    {
        var play = Opened(10);
        play.Do($"click {Gem}/RuleLinkButton");
        Assert.True(play.Logged("[Application] OpenURL " + StrangeIocUtils.GetInstance<RedGiftProperties>().ruleFileUrl));
    }

    [Fact]
    public void TheNativeAdIsHiddenWhileHistoryInputOrSuccessShows()
    {
        // Each overlay hides the native ad while it is open, and closing it shows the ad again;
        // Form submits, so the success view is the overlay after it.
        var play = Opened(10);
        play.Do($"click {Gem}/HistoryButton", "wait 0.5");
        Assert.False(NativeAdShown(play));
        play.Do("click ExchangeHistoryView/CloseButton");
        Assert.True(NativeAdShown(play));
        Submit(play, 0);
        Assert.False(NativeAdShown(play));
        play.Do($"click {Input}/CloseButton");
        Assert.True(NativeAdShown(play));
        Submit(play, 0);
        Form(play, "a@b.c", "张三", "13800000000");
        Assert.True(play.Shown("ExchangeSuccView"));
        Assert.False(NativeAdShown(play));
        play.Do("click ExchangeSuccView/CloseButton");
        Assert.True(NativeAdShown(play));
    }

    [Fact]
    public void TheFormChecksAccountThenNameThenAPhoneOfAtLeast11()
    {
        var play = Opened(10);
        Submit(play, 0);
        // Checks run account, then name, then phone: the whitespace account fails first although
        // the other fields are bad too, and whitespace counts as empty.
        Assert.Equal("请输入正确的支付宝账号", Form(play, " ", "", "1"));
        Assert.Equal("请输入真实姓名", Form(play, "a@b.c", " ", "1"));
        // After the switch to English the next tip is in English; the phone check refuses 10
        // digits and accepts 11.
        StrangeIocUtils.GetContextDispatcher().Dispatch(ApplicationCmd.Setting_SetItemValueReq, new object[] { SettingItemType.SettingLocale, Zalrevik.Locale.ENGLISH });
        Assert.Equal("Please enter a valid phone number", Form(play, "a@b.c", "张三", "1380000000"));
        // No exchange request goes out until the form passes; RG.Sent counts requests of that
        // kind.
        Assert.Equal(0, RG.Sent(S.Exchange));
        Form(play, "a@b.c", "张三", "13800000000");
        Assert.Equal(1, RG.Sent(S.Exchange));
    }

    [Fact]
    public void AnAmountEqualToTheBalancePassesBothBalanceChecks()
    {
        var play = Opened(10);
        Submit(play, 1);
        // Option 1 equals the balance of 10: the screen lets it through to the form, and with
        // hbType 3 the manager exchanges it down to 0.
        Assert.True(play.Shown(Input)); // the screen's check (hbType 2)
        play.Do($"click {Input}/CloseButton");
        HbType(3);
        Submit(play, 1); // the manager's check
        Assert.Equal("兑换成功", play.Text(Tip));
        Assert.Equal(0, RG.Account.balance);
    }

    [Fact]
    public void EachBagReplyRebuildsTheOptionList()
    {
        // WithdrawalAmounts is shared server state; the finally puts it back for later tests.
        var amounts = Play.Server.WithdrawalAmounts;
        try
        {
            var play = Opened(10);
            play.Do($"toggle {Option(1)} on");
            Play.Server.WithdrawalAmounts = new[] {1.0, 2.0};
            // After each close and reopen the list is rebuilt from the reply: two children, not
            // added to the old four. The newbie icon is on the first, and the earlier pick of
            // option 1 is not kept.
            play.Do($"click {Gem}/CloseButton", "click RedGift/ExchangeIcon", "wait 0.5",
                $"click {Gem}/CloseButton", "click RedGift/ExchangeIcon", "wait 0.5");
            var group = play.Find(Gem + "/OptionGroup").transform;
            Assert.Equal(2, group.childCount);
            Assert.Equal($"{1:N}元", play.Text(Option(0) + "/Text"));
            Assert.Equal($"{2:N}元", play.Text(Option(1) + "/Text"));
            Assert.True(play.Shown(Option(0) + "/NewbieIcon"));
            Assert.False(play.Find(Option(1)).GetComponent<Toggle>().isOn);
        }
        finally
        {
            Play.Server.WithdrawalAmounts = amounts;
        }
    }
}
