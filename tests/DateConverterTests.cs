/*
 * Checks DateUtil's conversions between Unix seconds and local DateTime values, and Converter's
 * byte-order swaps. The expected instant is fixed in UTC and turned local with ToLocalTime, so the
 * first test passes in any machine time zone. The second pins TZ to New York and the culture to
 * en-GB and restores both in finally, clearing TimeZoneInfo's cache each time so that the change
 * takes effect.
 */
using System;
using System.Globalization;
using Xunit;

public class DateConverterTests
{
    // 1500000000 s = 17361 days + 9600 s after the epoch: 2017-07-14 02:40:00 UTC.
    static readonly DateTime Utc = new DateTime(2017, 7, 14, 2, 40, 0);

    /// <summary>
    /// This is a property, so it is recomputed on each read and follows whatever local zone is in
    /// effect at that moment.
    /// </summary>
    static DateTime Local
    {
        get { return Utc.ToLocalTime(); }
    }

    [Fact]
    public void DateUtilTurnsSecondsIntoDatesAndBack()
    {
        DateTime t = DateUtil.getTime("1500000000");
        Assert.Equal(Local, t);
        // The extra 0.9 s still gives 1500000000, so getTimeStamp does not round up to the next
        // second.
        Assert.Equal("1500000000", DateUtil.getTimeStamp(t.AddMilliseconds(900)));
        // The double conversions keep fractions: half a second appears as .5 in both directions.
        Assert.Equal(t.AddMilliseconds(500), DateUtil.ConvertIntDateTime(1500000000.5));
        Assert.Equal(1500000000.5, DateUtil.ConvertDateTimeInt(t.AddMilliseconds(500)));
        string expected = Local.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
        Assert.Equal(expected, DateUtil.getMyDate("yyyy-MM-dd HH:mm", "1500000000"));
        Assert.Equal(expected, DateUtil.getMyDate("yyyy-MM-dd HH:mm", t));
    }

    // getTime1 put two spaces between date and time. A day/month/year
    // culture swapped day and month. A date in daylight saving time took the epoch's
    // offset, an hour off.
    [Fact]
    public void GetTime1AndDatesInSummerTimeInAnyCulture()
    {
        CultureInfo old = CultureInfo.CurrentCulture;
        string tz = Environment.GetEnvironmentVariable("TZ");
        CultureInfo.CurrentCulture = new CultureInfo("en-GB");
        Environment.SetEnvironmentVariable("TZ", "America/New_York");
        TimeZoneInfo.ClearCachedData();
        try
        {
            DateTime t = DateUtil.getTime("1500000000");
            // New York is on daylight time (UTC-4) in July, so 02:40 UTC is 22:40 on the previous
            // day.
            Assert.Equal(new DateTime(2017, 7, 13, 22, 40, 0), t);
            Assert.Equal("1500000000", DateUtil.getTimeStamp(t));
            Assert.Equal((t, 1500000000.0), (DateUtil.ConvertIntDateTime(1500000000), DateUtil.ConvertDateTimeInt(t)));
            // getTime1 writes yyyy-MM-dd HH:mm:ss in local time, with one space between date and
            // time.
            Assert.Equal("2017-07-13 22:40:00", DateUtil.getTime1("1500000000"));
        }
        finally
        {
            CultureInfo.CurrentCulture = old;
            Environment.SetEnvironmentVariable("TZ", tz);
            TimeZoneInfo.ClearCachedData();
        }
    }

    [Fact]
    public void ConverterSwapsOnlyForTheOtherByteOrder()
    {
        // The expected values assume a little-endian host, where GetBigEndian reverses the bytes.
        Assert.True(BitConverter.IsLittleEndian);
        Assert.Equal(0x78563412, Converter.GetBigEndian(0x12345678));
        // -2 is FF FF FF FE; reversing the bytes gives FE FF FF FF.
        Assert.Equal(unchecked((int)0xFEFFFFFF), Converter.GetBigEndian(-2));
        Assert.Equal((ushort)0x3412, Converter.GetBigEndian((ushort)0x1234));
        Assert.Equal(0xF0DEBC9Au, Converter.GetBigEndian(0x9ABCDEF0u));
        Assert.Equal(0x0807060504030201L, Converter.GetBigEndian(0x0102030405060708L));
        Assert.Equal(0x01000000000000FFL, Converter.GetBigEndian(unchecked((long)0xFF00000000000001UL)));
        // On this host, the swapped value's bytes read back as 3F F0 followed by zeros, which is
        // the IEEE encoding of 1.0 with the most significant byte first.
        Assert.Equal(new byte[] { 0x3F, 0xF0, 0, 0, 0, 0, 0, 0 }, BitConverter.GetBytes(Converter.GetBigEndian(1.0)));
        Assert.Equal(new byte[] { 0x3F, 0x80, 0, 0 }, BitConverter.GetBytes(Converter.GetBigEndian(1f)));
        // On a little-endian host, GetLittleEndian returns each value unchanged.
        Assert.Equal((-2, 0x9ABCDEF0u, (ushort)0x1234, 1.5), (Converter.GetLittleEndian(-2), Converter.GetLittleEndian(0x9ABCDEF0u), Converter.GetLittleEndian((ushort)0x1234), Converter.GetLittleEndian(1.5)));
    }
}
