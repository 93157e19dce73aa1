/// <summary>
/// Groups text keys in a nested static class. Each field's value equals its own name, so callers
/// can refer to a key through a member instead of repeating the literal.
/// </summary>
public class R
{
    public static class strings
    {
        public static readonly string common_oxygen = "common_oxygen";
        public static readonly string common_sec_short = "common_sec_short";
        public static readonly string common_collect = "common_collect";
        public static readonly string common_collect_ad = "common_collect_ad";
        public static readonly string common_start = "common_start";
        public static readonly string balance_not_enough = "balance_not_enough";
        public static readonly string exchange_success = "exchange_success";
        public static readonly string account_not_sign_in = "account_not_sign_in";
        public static readonly string exchange_account_error = "exchange_account_error";
        public static readonly string exchange_real_name_error = "exchange_real_name_error";
        public static readonly string exchange_phone_error = "exchange_phone_error";
    }
}
