using System.Collections.Generic;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews.Channel;

namespace Garvanex.Shell.Views.Common
{
    public sealed class CreateReplicationViewModel : DialogViewModel
    {
	    int _replicationOffsetDays;
	    RecordingStreamTypes _replicationStreams;

	    public CreateReplicationViewModel()
	    {
		    Caption = Resources.CreateReplicationViewModel_Caption_Replication_channel_options;
		    IconBitmap = Images.icon_16_replication_channel;

		    FolderId = Globals.CurrentSession.DefaultFolderId;

		    // Defaults to file-based replication, so the video-stream rule applies from the start.
		    ModelId = BuiltInDeviceModels.FileBasedReplication;

		    _replicationOffsetDays = 30;
		    // Default selection includes every stream type listed here, which already satisfies
		    // the video-stream rule.
		    _replicationStreams = RecordingStreamTypes.Audio |
		                          RecordingStreamTypes.Mainstream |
		                          RecordingStreamTypes.Substream1 |
		                          RecordingStreamTypes.Substream2 |
		                          RecordingStreamTypes.Metadata;

		    // Create the "Select model ID" command.
		    SelectModelIdCommand = new HardCommand(ExecuteSelectModelIdCommand);

		    // Create the "Select folder ID" command.
		    SelectFolderIdCommand = new HardCommand(ExecuteSelectFolderIdCommand, CanExecuteSelectFolderIdCommand);

		    // Create the "Select server" command.
		    SelectServerCommand = new HardCommand(ExecuteSelectServerCommand);

		    // Create the "Select recording configuration" command.
		    SelectRecordingConfigurationCommand = new HardCommand(ExecuteSelectRecordingConfigurationCommand);

		    // Create the "Select storage" command.
		    SelectStorageCommand = new HardCommand(ExecuteSelectStorageCommand, CanExecuteSelectStorageCommand);

		    // Create the "OK" command.
		    OkCommand = new HardCommand(ExecuteOkCommand);

		    // Create the "Cancel" command.
		    CancelCommand = new HardCommand(ExecuteCancelCommand);

		    // Set the appropriate validation rules.
		    AddValidationRule(() => ReplicationOffsetDays, () => this, x => x.ReplicationOffsetDays.IsInRange(1, 365), x => string.Format(Resources.Validation_FieldValueMustBeInRangeFormat, 1, 365));
		    // Re-evaluated when ReplicationStreams or ModelId changes, because both setters raise
		    // a change for IsReplicationStreamsSelectionValid.
		    AddValidationRule(() => IsReplicationStreamsSelectionValid, () => this, x => x.IsReplicationStreamsSelectionValid, x => Resources.GenericValidation_AtLeastOneVideoStreamMustBeSelectedForReplication_ErrorFormat);
	    }

	    public ICommand SelectStorageCommand { get; }

	    /// <summary>
	    /// Gets the model ID.
	    /// </summary>
	    [NotifyPropertyChanged(false)]
	    public int ModelId { get; private set; }

	    /// <summary>
	    /// Gets the select folder ID command.
	    /// </summary>
	    [NotifyPropertyChanged(false)]
	    public ICommand SelectFolderIdCommand { get; private set; }

	    /// <summary>
	    /// Gets the select model ID command.
	    /// </summary>
	    [NotifyPropertyChanged(false)]
	    public ICommand SelectModelIdCommand { get; private set; }

	    /// <summary>
	    /// Gets or sets the number of days prior to the time of replication that recordings may start and be replicated.
	    /// </summary>
	    [NotifyPropertyChanged(false)]
	    public int ReplicationOffsetDays
	    {
		    get
		    {
			    return _replicationOffsetDays;
		    }
		    set
		    {
			    SetField2(ref _replicationOffsetDays, value);
		    }
	    }

	    /// <summary>
	    /// Gets or sets the stream types that are included in the replication.
	    /// </summary>
	    [NotifyPropertyChanged(false)]
	    public RecordingStreamTypes ReplicationStreams
	    {
		    get
		    {
			    return _replicationStreams;
		    }
		    set
		    {
			    // Raised only when the value actually changed, so the stream validation rule
			    // re-evaluates without redundant notifications.
			    if (SetField2(ref _replicationStreams, value))
			    {
				    this.OnPropertyChanged(nameof(IsReplicationStreamsSelectionValid));
			    }
		    }
	    }

	    /// <summary>
	    /// Returns a value indicating if the selected replication streams are valid.
	    /// </summary>
	    public bool IsReplicationStreamsSelectionValid
	    {
		    get
		    {
			    // Only the file-based replication model needs a video stream among the selected
			    // streams; every other model passes this check regardless of ReplicationStreams.
			    return ModelId != BuiltInDeviceModels.FileBasedReplication || FileBasedReplicationConfiguration.HasVideoStream(ReplicationStreams);
		    }
	    }

	    /// <summary>
	    /// Gets the folder ID.
	    /// </summary>
	    [NotifyPropertyChanged(false)]
	    public int FolderId { get; private set; }

	    /// <summary>
	    /// Gets the Cancel command.
	    /// </summary>
	    public ICommand CancelCommand { get; private set; }

	    /// <summary>
	    /// Gets the OK command.
	    /// </summary>
	    public ICommand OkCommand { get; private set; }

	    /// <summary>
	    /// Gets the recording configuration ID.
	    /// </summary>
	    [NotifyPropertyChanged(false)]
	    public int RecordingConfigurationId { get; private set; }

	    /// <summary>
	    /// Gets the select recording configuration command.
	    /// </summary>
	    public ICommand SelectRecordingConfigurationCommand { get; private set; }

