/*
 * Edits the settings of an action that creates a bookmark: title, description, severity, time
 * offset, two flags, a timeout and a chosen user or group. Load decodes these from the action's
 * encoded parameters into the backing fields, and Save packs them back, folding the two booleans
 * into one flags value. Validation rules registered in the constructor guard the title, timeout,
 * severity and offset. Severity colors come from the server's bookmark policy, fetched in the
 * background during Load, and the severity list is reset once they arrive.
 */
namespace Garvanex.Shell.Views.DetailViews.Action
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Threading.Tasks;
    using Garvanex.Data;
    using Garvanex.Data.Localization;
    using Garvanex.Infrastructure.Annotations;
    using Garvanex.Infrastructure.Bindings;
    using Garvanex.Infrastructure.Bindings.Commands;
    using Garvanex.Infrastructure.Utililities;
    using Garvanex.Infrastructure.Validation;
    using Garvanex.Shell.Properties;
    using CentralServer;

    public class CreateBookmarkActionDetailViewModel : ActionDetailViewModel
    {
        private bool _alert;

        private string _description;

        private int _requestTimeoutSeconds;

        private bool _requestUserDescription;

        private Severity _severity;

        private TimeSpan _timeOffset;

        private string _title;

        public CreateBookmarkActionDetailViewModel()
            : base(ActionTypes.CreateBookmark)
        {
            // Lists every Severity value sorted by underlying value; the severity validation rule
            // checks membership in this list.
            this.Severities =
                new BindingList<Severity>(
                    Enum.GetValues(typeof(Severity))
                        .Cast<Severity>()
                        .OrderBy(x => x)
                        .ToList());

            // Starts empty and is filled only by RefreshColors, so until then no severity has a
            // policy color.
            this.SeverityColors = new Dictionary<Severity, Color>();
            this.AddValidationRule(() => this.BookmarkTitle, () => this, x => !string.IsNullOrWhiteSpace(x.BookmarkTitle), x => string.Format(Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat));
            // The timeout is checked only when a user description is requested; with that flag
            // off, any value, including zero or a negative, passes.
            this.AddValidationRule(() => this.RequestTimeoutSeconds, () => this, x => !x.RequestUserDescription || ValidationHelpers.IsInRange(x.RequestTimeoutSeconds, 5, CreateBookmarkData.MaximalTimeout), x => string.Format(Resources.Validation_FieldValueMustBeInRangeFormat, 5, CreateBookmarkData.MaximalTimeout));
            this.AddValidationRule(() => this.Severity, () => this, x => this.Severities.Contains(x.Severity), x => string.Format(Resources.GenericValidation_FieldValueNotInList_ErrorFormat));
            // The offset must lie between one minute before and one minute after; the message
            // shows both bounds through the shared timespan formatter.
            this.AddValidationRule(
                () => this.TimeOffset,
                () => this,
                x => ValidationHelpers.IsInRange(x.TimeOffset, TimeSpan.FromMinutes(-1), TimeSpan.FromMinutes(1)),
                x => string.Format(Resources.GenericValidation_FieldMustBeInRange_ErrorFormat, TimeSpan.FromMinutes(-1).FormatWith(Globals.Formatters.TimespanFormatter), TimeSpan.FromMinutes(1).FormatWith(Globals.Formatters.TimespanFormatter)));

            this.SelectSendToCommand = new HardCommand(this.ExecuteSelectSendToCommand, this.CanExecuteSelectSendToCommand);
        }

        [TrackChanges]
        public bool Alert
        {
            get => this._alert;
            [UsedImplicitly]
            set
            {
                // Unlike the other setters, Alert also calls Update, and only when SetField
                // reports a change.
                if (PropertyChangedNotifier.SetField(ref this._alert, value))
                {
                    this.Update();
                }
            }
        }

        [TrackChanges]
        public string BookmarkTitle
        {
            get => this._title;
            [UsedImplicitly]
            set => this.SetField2(ref this._title, value);
        }

        [TrackChanges]
        public string Description
        {
            get => this._description;
            [UsedImplicitly]
            set => this.SetField2(ref this._description, value);
        }

        [TrackChanges]
        public int RequestTimeoutSeconds
        {
            get => this._requestTimeoutSeconds;
            [UsedImplicitly]
            set => this.SetField2(ref this._requestTimeoutSeconds, value);
        }

        [TrackChanges]
        public bool RequestUserDescription
        {
            get => this._requestUserDescription;
            [UsedImplicitly]
            set => this.SetField2(ref this._requestUserDescription, value);
        }

        public ICommand SelectSendToCommand { get; private set; }

        /// <summary>
        /// Set by Load and the send-to command; the setter is private.
        /// </summary>
        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public int ResourceParameterId { get; private set; }

        [TrackChanges]
        public Severity Severity
        {
            get => this._severity;
            [UsedImplicitly]
            set => this.SetField2(ref this._severity, value);
        }

        [TrackChanges]
        public TimeSpan TimeOffset
        {
            get => this._timeOffset;
            [UsedImplicitly]
            set => this.SetField2(ref this._timeOffset, value);
        }

        public readonly BindingList<Severity> Severities;

        public Dictionary<Severity, Color> SeverityColors { get; }

        public override void Load(ICSObject resource, ObjectResult response)
        {
            var action = (CentralServer.Action)resource;

            // An existing action of another type is left untouched, with neither base nor this
            // class loading it; new actions always pass, whatever their type.
            if (resource.IsNew() == false && action.ActionType != this.MyActionType)
            {
                return;
            }

            base.Load(resource, response);

            // A new action of a different type gets default CreateBookmarkData instead of decoding
            // parameters meant for another action type.
            var data = action.ActionType == this.MyActionType
                ? ParameterHelper.DecodeAsCreateBookmarkData(action)
                : new CreateBookmarkData();

            // Not awaited: the fields below are set at once, and colors fill in later when the
            // policy refresh completes.
            RefreshColors();

            // Backing fields are written directly, so no setter logic runs per value; ResetChanges
            // and UpdateState then run once with every value in place.
            this._requestTimeoutSeconds = data.RequestTimeoutSeconds;
            this._description = data.Description;
            this._title = data.Title;
            // Both booleans come from one flags value; for example, RequestDescription | Alert
            // sets both to true.
            this._requestUserDescription = data.Flags.HasFlag(BookmarkCreationRequestFlags.RequestDescription);
            this._severity = data.Severity;
            this._alert = data.Flags.HasFlag(BookmarkCreationRequestFlags.Alert);
            this._timeOffset = data.TimeOffset;
            this.ResourceParameterId = action.ResourceParameterId;
            this.ResetChanges();
            this.UpdateState();
        }

        public override void Save(ICSObject resource, UpdateRequest request)
        {
            // Base fields are saved first, then the bookmark settings are encoded into the same
            // action.
            base.Save(resource, request);
            var action = (CentralServer.Action)resource;
            action.ResourceParameterId = this.ResourceParameterId;

            // Builds the flags from the two booleans: description requested with alert on gives
            // RequestDescription | Alert, and both off gives None.
            var flags = BookmarkCreationRequestFlags.None;
            if (this._requestUserDescription)
            {
                flags = flags | BookmarkCreationRequestFlags.RequestDescription;
            }

            if (this._alert)
            {
                flags = flags | BookmarkCreationRequestFlags.Alert;
            }

            var data = new CreateBookmarkData
            {
                Flags = flags,
                RequestTimeoutSeconds = this.RequestTimeoutSeconds,
                Title = this._title,
                Description = this._description,
                Severity = this.Severity,
                TimeOffset = this.TimeOffset
            };
            // Load reads these parameters back with DecodeAsCreateBookmarkData.
            ParameterHelper.Encode(data, action);
        }

        protected override string GenerateTitle()
        {
            // Null when there is no target; string.Format then renders that part as empty.
            var target = this.GetTarget()?.Title;
            var name = this.MyActionType.GetDisplayName();
            return string.Format(Resources.SendMailActionDetailViewModel_GenerateTitle_Format, target, name);
        }

        private bool CanExecuteSelectSendToCommand() => true;

        private void ExecuteSelectSendToCommand()
        {
            // Passed by ref; when the dialog reports a choice, user holds the newly selected
            // resource.
            IResource user = new Resource { Id = this.ResourceParameterId };
            var selected = Views.Common.Utils.SelectUserOrUserGroup(ref user, true);
            // A cancelled dialog leaves ResourceParameterId unchanged.
            if (!selected)
            {
                return;
            }

            this.ResourceParameterId = user.Id;
            // ResourceParameterId is an auto-property, so Update is called explicitly after it
            // changes.
            this.Update();
        }

        private async Task RefreshColors()
        {
            // Any exception from the refresh or the policy read is swallowed; if one occurs after
            // Clear, the dictionary keeps only the entries added so far.
            try
            {
                await Globals.CurrentSession.DataReader.RefreshAsync(new[] { CSObjectTypes.Policies });
                // Only the first cached Policies object is used; with none cached, the current
                // colors stay.
                var policies = Globals.CurrentSession.DataReader.GetCache<Policies>().Values.FirstOrDefault();
                if (policies is not null)
                {
                    // The dictionary is cleared and refilled in place because SeverityColors is
                    // get-only.
                    this.SeverityColors.Clear();
                    foreach (var kvp in policies.GetBookmarkPolicy().SeverityColors)
                    {
                        this.SeverityColors.Add(kvp.Key, kvp.Value);
                    }

                    // Makes controls bound to Severities redraw so they show the new colors.
                    this.Severities.ResetBindings();
                }
            }
            catch
            {
            }
        }
    }
}
