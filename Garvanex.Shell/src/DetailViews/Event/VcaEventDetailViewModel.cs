/*
 * Edits an event of the VCA-rule-triggered type whose source is a device. Load decodes the stored
 * rule id and title from the event's parameters. It then resolves the source into a DeviceChannel
 * and asynchronously fetches that channel's VCA rule definitions from the channel's server. The
 * fetched definitions fill both the list shown in the rule selector dialog and the validation
 * rules that check VcaId against the server's list. Each fetch stores a fresh token object in
 * _loadRequest, and its results, errors and final state refresh are applied only while that token
 * is still current, so a newer fetch supersedes an older one. Save writes the chosen id and title
 * back into the event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Event
{
    public class VcaEventDetailViewModel : EventDetailViewModel
    {
        /// <summary>
        /// Rows for the selector dialog, rebuilt on every fetch; empty while a fetch runs, after a
        /// failure, or when the channel has no server.
        /// </summary>
        private readonly BindingList<VcaRule> _vcaRules;

        private DeviceChannel _channel;
        private VcaRuleData _data;
        private string _id;
        /// <summary>
        /// Token of the latest fetch; non-null while it is pending, which disables both commands.
        /// </summary>
        private object _loadRequest;
        private bool _isLoading;
        private string _title;
        /// <summary>
        /// Null until a fetch succeeds; the list-based validation rules pass while it is null, so
        /// an id is flagged as missing or unsupported only once the server's list is known.
        /// </summary>
        private List<VcaRuleDef> _vcaRuleDefs;

        public VcaEventDetailViewModel()
            : base(EventTypes.VcaRuleTriggered, UseOption.Device)
        {
            _vcaRules = new BindingList<VcaRule>();
            _data = new VcaRuleData();

            LoadServerDataCommand = new HardCommand(ExecuteLoadServerDataCommand, CanExecuteLoadServerDataCommand);

            SelectVcaRuleCommand = new HardCommand(ExecuteSelectVcaRuleCommand, CanExecuteSelectVcaRuleCommand);

            // Validation rules

            AddValidationRule(() => this,
                              x => string.IsNullOrEmpty(x.DataErrorMessage),
                              x => x.DataErrorMessage,
                              ValidationSeverity.Error);

            // Warns when no rule is chosen at all.
            AddValidationRule(() => VcaId,
                              () => this,
                              x => !string.IsNullOrEmpty(VcaId),
                              x => string.Format(Resources.GenericValidation_FieldMustContainValue_ErrorFormat),
                              ValidationSeverity.Warning);

            AddValidationRule(() => VcaId,
                              () => this,
                              x => _vcaRuleDefs == null || _vcaRuleDefs.Any(r => r.Id == VcaId),
                              x => string.Format(Resources.GenericValidation_FieldValueNotInList_ErrorFormat),
                              ValidationSeverity.Warning);

            // Fails for an id that is absent from the list as well as for one whose definition
            // carries the Unknown flag, so an absent id triggers both this warning and the
            // previous one.
            AddValidationRule(() => VcaId,
                              () => this,
                              x =>
                              {
                                  if (_vcaRuleDefs == null)
                                  {
                                      return true;
                                  }

                                  VcaRuleDef vcaRule = _vcaRuleDefs.FirstOrDefault(r => r.Id == VcaId);
                                  if (vcaRule == null)
                                  {
                                      return false;
                                  }

                                  if (vcaRule.Flags.HasFlag(VcaRuleDef.RuleFlags.Unknown))
                                  {
                                      return false;
                                  }

                                  return true;
                              },
                              x => string.Format(Resources.VcaEventDetailViewModel_UnsupportedRule),
                              ValidationSeverity.Warning);
        }

        [NotifyPropertyChanged(false)]
        public bool HasServer => _channel != null && _channel.ServerId != 0;

        public ICommand LoadServerDataCommand { get; }

        [NotifyPropertyChanged(false)]
        public string DataErrorMessage { get; private set; }

        public ICommand SelectVcaRuleCommand { get; }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public string VcaId
        {
            get { return _id; }
            set
            {
                // The title is resolved from the fetched rules first, then from the stored data
                // only if the id matches its id, else null. Example: stored data has id "a" and
                // title "Door" and no rules are fetched yet; setting "a" gives "Door", while
                // setting "b" gives null, which GenerateTitle turns into an empty string.
                _id = value;

                if (string.IsNullOrEmpty(_id))
                {
                    _title = string.Empty;
                }
                else
                {
                    VcaRule vcaRule = _vcaRules.FirstOrDefault(x => x.Id == _id);
                    _title = vcaRule != null ? vcaRule.Title : (_id == _data.Id ? _data.Title : null);
                }

                Update();
            }
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public string VcaTitle => _title;

        public override void Load(ICSObject resource, ObjectResult response)
        {
            CentralServer.Event evt = (CentralServer.Event)resource;

            // Only existing events of another type return early; a new resource continues whatever
            // its type.
            if (!resource.IsNew() && evt.EventType != MyEventType)
            {
                return; // Need to reload
            }

            // The flag makes OnSourceChanged ignore the source being set by base.Load, so the
            // stored rule is not cleared and no extra fetch starts; finally resets it even if
            // base.Load throws.
            _isLoading = true;
            try
            {
                base.Load(resource, response);
            }
            finally
            {
                _isLoading = false;
            }

            // A new event of another type starts from empty rule data.
            _data = evt.EventType == MyEventType ? ParameterHelper.DecodeAsVcaRuleData(evt) : new VcaRuleData();
            // Fields are assigned directly, bypassing the VcaId setter and its title lookup,
            // because the rule list has not been fetched yet.
            _id = _data.Id;
            _title = _data.Title;

            // Runs synchronously up to the server call's await, including the channel lookup,
            // before ResetChanges is reached.
            LoadChannel();

            ResetChanges();

            UpdateState();
        }

        public override void Save(ICSObject resource, UpdateRequest request)
        {
            base.Save(resource, request);

            CentralServer.Event evt = (CentralServer.Event)resource;

            // The saved title is whatever the VcaId setter resolved, which can be null for an id
            // that was not found.
            _data.Id = _id;
            _data.Title = _title;

            ParameterHelper.Encode(_data, evt);
        }

        protected override string GenerateTitle()
        {
            string deviceTitle = GetSource()?.Title;
            string vcaTitle = VcaTitle ?? string.Empty;

            return CsObjectHelpers.GenerateVcaEventTitle(deviceTitle, vcaTitle);
        }

        protected override void OnSourceChanged()
        {
            if (_isLoading)
            {
                return;
            }

            // Rules belong to a channel, so a new source clears the chosen rule before the channel
            // is looked up again.
            VcaId = string.Empty;
            LoadChannel();
        }

        private bool CanExecuteLoadServerDataCommand()
        {
            // Needs a resolved channel that has a server and no fetch in progress.
            return _channel != null && _channel.ServerId != 0 && _loadRequest == null;
        }

        private bool CanExecuteSelectVcaRuleCommand()
        {
            return _loadRequest == null;
        }

        private void ExecuteLoadServerDataCommand()
        {
            LoadServerData(reloadChannel: false);
        }

        private void ExecuteSelectVcaRuleCommand()
        {
            try
            {
                // Snapshot of the current rows; the selector treats rows whose Enabled is false as
                // not selectable.
                List<VcaRule> vcaRuleList = _vcaRules.ToList();

                VcaRule selectedItem = vcaRuleList.FirstOrDefault(x => x.Id == _id);

                SingleItemSelectorViewModel<VcaRule> viewModel =
                    new SingleItemSelectorViewModel<VcaRule>(vcaRuleList, x => x.Enabled)
                    {
                        Current = selectedItem,
                        Caption = Garvanex.Shell.Properties.Resources.TableTitle_VCA_rules
                    };

                using (ViewWrapper view = new ViewWrapper())
                {
                    view.View = new VcaRuleSelectorView()
                    {
                        ViewModel = viewModel,
                        TableCaption = Garvanex.Shell.Properties.Resources.TableTitle_VCA_rules
                    };
                    view.ViewHeaderControlMode = Controls.UserControls.GarvanexViewHeaderControl.ViewHeaderControlMode.None;

                    // Only a confirmed dialog with a current item changes VcaId; cancelling keeps
                    // the previous rule.
                    bool result = (bool)DialogUtils.ShowDialogView(view, null);
                    if (result == true && viewModel.Current != null)
                    {
                        VcaId = viewModel.Current.Id;
                    }
                }
            }
            finally
            {
                // In finally so the command state is refreshed even if showing the dialog throws.
                UpdateState();
            }
        }

        private void LoadChannel()
        {
            LoadServerData(reloadChannel: true);
        }

        /// <summary>
        /// Async void, so every failure must be handled inside; each call replaces _loadRequest,
        /// making any earlier call stale.
        /// </summary>
        private async void LoadServerData(bool reloadChannel)
        {
            CancellationToken cancellationToken = ParentViewModel.CancellationToken;
            object loadRequest = new object();
            _loadRequest = loadRequest;

            try
            {
                cancellationToken.ThrowIfCancellationRequested();

                DataErrorMessage = null;

                // Cleared before fetching so validation and the selector never show rules of a
                // previous channel.
                _vcaRuleDefs = null;
                _vcaRules.Clear();

                // Load channel if needed
                if (reloadChannel == true)
                {
                    _channel = null;

                    IResource source = GetSource();
                    if (source != null)
                    {
                        ObjectRequestEx req = new ObjectRequestEx();
                        req.Resources.Add(source);
                        ObjectResult objResult = Globals.CurrentSession.DataManager.GetObjects(req);

                        // Null when the source resolves to no DeviceChannel; more than one throws,
                        // which the catch below shows as DataErrorMessage.
                        _channel = objResult.GetCsObjects<DeviceChannel>().SingleOrDefault();
                    }
                }

                DeviceChannel channel = _channel;
                // Returning here still runs finally, which clears the token and refreshes state.
                if (channel == null || channel.ServerId == 0)
                {
                    return;
                }

                // Load VCA rules
                int serverId = channel.ServerId;

                // Refreshes before the await so the commands reflect the pending fetch.
                UpdateState();

                List<VcaRuleDef> vcaRuleDefs = await
                    ServerHelpers.ExecuteAsync(serverId, (AdminSession x) => x.GetVcaRules(channel),
                                               cancellationToken);

                // Discards results when a newer fetch has started meanwhile or the parent view
                // model was cancelled.
                if (_loadRequest != loadRequest || cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                _vcaRuleDefs = vcaRuleDefs;

                if (vcaRuleDefs != null)
                {
                    foreach (VcaRuleDef vcaRuleDef in vcaRuleDefs)
                    {
                        // Enabled is false exactly for definitions flagged Unknown, matching the
                        // unsupported-rule validation.
                        _vcaRules.Add(new VcaRule()
                        {
                            Id = vcaRuleDef.Id,
                            Title = vcaRuleDef.Title,
                            Enabled = !vcaRuleDef.Flags.HasFlag(VcaRuleDef.RuleFlags.Unknown)
                        });
                    }
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                // Only show exceptions if we didn't run a newer request after this one
                if (_loadRequest == loadRequest && !cancellationToken.IsCancellationRequested)
                {
                    DataErrorMessage = ex.Message;
                }
            }
            finally
            {
                // A stale fetch leaves the token alone so the newer pending fetch keeps the
                // commands disabled.
                if (_loadRequest == loadRequest)
                {
                    _loadRequest = null;

                    if (!cancellationToken.IsCancellationRequested)
                    {
                        UpdateState();
                    }
                }
            }
        }
    }
}
