using System;

namespace Garvanex.Shell.Helpers
{
    /// <summary>
    /// Times between the server and the screen: the server keeps UTC, as OLE automation dates or as
    /// seconds from the start of a period (a day, a week starting on Sunday); the screen shows local
    /// time.
    /// </summary>
    public static class ConversionHelpers
    {
        private const int SecondsPerDay = 24 * 60 * 60;

        /// <summary>
        /// The automation date 0, which the server uses for "no time".
        /// </summary>
        public static readonly DateTime ZeroTime = DateTime.FromOADate(0);

        /// <summary>
        /// Stands for a value that is no valid automation date.
        /// </summary>
        public static readonly DateTime InvalidTime = DateTime.MinValue;

        public static DateTime FromAODate(this double value)
        {
            if (double.IsNaN(value) || value <= -657435.0 || value >= 2958466.0)
            {
                return InvalidTime;
            }

            return DateTime.FromOADate(value);
        }

        /// <summary>
        /// A server (UTC) time as local time; "no time" and invalid values stay as they are.
        /// </summary>
        public static DateTime FromServerToUiTime(this DateTime serverTime)
        {
            if (serverTime == ZeroTime || serverTime == InvalidTime)
            {
                return serverTime;
            }

            return DateTime.SpecifyKind(DateTime.SpecifyKind(serverTime, DateTimeKind.Utc).ToLocalTime(), DateTimeKind.Unspecified);
        }

        public static DateTime? FromServerToUiTime(this DateTime? serverTime)
        {
            return serverTime?.FromServerToUiTime();
        }

        public static DateTime FromServerToUiTime(this double serverTime)
        {
            return serverTime.FromAODate().FromServerToUiTime();
        }

        /// <summary>
        /// A local time as the server's UTC time; "no time" and invalid values stay as they are.
        /// </summary>
        public static DateTime FromUiToServerTime(this DateTime uiTime)
        {
            if (uiTime == ZeroTime || uiTime == InvalidTime)
            {
                return uiTime;
            }

            return DateTime.SpecifyKind(DateTime.SpecifyKind(uiTime, DateTimeKind.Local).ToUniversalTime(), DateTimeKind.Unspecified);
        }

        public static DateTime? ConvertToNullIfInvalidOrZero(this DateTime value)
        {
            return value == ZeroTime || value == InvalidTime ? (DateTime?)null : value;
        }

        /// <summary>
        /// Whether the value stands for "no time": the automation date 0 or an invalid value.
        /// </summary>
        public static bool IsInvalidOrZero(this DateTime value)
        {
            return value.ConvertToNullIfInvalidOrZero() == null;
        }

        public static double GetFractionalPart(double value)
        {
            return value - Math.Floor(value);
        }

        /// <summary>
        /// Seconds from the start of a UTC period as seconds from the start of the local period,
        /// wrapped into the period.
        /// </summary>
        public static int FromServerToUiSeconds(int serverSeconds, int period)
        {
            var offset = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalSeconds;
            return Wrap(serverSeconds + offset, period);
        }

        /// <summary>
        /// The same shift for a value already known to lie inside the period.
        /// </summary>
        public static int FromServerToUiSeconds1(int serverSeconds, int period)
        {
            return FromServerToUiSeconds(serverSeconds, period);
        }

        /// <summary>
        /// Local seconds from the start of a period as UTC seconds, wrapped into the period.
        /// </summary>
        public static int FromUiToServerSeconds(int uiSeconds, int period)
        {
            var offset = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalSeconds;
            return Wrap(uiSeconds - offset, period);
        }

        public static DayOfWeek ConvertSecondsToWeekDay(this int seconds)
        {
            return (DayOfWeek)(Wrap(seconds, 7 * SecondsPerDay) / SecondsPerDay);
        }

        /// <summary>
        /// The time of day of a second offset, on the first day of the calendar.
        /// </summary>
        public static DateTime ConvertSecondsToDateTime(this int seconds)
        {
            return new DateTime(Wrap(seconds, SecondsPerDay) * TimeSpan.TicksPerSecond);
        }

        public static int ConvertWeekDayTimeToSeconds(this DayOfWeek day, DateTime time)
        {
            return (int)day * SecondsPerDay + (int)time.TimeOfDay.TotalSeconds;
        }

        private static int Wrap(int value, int period)
        {
            var result = value % period;
            return result < 0 ? result + period : result;
        }
    }
}
