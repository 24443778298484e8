/*
 * Edits an action that turns a channel's PTZ camera to a preset. The chosen preset id, its title
 * and a priority are kept in one PTZPresetData object, which Load decodes from the action and Save
 * encodes back. When the target changes or a resource is loaded, LoadServerData resolves the
 * DeviceChannel and asks its server asynchronously for the preset list that backs PtzPresets. Each
 * load stamps _loadRequest with a fresh object, so an older request that finishes late can see it
 * has been superseded and drop its results. A failed load shows up through DataErrorMessage, which
 * a validation rule turns into an error.
 */
using System;
using Garvanex.Data.Localization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Helpers;

namespace Garvanex.Shell.Views.DetailViews.Action
{
    public class ActivatePtzPresetActionDetailViewModel : ActionDetailViewModel
    {
        #region Fields

        /// <summary>
        /// A plain list, so bindings are not told when it changes; each load clears and refills it
        /// in place, and consumers learn of the new contents through UpdateState and the
        /// DataReceived event.
        /// </summary>
        private readonly List<ILookupEntry<string>> _ptzPresets;

        private DeviceChannel _channel;
        private PTZPresetData _data;
        /// <summary>
        /// Marks the load in flight and is null when none is pending. It is compared by reference,
        /// so only the newest request may publish results or clear the marker.
        /// </summary>
        private object _loadRequest;
        /// <summary>
        /// True only while base.Load runs, so that a target change raised during loading neither
        /// clears the preset nor starts a load; Load starts its own load after decoding the data.
        /// </summary>
        private bool _isLoading;
        private readonly BindingList<ILookupEntry> _ptzPriorities;

        #endregion

        #region Constructors

        public ActivatePtzPresetActionDetailViewModel()
            : base(ActionTypes.RecorderPTZPresetAction, UseOption.Required)
        {
            _ptzPresets = new List<ILookupEntry<string>>();
            _data = new PTZPresetData();
            _ptzPriorities = new BindingList<ILookupEntry>();

            LoadServerDataCommand = new HardCommand(ExecuteLoadServerDataCommand, CanExecuteLoadServerDataCommand);

            // Validates the view model as a whole and fails whenever DataErrorMessage holds text,
            // such as the message of a server call that threw.
            AddValidationRule(() => this,
                              x => string.IsNullOrEmpty(x.DataErrorMessage),
                              x => x.DataErrorMessage);

            RegisterProperty((ActivatePtzPresetActionDetailViewModel x) => x.IsPtzEditable);
            RegisterProperty((ActivatePtzPresetActionDetailViewModel x) => x.HasServer);
            RegisterProperty((ActivatePtzPresetActionDetailViewModel x) => x.PtzPresetTitle);

            // Adds priorities 0 through 10 inclusive, eleven entries, each keyed by the int and
            // shown as its decimal text.
            for (var i = 0; i <= 10; i++)
                _ptzPriorities.Add(new LookupEntry<int>(i, i.ToString()));
        }

        #endregion

        #region Properties

        public IEnumerable<ILookupEntry<string>> PtzPresets
        {
            get { return _ptzPresets; }
        }

        public ICommand LoadServerDataCommand { get; private set; }

        [NotifyPropertyChanged(false)]
        public string DataErrorMessage { get; private set; }

        public string PtzPresetTitle
        {
            get { return _data.Title; }
        }

        public int PtzPriority
        {
            get { return _data.Priority; }
            set { SetProperty2(() => _data.Priority, x => _data.Priority = x, value); }
        }

        public string PtzPresetId
        {
            get { return _data.Preset; }
            set
            {
                SetProperty(() => _data.Preset, x => _data.Preset = x, value);
                // The title is copied from the loaded preset entry whose key matches the id; an
                // empty id clears the title.
                _data.Title = _data.Preset != string.Empty ? _ptzPresets.First(x => x.Key == _data.Preset).DisplayText : string.Empty;

                UpdateState();
            }
        }

        public BindingList<ILookupEntry> PtzPriorities
        {
            get { return _ptzPriorities; }
        }

        public bool IsPtzEditable
        {
            // False while a load is pending or when the server returned no presets.
            get { return _loadRequest == null && _ptzPresets.Count > 0; }
        }

        public bool HasServer
        {
            get { return _channel != null && _channel.ServerId != 0; }
        }

        #endregion

        #region Methods

        protected override void OnTargetChanged()
        {
            if (_isLoading)
                return;

            // The old preset belonged to the previous channel, so it is cleared before the new
            // channel's presets are fetched.
            PtzPresetId = string.Empty;

            LoadChannel();
        }

        private void LoadChannel()
        {
            LoadServerData(true);
        }

