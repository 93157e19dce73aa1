public class R
{
    /// <summary>
    /// Each value equals its field name; keep the two in step when renaming.
    /// </summary>
    public static class strings
    {
        public static readonly string common_oxygen = "common_oxygen";
        public static readonly string common_sec_short = "common_sec_short";
        public static readonly string common_collect = "common_collect";
        public static readonly string common_collect_ad = "common_collect_ad";
        public static readonly string common_start = "common_start";
    }
}
