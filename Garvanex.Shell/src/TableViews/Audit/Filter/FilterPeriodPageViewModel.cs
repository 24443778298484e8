/*
 * Edits the period and sort order of the audit filter held by Parent.AuditQuery. Load reads the
 * filter's dates, which are stored as OLE Automation values in server time, and converts them to
 * UI time. A zero or invalid date means an open bound: the matching IsFromBeginning or IsTillNow
 * flag is set and the editor gets a placeholder value. Save writes the values back and stores
 * ZeroTime for open bounds. ApplyPeriodCommand fills in preset ranges. Parent must be set before
 * Load, Save or FirstEventDateTimeUtc are used.
 */
using System;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Bindings.Commands.Generic;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Helpers;
using Garvanex.Views;

namespace Garvanex.Shell.Views.TableViews.Audit.Filter
{
    [Infrastructure.Bindings.View(typeof (FilterPeriodPageView))]
    public class FilterPeriodPageViewModel : PageViewModel
    {
        private bool _isFromBeginning;
        private bool _isTillNow;
        private bool _sortAsc;

        public FilterPeriodPageViewModel()
        {
            From = new DateTimeProperty();
            To = new DateTimeProperty();
            RegisterSubModel(() => From);
            RegisterSubModel(() => To);
            // The rule passes whenever either bound is open. Otherwise To must be strictly later
            // than From, so equal times fail with an error.
            To.AddValidationRule<FilterPeriodPageViewModel, DateTime>(() => To.Time, () => this,
                f => IsFromBeginning || IsTillNow || To.Value > From.Value,
                f => Garvanex.Shell.Properties.Resources.FilterPeriodPageViewModel_ToMustBeGreaterThanFrom, ValidationSeverity.Error);
            // The command can always execute.
            ApplyPeriodCommand = new HardCommand<Period>(ExecuteApplyPeriodCommand, x => true);
        }

        /// <summary>
        /// Forwards the parent's cached value and raises no notification of its own. The parent
        /// raises this property's change explicitly when its lookup starts and when it ends.
        /// </summary>
        [NotifyPropertyChanged(false)]
        public DateTime? FirstEventDateTimeUtc => Parent.FirstEventDateTimeUtc;

        public ICommand ApplyPeriodCommand { get; }

        [TrackChanges(TrackChangesDetectionOptions.ProblemsOnly)]
        public DateTimeProperty From { get; private set; }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public bool IsFromBeginning
        {
            get => _isFromBeginning;
            set => SetField2(ref _isFromBeginning, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public bool IsTillNow
        {
            get => _isTillNow;
            set => SetField2(ref _isTillNow, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public bool SortAsc
        {
            get => _sortAsc;
            [UsedImplicitly]
            set => SetField2(ref _sortAsc, value);
        }

        public FilterViewModel Parent { get; set; }

        [TrackChanges(TrackChangesDetectionOptions.ProblemsOnly)]
        public DateTimeProperty To { get; private set; }

        public override void Load()
        {
            var filter = Parent.AuditQuery.Filter;
            // Both ZeroTime and InvalidTime count as "no lower bound". The editor is then
            // prefilled with a date three months back, so a start date is ready if the user clears
            // the flag.
            if (filter.DateFrom.FromAODate() == ConversionHelpers.ZeroTime ||
                filter.DateFrom.FromAODate() == ConversionHelpers.InvalidTime)
            {
                From.Value = InitFromDate();
                IsFromBeginning = true;
            }
            else
            {
                From.Value = filter.DateFrom.FromAODate().FromServerToUiTime();
                IsFromBeginning = false;
            }

            // The upper bound follows the same rule. An open end shows the current local time in
            // the editor.
            if (filter.DateTo.FromAODate() == ConversionHelpers.ZeroTime ||
                filter.DateTo.FromAODate() == ConversionHelpers.InvalidTime)
            {
                To.Value = DateTime.Now;
                IsTillNow = true;
            }
            else
            {
                To.Value = filter.DateTo.FromAODate().FromServerToUiTime();
                IsTillNow = false;
            }

            // Any order other than TimeAsc loads as descending.
            SortAsc = filter.OrderBy == AuditData.AuditRecordsOrder.TimeAsc;
            // Clears change tracking after filling the values, so loading is not counted as a user
            // edit.
            ResetChanges();
        }

        public override void Save()
        {
            var filter = Parent.AuditQuery.Filter;
            // When a bound is open, ZeroTime is written and the editor value is discarded. Load
            // reads ZeroTime back as open, so a save and reload round-trips the flags.
            filter.DateFrom = !IsFromBeginning
                ? From.Value.Floor().FromUiToServerTime().ToOADate()
                : ConversionHelpers.ZeroTime.ToOADate();
            filter.DateTo = !IsTillNow ? To.Value.Ceil().FromUiToServerTime().ToOADate() : ConversionHelpers.ZeroTime.ToOADate();
            // Unchecked SortAsc saves TimeDesc. This matches how Load reads any non-ascending
            // order.
            Parent.AuditQuery.Filter.OrderBy = SortAsc ? AuditData.AuditRecordsOrder.TimeAsc : AuditData.AuditRecordsOrder.TimeDesc;
        }

        /// <summary>
        /// Every preset ends now and marks the end as open. LastDay, LastWeek and LastMonth set
        /// From to 1, 7 or 31 days before To; for example, at 10:00 LastWeek gives 10:00 seven days
        /// earlier. AllTime opens both bounds. Any other value throws.
        /// </summary>
        private void ExecuteApplyPeriodCommand(Period period)
        {
            switch (period)
            {
                case Period.AllTime:
                    To.Value = DateTime.Now;
                    From.Value = InitFromDate();

                    IsFromBeginning = true;
                    IsTillNow = true;
                    break;
                case Period.LastDay:
                    To.Value = DateTime.Now;
                    From.Value = To.Value.Subtract(TimeSpan.FromDays (1));

                    IsFromBeginning = false;
                    IsTillNow = true;
                    break;
                case Period.LastWeek:
                    To.Value = DateTime.Now;
                    From.Value = To.Value.Subtract(TimeSpan.FromDays(7));

                    IsFromBeginning = false;
                    IsTillNow = true;
                    break;
                case Period.LastMonth:
                    To.Value = DateTime.Now;
                    From.Value = To.Value.Subtract(TimeSpan.FromDays(31));

                    IsFromBeginning = false;
                    IsTillNow = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(period));
            }
        }

        private DateTime InitFromDate()
        {
            // The placeholder start date is three calendar months before the current local time.
            return DateTime.Now.AddMonths(-3);
        }
    }
}
