using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Shell.Views.DetailViews.Event
{
    /// <summary>
    /// Edits the day and time of one <see cref="ScheduledEventItem"/>; OK writes them into the
    /// item, Cancel leaves it as it was.
    /// </summary>
    public class ScheduledEventItemViewModel : DialogViewModel
    {
        private readonly ScheduledEventItem _item;
        private DayOfWeek _day;
        private DateTime _time;

        public ScheduledEventItemViewModel(ScheduledEventItem item)
        {
            _item = item;
            _day = item.Day;
            _time = item.Time;
            Caption = Garvanex.Shell.Properties.Resources.ScheduledEventItemViewModel_Caption;

            // In the order the seconds of WeekDayTime count the days (Sunday first).
            Days = Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>()
                .Select(x => (ILookupEntry)new LookupEntry<DayOfWeek>(x, CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(x)))
                .ToList();

            OkCommand = new HardCommand(ExecuteOkCommand);
            CancelCommand = new HardCommand(() => Close(false));
        }

        public IList<ILookupEntry> Days { get; }

        public DayOfWeek Day
        {
            get => _day;
            set => SetField(ref _day, value);
        }

        public DateTime Time
        {
            get => _time;
            set => SetField(ref _time, value);
        }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        private void ExecuteOkCommand()
        {
            _item.Day = Day;
            _item.Time = Time;
            Close(true);
        }
    }
}
