/*
 * Maps the server's recording duration quota, kept in minutes, to an on flag, a whole number and a
 * unit. Load splits the minutes into the largest unit that divides them evenly. Save multiplies
 * back, or stores 0 when the quota is off. A validation rule requires Value to be at least 1, but
 * only while the quota is on.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Storage
{
    /// <summary>
    /// How long the server keeps recordings: off, or a number of days, hours or minutes. The server
    /// keeps the duration in minutes.
    /// </summary>
    [View(typeof(DurationQuotaPageView))]
    public class DurationQuotaPageViewModel : PageViewModel
    {
        /// <summary>
        /// The server whose RecordingDurationQuota is read in Load and written in Save.
        /// </summary>
        private readonly CentralServer.Server _server;

        [TrackChanges] private bool _isEnabled;
        [TrackChanges] private int _value;
        [TrackChanges] private DateInterval _interval;

        public DurationQuotaPageViewModel(CentralServer.Server server)
        {
            _server = server;
            // The rule passes whenever the quota is off, so a zero or negative value is accepted
            // then. The message gives 1 as the lower bound.
            AddValidationRule(() => Value, () => this, x => !x.IsEnabled || x.Value > 0,
                x => string.Format(Properties.Resources.GenericValidation_FieldCannotBeLessThan_ErrorFormat, 1));
        }

        /// <summary>
        /// Offers every DateInterval member, in the order Enum.GetValues returns. Any member other
        /// than Days or Hours counts as one minute in GetMinutes.
        /// </summary>
        public BindingList<DateInterval> Intervals { get; } = new BindingList<DateInterval>(Enum.GetValues(typeof(DateInterval)).Cast<DateInterval>().ToList());

        [UsedImplicitly]
        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty2(ref _isEnabled, value, nameof(IsEnabled));
        }

        [UsedImplicitly]
        public int Value
        {
            get => _value;
            set => SetProperty2(ref _value, value, nameof(Value));
        }

        [UsedImplicitly]
        public DateInterval Interval
        {
            get => _interval;
            set => SetProperty2(ref _interval, value, nameof(Interval));
        }

        public override void Load()
        {
            // Zero or a negative number of minutes means no quota.
            var minutes = _server.RecordingDurationQuota;
            _isEnabled = minutes > 0;
            // The largest unit the duration is a whole number of; 30 days when none is set.
            _interval = minutes <= 0 || minutes % GetMinutes(DateInterval.Days) == 0 ? DateInterval.Days
                : minutes % GetMinutes(DateInterval.Hours) == 0 ? DateInterval.Hours : DateInterval.Minutes;
            // When off, the value starts at 30 so that ticking the box offers 30 days.
            _value = minutes > 0 ? minutes / GetMinutes(_interval) : 30;
            ResetChanges();
            Update();
        }

        public override void Save()
        {
            // Example: 3 with Hours saves 180. When the quota is off, 0 is saved whatever the
            // value and unit are.
            _server.RecordingDurationQuota = _isEnabled ? _value * GetMinutes(_interval) : 0;
        }

        private static int GetMinutes(DateInterval interval)
        {
            switch (interval)
            {
                case DateInterval.Days:
                    return 24 * 60;
                case DateInterval.Hours:
                    return 60;
                default:
                    return 1;
            }
        }
    }
}
