/// <summary>
/// Message type ids. The string values, not the field names, identify each message, so renaming a
/// field leaves the message unchanged while editing a value changes it.
/// </summary>
public class MessageTypeEum
{

    public static readonly string account_sign_in_social = "account_sign_in_social";
    public static readonly string system_keep_alive = "system_keep_alive";
    public static readonly string system_error = "system_error";
    public static readonly string system_client_report = "system_client_report";

    public static readonly string Ball_getMyEat = "redHong_m103001";
    public static readonly string Ball_getBallState = "redHong_m103002";
    public static readonly string Ball_openBall = "redHong_m103003";
    public static readonly string Ball_Fieldscak = "redHong_m103004";
    public static readonly string Ball_getKnapsackOrders = "redHong_m103005";

    public static readonly string system_getGameOptionValue = "system_getGameOptionValue";




}