	    /// <summary>
	    /// Gets the select server command.
	    /// </summary>
	    public ICommand SelectServerCommand { get; private set; }

	    /// <summary>
	    /// Gets or sets the mainstream storage ID.
	    /// </summary>
	    [TrackChanges]
	    [NotifyPropertyChanged(false)]
	    public int MainstreamStorageId { get; private set; }

	    /// <summary>
	    /// Gets the server ID.
	    /// </summary>
	    [NotifyPropertyChanged(false)]
	    public int ServerId { get; private set; }

	    /// <summary>
	    /// Gets the control configuration.
	    /// </summary>
	    public Dictionary<string, object> GetConfiguration()
	    {
		    // Returns a single-entry dictionary keyed by the device-model feature that matches the
		    // selected model, for use as the channel's replication settings.
		    if (ModelId == BuiltInDeviceModels.FileBasedReplication)
		    {
			    // Offset is stored in hours: the default 30 days becomes 720, and the allowed
			    // range 1–365 days gives 24–8760.
			    var fbrConfig = new FileBasedReplicationConfiguration
			    {
				    ReplicationOffset = ReplicationOffsetDays * 24
			    };
			    fbrConfig.SetReplicationStreams(ReplicationStreams);

			    return new Dictionary<string, object>
			    {
				    {
					    DeviceModelFeature.ChannelFileBasedReplication, fbrConfig
				    }
			    };
		    }

		    // Models other than file-based replication get the general replication feature, always
		    // with alert recording off.
		    return new Dictionary<string, object>
		    {
			    {
				    DeviceModelFeature.ChannelReplication, new ReplicationConfigurationViewModel.ReplicationConfiguration
				    {
					    AlertRecording = false,
					    ReplicationOffset = ReplicationOffsetDays * 24
				    }
			    }
		    };
	    }

		/// <summary>
		/// Indicates whether the select folder ID command can be executed.
		/// </summary>
		bool CanExecuteSelectFolderIdCommand()
		{
			return true;
		}

	    bool CanExecuteSelectStorageCommand()
	    {
		    return true;
	    }

		/// <summary>
		/// Executes the Cancel command.
		/// </summary>
		void ExecuteCancelCommand()
		{
			Close(false);
		}

		/// <summary>
		/// Executes the OK command.
		/// </summary>
		void ExecuteOkCommand()
		{
			// The range rule (1–365 days) and the video-stream rule must both pass before the
			// dialog can close with a positive result.
			if (!Validate())
			{
				// Raise the validation error.
				((ValidatableViewModel)this).RaiseValidationError();
				return;
			}

			// File-based replication takes no recording configuration, so any value picked earlier
			// while another model was selected is cleared to 0 before the dialog closes.
			if (ModelId == BuiltInDeviceModels.FileBasedReplication)
			{
				RecordingConfigurationId = 0;
			}
			Close(true);
		}

		void ExecuteSelectFolderIdCommand()
		{
			// Works on a copy so FolderId stays unchanged if the user cancels the folder picker.
			var folderId = FolderId;

			// Select a folder.
			if (!Folders.FolderHelper.SelectFolder(ref folderId))
			{
				return;
			}

			FolderId = folderId;

			// Update the view.
			Update();
		}

		void ExecuteSelectModelIdCommand()
		{
			// The current model is passed in so the picker opens on it; only non-analytics,
			// non-wireless models with replication capability are offered.
			var model = new DeviceModelWrapper(ModelId);

			// Select a real-time device model.
			if (!Utils.SelectDeviceModel(x => !x.Capabilities.HasAnyFlag(DeviceModelCapabilities.AnalyticsOnly | DeviceModelCapabilities.Wireless) && x.Capabilities.HasFlag(DeviceModelCapabilities.Replication), ref model))
			{
				return;
			}
			ModelId = model.Id;
			// Validity depends on ModelId as well as ReplicationStreams, and ModelId raises no
			// change notification of its own, so the dependent property is raised here.
			this.OnPropertyChanged(nameof(IsReplicationStreamsSelectionValid));

			// Update the view.
			Update();
		}

		void ExecuteSelectRecordingConfigurationCommand()
		{
			IResource recordingConfiguration = new Resource
			{
				// Specify the current recording configuration.
				Id = RecordingConfigurationId
			};

			// Select a recording configuration.
			if (!Utils.SelectRecordingConfig(ref recordingConfiguration))
			{
				return;
			}
			RecordingConfigurationId = recordingConfiguration.Id;

			// Update the view.
			Update();
		}

		void ExecuteSelectServerCommand()
		{
			IResource server = new Resource
			{
				// Specify the current server.
				Id = ServerId
			};

			// Select a server.
			if (!Utils.SelectServerForDevice(ref server, true, true))
			{
				return;
			}
			ServerId = server.Id;
			// Storage IDs belong to a server, so a new server invalidates the chosen mainstream
			// storage; 0 forces the user to pick storage again for that server.
			MainstreamStorageId = 0;

			// Update the view.
			Update();
		}

		void ExecuteSelectStorageCommand()
		{
			var mainstreamStorageId = MainstreamStorageId;

			// Storage is chosen within the context of the current server; with ServerId still 0
			// the selection runs against server 0.
			var resourceContext = new ResourceContext
			{
				Server = new Server() {Id = ServerId}
			};

			if (Utils.SelectServerStorageId(ref mainstreamStorageId, resourceContext))
			{
				MainstreamStorageId = mainstreamStorageId;
			}

			// Runs even when selection is cancelled, unlike the other selectors, which return
			// early.
			Update();
		}
    }
}
