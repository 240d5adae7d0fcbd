/*
 * Converts between DateTime values and Unix timestamps in milliseconds, and applies the server
 * time gap held in SVO once it is ready. It also formats times and durations for display. Several
 * methods add JST hours to a UTC time to get display time, and the login strings append text
 * looked up through text_mast_Proxy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TimeUtil : MonoBehaviour {

    public const int JST = 8;

    // 1970年1月1日
    private static readonly DateTime m_UnixEpoch =
            new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);


    // ================================================== //
    // Unix Time

    public static long GetNowUnixTimeStamp() {

        // Device UTC plus the server gap when it is known, so the stamp follows the server clock.
        if (SVO.isReadyTimeGapForSv) {
            var timeSpan = (DateTime.UtcNow + SVO.timeGapForSv) - m_UnixEpoch;
            return (long)timeSpan.TotalMilliseconds;
        } else {
            var timeSpan = DateTime.UtcNow - m_UnixEpoch;
            return (long)timeSpan.TotalMilliseconds;
        }
    }

    public static DateTime GetNowUnixDateTime() {

        if (SVO.isReadyTimeGapForSv) {
            // The Kind stays Utc even though the value is shifted by JST hours.
            return (DateTime.UtcNow + SVO.timeGapForSv).AddHours(JST);
        } else {
            return DateTime.UtcNow.AddHours(JST);
        }
    }

    public static DateTime GetNowDateTimeForSv() {
        if (SVO.isReadyTimeGapForSv) {
            // Local device time plus the gap, kept in local time rather than UTC.
            return DateTime.Now + SVO.timeGapForSv;
        } else {
            return DateTime.Now;
        }
    }

    public static long UnixTimeFromDateTime(DateTime datetime) {
        // ToUniversalTime treats a DateTime of Unspecified kind as local time.
        var timeSpan = datetime.ToUniversalTime() - m_UnixEpoch;
        return (long)timeSpan.TotalMilliseconds;
    }

    public static DateTime UnixTimeToDateTime(long unixTime) {
        // The result has Utc kind, and negative values give times before the epoch.
        return m_UnixEpoch.AddMilliseconds(unixTime);
    }

    public static DateTime ServerUnixTimeToDateTimeForSv(long fromServerUnixTime) {
        if (SVO.isReadyTimeGapForSv) {
            // Subtracting the gap maps a server timestamp onto the device clock, the reverse of
            // GetNowUnixTimeStamp.
            return UnixTimeToDateTime(fromServerUnixTime) - SVO.timeGapForSv;
        } else {
            return UnixTimeToDateTime(fromServerUnixTime);
        }
    }

    public static TimeSpan GetRemainTimeFromNowTime(long targetTime) {
        // Both values are millisecond stamps on the same scale, so the result is positive while
        // the target is still ahead of SVO.server_time.
        return UnixTimeToDateTime(targetTime) - UnixTimeToDateTime(SVO.server_time);
    }

    public static TimeSpan GetRemainTimeFromNowLocalTime(long targetTime) {
        return UnixTimeToDateTime(targetTime).ToLocalTime() - DateTime.Now;
    }

    public static TimeSpan GetRemainTimeFromServerTime(long targetTime) {
        // Compares local clock times, with the server gap applied only to the current time.
        return UnixTimeToDateTime(targetTime).ToLocalTime() - GetNowDateTimeForSv();
    }


    // ================================================== //
    // UI

    public static string ConvertUnixtimeToDateString(long unixTime) {
        DateTime dateTime = UnixTimeToDateTime(unixTime).AddHours(JST);
        string month = dateTime.Month.ToString("D2");
        string day = dateTime.Day.ToString("D2");
        string hour = dateTime.Hour.ToString("D2");
        string sec = dateTime.Minute.ToString("D2");
        // The output format is MM/dd HH:mm, with every part zero-padded.
        return month + "/" + day + " " + hour + ":" + sec;
    }
    public static DateTime ConvertUnixtimeToLocalDateTime(long unixTime) {
        return UnixTimeToDateTime(unixTime).AddHours(JST); ;
    }

    /// <summary>
    /// 秒から時間に変換
    /// </summary>
    /// <param name="seconds"> 秒 </param>
    /// <returns> HH:mm:ss 形式の時 </returns>
    public static string ConvertSecondToTimeString(int seconds) {
        // 3725 seconds gives 1 hour, then 2 minutes, then 5 seconds: 01:02:05. Hours of 100 or
        // more print all their digits.
        int hour = seconds / 3600;
        seconds -= hour * 3600;

        int minute = seconds / 60;
        seconds -= minute * 60;

        return hour.ToString("D2") + ":" + minute.ToString("D2") + ":" + seconds.ToString("D2");
    }

    /// <summary>
    /// 分から時間に変換
    /// </summary>
    /// <param name="minute"> 分 </param>
    /// <returns> HH:mm:ss 形式の時 </returns>
    public static string ConvertMinuteToTimeString(int minute) {
        // 135 minutes gives 02:15:00, and the seconds are always zero.
        string hour = (minute / 60).ToString("D2");
        string minu = (minute % 60).ToString("D2");

        return hour + ":" + minu + ":00";
    }

    public static string GetLoginTimeString(DateTime dateTime) {
        string lastAccessTime;
        // Picks the first unit whose test passes: Day, then Hour when it is above 1, otherwise
        // Minute.
        if (dateTime.Day != 0) {
            lastAccessTime = dateTime.Day + text_mast_Proxy.Get_string("LAST_LOGIN_TIME_DAY");
        } else if (dateTime.Hour > 1) {
            lastAccessTime = dateTime.Hour + text_mast_Proxy.Get_string("LAST_LOGIN_TIME_HOUR");
        } else {
            lastAccessTime = dateTime.Minute + text_mast_Proxy.Get_string("LAST_LOGIN_TIME_MINUTES");
        }
        return lastAccessTime;
    }
    public static string GetLoginTimeString(TimeSpan time) {
        string lastAccessTime;
        // Uses the largest nonzero component, so 1 day and 3 hours gives the day count followed by
        // the day text.
        if (time.Days != 0) {
            lastAccessTime = time.Days + text_mast_Proxy.Get_string("USER_LAST_LOGIN_TIME_DAY");
        } else if (time.Hours != 0) { // 時間
            lastAccessTime = time.Hours + text_mast_Proxy.Get_string("USER_LAST_LOGIN_TIME_HOUR");
        } else {
            lastAccessTime = time.Minutes + text_mast_Proxy.Get_string("USER_LAST_LOGIN_TIME_MINUTES");
        }
        return lastAccessTime;
    }
}
