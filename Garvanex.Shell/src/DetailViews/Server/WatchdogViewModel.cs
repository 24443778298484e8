using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Server page of the watchdog: whether it restarts the server's services when they stop
	/// responding, and after how many seconds.
	/// </summary>
	[View(typeof(WatchdogView))]
	public class WatchdogViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
	{
		private bool _isEnabled;
		private int _timeout;

		public WatchdogViewModel()
		{
			// The timeout matters only while the watchdog is on.
			AddValidationRule(() => Timeout, () => this, x => !x.IsEnabled || x.Timeout.IsInRange(1, 3600),
				x => string.Format(Resources.GenericValidation_FieldMustBeInRange_ErrorFormat, 1, 3600));
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public bool IsEnabled
		{
			get => _isEnabled;
			set => SetField2(ref _isEnabled, value);
		}

		/// <summary>
		/// Seconds a service may stay unresponsive before it is restarted.
		/// </summary>
		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public int Timeout
		{
			get => _timeout;
			set => SetField2(ref _timeout, value);
		}

		public void Load(ICSObject resource, ObjectResult response)
		{
			var server = (CentralServer.Server)resource;
			IsEnabled = server.IsWatchdogEnabled;
			Timeout = server.WatchdogTimeout;
			ResetChanges();
			Update();
		}

		public void Save(ICSObject resource, UpdateRequest request)
		{
			var server = (CentralServer.Server)resource;
			server.IsWatchdogEnabled = IsEnabled;
			server.WatchdogTimeout = Timeout;
		}
	}
}
