using System;

namespace Garvanex.Shell.Helpers
{
    /// <summary>
    /// Rounding of times to whole seconds, so a period given to the second covers every record
    /// inside it.
    /// </summary>
    public static class DateTimeRounding
    {
        /// <summary>
        /// The time with its fraction of a second dropped.
        /// </summary>
        public static DateTime Floor(this DateTime value)
        {
            return new DateTime(value.Ticks - value.Ticks % TimeSpan.TicksPerSecond, value.Kind);
        }

        /// <summary>
        /// The time raised to the next whole second unless it is one already.
        /// </summary>
        public static DateTime Ceil(this DateTime value)
        {
            var remainder = value.Ticks % TimeSpan.TicksPerSecond;
            return remainder == 0 ? value : new DateTime(value.Ticks + TimeSpan.TicksPerSecond - remainder, value.Kind);
        }
    }
}
