/*
 * Builds and runs a DevExpress/WinForms detail page for one device channel. InitializeComponent
 * lays out a scrollable single-column table of editors from this view's resources. The constructor
 * then captures designer text, keeps the replication check-box panel's height in sync and relabels
 * the stream check boxes from enum display names. Nothing is bound until the base view raises
 * ViewModelBinding: OnViewModelBinding then casts the view model and registers two-way, one-way,
 * command, flag, action and validation bindings in ControlBindings, and OnViewModelUnbinding drops
 * them again. A ModelId action switches row visibility and the main storage caption, and the
 * use-device-title button copies the view model's proposed title into the title editor.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using CentralServer;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Detail page for one device channel. Controls are bound to a ChannelDetailViewModel when the
    /// view model is attached and released when it is detached. The ModelId action below switches
    /// the layout between file-based replication devices and all other devices.
    /// </summary>
    public class ChannelDetailView : DetailPageView
    {
        /// <summary>
        /// These hold the designer caption and description of _mainstreamStorage. The ModelId
        /// action overwrites both for file-based replication devices, and these copies are what it
        /// restores for every other model.
        /// </summary>
        private readonly string _mainstreamStorageCaption;
        private readonly string _mainstreamStorageDescription;

        private IContainer components;
        private GarvanexXtraScrollableControl _panel;
        private GarvanexTableLayoutPanel _table;
        private GarvanexCheckBox _keepServiceConnection;
        private GarvanexIconBox _icon;
        private GarvanexCheckBox _passiveMode;
        /// <summary>
        /// Row 0 of the table. It holds nested tables that place the title editor in column 0 and
        /// the use-device-title button in column 1.
        /// </summary>
        private GarvanexWrapper _titleDetailedTextbox;
        private GarvanexTextBox _sourceGuid;
        private GarvanexTextBox _videoLostTime;
        private GarvanexIconEditBox _edgeStreamStorage;
        private GarvanexIconEditBox _edgeStreamRecordingConfiguration;
        private GarvanexIconEditBox _substreamStorage;
        private GarvanexIconEditBox _mainstreamStorage;
        private GarvanexIconEditBox _substreamRecordingConfig;
        private GarvanexIconEditBox _recordingConfig;
        /// <summary>
        /// Holds the four substream stream-type boxes. It is hidden only when the model is
        /// file-based replication.
        /// </summary>
        private GarvanexWrapper _substreamStorageStreamTypesWrapper;
        private GarvanexFlowLayoutPanel _subStreamStorageStreamTypesFlowPanel;
        private GarvanexCheckEdit _subStreamStorageStreamTypesAudio;
        private GarvanexCheckEdit _subStreamStorageStreamTypesVca;
        private GarvanexCheckEdit _subStreamStorageStreamTypesMotion;
        private GarvanexCheckEdit _subStreamStorageStreamTypesData;
        /// <summary>
        /// Shown only for file-based replication. Its panel does not autosize, so
        /// OnReplicationStreamsFlowPanelSizeChanged sets its height by hand.
        /// </summary>
        private GarvanexWrapper _replicationStreamsWrapper;
        private GarvanexFlowLayoutPanel _replicationStreamsFlowPanel;
        private GarvanexCheckEdit _replicationStreamsMainStream;
        private GarvanexCheckEdit _replicationStreamsSubStream;
        private GarvanexCheckEdit _replicationStreamsEdgeStream;
        private GarvanexCheckEdit _replicationStreamsAudio;
        private GarvanexCheckEdit _replicationStreamsEdgeAudio;
        private GarvanexCheckEdit _replicationStreamsMotion;
        private GarvanexCheckEdit _replicationStreamsVca;
        private GarvanexCheckEdit _replicationStreamsText;
        /// <summary>
        /// These three nest as panel3 &gt; panel2 &gt; panel4 inside _titleDetailedTextbox. Panel4
        /// holds _title and panel2 adds _useDeviceTitle beside it.
        /// </summary>
        private GarvanexTableLayoutPanel garvanexTableLayoutPanel3;
        private GarvanexTableLayoutPanel garvanexTableLayoutPanel2;
        private GarvanexTableLayoutPanel garvanexTableLayoutPanel4;
        private GarvanexTextEdit _title;
        private GarvanexSimpleButton _useDeviceTitle;

        /// <summary>
        /// Static so every instance shares one manager. It supplies the file-based replication
        /// strings, which come from this view's resources but belong to no designer control.
        /// </summary>
        private static readonly ComponentResourceManager LocalResources = new ComponentResourceManager(typeof(ChannelDetailView));

        /// <summary>
        /// Read from the resources on each access and used only by the ModelId action for
        /// file-based replication. A missing key makes GetString return null, and that null would
        /// then become the caption.
        /// </summary>
        private static string FileBasedReplicationStorageCaption =>
            LocalResources.GetString("FileBasedReplicationStorage.Caption");

        private static string FileBasedReplicationStorageDescription =>
            LocalResources.GetString("FileBasedReplicationStorage.Description");

        /// <summary>
        /// The steps must run in this order: build controls, capture designer text, set up the
        /// height sync, relabel boxes, then subscribe to binding events. Because bindings are only
        /// added on ViewModelBinding, all labels are final before any bound value arrives.
        /// </summary>
        public ChannelDetailView()
        {
            InitializeComponent();

            // This must run after InitializeComponent, which applies the resource text, and before
            // any binding, which may overwrite it.
            _mainstreamStorageCaption = _mainstreamStorage.Caption;
            _mainstreamStorageDescription = _mainstreamStorage.Description;

            // The wrapper panel does not size itself. Its height is copied from the flow panel
            // whenever the check boxes rewrap.
            _replicationStreamsWrapper.Panel.AutoSize = false;
            // The handler fires whenever the flow panel's size changes, for example when its
            // auto-width boxes wrap onto another row at a new page width.
            _replicationStreamsFlowPanel.SizeChanged += OnReplicationStreamsFlowPanelSizeChanged;
            // SizeChanged only reports later changes, so the height is synced once here for the
            // starting layout.
            OnReplicationStreamsFlowPanelSizeChanged(_replicationStreamsFlowPanel, EventArgs.Empty);

            // These replace the resource captions with enum display names, so the labels match the
            // RecordingStreamTypes flags bound to each box.
            _subStreamStorageStreamTypesAudio.Text =
                RecordingStreamTypes.Audio.FormatWith(Globals.Formatters.EnumDisplayNameFormatter);
            _subStreamStorageStreamTypesVca.Text =
                RecordingStreamTypes.Vca.FormatWith(Globals.Formatters.EnumDisplayNameFormatter);
            _subStreamStorageStreamTypesMotion.Text =
                RecordingStreamTypes.Motion.FormatWith(Globals.Formatters.EnumDisplayNameFormatter);
            _subStreamStorageStreamTypesData.Text =
                RecordingStreamTypes.Data.FormatWith(Globals.Formatters.EnumDisplayNameFormatter);
            
            // Each replication box takes its label from the same flag it is bound to in
            // OnViewModelBinding. Changing a flag here means changing the matching BindFlag call
            // too, or label and bit stop agreeing.
            _replicationStreamsMainStream.Text =
                RecordingStreamTypes.MainStream3G.FormatWith(Globals.Formatters.EnumDisplayNameFormatter);
            _replicationStreamsSubStream.Text =
                RecordingStreamTypes.SubStream3G.FormatWith(Globals.Formatters.EnumDisplayNameFormatter);
            _replicationStreamsEdgeStream.Text =
                RecordingStreamTypes.Edge.FormatWith(Globals.Formatters.EnumDisplayNameFormatter);
            _replicationStreamsAudio.Text =
                RecordingStreamTypes.Audio.FormatWith(Globals.Formatters.EnumDisplayNameFormatter);
            _replicationStreamsEdgeAudio.Text =
                RecordingStreamTypes.EdgeAudio.FormatWith(Globals.Formatters.EnumDisplayNameFormatter);
            _replicationStreamsMotion.Text =
                RecordingStreamTypes.Motion.FormatWith(Globals.Formatters.EnumDisplayNameFormatter);
            _replicationStreamsVca.Text =
                RecordingStreamTypes.Vca.FormatWith(Globals.Formatters.EnumDisplayNameFormatter);
            // The "Text" box stands for the Data flag.
            _replicationStreamsText.Text =
                RecordingStreamTypes.Data.FormatWith(Globals.Formatters.EnumDisplayNameFormatter);
            
            // The handler re-reads the view model's flags at click time, so a click arriving while
            // the bound state is stale does nothing.
            _useDeviceTitle.Click += _useDeviceTitle_Click;

            // Binding is deferred to these base-view events. The constructor itself never touches
            // a view model.
            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += OnViewModelUnbinding;
        }

        private void OnViewModelUnbinding(object sender, EventArgs e)
        {
            // All bindings are dropped so that binding a different view model later starts from an
            // empty set.
            ControlBindings.Clear();
        }
        
        /// <summary>
        /// Registers every binding for the attached view model in one pass. The FieldNames entry
        /// and the error manager must exist before BindValidationErrorToLastVisible, which uses
        /// both. All of this is undone by the Clear in OnViewModelUnbinding.
        /// </summary>
        private void OnViewModelBinding(object sender, EventArgs e)
        {
            // This throws InvalidCastException if the attached view model is of any other type.
            var vm = (ChannelDetailViewModel)ViewModel;
            
            ControlBindings.AddBinding(_title, _ => _.Enabled, vm, _ => _.IsTitleEditable, DataSourceUpdateMode.OnPropertyChanged);
            // With OnPropertyChanged, each change to EditValue is written to Title at once rather
            // than when the editor validates or loses focus.
            ControlBindings.AddBinding(_title, _ => _.EditValue, vm, _ => _.Title, DataSourceUpdateMode.OnPropertyChanged);

            // The button shows only when the view model reports a device title. It is enabled by
            // the same IsTitleEditable flag that enables the title editor.
            ControlBindings.AddOneWayBinding(_useDeviceTitle, _ => _.Visible, vm, _ => _.IsDeviceTitleAvailable);
            ControlBindings.AddOneWayBinding(_useDeviceTitle, _ => _.Enabled, vm, _ => _.IsTitleEditable);
            
            // A null icon id, or an id missing from the bitmap cache, shows no image.
            ControlBindings.AddOneWayBinding(_icon.GarvanexIconTextEditButton.IconTextEdit, _ => _.Image, vm, 
                _ => _.IconId, val => (
                    val == null 
                        ? null 
                        : UiGlobals.BitmapCache.TryGetValue(val, out var bitmap) 
                            ? bitmap 
                            : null));
            // The button runs SelectIconCommand, and the image shown follows IconId through the
            // binding above.
            ControlBindings.AddCommandBinding(_icon.GarvanexIconTextEditButton.SimpleButton, vm.SelectIconCommand, BindingOptions.UpdateOnEnabled);
            
            // Every selector row follows the same pattern. The read-only edit part shows the bound
            // id through BindResourceId, and its button runs the matching select command.
            ControlBindings.BindResourceId(_recordingConfig.GarvanexIconTextEditButton.IconTextEdit, vm, _ => _.MainstreamRecordingConfigId);
            ControlBindings.AddCommandBinding(_recordingConfig.GarvanexIconTextEditButton.SimpleButton, vm.SelectRecordingConfigCommand, BindingOptions.UpdateOnEnabled);
            
            ControlBindings.BindResourceId(_substreamRecordingConfig.GarvanexIconTextEditButton.IconTextEdit, vm, _ => _.SubstreamRecordingConfigId);
            ControlBindings.AddCommandBinding(_substreamRecordingConfig.GarvanexIconTextEditButton.SimpleButton, vm.SelectSubstreamRecordingConfigCommand, BindingOptions.UpdateOnEnabled);

            // Storage rows use BindServerStorageId instead of BindResourceId. This is also the row
            // whose caption the ModelId action replaces.
            ControlBindings.BindServerStorageId(_mainstreamStorage.GarvanexIconTextEditButton.IconTextEdit, vm, _ => _.MainstreamStorageId);
            ControlBindings.AddCommandBinding(_mainstreamStorage.GarvanexIconTextEditButton.SimpleButton, vm.SelectStorageCommand, BindingOptions.UpdateOnEnabled);
            
            ControlBindings.BindServerStorageId(_substreamStorage.GarvanexIconTextEditButton.IconTextEdit, vm, _ => _.SubstreamStorageId);
            ControlBindings.AddCommandBinding(_substreamStorage.GarvanexIconTextEditButton.SimpleButton, vm.SelectSubstreamStorageCommand, BindingOptions.UpdateOnEnabled);
            
            // Each box toggles one bit of SubStreamStorageStreamTypes. Other bits in the value are
            // left to the view model.
            ControlBindings.BindFlag(_subStreamStorageStreamTypesAudio, vm, _ => _.SubStreamStorageStreamTypes, RecordingStreamTypes.Audio);
            ControlBindings.BindFlag(_subStreamStorageStreamTypesVca, vm, _ => _.SubStreamStorageStreamTypes, RecordingStreamTypes.Vca);
            ControlBindings.BindFlag(_subStreamStorageStreamTypesMotion, vm, _ => _.SubStreamStorageStreamTypes, RecordingStreamTypes.Motion);
            ControlBindings.BindFlag(_subStreamStorageStreamTypesData, vm, _ => _.SubStreamStorageStreamTypes, RecordingStreamTypes.Data);
            
            // Each box toggles one bit of ReplicationStreams.
            ControlBindings.BindFlag(_replicationStreamsMainStream, vm, _ => _.ReplicationStreams, RecordingStreamTypes.MainStream3G);
            ControlBindings.BindFlag(_replicationStreamsSubStream, vm, _ => _.ReplicationStreams, RecordingStreamTypes.SubStream3G);
            ControlBindings.BindFlag(_replicationStreamsEdgeStream, vm, _ => _.ReplicationStreams, RecordingStreamTypes.Edge);
            ControlBindings.BindFlag(_replicationStreamsAudio, vm, _ => _.ReplicationStreams, RecordingStreamTypes.Audio);
            ControlBindings.BindFlag(_replicationStreamsEdgeAudio, vm, _ => _.ReplicationStreams, RecordingStreamTypes.EdgeAudio);
            ControlBindings.BindFlag(_replicationStreamsMotion, vm, _ => _.ReplicationStreams, RecordingStreamTypes.Motion);
            ControlBindings.BindFlag(_replicationStreamsVca, vm, _ => _.ReplicationStreams, RecordingStreamTypes.Vca);
            ControlBindings.BindFlag(_replicationStreamsText, vm, _ => _.ReplicationStreams, RecordingStreamTypes.Data);
            
            // The edge rows are bound for every model, even when the ModelId action hides them
            // because edge recording is unsupported.
            ControlBindings.BindResourceId(_edgeStreamRecordingConfiguration.GarvanexIconTextEditButton.IconTextEdit, vm, _ => _.EdgeStreamRecordingConfigId);
            ControlBindings.AddCommandBinding(_edgeStreamRecordingConfiguration.GarvanexIconTextEditButton.SimpleButton, vm.SelectEdgeStreamRecordingConfigCommand, BindingOptions.UpdateOnEnabled);
            
            ControlBindings.BindServerStorageId(_edgeStreamStorage.GarvanexIconTextEditButton.IconTextEdit, vm, _ => _.EdgeStreamStorageId);
            ControlBindings.AddCommandBinding(_edgeStreamStorage.GarvanexIconTextEditButton.SimpleButton, vm.SelectEdgeStreamStorageCommand, BindingOptions.UpdateOnEnabled);
            
            // The binding stays live while the row is hidden for replication devices, so the view
            // model's value is kept, not cleared.
            ControlBindings.AddBinding(_videoLostTime.TextEdit, _ => _.EditValue, vm, _ => _.VideoLostTimeSeconds, DataSourceUpdateMode.OnPropertyChanged);
            // One-way only. The editor is also set read-only in InitializeComponent, so the id
            // can't be typed over.
            ControlBindings.AddOneWayBinding(_sourceGuid.TextEdit, _ => _.EditValue, vm, _ => _.SourceGuid);
            
            // Passive mode is written back on each change. Its Visible state comes from one flag
            // of SupportedChannelFlags.
            ControlBindings.AddBinding(_passiveMode.Edit, _ => _.EditValue, vm, _ => _.PassiveMode, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddOneWayBinding(_passiveMode, _ => _.Visible, vm, _ => _.SupportedChannelFlags, x => x.HasFlag(DeviceChannel.ChannelFlag.AvailableInPassiveMode));
            ControlBindings.AddBinding(_keepServiceConnection.Edit, _ => _.EditValue, vm, _ => _.KeepServiceConnection, DataSourceUpdateMode.OnPropertyChanged);
            // Example: with SupportedChannelFlags holding PreserveConnectionInactive but not
            // AvailableInPassiveMode, this box is visible and passive mode is hidden. Because
            // Enabled below follows PassiveMode, this box then stays disabled unless PassiveMode
            // is already true.
            ControlBindings.AddOneWayBinding(_keepServiceConnection, _ => _.Visible, vm, _ => _.SupportedChannelFlags, x => x.HasFlag(DeviceChannel.ChannelFlag.PreserveConnectionInactive));
            
            // Keeping the service connection can only be edited while passive mode is on.
            ControlBindings.AddOneWayBinding(_keepServiceConnection, _ => _.Enabled, vm, _ => _.PassiveMode);
            
            // This runs whenever ModelId changes, so the layout follows the model.
            ControlBindings.AddActionBinding(this, vm, _ => _.ModelId, (view, model) =>
            {
                // The action's model argument supplies ModelId and IsReplicationDevice. Edge
                // support is read from the captured vm.
                var isFileBasedReplicationDevice = model.ModelId == BuiltInDeviceModels.FileBasedReplication;
                // The replication-stream choices appear only for file-based replication and are
                // hidden for every other model.
                _replicationStreamsWrapper.Visible = isFileBasedReplicationDevice;
                
                // For file-based replication the main storage field is relabelled. Every other
                // model gets back the captured designer text.
                _mainstreamStorage.Caption = isFileBasedReplicationDevice ? FileBasedReplicationStorageCaption : _mainstreamStorageCaption;
                _mainstreamStorage.Description = isFileBasedReplicationDevice ? FileBasedReplicationStorageDescription : _mainstreamStorageDescription;
                
                // Example: for file-based replication seven rows are hidden and only title, icon,
                // main storage, the flagged check boxes and the replication choices remain. For
                // any other model the main and substream rows and the stream types come back, and
                // the edge and video-lost rows depend on the view model's flags.
                if (isFileBasedReplicationDevice)
                {
                    _recordingConfig.Visible = false;
                    _substreamRecordingConfig.Visible = false;
                    _substreamStorage.Visible = false;
                    _edgeStreamRecordingConfiguration.Visible = false;
                    _edgeStreamStorage.Visible = false;
                    _videoLostTime.Visible = false;
                    _substreamStorageStreamTypesWrapper.Visible = false;
                }
                else
                {
                    // Video lost time is shown only for devices that are not replication devices.
                    _videoLostTime.Visible = !model.IsReplicationDevice;
                    // IsEdgeRecordingSupported is read only when this action runs, which is on
                    // ModelId changes. A later change to that flag alone does not move these rows.
                    _edgeStreamRecordingConfiguration.Visible = vm.IsEdgeRecordingSupported;
                    _edgeStreamStorage.Visible = vm.IsEdgeRecordingSupported;
                    _substreamStorageStreamTypesWrapper.Visible = true;
                    _recordingConfig.Visible = true;
                    _substreamRecordingConfig.Visible = true;
                    _substreamStorage.Visible = true;
                }
                
                // The id is shown only when the ShowIds user setting is on, and never for
                // replication devices.
                _sourceGuid.Visible = !model.IsReplicationDevice && Settings.Default.ShowIds;
            });

            // This maps the validity property to the wrapper's caption, which is read here after
            // InitializeComponent has applied the resources.
            vm.FieldNames[nameof(ChannelDetailViewModel.IsReplicationStreamsSelectionValid)] = _replicationStreamsWrapper.Caption;
            
            // A new error manager is created on each bind, with the view model as its data source.
            // The validation binding below reports through it.
            var errorManager = new Garvanex.Controls.Helpers.DxPropertyErrorManager(this) { DataSource = ViewModel };
            ControlBindings.Register(errorManager);
            // The validation error is placed on the last visible box in this list, so the order
            // here should follow the order in the flow panel.
            ControlBindings.BindValidationErrorToLastVisible(
                _replicationStreamsWrapper,
                vm, _ => _.IsReplicationStreamsSelectionValid,
                errorManager,
                _replicationStreamsMainStream,
                _replicationStreamsSubStream,
                _replicationStreamsEdgeStream,
                _replicationStreamsAudio,
                _replicationStreamsEdgeAudio,
                _replicationStreamsMotion,
                _replicationStreamsVca,
                _replicationStreamsText);
        }

        protected override void OnLoad(EventArgs e)
        {
            Stopwatch.StartNew();
            
            base.OnLoad(e);
        }

        /// <summary>
        /// Copies ProposedTitle into the title editor. Because the editor's EditValue is bound
        /// two-way with OnPropertyChanged, the new text reaches the view model's Title.
        /// </summary>
        private void _useDeviceTitle_Click(object sender, EventArgs e)
        {
            var vm = (ChannelDetailViewModel)ViewModel;
            // Read before the checks. It is used only if both flags pass.
            var title = vm.ProposedTitle;
            // Both flags are checked again at click time rather than trusting the button's bound
            // Visible and Enabled state.
            if (vm.IsTitleEditable && vm.IsDeviceTitleAvailable)
            {
                // Focus is only requested when the editor can take it. The text is set either way.
                if (_title.CanFocus)
                {
                    _title.Focus();
                }
                _title.SetText(title);
            }
        }
        
        /// <summary>
        /// Keeps the non-autosized wrapper panel exactly as tall as its wrapped check boxes.
        /// </summary>
        private void OnReplicationStreamsFlowPanelSizeChanged(object sender, EventArgs e)
        {
            // Example: if a narrower page wraps the eight boxes onto two rows and the flow panel
            // grows to 48 pixels, the wrapper panel is set to 48 as well.
            _replicationStreamsWrapper.Panel.Height = _replicationStreamsFlowPanel.Height;
        }

        /// <summary>
        /// Disposes the designer container when disposing managed resources, then lets the base
        /// class release the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Suspends layout and calls BeginInit on every container and editor. It then applies
        /// resources, builds the control tree and calls EndInit and ResumeLayout in matching order.
        /// The table rows, top to bottom, are: title, icon, recording config, main storage,
        /// substream config, substream storage, substream stream types, edge config, edge storage,
        /// video lost time, passive mode, keep connection, source id, replication streams. Check
        /// boxes are added to their flow panels in array order, which sets their on-screen order.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ChannelDetailView));
            _titleDetailedTextbox = new GarvanexWrapper();
            garvanexTableLayoutPanel3 = new GarvanexTableLayoutPanel();
            garvanexTableLayoutPanel2 = new GarvanexTableLayoutPanel();
            garvanexTableLayoutPanel4 = new GarvanexTableLayoutPanel();
            _title = new GarvanexTextEdit();
            _useDeviceTitle = new GarvanexSimpleButton();
            _substreamStorageStreamTypesWrapper = new GarvanexWrapper();
            _subStreamStorageStreamTypesFlowPanel = new GarvanexFlowLayoutPanel();
            _subStreamStorageStreamTypesAudio = new GarvanexCheckEdit();
            _subStreamStorageStreamTypesVca = new GarvanexCheckEdit();
            _subStreamStorageStreamTypesMotion = new GarvanexCheckEdit();
            _subStreamStorageStreamTypesData = new GarvanexCheckEdit();
            _replicationStreamsWrapper = new GarvanexWrapper();
            _replicationStreamsFlowPanel = new GarvanexFlowLayoutPanel();
            _replicationStreamsMainStream = new GarvanexCheckEdit();
            _replicationStreamsSubStream = new GarvanexCheckEdit();
            _replicationStreamsEdgeStream = new GarvanexCheckEdit();
            _replicationStreamsAudio = new GarvanexCheckEdit();
            _replicationStreamsEdgeAudio = new GarvanexCheckEdit();
            _replicationStreamsMotion = new GarvanexCheckEdit();
            _replicationStreamsVca = new GarvanexCheckEdit();
            _replicationStreamsText = new GarvanexCheckEdit();
            _panel = new GarvanexXtraScrollableControl();
            _table = new GarvanexTableLayoutPanel();
            _keepServiceConnection = new GarvanexCheckBox();
            _icon = new GarvanexIconBox();
            _passiveMode = new GarvanexCheckBox();
            _sourceGuid = new GarvanexTextBox();
            _videoLostTime = new GarvanexTextBox();
            _edgeStreamStorage = new GarvanexIconEditBox();
            _edgeStreamRecordingConfiguration = new GarvanexIconEditBox();
            _substreamStorage = new GarvanexIconEditBox();
            _mainstreamStorage = new GarvanexIconEditBox();
            _substreamRecordingConfig = new GarvanexIconEditBox();
            _recordingConfig = new GarvanexIconEditBox();

            var replicationStreamChecks = new[]
            {
                _replicationStreamsMainStream,
                _replicationStreamsSubStream,
                _replicationStreamsEdgeStream,
                _replicationStreamsAudio,
                _replicationStreamsEdgeAudio,
                _replicationStreamsMotion,
                _replicationStreamsVca,
                _replicationStreamsText
            };
            var subStreamStorageChecks = new[]
            {
                _subStreamStorageStreamTypesAudio,
                _subStreamStorageStreamTypesVca,
                _subStreamStorageStreamTypesMotion,
                _subStreamStorageStreamTypesData
            };
            var iconEditBoxes = new[]
            {
                _edgeStreamStorage,
                _edgeStreamRecordingConfiguration,
                _substreamStorage,
                _mainstreamStorage,
                _substreamRecordingConfig,
                _recordingConfig
            };

            _titleDetailedTextbox.Panel.SuspendLayout();
            _titleDetailedTextbox.SuspendLayout();
            garvanexTableLayoutPanel3.SuspendLayout();
            garvanexTableLayoutPanel2.SuspendLayout();
            garvanexTableLayoutPanel4.SuspendLayout();
            ((ISupportInitialize)_title.Properties).BeginInit();
            _substreamStorageStreamTypesWrapper.Panel.SuspendLayout();
            _substreamStorageStreamTypesWrapper.SuspendLayout();
            _subStreamStorageStreamTypesFlowPanel.SuspendLayout();
            foreach (var check in subStreamStorageChecks)
            {
                ((ISupportInitialize)check.Properties).BeginInit();
            }
            _replicationStreamsWrapper.Panel.SuspendLayout();
            _replicationStreamsWrapper.SuspendLayout();
            _replicationStreamsFlowPanel.SuspendLayout();
            foreach (var check in replicationStreamChecks)
            {
                ((ISupportInitialize)check.Properties).BeginInit();
            }
            _panel.SuspendLayout();
            _table.SuspendLayout();
            ((ISupportInitialize)_keepServiceConnection.CheckEditProperties).BeginInit();
            ((ISupportInitialize)_passiveMode.CheckEditProperties).BeginInit();
            ((ISupportInitialize)_sourceGuid.TextEditProperties).BeginInit();
            ((ISupportInitialize)_videoLostTime.TextEditProperties).BeginInit();
            foreach (var box in iconEditBoxes)
            {
                ((ISupportInitialize)box.IconTextEditProperties).BeginInit();
            }
            SuspendLayout();

            // Header
            resources.ApplyResources(Header, "Header");

            // _titleDetailedTextbox
            resources.ApplyResources(_titleDetailedTextbox, "_titleDetailedTextbox");
            _titleDetailedTextbox.Name = "_titleDetailedTextbox";
            resources.ApplyResources(_titleDetailedTextbox.Panel, "_titleDetailedTextbox.Panel");
            _titleDetailedTextbox.Panel.Controls.Add(garvanexTableLayoutPanel3);
            _titleDetailedTextbox.Panel.Name = "Panel";
            _titleDetailedTextbox.PanelDockStyle = null;

            // garvanexTableLayoutPanel3
            resources.ApplyResources(garvanexTableLayoutPanel3, "garvanexTableLayoutPanel3");
            garvanexTableLayoutPanel3.Controls.Add(garvanexTableLayoutPanel2, 0, 0);
            garvanexTableLayoutPanel3.LineColor = Color.Empty;
            garvanexTableLayoutPanel3.LineWidth = 0F;
            garvanexTableLayoutPanel3.Name = "garvanexTableLayoutPanel3";

            // garvanexTableLayoutPanel2
            resources.ApplyResources(garvanexTableLayoutPanel2, "garvanexTableLayoutPanel2");
            garvanexTableLayoutPanel2.Controls.Add(garvanexTableLayoutPanel4, 0, 0);
            garvanexTableLayoutPanel2.Controls.Add(_useDeviceTitle, 1, 0);
            garvanexTableLayoutPanel2.LineColor = Color.Empty;
            garvanexTableLayoutPanel2.LineWidth = 0F;
            garvanexTableLayoutPanel2.Name = "garvanexTableLayoutPanel2";

            // garvanexTableLayoutPanel4
            resources.ApplyResources(garvanexTableLayoutPanel4, "garvanexTableLayoutPanel4");
            garvanexTableLayoutPanel4.Controls.Add(_title, 0, 0);
            garvanexTableLayoutPanel4.LineColor = Color.Empty;
            garvanexTableLayoutPanel4.LineWidth = 0F;
            garvanexTableLayoutPanel4.Name = "garvanexTableLayoutPanel4";

            // _title
            _title.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.TextEdit;
            _title.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.DetailTitleTextEdit;
            resources.ApplyResources(_title, "_title");
            _title.Name = "_title";

            // _useDeviceTitle
            resources.ApplyResources(_useDeviceTitle, "_useDeviceTitle");
            _useDeviceTitle.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.DetailButton;
            _useDeviceTitle.Name = "_useDeviceTitle";
            _useDeviceTitle.ShowFocusRectangle = DefaultBoolean.False;

            // _substreamStorageStreamTypesWrapper
            resources.ApplyResources(_substreamStorageStreamTypesWrapper, "_substreamStorageStreamTypesWrapper");
            _substreamStorageStreamTypesWrapper.Name = "_substreamStorageStreamTypesWrapper";
            resources.ApplyResources(_substreamStorageStreamTypesWrapper.Panel, "_substreamStorageStreamTypesWrapper.Panel");
            _substreamStorageStreamTypesWrapper.Panel.Controls.Add(_subStreamStorageStreamTypesFlowPanel);
            _substreamStorageStreamTypesWrapper.Panel.Name = "Panel";
            _substreamStorageStreamTypesWrapper.PanelDockStyle = null;

            // _subStreamStorageStreamTypesFlowPanel
            resources.ApplyResources(_subStreamStorageStreamTypesFlowPanel, "_subStreamStorageStreamTypesFlowPanel");
            foreach (var check in subStreamStorageChecks)
            {
                _subStreamStorageStreamTypesFlowPanel.Controls.Add(check);
            }
            _subStreamStorageStreamTypesFlowPanel.Name = "_subStreamStorageStreamTypesFlowPanel";

            ConfigureStreamCheck(resources, _subStreamStorageStreamTypesAudio, "_subStreamStorageStreamTypesAudio");
            ConfigureStreamCheck(resources, _subStreamStorageStreamTypesVca, "_subStreamStorageStreamTypesVca");
            ConfigureStreamCheck(resources, _subStreamStorageStreamTypesMotion, "_subStreamStorageStreamTypesMotion");
            ConfigureStreamCheck(resources, _subStreamStorageStreamTypesData, "_subStreamStorageStreamTypesData");

            // _replicationStreamsWrapper
            resources.ApplyResources(_replicationStreamsWrapper, "_replicationStreamsWrapper");
            _replicationStreamsWrapper.Name = "_replicationStreamsWrapper";
            resources.ApplyResources(_replicationStreamsWrapper.Panel, "_replicationStreamsWrapper.Panel");
            _replicationStreamsWrapper.Panel.Controls.Add(_replicationStreamsFlowPanel);
            _replicationStreamsWrapper.Panel.Name = "Panel";
            _replicationStreamsWrapper.PanelDockStyle = null;

            // _replicationStreamsFlowPanel
            resources.ApplyResources(_replicationStreamsFlowPanel, "_replicationStreamsFlowPanel");
            foreach (var check in replicationStreamChecks)
            {
                _replicationStreamsFlowPanel.Controls.Add(check);
            }
            _replicationStreamsFlowPanel.Name = "_replicationStreamsFlowPanel";

            ConfigureStreamCheck(resources, _replicationStreamsMainStream, "_replicationStreamsMainStream");
            ConfigureStreamCheck(resources, _replicationStreamsSubStream, "_replicationStreamsSubStream");
            ConfigureStreamCheck(resources, _replicationStreamsEdgeStream, "_replicationStreamsEdgeStream");
            ConfigureStreamCheck(resources, _replicationStreamsAudio, "_replicationStreamsAudio");
            ConfigureStreamCheck(resources, _replicationStreamsEdgeAudio, "_replicationStreamsEdgeAudio");
            ConfigureStreamCheck(resources, _replicationStreamsMotion, "_replicationStreamsMotion");
            ConfigureStreamCheck(resources, _replicationStreamsVca, "_replicationStreamsVca");
            ConfigureStreamCheck(resources, _replicationStreamsText, "_replicationStreamsText");

            // _panel
            resources.ApplyResources(_panel, "_panel");
            _panel.Controls.Add(_table);
            _panel.Name = "_panel";

            // _table
            resources.ApplyResources(_table, "_table");
            _table.Controls.Add(_replicationStreamsWrapper, 0, 13);
            _table.Controls.Add(_keepServiceConnection, 0, 11);
            _table.Controls.Add(_icon, 0, 1);
            _table.Controls.Add(_passiveMode, 0, 10);
            _table.Controls.Add(_titleDetailedTextbox, 0, 0);
            _table.Controls.Add(_sourceGuid, 0, 12);
            _table.Controls.Add(_videoLostTime, 0, 9);
            _table.Controls.Add(_edgeStreamStorage, 0, 8);
            _table.Controls.Add(_edgeStreamRecordingConfiguration, 0, 7);
            _table.Controls.Add(_substreamStorage, 0, 5);
            _table.Controls.Add(_mainstreamStorage, 0, 3);
            _table.Controls.Add(_substreamRecordingConfig, 0, 4);
            _table.Controls.Add(_recordingConfig, 0, 2);
            _table.Controls.Add(_substreamStorageStreamTypesWrapper, 0, 6);
            _table.LineColor = Color.Empty;
            _table.LineWidth = 0F;
            _table.Name = "_table";

            ConfigureCheckBox(resources, _keepServiceConnection, "_keepServiceConnection");

            // _icon
            resources.ApplyResources(_icon, "_icon");
            _icon.EditMaximumSize = new Size(380, 0);
            _icon.IconTextEditButtonMaximumSize = new Size(0, 0);
            _icon.IsButtonVisible = true;
            _icon.Name = "_icon";

            ConfigureCheckBox(resources, _passiveMode, "_passiveMode");

            // _sourceGuid
            resources.ApplyResources(_sourceGuid, "_sourceGuid");
            _sourceGuid.EditMaximumSize = new Size(380, 0);
            _sourceGuid.Name = "_sourceGuid";
            _sourceGuid.TextEditProperties.ReadOnly = true;

            // _videoLostTime
            resources.ApplyResources(_videoLostTime, "_videoLostTime");
            _videoLostTime.EditMaximumSize = new Size(380, 0);
            _videoLostTime.Name = "_videoLostTime";

            ConfigureIconEditBox(resources, _edgeStreamStorage, "_edgeStreamStorage");
            ConfigureIconEditBox(resources, _edgeStreamRecordingConfiguration, "_edgeStreamRecordingConfiguration");
            ConfigureIconEditBox(resources, _substreamStorage, "_substreamStorage");
            ConfigureIconEditBox(resources, _mainstreamStorage, "_mainstreamStorage");
            ConfigureIconEditBox(resources, _substreamRecordingConfig, "_substreamRecordingConfig");
            ConfigureIconEditBox(resources, _recordingConfig, "_recordingConfig");

            // ChannelDetailView
            resources.ApplyResources(this, "$this");
            Controls.Add(_panel);
            Name = "ChannelDetailView";
            Controls.SetChildIndex(Header, 0);
            Controls.SetChildIndex(_panel, 0);

            _titleDetailedTextbox.Panel.ResumeLayout(false);
            _titleDetailedTextbox.ResumeLayout(false);
            _titleDetailedTextbox.PerformLayout();
            garvanexTableLayoutPanel3.ResumeLayout(false);
            garvanexTableLayoutPanel3.PerformLayout();
            garvanexTableLayoutPanel2.ResumeLayout(false);
            garvanexTableLayoutPanel2.PerformLayout();
            garvanexTableLayoutPanel4.ResumeLayout(false);
            ((ISupportInitialize)_title.Properties).EndInit();
            _substreamStorageStreamTypesWrapper.Panel.ResumeLayout(false);
            _substreamStorageStreamTypesWrapper.Panel.PerformLayout();
            _substreamStorageStreamTypesWrapper.ResumeLayout(false);
            _substreamStorageStreamTypesWrapper.PerformLayout();
            _subStreamStorageStreamTypesFlowPanel.ResumeLayout(false);
            foreach (var check in subStreamStorageChecks)
            {
                ((ISupportInitialize)check.Properties).EndInit();
            }
            _replicationStreamsWrapper.Panel.ResumeLayout(false);
            _replicationStreamsWrapper.Panel.PerformLayout();
            _replicationStreamsWrapper.ResumeLayout(false);
            _replicationStreamsWrapper.PerformLayout();
            _replicationStreamsFlowPanel.ResumeLayout(false);
            _replicationStreamsFlowPanel.PerformLayout();
            foreach (var check in replicationStreamChecks)
            {
                ((ISupportInitialize)check.Properties).EndInit();
            }
            _panel.ResumeLayout(false);
            _panel.PerformLayout();
            _table.ResumeLayout(false);
            _table.PerformLayout();
            ((ISupportInitialize)_keepServiceConnection.CheckEditProperties).EndInit();
            ((ISupportInitialize)_passiveMode.CheckEditProperties).EndInit();
            ((ISupportInitialize)_sourceGuid.TextEditProperties).EndInit();
            ((ISupportInitialize)_videoLostTime.TextEditProperties).EndInit();
            foreach (var box in iconEditBoxes)
            {
                ((ISupportInitialize)box.IconTextEditProperties).EndInit();
            }
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// The resources must hold name + ".Properties.Caption". The constructor later replaces the
        /// shown text with enum display names.
        /// </summary>
        private static void ConfigureStreamCheck(ComponentResourceManager resources, GarvanexCheckEdit check, string name)
        {
            check.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.CheckEdit;
            check.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.CheckEdit;
            // Resources are applied before the name and caption are set. Values set after this
            // call override anything the resources held for the same property.
            resources.ApplyResources(check, name);
            check.Name = name;
            // AutoWidth sizes each box to its caption. This lets the flow panel wrap by caption
            // length, which drives the wrapper height sync.
            check.Properties.AutoWidth = true;
            // GetString returns null for a missing key. The constructor's enum display names
            // replace this text for every box configured here.
            check.Properties.Caption = resources.GetString(name + ".Properties.Caption");
            check.Properties.CenterCaption = DefaultBoolean.True;
            check.Properties.UseChangedBackColor = true;
        }

        /// <summary>
        /// The resources must hold name + ".Appearance.BackColor" and name +
        /// ".CheckEditProperties.AutoHeight". Casting a missing entry to Color or bool throws.
        /// </summary>
        private static void ConfigureCheckBox(ComponentResourceManager resources, GarvanexCheckBox checkBox, string name)
        {
            // The resource value is cast directly, so a missing or non-Color entry throws here
            // during InitializeComponent. UseBackColor on the next line is what makes the color
            // take effect.
            checkBox.Appearance.BackColor = (Color)resources.GetObject(name + ".Appearance.BackColor");
            checkBox.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(checkBox, name);
            // Every box starts unchecked. The real value only arrives with the EditValue binding.
            checkBox.Checked = false;
            // As with the back color, the cast throws if the entry is missing or not a bool.
            checkBox.CheckEditProperties.AutoHeight = (bool)resources.GetObject(name + ".CheckEditProperties.AutoHeight");
            checkBox.CheckEditProperties.AutoWidth = true;
            checkBox.CheckEditProperties.Caption = resources.GetString(name + ".CheckEditProperties.Caption");
            checkBox.CheckEditProperties.FullFocusRect = true;
            checkBox.CheckStyle = unchecked((CheckStyles)(-2));
            // Shows the description text from the resources under the check box caption.
            checkBox.IsDescriptionVisible = true;
            checkBox.Name = name;
        }

        /// <summary>
        /// The edit part is read-only, so its value changes only through the button's select
        /// command and the id binding.
        /// </summary>
        private static void ConfigureIconEditBox(ComponentResourceManager resources, GarvanexIconEditBox box, string name)
        {
            resources.ApplyResources(box, name);
            // The same 380-pixel edit width cap is used for the icon, source id and
            // video-lost-time rows, so all edit columns line up.
            box.EditMaximumSize = new Size(380, 0);
            box.IconTextEditButtonMaximumSize = new Size(0, 0);
            // The image is cleared here, and no code on this page sets one.
            box.IconTextEditProperties.Image = null;
            box.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
            // Read-only means the id text can't be typed. It changes only when the bound id
            // changes, normally through the row's select button.
            box.IconTextEditProperties.ReadOnly = true;
            box.IsButtonVisible = true;
            box.Name = name;
        }
    }
}
