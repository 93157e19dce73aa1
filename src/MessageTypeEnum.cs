/// <summary>
/// Wire names of the game server's messages. GameHttpService sends one of these as a request's
/// "type" and uses the reply's "type" to choose its Sc class, so each string must match the server
/// exactly. system_error only ever arrives as a reply, and system_client_report has no reply class.
/// </summary>
public class MessageTypeEnum
{

    public static readonly string account_signInSocial = "account_sign_in_social";
    public static readonly string account_connectSocial = "account_connect_social";
    public static readonly string account_getSocialConnections = "account_get_social_connections";
    public static readonly string system_keepAlive = "system_keep_alive";
    public static readonly string system_error = "system_error";
    public static readonly string system_client_report = "system_client_report";

    public static readonly string redQuest_getQuestBag = "redHong_m103001";
    public static readonly string redQuest_getQuestState = "redHong_m103002";
    public static readonly string redQuest_claimQuestReward = "redHong_m103003";
    public static readonly string redQuest_exchangeGem = "redHong_m103004";
    public static readonly string redQuest_getExchangeOrders = "redHong_m103005";

    public static readonly string system_getGameOptionValue = "system_getGameOptionValue";




}
