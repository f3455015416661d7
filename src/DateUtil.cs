/*
 * Converts between Unix-epoch seconds, given as strings or doubles, and DateTime values, and
 * formats dates with the invariant culture so the output does not depend on the device's language.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

public static class DateUtil
{
    public static string getMyDate(string format, string timeLong)
    {
        return getTime(timeLong).ToString(format, DateTimeFormatInfo.InvariantInfo);
    }

    public static string getMyDate(string format, DateTime time)
    {

        return time.ToString(format, DateTimeFormatInfo.InvariantInfo);
    }
    public static string getTimeStamp(DateTime dt)
    {
        // Local times are read against the device's time zone offset at that date, daylight saving
        // included.
        DateTime dtStart = new DateTime(1970, 1, 1);
        TimeSpan toNow = dt.ToUniversalTime().Subtract(dtStart);
        string timeStamp = toNow.Ticks.ToString();
        // Dropping the last seven digits divides the tick count by ten million and truncates to
        // whole seconds: 15,000,000 ticks (1.5 s) becomes "1". A count with fewer than seven
        // digits makes the length negative and Substring throws.
        timeStamp = timeStamp.Substring(0, timeStamp.Length - 7);
        return timeStamp;
    }

    public static DateTime getTime(string strtime)
    {
        DateTime dtStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // Appending seven zeros turns seconds into ticks: "90" becomes 900,000,000 ticks, which is
        // 90 seconds after the epoch in UTC, then shown in local time. Non-numeric text throws
        // from long.Parse.
        long lTime = long.Parse(strtime + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        DateTime targetDt = dtStart.Add(toNow).ToLocalTime();
        return targetDt;
    }
    public static DateTime ConvertIntDateTime(double d)
    {
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(d).ToLocalTime();
    }
    public static double ConvertDateTimeInt(System.DateTime time)
    {
        System.DateTime startTime = new System.DateTime(1970, 1, 1);
        // Subtraction ignores Kind, so startTime acts as the UTC epoch once time is converted.
        // Fractional seconds are kept.
        return (time.ToUniversalTime() - startTime).TotalSeconds;
    }
    public static string getTime1(string _time)
    {
        _time = _time + "0000000";

        DateTime dtStart = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        long lTime = long.Parse(_time);
        TimeSpan toNow = new TimeSpan(lTime);
        DateTime targetDt = dtStart.Add(toNow).ToLocalTime();
        string invariantText = targetDt.ToString(DateTimeFormatInfo.InvariantInfo);
        // The invariant culture prints month/day/year, whatever the device's culture. Example:
        // "06/15/2017 10:00:00" becomes "2017-06-15 10:00:00".
        string[] parts = invariantText.Split('/');

        // Fewer than two parts means no slash was found, so the text is returned unchanged rather
        // than reading parts that are not there.
        if (parts.Length <= 1)
        {
            return invariantText;
        }

        return parts[2].Substring(0, 4) + "-" + parts[0] + "-" + parts[1] + parts[2].Remove(0, 4);
    }
}
