using System;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.DetailViews.Event
{
    /// <summary>
    /// One time of the week at which a scheduled event fires, kept as seconds since the start of
    /// the week (see <see cref="WeekDayTime"/>).
    /// </summary>
    public class ScheduledEventItem : ViewModel
    {
        private WeekDayTime _weekDayTime;

        public ScheduledEventItem(int secondsSinceWeekStart, bool isNew)
        {
            _weekDayTime = new WeekDayTime { Seconds = secondsSinceWeekStart };
            IsNew = isNew;
        }

        /// <summary>
        /// True until the item was accepted into the event's list.
        /// </summary>
        public bool IsNew { get; set; }

        public int SecondsSinceWeekStart => _weekDayTime.Seconds;

        public DayOfWeek Day
        {
            get => _weekDayTime.Day;
            set
            {
                if (_weekDayTime.Day == value)
                    return;
                _weekDayTime.Day = value;
                OnPropertyChanged(nameof(Day));
                OnPropertyChanged(nameof(SecondsSinceWeekStart));
            }
        }

        public DateTime Time
        {
            get => _weekDayTime.Time;
            set
            {
                if (_weekDayTime.Time.TimeOfDay == value.TimeOfDay)
                    return;
                _weekDayTime.Time = value;
                OnPropertyChanged(nameof(Time));
                OnPropertyChanged(nameof(SecondsSinceWeekStart));
            }
        }

        public ScheduledEventItem Clone()
        {
            return new ScheduledEventItem(SecondsSinceWeekStart, IsNew);
        }
    }
}
