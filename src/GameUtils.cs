/*
 * Static helpers for epoch-millisecond time in UTC, countdown formatting, flat JSON strings, MD5
 * hex digests, version comparison, reflective type lookup and a persisted identifier. The time
 * methods all measure from one 1970 epoch field and compare against DateTime.UtcNow, so their day
 * boundaries are UTC days, not local ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class GameUtils
{
    private static readonly DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0);

    private static string CommonUtils_UUID = "__CommonUtils_UUID___";

    private static long DAY_IN_MILLIS = 1000 * 60 * 60 * 24;
    private static long HOUR_IN_MILLIS = 1000 * 60 * 60;
    private static long MINUTE_IN_MILLIS = 1000 * 60;

    /// <summary>
    /// 当前时间
    /// </summary>
    /// <returns></returns>
    public static long CurrentTimeMillis()
    {
        // Milliseconds elapsed since the epoch, truncated toward zero by the cast to long.
        return (long)(DateTime.UtcNow - Jan1st1970).TotalMilliseconds;
    }

    /// <summary>
    /// 时间戳（毫秒）转换为dateTime
    /// </summary>
    /// <param name="timeInMillis"></param>
    /// <returns></returns>
    public static DateTime ConvertTimeMillisToDateTime(long timeInMillis)
    {
        return Jan1st1970.AddMilliseconds(timeInMillis);
    }

    /// <summary>
    /// 判断是否为同一天
    /// </summary>
    /// <param name="timeInMillis"></param>
    /// <returns></returns>
    public static bool IsSameDay(long timeInMillis)
    {
        // Zero is treated as "no time recorded" and is never the same day.
        if (timeInMillis == 0) return false;
        var time = ConvertTimeMillisToDateTime(timeInMillis);
        var daytime = time.Date;
        return daytime.Equals(DateTime.UtcNow.Date);
    }

    /// <summary>
    /// 计算当天时间戳
    /// </summary>
    /// <returns></returns>
    public static long GetBeginOfToday(long timeInMillis = 0)
    {
        var dayTime = DateTime.UtcNow;
        // The default of 0 means "now". Any other value is taken as epoch milliseconds, and the
        // result is midnight UTC of that day in epoch milliseconds.
        if (timeInMillis != 0)
        {
            dayTime = ConvertTimeMillisToDateTime(timeInMillis);
        }
        var zeroTime = dayTime.Date;
        return (long)(zeroTime - Jan1st1970).TotalMilliseconds;
    }

    public static string formatLeftTime(long leftTime)
    {
        //比如 01:20:51
        var hour = leftTime / HOUR_IN_MILLIS;
        // Example: 4851000 ms gives hour 1, leaving 1251000. That gives min 20, leaving 51000,
        // which gives second 51. The result is "01:20:51". Hours above 99 print at full width.
        leftTime -= hour * HOUR_IN_MILLIS;
        var min = leftTime / MINUTE_IN_MILLIS;
        leftTime -= min * MINUTE_IN_MILLIS;
        var second = leftTime / 1000;
        var hourString = "";
        var minString = "";
        var secondString = "";
        if (hour == 0)
        {
            hourString = "00";
        }
        else
        {
            hourString = hour < 10 ? "0" + hour : "" + hour;
        }
        if (min == 0)
        {
            minString = "00";
        }
        else
        {
            minString = min < 10 ? "0" + min : "" + min;
        }
        if (second == 0)
        {
            secondString = "00";
        }
        else
        {
            secondString = second < 10 ? "0" + second : "" + second;
        }
        return string.Format("{0}:{1}:{2}", hourString, minString, secondString);
    }

    public static string DictionaryToJson(IDictionary<string, string> dict)
    {
        // Each pair becomes "key": "value", joined by commas; an empty dictionary gives "{}" and
        // every value is written as a string.
        var pairs = dict.Select(d => string.Format("\"{0}\": \"{1}\"", d.Key, d.Value));
        return "{" + string.Join(",", pairs) + "}";
    }

    public static string Capitialize(string s)
    {
        // Null or empty input returns an empty string; only the first character is uppercased and
        // the rest is left as it is.
        if (string.IsNullOrEmpty(s)) return string.Empty;
        return char.ToUpper(s[0]) + s.Substring(1);
    }
    #region message digest
    public static string Md5Encrypt(string input)
    {
        return Md5Encrypt(input, new UTF8Encoding());
    }

    public static string Md5Encrypt(string input, int length)
    {
        var result = Md5Encrypt(input, new UTF8Encoding());
        if (length == 16)
        {
            // With length 16 the middle 16 hex characters (index 8 to 23) of the 32-character
            // digest are kept. Any other length returns the full digest. Null input stays null
            // through ?.
            result = result?.Substring(8, 16);
        }
        return result;
    }

    public static string Md5Encrypt(string input, Encoding encode)
    {
        // Null or empty input returns null rather than the digest of an empty string.
        if (string.IsNullOrEmpty(input)) return null;

        var fromData = encode.GetBytes(input);
        var Hash = new MD5CryptoServiceProvider().ComputeHash(fromData);
        var result = new StringBuilder();
        for (var i = 0; i < Hash.Length; i++)
            result.Append(Hash[i].ToString("x2"));
        return result.ToString();
    }
    #endregion
    public static void RecordTime(Action action, string name = "")
    {
        long t1 = CurrentTimeMillis();
        action();
        long t2 = CurrentTimeMillis();
        Debug.Log("Execute " + name + ": " + (t2 - t1) + "ms");
    }

    /// <summary>
    /// Returns 1, -1 or 0. A part missing from one side counts as 0, so "1.2" equals "1.2.0". Parts
    /// compare numerically, so "1.10" vs "1.9" gives 1. A non-numeric part makes int.Parse throw.
    /// </summary>
    public static int CompareVersion(string versionOne, string versionTwo)
    {
        var strVersion1 = versionOne.Split('.');
        var strVersion2 = versionTwo.Split('.');
        var index = 0;
        while (true)
        {
            var a = 0;
            var b = 0;

            if (index <= strVersion1.Length - 1)
                a = int.Parse(strVersion1[index]);

            if (index <= strVersion2.Length - 1)
                b = int.Parse(strVersion2[index]);

            // Checked after parsing, so the loop ends only once both arrays are exhausted and
            // every part was equal.
            if (index >= strVersion1.Length && index >= strVersion2.Length)
                break;

            if (a > b)
                return 1;
            if (b > a)
                return -1;

            ++index;
        }
        return 0;
    }

    public static Type GetClassByName(string typeName)
    {
        Type type = null;
        var assemblies = AppDomain.CurrentDomain.GetAssemblies();
        var size = assemblies.Length;
        for (var i = 0; i < size; i += 1)
        {
            // First pass matches full type names across all loaded assemblies. The second pass
            // falls back to the simple Name and returns the first match. If neither pass matches,
            // the result is null.
            type = assemblies[i].GetType(typeName);
            if (type != null) return type;
        }
        for (var i = 0; i < size; i += 1)
        {
            var types = assemblies[i].GetTypes();
            for (int j = types.Length, k = 0; k < j; k += 1)
            {
                if (types[k].Name.Equals(typeName)) return types[k];
            }
        }
        return type;
    }

    /// <summary>
    /// 获取设备唯一标识码
    /// </summary>
    /// <returns></returns>
    public static string GetDeviceID()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    /// <summary>
    /// 获取唯一UUID
    /// </summary>
    /// <returns></returns>
    public static string NextUUID()
    {
        // The identifier is made once and stored in PlayerPrefs. Later calls return the same value
        // until that key is removed.
        if (PlayerPrefs.HasKey(CommonUtils_UUID))
        {
            return PlayerPrefs.GetString(CommonUtils_UUID);
        }
        else
        {
            // A new GUID followed by "-" and the current epoch milliseconds.
            string uuid = Guid.NewGuid() + "-" + CurrentTimeMillis();
            PlayerPrefs.SetString(CommonUtils_UUID, uuid);
            return uuid;
        }
        
    }
}
