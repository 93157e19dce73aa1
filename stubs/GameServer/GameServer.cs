// Stand-in for the game server of the red-gift module: the logic, callable in-process (tests) or hosted by Program.
using System;
using System.Collections.Generic;
using LitJson;

namespace RedGiftServer
{
    /// <summary>
    /// Answers one client message at a time from state held in memory. Wire format (the client is RedGift.GameHttpService):
    /// request {"type": message type, "token": access token or null, "data": {fields}}, reply {"type", "data"};
    /// a refused request answers {"type": "system_error", "data": {"message": text}}.
    /// </summary>
    public class GameServer
    {
        public const string SignIn = "account_sign_in_social", ConnectSocial = "account_connect_social",
            SocialConnections = "account_get_social_connections", KeepAlive = "system_keep_alive", Error = "system_error",
            ClientReport = "system_client_report", OptionValue = "system_getGameOptionValue", Bag = "redHong_m103001",
            QuestState = "redHong_m103002", ClaimReward = "redHong_m103003", Exchange = "redHong_m103004",
            ExchangeOrders = "redHong_m103005";

        public class Account
        {
            public int userId;
            public string token;
            public double balance;
            /// <summary>The open quest of each red-packet type: its token, used up by one claim.</summary>
            public readonly Dictionary<int, string> quests = new Dictionary<int, string>();
            public readonly List<JsonData> orders = new List<JsonData>();
            public readonly Dictionary<string, JsonData> connections = new Dictionary<string, JsonData>();
        }

        /// <summary>Accounts by "providerId/providerUserId" of their sign-in.</summary>
        public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
        private readonly Dictionary<string, Account> _byToken = new Dictionary<string, Account>();
        /// <summary>Game options by option id, answered to system_getGameOptionValue.</summary>
        public readonly Dictionary<string, string> Options = new Dictionary<string, string>();
        public double QuestAmount = 0.5;
        public double[] WithdrawalAmounts = {0.3, 10, 20, 50};
        public Action<string> Log = Console.WriteLine;
        private int _orderSeq;

        public string Handle(string json)
        {
            lock (this)
            {
                string type = null, reply;
                try
                {
                    var request = JsonMapper.ToObject(json);
                    type = Str(request, "type");
                    var data = Get(request, "data");
                    var token = Str(request, "token");
                    Log($"[GameServer] <- {type} token={token} {(data == null ? "{}" : data.ToJson())}");
                    reply = Reply(type, Answer(type, token, data));
                }
                catch (RefusedException e)
                {
                    reply = Reply(Error, Obj("message", e.Message));
                }
                catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is FormatException)
                {
                    reply = Reply(Error, Obj("message", "bad request: " + e.Message));
                }
                Log("[GameServer] -> " + reply);
                return reply;
            }
        }

        private JsonData Answer(string type, string token, JsonData data)
        {
            if (type == null) throw new RefusedException("bad request");
            if (type == SignIn) return SignInSocial(data);
            Account account;
            if (token == null || !_byToken.TryGetValue(token, out account)) throw new RefusedException("登录已失效，请重新登录");
            switch (type)
            {
                case KeepAlive: return Obj("serverTimeMillis", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString());
                case ClientReport: return Obj();
                case OptionValue:
                    var optionId = Str(data, "optionId");
                    string value;
                    Options.TryGetValue(optionId ?? "", out value);
                    return Obj("optionId", optionId, "value", value);
                case Bag: return Obj("wallet", Wallet(account));
                case QuestState:
                    var packetType = (int) Num(data, "redPacketType");
                    var questToken = Guid.NewGuid().ToString("N");
                    account.quests[packetType] = questToken;
                    return Obj("redPacketType", packetType, "redPacketToken", questToken, "stateCode", 0);
                case ClaimReward: return Claim(account, data);
                case Exchange: return ExchangeGem(account, data);
                case ExchangeOrders:
                    var orders = new JsonData();
                    orders.SetJsonType(JsonType.Array);
                    for (var i = account.orders.Count - 1; i >= 0; i--) orders.Add(account.orders[i]);
                    return Obj("orders", orders);
                case ConnectSocial:
                    var providerId = Str(data, "providerId");
                    if (string.IsNullOrEmpty(providerId) || string.IsNullOrEmpty(Str(data, "providerUserId")))
                        throw new RefusedException("关联信息不完整");
                    account.connections[providerId] = Obj("providerId", providerId, "providerUserId", Str(data, "providerUserId"),
                        "displayName", Str(data, "nickname"), "imageUrl", Str(data, "imageUrl"));
                    return Obj("resultCode", 0);
                case SocialConnections:
                    var list = new JsonData();
                    list.SetJsonType(JsonType.Array);
                    foreach (var connection in account.connections.Values) list.Add(connection);
                    return Obj("connections", list);
            }
            throw new RefusedException("unknown message type " + type);
        }

