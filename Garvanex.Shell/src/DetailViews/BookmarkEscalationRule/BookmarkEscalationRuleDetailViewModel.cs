/*
 * Edits a bookmark escalation rule: a parent resource, an optional filter on severity and/or
 * bookmark state, an optional action that sets severity, state and a comment, plus a begin time
 * and a timeout. Load copies the server object into bound properties, turning each nullable filter
 * or action field into an on/off flag plus a value. Save reverses that, so an unchecked option is
 * sent as null. The constructor registers validation rules that re-check the title, the parent,
 * the timeout range, that some filter is chosen and that the action changes at least one filtered
 * field. The parent can only be set through SelectResourceIdCommand, because ResourceId has a
 * private setter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.BookmarkEscalationRule
{
    using Helpers = Garvanex.Infrastructure.Bindings.Helpers;

    public class BookmarkEscalationRuleDetailViewModel : ResourceDetailPageViewModel
    {
        private string _actionComment;
        private Severity _actionSeverity;
        private BookmarkState _actionState;
        private bool _addComment;
        private DateTime _beginTime;
        private Severity _filterSeverity;
        private BookmarkState _filterState;
        private bool _isEnabled;
        private bool _isFilterSeverity;
        private bool _isFilterState;
        private bool _isUpdateSeverity;
        private bool _isUpdateState;
        private TimeSpan _timeout;

        public BookmarkEscalationRuleDetailViewModel() : base(false)
        {
            Severities = new BindingList<Severity>();
            BookmarkStates = new BindingList<BookmarkState>();
            {
                // CanExecute always returns true, so the picker is available whenever the page is.
                SelectResourceIdCommand = new HardCommand(ExecuteSelectResourceIdCommand, CanExecuteSelectResourceIdCommand);
                // Both lists get every enum value, so the view can offer each Severity and each
                // BookmarkState as a choice.
                Helpers.AddRange(Severities, Enum.GetValues(typeof(Severity)).Cast<Severity>());
                Helpers.AddRange(BookmarkStates, Enum.GetValues(typeof(BookmarkState)).Cast<BookmarkState>());

                AddValidationRule(() => Title, () => this,
                                  x => !string.IsNullOrWhiteSpace(x.Title),
                                  x => string.Format(Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat),
                                  ValidationSeverity.Error);
                AddValidationRule(() => ResourceId, () => this,
                                  x => x.ResourceId != 0,
                                  x => string.Format(Resources.GenericValidation_FieldValueIsNotSelected_ErrorFormat),
                                  ValidationSeverity.Error);
                // Timeout must lie between 30 seconds and 90 days. The error text formats both
                // bounds with the shared timespan formatter, so a 10-second value reports the
                // limits, not the value that was entered.
                AddValidationRule(() => Timeout, () => this,
                                  x => ValidationHelpers.IsInRange(x.Timeout, TimeSpan.FromSeconds(30), TimeSpan.FromDays(90)),
                                  x => string.Format(Resources.GenericValidation_FieldMustBeInRange_ErrorFormat, Conversion.FormatWith(TimeSpan.FromSeconds(30), Globals.Formatters.TimespanFormatter), Conversion.FormatWith(TimeSpan.FromDays(90), Globals.Formatters.TimespanFormatter)),
                                  ValidationSeverity.Error);

                // The rule is attached to the computed IsFilterSet, so the error appears when
                // neither the severity filter nor the state filter is checked.
                AddValidationRule(() => IsFilterSet, () => this,
                                  x => x.IsFilterSet,
                                  x => Resources.GenericValidation_AlLeastOneItemMustSelected_ErrorFormat,
                                  ValidationSeverity.Error);

                // Both lambdas below share this variable: ValidateAction fills it through its out
                // parameter and the message lambda reads it. The message is therefore only
                // meaningful after the predicate has run and returned false.
                string actionMessage = null;
                AddValidationRule(() => IsActionSet, () => this,
                                  x => ValidateAction(out actionMessage),
                                  x => string.Format(actionMessage),
                                  ValidationSeverity.Error);
                // A comment is only required while AddComment is checked, and text made only of
                // spaces counts as empty.
                AddValidationRule(() => ActionComment, () => this,
                                  x => !x.AddComment || !string.IsNullOrWhiteSpace(ActionComment?.Trim()),
                                  x => string.Format(Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat),
                                  ValidationSeverity.Error);
            }
        }
        /// <summary>
        /// Derived from the two filter flags and not stored, so a validation rule can be attached
        /// to the filter choice as a whole.
        /// </summary>
        [NotifyPropertyChanged(false)]
        public bool IsFilterSet => IsFilterSeverity || IsFilterState;

        [NotifyPropertyChanged(false)]
        public bool IsActionSet => IsUpdateSeverity || IsUpdateState;

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public bool IsUpdateSeverity
        {
            get => _isUpdateSeverity;
            set => SetField2(ref _isUpdateSeverity, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public bool IsUpdateState
        {
            get => _isUpdateState;
            set => SetField2(ref _isUpdateState, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public bool IsFilterSeverity
        {
            get => _isFilterSeverity;
            set => SetField2(ref _isFilterSeverity, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public bool IsFilterState
        {
            get => _isFilterState;
            set => SetField2(ref _isFilterState, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public bool AddComment
        {
            get => _addComment;
            set => SetField2(ref _addComment, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public TimeSpan Timeout
        {
            get => _timeout;
            set => SetField2(ref _timeout, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public DateTime BeginTime
        {
            get => _beginTime;
            set => SetField2(ref _beginTime, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public string ActionComment
        {
            get => _actionComment;
            set => SetField2(ref _actionComment, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public Severity ActionSeverity
        {
            get => _actionSeverity;
            set => SetField2(ref _actionSeverity, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public BookmarkState ActionState
        {
            get => _actionState;
            set => SetField2(ref _actionState, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public Severity FilterSeverity
        {
            get => _filterSeverity;
            set => SetField2(ref _filterSeverity, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public BookmarkState FilterState
        {
            get => _filterState;
            set => SetField2(ref _filterState, value);
        }

        public BindingList<Severity> Severities { get; }

        public BindingList<BookmarkState> BookmarkStates { get; }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public int ResourceId { get; private set; }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetField2(ref _isEnabled, value);
        }

        public Infrastructure.Bindings.Commands.ICommand SelectResourceIdCommand { get; }

        /// <summary>
        /// Succeeds when no filter is set and leaves that case to the IsFilterSet rule. Otherwise
        /// at least one filtered field must also be updated to a different value. Filtering on
        /// Severity.Critical with an action that sets Critical fails, while setting any other
        /// severity passes. A state update alone does not satisfy a filter on severity only.
        /// </summary>
        private bool ValidateAction(out string message)
        {
            message = null;
            if (!IsFilterSeverity && !IsFilterState)
            {
                return true;
            }

            if (IsFilterSeverity && IsUpdateSeverity && ActionSeverity != FilterSeverity)
            {
                return true;
            }

            if (IsFilterState && IsUpdateState && ActionState != FilterState)
            {
                return true;
            }

            message = Resources.GenericValidation_AtLeastOneFilteredFieldMustChangeValue;
            return false;
        }
        private bool CanExecuteSelectResourceIdCommand(object arg)
        {
            return true;
        }

        private void ExecuteSelectResourceIdCommand(object obj)
        {
            // The value is copied into a local because a property cannot be passed by ref.
            // ResourceId is changed, and Update called, only when the picker returns true.
            var resourceId = ResourceId;

            if (Views.Common.Utils.SelectResourceIdForBookmarkEscalationRule(ref resourceId))
            {
                ResourceId = resourceId;
                Update();
            }
        }

        protected override void Load(IResource resource, ObjectResult response)
        {
            base.Load(resource, response);
            // The cast throws if the page is loaded with any other resource type.
            var bookmarkEscalationRule = (CentralServer.BookmarkEscalationRule)resource;

            IsEnabled = bookmarkEscalationRule.IsEnabled;
            ResourceId = bookmarkEscalationRule.ParentId;
            // Each nullable server field becomes a flag plus a value. Null turns the option off,
            // and the value falls back to Severity.Critical or the enum default so the editor
            // still shows something.
            IsFilterSeverity = bookmarkEscalationRule.FilterSeverity != null;
            FilterSeverity = bookmarkEscalationRule.FilterSeverity ?? Severity.Critical;
            IsFilterState = bookmarkEscalationRule.FilterState != null;
            FilterState = bookmarkEscalationRule.FilterState.GetValueOrDefault();
            IsUpdateSeverity = bookmarkEscalationRule.ActionSeverity != null;
            ActionSeverity = bookmarkEscalationRule.ActionSeverity ?? Severity.Critical;
            IsUpdateState = bookmarkEscalationRule.ActionState != null;
            ActionState = bookmarkEscalationRule.ActionState.GetValueOrDefault();
            // AddComment is checked only when the stored comment is non-empty.
            AddComment = !string.IsNullOrEmpty(bookmarkEscalationRule.ActionComment);
            ActionComment = bookmarkEscalationRule.ActionComment;
            // Times are converted from server time to UI time here, and converted back in Save.
            BeginTime = bookmarkEscalationRule.BeginTime.FromServerToUiTime();
            Timeout = TimeSpan.FromSeconds(bookmarkEscalationRule.TimeoutSeconds);
        }

        protected override void Save(IResource resource, UpdateRequest request)
        {
            base.Save(resource, request);
            var bookmarkEscalationRule = (CentralServer.BookmarkEscalationRule)resource;
            bookmarkEscalationRule.IsEnabled = IsEnabled;
            bookmarkEscalationRule.ParentId = ResourceId;
            // Unchecked options are written as null, so a value still held in an unchecked editor
            // is not sent. With IsFilterSeverity false the filter is cleared whatever
            // FilterSeverity holds.
            bookmarkEscalationRule.FilterSeverity = IsFilterSeverity ? FilterSeverity : (Severity?)null;
            bookmarkEscalationRule.FilterState = IsFilterState ? FilterState : (BookmarkState?)null;
            bookmarkEscalationRule.ActionSeverity = IsUpdateSeverity ? ActionSeverity : (Severity?)null;
            bookmarkEscalationRule.ActionState = IsUpdateState ? ActionState : (BookmarkState?)null;
            // The comment text stays in the view model but is only sent while AddComment is
            // checked.
            bookmarkEscalationRule.ActionComment = AddComment ? ActionComment : null;
            bookmarkEscalationRule.BeginTime = BeginTime.FromUiToServerTime();
            // The cast drops fractional seconds: a timeout of 90.7 seconds is saved as 90.
            bookmarkEscalationRule.TimeoutSeconds = (int)Timeout.TotalSeconds;
        }
    }
}
