using System;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Server page of the video sharing service: the switch, the port the service listens on, and
	/// the server's sharing id, which is shown but not edited.
	/// </summary>
	[View(typeof(VideoSharingServiceConfigurationView))]
	public class VideoSharingServiceConfigurationViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
	{
		private bool _isEnabled;
		private int _port;
		private Guid _sharingGuid;

		public VideoSharingServiceConfigurationViewModel()
		{
			// The port is checked only while the service is on.
			AddValidationRule(() => Port, () => this, x => !x.IsEnabled || ValidationHelpers.IsValidPort(x.Port),
				x => string.Format(Resources.GenericValidation_Field_NotValidPort_ErrorFormat));
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public bool IsEnabled
		{
			get => _isEnabled;
			set => SetField2(ref _isEnabled, value);
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public int Port
		{
			get => _port;
			set => SetField2(ref _port, value);
		}

		/// <summary>
		/// The id under which the server shares video (<see cref="CentralServer.Server.VideoSharingGuid"/>).
		/// </summary>
		[NotifyPropertyChanged(false)]
		public Guid SharingGuid
		{
			get => _sharingGuid;
			private set => SetField(ref _sharingGuid, value);
		}

		public void Load(ICSObject resource, ObjectResult response)
		{
			var server = (CentralServer.Server)resource;
			IsEnabled = server.IsVideoSharingServiceEnabled;
			Port = server.VideoSharingServicePort;
			SharingGuid = server.VideoSharingGuid;
			ResetChanges();
			Update();
		}

		public void Save(ICSObject resource, UpdateRequest request)
		{
			var server = (CentralServer.Server)resource;
			server.IsVideoSharingServiceEnabled = IsEnabled;
			server.VideoSharingServicePort = Port;
		}
	}
}
