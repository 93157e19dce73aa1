using UnityEngine;

namespace Zalrevik
{
    public static class DateUtils
    {
        /// <summary>
        /// The epoch is UTC; a time is turned to UTC before it is subtracted.
        /// </summary>
        private static readonly System.DateTime Jan1st1970 = new System.DateTime(1970, 01, 01, 0, 0, 0);

        /// <summary>
        /// 当前时间的毫秒值
        /// DateTime.UtcNow 返回GMT时间
        /// </summary>
        public static long CurrentTimeMillis()
        {
            return (long) (System.DateTime.UtcNow - Jan1st1970).TotalMilliseconds;
        }

        public static long GetTimeMillis(System.DateTime dateTime)
        {
            return (long) (dateTime.ToUniversalTime() - Jan1st1970).TotalMilliseconds;
        }

        public static System.DateTime FromTimeMillis(long timeMillis)
        {
            // Always true, so the input is treated as milliseconds; 1000 gives 1970-01-01 00:00:01
            // UTC.
            bool isMillis = true;
            int multiplier = isMillis ? (int) (System.TimeSpan.TicksPerMillisecond)
                : (int) (System.TimeSpan.TicksPerSecond);
            return new System.DateTime(Jan1st1970.Ticks + (timeMillis * multiplier), System.DateTimeKind.Utc);
        }

        /// <summary>
        /// Compares the local date of the timestamp against the local date.
        /// </summary>
        public static bool IsToday(long timestamp)
        {
            return IsToday(FromTimeMillis(timestamp).ToLocalTime());
        }

        public static bool IsToday(System.DateTime dateTime)
        {
            // Compares only year, month and day, ignoring Kind.
            System.DateTime now = System.DateTime.Now;
            return dateTime.Year == now.Year && dateTime.Month == now.Month &&
                   dateTime.Day == now.Day;
        }
    }
}
