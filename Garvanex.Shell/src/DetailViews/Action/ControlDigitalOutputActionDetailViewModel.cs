/*
 * Edits an action that drives a device's digital output, keeping the chosen output id and mode id
 * plus their titles in four fields that Load fills from decoded DigitalOutputData and Save writes
 * back. Outputs come from the parent device of the target channel. Modes mirrors the modes of the
 * selected output, so setting OutputId rebuilds Modes and picks a mode. Two warning-level
 * validation rules flag an id that is missing from the current list, for example a saved output
 * the device no longer reports.
 */
using System;
using Garvanex.Data.Localization;
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Action
{
    public class ControlDigitalOutputActionDetailViewModel : ActionDetailViewModel
    {
        #region Fields

        /// <summary>
        /// Holds output definitions, exposed as Outputs.
        /// </summary>
        private readonly BindingList<DigitalOutputDef> _inputs;
        private readonly BindingList<DigitalOutputMode> _modes;

        private string _id;
        private string _modeId;
        private string _modeTitle;
        private string _title;

        #endregion

        #region Constructors

        public ControlDigitalOutputActionDetailViewModel()
            : base(ActionTypes.ControlDigitalOutput, UseOption.Required)
        {
            _inputs = new BindingList<DigitalOutputDef>();
            _modes = new BindingList<DigitalOutputMode>();

            // An empty id passes; otherwise the id must equal, by ordinal comparison, the Id of
            // some entry in Outputs. A failure is only a warning.
            AddValidationRule(() => OutputId, () => this,
                              x => string.IsNullOrEmpty(OutputId) || Outputs.Any(i => String.Equals(i.Id, OutputId)),
                              x => string.Format(Resources.GenericValidation_FieldValueNotInList_ErrorFormat),
                              ValidationSeverity.Warning);


            AddValidationRule(() => ModeId, () => this,
                              x => string.IsNullOrEmpty(ModeId) || Modes.Any(i => String.Equals(i.Id, ModeId)),
                              x => string.Format(Resources.GenericValidation_FieldValueNotInList_ErrorFormat),
                              ValidationSeverity.Warning);
        }

        #endregion

        #region Properties

        [TrackChanges]
        public string ModeId
        {
            get { return _modeId; }
            set
            {
                // SetField returns false when the value is unchanged, so the title lookup and the
                // state update are skipped.
                if (!SetField(ref _modeId, value))
                    return;
                _modeTitle = _modeId != string.Empty ? _modes.First(x => x.Id == _modeId).Title : string.Empty;

                UpdateState();
            }
        }

        public BindingList<DigitalOutputMode> Modes
        {
            get { return _modes; }
        }

        [TrackChanges]
        public string ModeTitle
        {
            get { return _modeTitle; }
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public string OutputId
        {
            get { return _id; }
            set
            {
                if (!SetField(ref _id, value))
                    return;

                // The title is taken from the matching entry in Outputs, and an empty id clears
                // it.
                _title = _id != string.Empty ? _inputs.First(x => x.Id == _id).Title : string.Empty;
                Update();

                // Keeps the current mode if the new output also offers it, otherwise takes the
                // first mode, otherwise uses empty. Example: with ModeId "a" and the new output
                // offering "b" and "c", ModeId becomes "b". The setter is used so that ModeTitle
                // follows.
                UpdateModes();
                var mode = _modes.FirstOrDefault(x => x.Id == ModeId) ?? _modes.FirstOrDefault();
                ModeId = (mode != null) ? mode.Id : string.Empty;
            }
        }

        public BindingList<DigitalOutputDef> Outputs
        {
            get { return _inputs; }
        }

        [TrackChanges]
        public string OutputTitle
        {
            get { return _title; }
        }

        #endregion

        #region Methods

        public override void Load(ICSObject resource, ObjectResult response)
        {
            var action = (CentralServer.Action) resource;
            if (!resource.IsNew() && action.ActionType != MyActionType)
                return;

            base.Load(resource, response);

            var data = action.ActionType == MyActionType ? action.DecodeAsDigitalOutputData() : new DigitalOutputData();

            // Backing fields are set directly, bypassing the setters, so no lookups run against
            // lists that are not loaded yet and the saved mode is not replaced.
            _id = data.Id;
            _title = data.Title;
            _modeId = data.ModeId;
            _modeTitle = data.ModeTitle;

            // With no target, Outputs and Modes are left as they are.
            if (GetTarget() != null)
                LoadObject();

            // Called after the fields are filled, so the loaded values count as unchanged.
            ResetChanges();

            UpdateState();
        }

        public override void Save(ICSObject resource, UpdateRequest request)
        {
            base.Save(resource, request);

            var action = (CentralServer.Action) resource;
            ParameterHelper.Encode(new DigitalOutputData {Id = _id, ModeId = _modeId, Title = _title, ModeTitle = _modeTitle}, action);
        }

        protected override string GenerateTitle()
        {
            var cameraTitle = GetTarget()?.Title;
            var typeTitle = MyActionType.GetDisplayName();
            var typeDescription = OutputTitle;

            return string.Format(Garvanex.Shell.Properties.Resources.ControlDigitalOutputActionDetailViewModel_GenerateTitle_Format, cameraTitle, typeTitle, typeDescription);
        }

        protected override void OnTargetChanged()
        {
            // Clearing the id first empties Modes and ModeId, because no output has an empty id.
            // If the id is already empty, SetField does nothing.
            OutputId = string.Empty;
            LoadObject();
        }

        private void LoadObject()
        {
            _inputs.Reset(GetDigitalOutputDefs());

            UpdateModes();
            UpdateState();
        }

        private void UpdateModes()
        {
            // List-changed notifications are suspended while the list is cleared and refilled; the
            // early return still disposes the scope.
            using (_modes.SuspendListChangedEvents(true))
            {
                _modes.Clear();

                var input = _inputs.FirstOrDefault(x => x.Id == OutputId);
                if (input == null)
                    return;

                _modes.AddRange(input.Modes);
            }
        }

        /// <summary>
        /// Finds the target's DeviceChannel, refreshes the cached devices, reads the channel's
        /// parent device and asks the admin session to resolve that device's outputs. A missing
        /// target, channel or device yields an empty list. Entries with empty ids are dropped, so
        /// an empty OutputId never matches one.
        /// </summary>
        private System.Collections.Generic.IList<DigitalOutputDef> GetDigitalOutputDefs()
        {
            if (GetTarget() == null)
                return new System.Collections.Generic.List<DigitalOutputDef>();

            var request = new ObjectRequestEx()
                          {
                              Resources = { GetTarget() },
                              ObjectTypes = { CSObjectTypes.DeviceChannel }
                          };
            var channel = Globals.CurrentSession.DataManager.GetObjects(request).GetCsObjects<DeviceChannel>().FirstOrDefault(x => x.Id == TargetId);
            
            // The Device cache is refreshed before GetCachedItem reads the parent device from it.
            Globals.CurrentSession.DataReader.Refresh(new[] {CSObjectTypes.Device});
            var device = channel != null && channel.ParentId != 0 ? Globals.CurrentSession.DataReader.GetCachedItem<CentralServer.Device>(channel.ParentId) : null;
            if (device == null)
                return new System.Collections.Generic.List<DigitalOutputDef>();

            return Globals.CurrentSession.DataManager.AdminSession.GetDigitalOutputs(device.GetDigitalOutputs()).Where(x => !string.IsNullOrEmpty(x.Id)).ToList();
        }

        #endregion
    }
}
