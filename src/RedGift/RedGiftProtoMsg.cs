using System.Collections.Generic;

namespace RedGift
{
    /// <summary>A Cs RedGiftExchange ProtoMsg: cash out amount to an Alipay account.</summary>
    public class CsRedGiftExchange : BasedProtoMsg
    {
        public double amount { get; set; }
        public string alipayAccount { get; set; }
        public string realName { get; set; }
        public string mobilePhone { get; set; }
    }

    /// <summary>A Sc RedGiftExchange ProtoMsg</summary>
    public class ScRedGiftExchange : BasedProtoMsg
    {
        /// <summary>The wallet after the exchange.</summary>
        public PsRedGiftBag wallet { get; set; }
        public PsRedGiftGemOrder withdrawalOrder { get; set; }
    }

    /// <summary>A Cs RedGiftBag ProtoMsg</summary>
    public class CsRedGiftBag : BasedProtoMsg
    {
    }

    /// <summary>A Sc RedGiftBag ProtoMsg</summary>
    public class ScRedGiftBag : BasedProtoMsg
    {
        public PsRedGiftBag wallet { get; set; }
    }

    /// <summary>A Ps RedGiftBag ProtoMsg: the balance and the amounts that may be cashed out.</summary>
    public class PsRedGiftBag : BasedProtoMsg
    {
        public double balance { get; set; }
        public List<PsRedGiftGoodsOpt> withdrawalOpts { get; set; }
    }

    /// <summary>A Ps RedGiftGoodsOpt ProtoMsg</summary>
    public class PsRedGiftGoodsOpt : BasedProtoMsg
    {
        /// <summary>1 = newbie option.</summary>
        public int type { get; set; }
        public double amount { get; set; }
    }

    /// <summary>A Ps RedGiftGemOrder ProtoMsg: one withdrawal order.</summary>
    public class PsRedGiftGemOrder : BasedProtoMsg
    {
        public string id { get; set; }
        public double amount { get; set; }
        public string createdAt { get; set; }
        public string alipayAccount { get; set; }
    }

    /// <summary>A Cs RedGiftExchangeHistory ProtoMsg</summary>
    public class CsRedGiftExchangeHistory : BasedProtoMsg
    {
    }

    /// <summary>A Sc RedGiftExchangeHistory ProtoMsg</summary>
    public class ScRedGiftExchangeHistory : BasedProtoMsg
    {
        public List<PsRedGiftGemOrder> orders { get; set; }
    }

    /// <summary>A Cs RedGiftQuestState ProtoMsg</summary>
    public class CsRedGiftQuestState : BasedProtoMsg
    {
        public int redPacketType { get; set; }
        public int redPacketParam { get; set; }
    }

    /// <summary>A Sc RedGiftQuestState ProtoMsg</summary>
    public class ScRedGiftQuestState : BasedProtoMsg
    {
        public int redPacketType { get; set; }
        /// <summary>Claims this quest once, by open or by give-up.</summary>
        public string redPacketToken { get; set; }
        /// <summary>0 = the quest may be accepted.</summary>
        public int stateCode { get; set; }
    }

    /// <summary>A Cs RedGiftOpenReward ProtoMsg</summary>
    public class CsRedGiftOpenReward : BasedProtoMsg
    {
        public string redPacketToken { get; set; }
        /// <summary>1 = given up: the quest is used up without a reward.</summary>
        public int giveUpFlag { get; set; }
    }

    /// <summary>A Sc RedGiftOpenReward ProtoMsg</summary>
    public class ScRedGiftOpenReward : BasedProtoMsg
    {
        public int giveUpFlag { get; set; }
        public PsRedGiftBag wallet { get; set; }
        public double redPacketAmount { get; set; }
    }

    /// <summary>A Cs SystemKeepAlive ProtoMsg</summary>
    public class CsSystemKeepAlive : BasedProtoMsg
    {
        public string clientTimeMillis { get; set; }
        public string pingTimeMillis { get; set; }
    }

    /// <summary>A Sc SystemKeepAlive ProtoMsg</summary>
    public class ScSystemKeepAlive : BasedProtoMsg
    {
        public string serverTimeMillis { get; set; }
    }

    /// <summary>A Cs SystemClientReport ProtoMsg: a key and up to five values, for the server's log.</summary>
    public class CsSystemClientReport : BasedProtoMsg
    {
        public string key { get; set; }
        public string value { get; set; }
        public string value2 { get; set; }
        public string value3 { get; set; }
        public string value4 { get; set; }
        public string value5 { get; set; }
    }

    /// <summary>A Cs SystemOptionValue ProtoMsg: asks for a game option of this app version.</summary>
    public class CsSystemOptionValue : BasedProtoMsg
    {
        public string appVersion { get; set; }
        public string optionId { get; set; }
    }

    /// <summary>A Sc SystemOptionValue ProtoMsg</summary>
    public class ScSystemOptionValue : BasedProtoMsg
    {
        public string optionId { get; set; }
        public string value { get; set; }
    }

    /// <summary>A Sc SystemError ProtoMsg: the server refused a request.</summary>
    public class ScSystemError : BasedProtoMsg
    {
        public string message { get; set; }
    }
}
