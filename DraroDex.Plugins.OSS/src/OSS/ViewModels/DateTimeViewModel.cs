using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// The date range of a search: from/to, a quick range (last hour, today ...) and, for the
    /// recording search, the time-slot option (the same hours on every day of the range).
    /// </summary>
    public class DateTimeViewModel : ViewModelBase
    {
        /// <summary>Quick ranges offered, by index: custom, last hour, last 24 hours, today, last 7 days.</summary>
        public static readonly IReadOnlyList<TimeSpan?> QuickRanges = new TimeSpan?[]
        {
            null, TimeSpan.FromHours(1), TimeSpan.FromHours(24), TimeSpan.Zero, TimeSpan.FromDays(7)
        };

        private DateTime _DateFrom;
        private DateTime _DateTo;
        private bool _IsCheckedTimeSlot;
        private int _SelectedTimeRangeIndex;

        public delegate void OnHandleFilterItemSelectionChangedEventHandler();

        /// <summary>Raised when the range changes.</summary>
        public event OnHandleFilterItemSelectionChangedEventHandler OnHandleFilterItemSelectionChanged;

        /// <param name="isTimeSlotAvailable">True when the screen offers the time-slot option.</param>
        public DateTimeViewModel(bool isTimeSlotAvailable)
        {
            IsTimeSlotAvailable = isTimeSlotAvailable;
            _DateTo = DateTime.Now;
            _DateFrom = _DateTo.AddHours(-1);
            _SelectedTimeRangeIndex = 1;
            ApplyFilterCommand = new RelayCommand<object>(param => true, param => ApplyFilterSearch());
        }

        public ICommand ApplyFilterCommand { get; set; }

        public bool IsTimeSlotAvailable { get; }

        public DateTime DateFrom
        {
            get => _DateFrom;
            set { _DateFrom = value; OnPropertyChanged(); OnHandleFilterItemSelectionChanged?.Invoke(); }
        }

        public DateTime DateTo
        {
            get => _DateTo;
            set { _DateTo = value; OnPropertyChanged(); OnHandleFilterItemSelectionChanged?.Invoke(); }
        }

        public bool IsCheckedTimeSlot
        {
            get => _IsCheckedTimeSlot;
            set { _IsCheckedTimeSlot = IsTimeSlotAvailable && value; OnPropertyChanged(); OnHandleFilterItemSelectionChanged?.Invoke(); }
        }

        /// <summary>Index in QuickRanges; choosing a quick range sets the dates at once.</summary>
        public int SelectedTimeRangeIndex
        {
            get => _SelectedTimeRangeIndex;
            set
            {
                _SelectedTimeRangeIndex = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsQuickSearchDate));
                ApplyFilterSearch();
            }
        }

        /// <summary>True while a quick range (not custom dates) is chosen.</summary>
        public bool IsQuickSearchDate => SelectedTimeRangeIndex > 0 && SelectedTimeRangeIndex < QuickRanges.Count;

        /// <summary>Recomputes the dates of a quick range from now, and keeps from before to.</summary>
        public void ApplyFilterSearch()
        {
            var now = DateTime.Now;
            if (IsQuickSearchDate)
            {
                var range = QuickRanges[SelectedTimeRangeIndex].Value;
                _DateTo = now;
                _DateFrom = range == TimeSpan.Zero ? now.Date : now - range;
            }
            else if (_DateFrom > _DateTo)
            {
                var from = _DateTo;
                _DateTo = _DateFrom;
                _DateFrom = from;
            }
            OnPropertyChanged(nameof(DateFrom));
            OnPropertyChanged(nameof(DateTo));
            OnHandleFilterItemSelectionChanged?.Invoke();
        }
    }
}
