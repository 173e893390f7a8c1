/*
 * Keeps a process-wide clock delta and time zone offset, and builds time helpers on them. UtcNow
 * is the machine's UTC time shifted by the delta, LocalNow adds the zone offset, and timestamps
 * count milliseconds from the Unix epoch. The zone offset starts as the machine's offset when the
 * type initializes and is replaced only by the two-argument SetClientStatus. Week helpers use
 * Monday-started weeks in which week 1 is the first full week.
 */
using System;
using System.Globalization;

namespace Brivabex.Protocol.Utils
{
    public static class ServerTimeHelper
    {
        /// <summary>
        /// Zero until SetClientStatus is called.
        /// </summary>
        private static TimeSpan s_deltaTime;

        public static void SetClientStatus(long deltaTime, long timeZoneOffset)
        {
            s_deltaTime = TimeSpan.FromMilliseconds(deltaTime);
            s_timeZoneOffset = TimeSpan.FromMilliseconds(timeZoneOffset);
        }
        
        public static void SetClientStatus(long deltaTime)
        {
            s_deltaTime = TimeSpan.FromMilliseconds(deltaTime);
        }
        
        public static TimeSpan DeltaTime => s_deltaTime;

        public static long TimestampNow => (UtcNow).ToTimestamp();
        public static DateTime UtcNow => DateTime.UtcNow + s_deltaTime;
        public static DateTime LocalNow => UtcNow + s_timeZoneOffset;

        public static long ToTimestamp(this DateTime time)
        {
            // ToUniversalTime shifts Local and Unspecified values through the machine's zone, so
            // only Utc-kind input is used as is.
            return (long)Math.Round((time.ToUniversalTime() - UnixEpoch).TotalMilliseconds);
        }

        public static DateTime ToUtcTime(this long timestamp)
        {
            return (UnixEpoch).AddMilliseconds(timestamp);
        }

        public static DateTime ToLocalTime(this long timestamp)
        {
            return timestamp.ToUtcTime() + s_timeZoneOffset;
        }

        public static long ToClient(this long timestamp)
        {
            return timestamp + (long) Math.Round(s_deltaTime.TotalMilliseconds);
        }

        public static DateTime GetNextTimeOfDay(this DateTime now, TimeSpan timeOfDay)
        {
            ValidateAsTimeofDay(timeOfDay);

            var next = now.Date + timeOfDay;
            // Strictly after now: at 10:00 with timeOfDay 10:00, the result is 10:00 tomorrow.
            return next > now ? next : next.AddDays(1);
        }

        public static DateTime GetLastTimeOfDay(this DateTime now, TimeSpan timeOfDay)
        {
            ValidateAsTimeofDay(timeOfDay);

            var last = now.Date + timeOfDay;
            // Strictly before now; an exact hit goes back one day.
            return last >= now ? last.AddDays(-1) : last;
        }

        public static long ToMilliseconds(this TimeSpan offset)
        {
            return (long)Math.Round(offset.TotalMilliseconds);
        }

        public static TimeSpan ToUtc(this TimeSpan timeOfDay)
        {
            ValidateAsTimeofDay(timeOfDay);

            // Converts a local time of day to UTC and wraps it into one day: with offset +8h,
            // 02:00 becomes -06:00 and then 18:00.
            timeOfDay -= s_timeZoneOffset;

            if (timeOfDay < TimeSpan.Zero) 
                timeOfDay = timeOfDay.Add(TimeSpan.FromDays(1));
            else if (timeOfDay >= TimeSpan.FromDays(1))
                timeOfDay = timeOfDay.Subtract(TimeSpan.FromDays(1));

            return timeOfDay;
        }

        private static void ValidateAsTimeofDay(TimeSpan timeOfDay)
        {
            if (timeOfDay < TimeSpan.Zero || timeOfDay >= TimeSpan.FromDays(1))
            {
                throw new ArgumentOutOfRangeException("must be in range of [00:00, 24:00)");
            }
        }
        
        // 获得周数
        public static int GetWeekOfYear(this DateTime dateTime)
        {
            // Under FirstFullWeek with Monday first, days before the year's first Monday count as
            // the previous year's last week.
            var ts = DateTimeFormatInfo.GetInstance(CultureInfo.CreateSpecificCulture("zh-cn"));
            var cal = ts.Calendar;
            return cal.GetWeekOfYear(
                dateTime,
                CalendarWeekRule.FirstFullWeek,
                DayOfWeek.Monday);
        }

        // 年初的几天实际上属于上一年的最后一周
        public static int GetYearOfWeek(this DateTime dateTime)
        {
            // So a January date can report week 51 or higher, and then it belongs to the previous
            // year.
            if (dateTime.Month == 1 && GetWeekOfYear(dateTime) > 50) return dateTime.Year - 1;
            else return dateTime.Year;
        }

        // 获得一年的第几周的第一天
        public static DateTime GetFirstDateOfWeek(int year, int weekOfYear)
        {
            var yearStart = new DateTime(year, 1, 1);
            // Always lands on a Thursday near January 1, since DayOfWeek counts Sunday as 0. When
            // January 1 is a Monday this is January 4, in week 1, so iweek drops by one and week 1
            // yields January 4 minus 3 days, which is January 1.
            var nextDay = 4 - (int)yearStart.DayOfWeek;
            var fourthDayOfWeek1 = yearStart.AddDays(nextDay);
            var ts = DateTimeFormatInfo.GetInstance(CultureInfo.CreateSpecificCulture("zh-cn"));
            var cal = ts.Calendar;
            var firstWeek = cal.GetWeekOfYear(fourthDayOfWeek1,
                CalendarWeekRule.FirstFullWeek,
                DayOfWeek.Monday);
            var iweek = weekOfYear;
            if (firstWeek <= 1)
            {
                --iweek;
            }
            var result = fourthDayOfWeek1.AddDays(iweek * 7);
            return result.AddDays(-3);
        }

        public static DateTime GetFirstDateOfWeek(this DateTime dateTime)
        {
            var year = GetYearOfWeek(dateTime);
            var week = GetWeekOfYear(dateTime);
            return GetFirstDateOfWeek(year, week);
        }

        public static DateTime ToServerResetTime(this DateTime time)
        {
            // Adds DataConfig.User.TimeZoneOffset as hours.
            return time.AddHours(DataConfig.User.TimeZoneOffset);
        }

        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// Read from the machine once, at type initialization.
        /// </summary>
        private static TimeSpan s_timeZoneOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);
    }
}
