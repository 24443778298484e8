using System;
using Garvanex.Shell.Helpers;

namespace Garvanex.Shell.Views.DetailViews
{
    /// <summary>
    /// Point in the week held as a second offset; Day and Time are kept in step with it by the
    /// setters.
    /// </summary>
    public struct WeekDayTime : IEquatable<WeekDayTime>, IComparable<WeekDayTime>
    {
        private DayOfWeek _day;
        private int _seconds;
        private DateTime _time;

        public DayOfWeek Day
        {
            get { return _day; }
            // Changing the day or time recomputes the seconds, which equality and ordering rely
            // on.
            set { _day = value; _seconds = _day.ConvertWeekDayTimeToSeconds(_time); }
        }
        public DateTime Time
        {
            get { return _time; }
            set { _time = value; _seconds = _day.ConvertWeekDayTimeToSeconds(_time); }
        }
        public int Seconds
        {
            get { return _seconds; }
            set
            {
                // Setting seconds rebuilds both day and time, so any date part of a previously set
                // Time is lost.
                _seconds = value;
                _day = _seconds.ConvertSecondsToWeekDay();
                _time = _seconds.ConvertSecondsToDateTime();
            }
        }

        #region Implementation of IEquatable<WeekDayTime>

        public bool Equals(WeekDayTime other)
        {
            // Equality uses only the second offset, so two values with equal seconds but different
            // Time dates are equal.
            return _seconds == other._seconds;
        }

        #endregion

        #region Implementation of IComparable<in WeekDayTime>

        /// <summary>
        /// Compares the current object with another object of the same type.
        /// </summary>
        /// <returns>
        /// A value that indicates the relative order of the objects being compared. The return value has the following meanings: Value Meaning Less than zero This object is less than the <paramref name="other"/> parameter.Zero This object is equal to <paramref name="other"/>. Greater than zero This object is greater than <paramref name="other"/>. 
        /// </returns>
        public int CompareTo(WeekDayTime other)
        {
            return _seconds.CompareTo(other.Seconds);
        }

        #endregion
    }
}