        private JsonData SignInSocial(JsonData data)
        {
            var key = Str(data, "providerId") + "/" + Str(data, "providerUserId");
            Account account;
            if (!Accounts.TryGetValue(key, out account))
            {
                account = new Account {userId = Accounts.Count + 1, token = Guid.NewGuid().ToString("N")};
                Accounts[key] = account;
                _byToken[account.token] = account;
            }
            return Obj("accessToken", account.token, "userId", account.userId);
        }

        private JsonData Claim(Account account, JsonData data)
        {
            var questToken = Str(data, "redPacketToken");
            var packetType = -1;
            foreach (var quest in account.quests)
                if (quest.Value == questToken) packetType = quest.Key;
            if (packetType < 0) throw new RefusedException("红包已失效");
            account.quests.Remove(packetType);
            var giveUp = (int) Num(data, "giveUpFlag");
            var amount = giveUp == 1 ? 0 : QuestAmount;
            account.balance = Math.Round(account.balance + amount, 2);
            return Obj("giveUpFlag", giveUp, "wallet", Wallet(account), "redPacketAmount", amount);
        }

        private JsonData ExchangeGem(Account account, JsonData data)
        {
            var amount = Num(data, "amount");
            if (amount <= 0) throw new RefusedException("提现金额无效");
            if (amount > account.balance) throw new RefusedException("余额不足");
            account.balance = Math.Round(account.balance - amount, 2);
            var order = Obj("id", (++_orderSeq).ToString("D8"), "amount", amount,
                "createdAt", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "alipayAccount", Str(data, "alipayAccount"));
            account.orders.Add(order);
            return Obj("wallet", Wallet(account), "withdrawalOrder", order);
        }

        private JsonData Wallet(Account account)
        {
            var options = new JsonData();
            options.SetJsonType(JsonType.Array);
            for (var i = 0; i < WithdrawalAmounts.Length; i++)
                options.Add(Obj("type", i == 0 ? 1 : 0, "amount", WithdrawalAmounts[i]));
            return Obj("balance", account.balance, "withdrawalOpts", options);
        }

        private static string Reply(string type, JsonData data)
        {
            return Obj("type", type, "data", data).ToJson();
        }

        /// <summary>An object of alternating keys and values (string, int, double, JsonData or null).</summary>
        private static JsonData Obj(params object[] pairs)
        {
            var o = new JsonData();
            o.SetJsonType(JsonType.Object);
            for (var i = 0; i < pairs.Length; i += 2)
                o[(string) pairs[i]] = pairs[i + 1] as JsonData ?? (pairs[i + 1] == null ? null : new JsonData(pairs[i + 1]));
            return o;
        }

        private static JsonData Get(JsonData o, string key)
        {
            return o != null && o.IsObject && o.ContainsKey(key) ? o[key] : null;
        }

        private static string Str(JsonData o, string key)
        {
            var v = Get(o, key);
            return v == null ? null : v.IsString ? (string) v : v.ToJson();
        }

        private static double Num(JsonData o, string key)
        {
            var v = Get(o, key);
            if (v == null) return 0;
            if (v.IsDouble) return (double) v;
            if (v.IsInt) return (int) v;
            if (v.IsLong) return (long) v;
            return double.Parse(v.ToString(), System.Globalization.CultureInfo.InvariantCulture);
        }

        private class RefusedException : Exception
        {
            public RefusedException(string message) : base(message) { }
        }
    }
}
