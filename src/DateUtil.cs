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
        // The epoch is shifted into local time, so every value in this class is read against the
        // device's current time zone offset.
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        TimeSpan toNow = dt.Subtract(dtStart);
        string timeStamp = toNow.Ticks.ToString();
        // Ticks are 100 ns units, so dropping the last seven digits leaves whole seconds. Example:
        // 15000000000000000 ticks gives "1500000000". A span under one second has fewer than seven
        // digits, and Substring throws.
        timeStamp = timeStamp.Substring(0, timeStamp.Length - 7);
        return timeStamp;
    }

    public static DateTime getTime(string strtime)
    {
        string _time = strtime;
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Appending seven zeros turns seconds into ticks. Example: "1500000000" gives
        // 15000000000000000. Input that is not digits makes long.Parse throw.
        long lTime = long.Parse(_time + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        DateTime targetDt = dtStart.Add(toNow);
        return targetDt;
    }
    public static DateTime ConvertIntDateTime(double d)
    {
        DateTime time = DateTime.MinValue;
        time = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(d);
        return time;
    }
    public static double ConvertDateTimeInt(System.DateTime time)
    {
        double intResult = 0;
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        intResult = (time - startTime).TotalSeconds;
        return intResult;
    }
    public static string getTime1(string _time)
    {
        _time = _time + "0000000";

        DateTime dtStart = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        long lTime = long.Parse(_time);
        TimeSpan toNow = new TimeSpan(lTime);
        DateTime targetDt = dtStart.Add(toNow);
        string qqq = targetDt.ToString();
        // This split relies on the current culture printing month/day/year. Example: "6/15/2017
        // 10:00:00 AM" becomes "2017-6-15 10:00:00 AM". Text with no '/' comes back as it is.
        string[] qq = qqq.Split('/');

        if (qq.Length <= 1)
        {
            return qqq;
        }

        string time = qq[2].ToString().Substring(0, 4) + "-" + qq[0] + "-" + qq[1] + qq[2].ToString().Remove(0, 4);
        return time;
    }
}
