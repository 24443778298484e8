using System;
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Shell.Views.DetailViews.UserCalendar
{
    /// <summary>
    /// Days page of a user calendar: the dates the calendar holds, kept sorted and without
    /// duplicates. Save writes them back to the calendar.
    /// </summary>
    public class DaysPageViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
    {
        private DateTime _newDay = DateTime.Today;
        private DateTime? _currentDay;
        private DateTime[] _loadedDays = new DateTime[0];

        public DaysPageViewModel()
        {
            Days = new BindingList<DateTime>();
            Days.ListChanged += (s, e) => UpdateState();
            AddCommand = new HardCommand(ExecuteAddCommand, () => !Days.Contains(NewDay.Date));
            RemoveCommand = new HardCommand(ExecuteRemoveCommand, () => CurrentDay.HasValue);

            // The page is changed while the dates differ from the loaded ones.
            RegisterGetIsChangedDelegate(() => !Days.SequenceEqual(_loadedDays));
        }

        public BindingList<DateTime> Days { get; }

        /// <summary>
        /// The date the add command puts into the calendar.
        /// </summary>
        public DateTime NewDay
        {
            get => _newDay;
            set => SetField2(ref _newDay, value);
        }

        /// <summary>
        /// The date chosen in the list, which the remove command takes out.
        /// </summary>
        public DateTime? CurrentDay
        {
            get => _currentDay;
            set => SetField2(ref _currentDay, value);
        }

        public ICommand AddCommand { get; }

        public ICommand RemoveCommand { get; }

        public void Load(ICSObject resource, ObjectResult response)
        {
            var calendar = (CentralServer.UserCalendar)resource;
            _loadedDays = (calendar.Days ?? Enumerable.Empty<DateTime>()).Select(x => x.Date).Distinct().OrderBy(x => x).ToArray();
            using (Days.SuspendListChangedEvents())
            {
                Days.Clear();
                Days.AddRange(_loadedDays);
            }

            CurrentDay = null;
            ResetChanges();
            UpdateState();
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            ((CentralServer.UserCalendar)resource).Days = Days.ToList();
        }

        private void ExecuteAddCommand()
        {
            var day = NewDay.Date;
            var index = 0;
            while (index < Days.Count && Days[index] < day)
            {
                index++;
            }

            Days.Insert(index, day);
        }

        private void ExecuteRemoveCommand()
        {
            Days.Remove(CurrentDay.Value);
            CurrentDay = null;
        }
    }
}
