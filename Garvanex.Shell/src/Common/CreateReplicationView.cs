/*
 * A dialog view for creating a replication, whose controls are built in InitializeComponent and
 * tied to a CreateReplicationViewModel. The constructor fixes the stream panel's layout, sets the
 * stream check box captions and subscribes the bind and unbind handlers before it assigns a new
 * view model. The binding handler links each picker to a view-model ID and a select command. It
 * ties each stream check box to one flag of ReplicationStreams and shows or hides the recording
 * configuration, warning and stream sections from ModelId. The unbinding handler clears every
 * binding.
 */
using Garvanex.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Properties;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using System;
using System.Windows.Forms;

namespace Garvanex.Shell.Views.Common
{
    public partial class CreateReplicationView : GarvanexXtraView, IDialogView
    {
        #region Properties

        /// <summary>
        /// The getter casts the base view model, so it throws InvalidCastException if the base
        /// holds some other type, and returns null when nothing is set.
        /// </summary>
        public CreateReplicationViewModel ViewModel
        {
            get { return (CreateReplicationViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }

        /// <summary>
        /// Exposes the same view-model instance to dialog hosts through the IDialogViewModel
        /// interface.
        /// </summary>
        public IDialogViewModel DialogViewModel => ViewModel;

        /// <summary>
        /// Get-only; the constructor sets it to the footer's OK button.
        /// </summary>
        public IButtonControl AcceptButton { get; }
        public IButtonControl CancelButton { get; }

        #endregion

        #region Constructors

        public CreateReplicationView()
        {
            InitializeComponent();

            // The wrapper panel's height is set by hand from the flow panel, so auto sizing is
            // turned off here to keep it from changing that height.
            _replicationStreamsWrapper.Panel.AutoSize = false;
            _replicationStreamsFlowPanel.SizeChanged += OnReplicationStreamsFlowPanelSizeChanged;
            // Called once directly because SizeChanged only reports later changes, and the first
            // height must match as well.
            OnReplicationStreamsFlowPanelSizeChanged(_replicationStreamsFlowPanel, EventArgs.Empty);

            // Each label is the display name of the same stream type its check box binds to in the
            // binding handler, so label and flag stay paired.
            _replicationStreamsMainStream.Text = CentralServer.RecordingStreamTypes.Primary.FormatWith(Globals.Formatters.EnumDisplayNameFormatter);
            _replicationStreamsSubStream.Text = CentralServer.RecordingStreamTypes.Secondary.FormatWith(Globals.Formatters.EnumDisplayNameFormatter);
            _replicationStreamsEdgeStream.Text = CentralServer.RecordingStreamTypes.PrimaryCamera.FormatWith(Globals.Formatters.EnumDisplayNameFormatter);
            _replicationStreamsAudio.Text = CentralServer.RecordingStreamTypes.Audio.FormatWith(Globals.Formatters.EnumDisplayNameFormatter);
            _replicationStreamsEdgeAudio.Text = CentralServer.RecordingStreamTypes.AudioPrimaryCamera.FormatWith(Globals.Formatters.EnumDisplayNameFormatter);
            _replicationStreamsMotion.Text = CentralServer.RecordingStreamTypes.Motion.FormatWith(Globals.Formatters.EnumDisplayNameFormatter);
            _replicationStreamsVca.Text = CentralServer.RecordingStreamTypes.VideoContentAnalysis.FormatWith(Globals.Formatters.EnumDisplayNameFormatter);
            _replicationStreamsText.Text = CentralServer.RecordingStreamTypes.Text.FormatWith(Globals.Formatters.EnumDisplayNameFormatter);

            ViewModelBinding += CreateReplicationView_ViewModelBinding;
            ViewModelUnbinding += CreateReplicationView_ViewModelUnbinding;

            AcceptButton = _footer.OkButton;
            CancelButton = _footer.CancelButton;

            // Assigned last, after the binding and unbinding handlers are attached.
            ViewModel = new CreateReplicationViewModel();
        }

        #endregion

        #region Event Handlers

        private void CreateReplicationView_ViewModelBinding(object sender, EventArgs e)
        {
            // Reads the cast property once and uses that one instance for every binding below.
            CreateReplicationViewModel viewModel = ViewModel;

            ControlBindings.BindResourceId(_folderId.GarvanexIconTextEditButton.IconTextEdit, viewModel, x => x.FolderId);
            ControlBindings.AddCommandBinding(_folderId.GarvanexIconTextEditButton.SimpleButton, viewModel.SelectFolderIdCommand);
            // The folder picker is bound like the others but kept hidden.
            _folderId.Visible = false;
            ControlBindings.BindDeviceModelId(_model.GarvanexIconTextEditButton.IconTextEdit, viewModel, x => x.ModelId);
            ControlBindings.AddCommandBinding(_model.GarvanexIconTextEditButton.SimpleButton, viewModel.SelectModelIdCommand);
            ControlBindings.BindResourceId(_server.GarvanexIconTextEditButton.IconTextEdit, viewModel, x => x.ServerId);
            ControlBindings.AddCommandBinding(_server.GarvanexIconTextEditButton.SimpleButton, viewModel.SelectServerCommand);
            ControlBindings.BindResourceId(_recordingConfig.GarvanexIconTextEditButton.IconTextEdit, viewModel, x => x.RecordingConfigurationId);
            ControlBindings.AddCommandBinding(_recordingConfig.GarvanexIconTextEditButton.SimpleButton, viewModel.SelectRecordingConfigurationCommand);
            ControlBindings.BindServerStorageId(_mainstreamStorage.GarvanexIconTextEditButton.IconTextEdit, viewModel, x => x.MainstreamStorageId);
            ControlBindings.AddCommandBinding(_mainstreamStorage.GarvanexIconTextEditButton.SimpleButton, viewModel.SelectStorageCommand);

            ControlBindings.AddBinding(_replicationOffsetDays.Edit, x => x.EditValue, viewModel, x => x.ReplicationOffsetDays);

            // Each check box sets or clears a single flag in the ReplicationStreams value; ticking
            // Audio and Motion gives Audio | Motion.
            ControlBindings.BindFlag(_replicationStreamsMainStream, viewModel, x => x.ReplicationStreams, CentralServer.RecordingStreamTypes.Primary);
            ControlBindings.BindFlag(_replicationStreamsSubStream, viewModel, x => x.ReplicationStreams, CentralServer.RecordingStreamTypes.Secondary);
            ControlBindings.BindFlag(_replicationStreamsEdgeStream, viewModel, x => x.ReplicationStreams, CentralServer.RecordingStreamTypes.PrimaryCamera);
            ControlBindings.BindFlag(_replicationStreamsAudio, viewModel, x => x.ReplicationStreams, CentralServer.RecordingStreamTypes.Audio);
            ControlBindings.BindFlag(_replicationStreamsEdgeAudio, viewModel, x => x.ReplicationStreams, CentralServer.RecordingStreamTypes.AudioPrimaryCamera);
            ControlBindings.BindFlag(_replicationStreamsMotion, viewModel, x => x.ReplicationStreams, CentralServer.RecordingStreamTypes.Motion);
            ControlBindings.BindFlag(_replicationStreamsVca, viewModel, x => x.ReplicationStreams, CentralServer.RecordingStreamTypes.VideoContentAnalysis);
            ControlBindings.BindFlag(_replicationStreamsText, viewModel, x => x.ReplicationStreams, CentralServer.RecordingStreamTypes.Text);

            // The recording configuration picker and the warning label are shown only for the
            // Replication model. The stream section is shown only for FileBasedReplication, so at
            // most one of the two groups is ever visible.
            ControlBindings.AddOneWayBinding(_recordingConfig, x => x.Visible, viewModel, x => x.ModelId, x => x == CentralServer.BuiltInDeviceModels.Replication);

            ControlBindings.AddActionPropertyBinding(_replicationStreamsWrapper, viewModel, x => x.ModelId, (control, modelId) =>
            {
                control.Visible = modelId == CentralServer.BuiltInDeviceModels.FileBasedReplication;
            });

            ControlBindings.AddOneWayBinding(_warningLabel, x => x.Visible, viewModel, x => x.ModelId, x => x == CentralServer.BuiltInDeviceModels.Replication);

            ControlBindings.AddCommandBinding(_footer.OkButton, viewModel.OkCommand);
            ControlBindings.AddCommandBinding(_footer.CancelButton, viewModel.CancelCommand);

            // Maps these view-model property names to the captions of the controls that edit them.
            viewModel.FieldNames[nameof(CreateReplicationViewModel.ReplicationOffsetDays)] = _replicationOffsetDays.Caption;
            viewModel.FieldNames[nameof(CreateReplicationViewModel.IsReplicationStreamsSelectionValid)] = _replicationStreamsWrapper.Caption;
            // The error manager reads its errors from the current view model and is registered
            // with the other bindings.
            DxPropertyErrorManager dxPropertyErrorManager = new DxPropertyErrorManager(this) { DataSource = ViewModel };
            ControlBindings.Register(dxPropertyErrorManager);
            // The check boxes are passed in the same order the designer adds them to the flow
            // panel, which is the order they are laid out.
            ControlBindings.BindValidationErrorToLastVisible(_replicationStreamsWrapper, viewModel, x => x.IsReplicationStreamsSelectionValid, dxPropertyErrorManager,
                _replicationStreamsMainStream,
                _replicationStreamsSubStream,
                _replicationStreamsEdgeStream,
                _replicationStreamsAudio,
                _replicationStreamsEdgeAudio,
                _replicationStreamsMotion,
                _replicationStreamsVca,
                _replicationStreamsText);
        }

        private void CreateReplicationView_ViewModelUnbinding(object sender, EventArgs e)
        {
            // Removes every binding made in the binding handler, so a later bind starts with no
            // bindings left over.
            ControlBindings.Clear();
        }

        private void OnReplicationStreamsFlowPanelSizeChanged(object sender, EventArgs e)
        {
            // Keeps the wrapper panel exactly as tall as the flow panel whenever the flow panel's
            // size changes.
            _replicationStreamsWrapper.Panel.Height = _replicationStreamsFlowPanel.Height;
        }

        #endregion
    }
}