        private async void LoadServerData(bool reloadChannel)
        {
            var token = ParentViewModel.CancellationToken;
            // The new object is stored both locally and in the field; every later check compares
            // the field against this local copy to detect a newer call.
            var request = _loadRequest = new object();
            var cancelled = false;

            try
            {
                token.ThrowIfCancellationRequested();

                DataErrorMessage = null;
                // Cleared before the await, so the list stays empty while the request is pending.
                _ptzPresets.Clear();

                // The reload command passes false, which reuses the cached _channel and only
                // fetches the presets again.
                if (reloadChannel)
                {
                    _channel = null;
                    if (TargetId != 0)
                        _channel = Globals.CurrentSession.DataManager.LoadObjectEx<DeviceChannel>(TargetId);
                }

                var channel = _channel;
                // With no channel, or a channel whose ServerId is 0, the method returns early; the
                // finally block still raises DataReceived and clears _loadRequest.
                if (channel == null || channel.ServerId == 0)
                    return;

                var serverId = channel.ServerId;
                // Publishes the pending state, for example IsPtzEditable becoming false, before
                // awaiting the server.
                UpdateState();
                var presets = await ServerHelpers.ExecuteAsync(serverId,
                                                               x => x.GetPTZPresets(channel),
                                                               token);

                // A newer request or a cancellation after the await means this result is stale and
                // is discarded.
                if (_loadRequest != request || token.IsCancellationRequested)
                    return;

                if (presets != null)
                {
                    _ptzPresets.AddRange(presets.Select(x => new LookupEntry<string>(x.Id, x.Title)));
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is not reported as an error; the flag only stops DataReceived from
                // being raised.
                cancelled = true;
            }
            catch (Exception ex)
            {
                if (_loadRequest == request && !token.IsCancellationRequested)
                    DataErrorMessage = ex.Message;
            }
            finally
            {
                // DataReceived is raised for the current, uncancelled request even after an error
                // or an early return. Handler exceptions are caught here because an exception
                // leaving an async void method reaches no caller.
                if (_loadRequest == request && !cancelled && !token.IsCancellationRequested)
                {
                    try
                    {
                        OnDataReceived();
                    }
                    catch (Exception ex)
                    {
                        if (_loadRequest == request && !token.IsCancellationRequested)
                            DataErrorMessage = ex.Message;
                    }
                }

                // Only the request that owns the marker clears it, so an older request finishing
                // late leaves a newer pending load in place.
                if (_loadRequest == request)
                {
                    _loadRequest = null;
                    if (!token.IsCancellationRequested)
                        UpdateState();
                }
            }
        }

        private bool CanExecuteLoadServerDataCommand()
        {
            // Enabled only when a server-backed channel is known and no load is pending.
            return _channel != null && _channel.ServerId != 0 && _loadRequest == null;
        }

        private void ExecuteLoadServerDataCommand()
        {
            LoadServerData(false);
        }

        public event EventHandler DataReceived;

        protected virtual void OnDataReceived()
        {
            var handler = DataReceived;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        public override void Load(ICSObject resource, ObjectResult response)
        {
            var action = (CentralServer.Action) resource;
            // An existing resource of another action type is ignored entirely; a new resource is
            // always accepted.
            if (!resource.IsNew() && action.ActionType != MyActionType)
                return;

            _isLoading = true;
            try
            {
                base.Load(resource, response);
            }
            finally
            {
                _isLoading = false;
            }

            // A new action of another type starts with empty data instead of decoding foreign
            // parameters.
            _data = action.ActionType == MyActionType ? action.DecodeAsPTZPresetData() : new PTZPresetData();
            LoadChannel();

            // Registers the three data fields for change tracking, and ResetChanges then makes the
            // loaded values the unchanged baseline.
            TrackChanges(() => _data.Preset);
            TrackChanges(() => _data.Title);
            TrackChanges(() => _data.Priority);
            ResetChanges();

            Update();
        }

        public override void Save(ICSObject resource, UpdateRequest request)
        {
            var action = (CentralServer.Action) resource;

            base.Save(resource, request);

            // The base fields are saved first, then the preset data is encoded into the action's
            // parameters.
            ParameterHelper.Encode(_data, action);
        }

        protected override string GenerateTitle()
        {
            var cameraTitle = GetTarget()?.Title;
            var typeTitle = MyActionType.GetDisplayName();
            var typeDescription = PtzPresetTitle;

            // Format arguments are the target's title (null when there is no target), the action
            // type's display name and the preset title.
            return string.Format(Garvanex.Shell.Properties.Resources.ActivatePtzPresetActionDetailViewModel_GenerateTitle_Format, cameraTitle, typeTitle, typeDescription);
        }

        #endregion
    }
}
