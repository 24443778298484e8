using CentralServer;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Server page of the push notifications: whether the server sends them to the mobile clients.
	/// </summary>
	[View(typeof(PushNotificationsView))]
	public class PushNotificationsViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
	{
		private bool _isEnabled;

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public bool IsEnabled
		{
			get => _isEnabled;
			set => SetField2(ref _isEnabled, value);
		}

		public void Load(ICSObject resource, ObjectResult response)
		{
			var server = (CentralServer.Server)resource;
			IsEnabled = server.IsPushNotificationsEnabled;
			ResetChanges();
			Update();
		}

		public void Save(ICSObject resource, UpdateRequest request)
		{
			var server = (CentralServer.Server)resource;
			server.IsPushNotificationsEnabled = IsEnabled;
		}
	}
}
