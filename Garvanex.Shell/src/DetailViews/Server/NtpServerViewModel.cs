using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Server page of the NTP server the server takes its time from: the switch and the address.
	/// </summary>
	[View(typeof(NtpServerView))]
	public class NtpServerViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
	{
		private bool _isEnabled;
		private string _address;

		public NtpServerViewModel()
		{
			// The address is checked only while synchronisation is on.
			AddValidationRule(() => Address, () => this,
				x => !x.IsEnabled || ValidationHelpers.IsValidHostName(x.Address) || ValidationHelpers.IsValidIpAddress(x.Address),
				x => string.Format(Resources.GenericValidation_Field_NotValidHost_ErrorFormat));
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public bool IsEnabled
		{
			get => _isEnabled;
			set => SetField2(ref _isEnabled, value);
		}

		/// <summary>
		/// Host name or IP address of the NTP server.
		/// </summary>
		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public string Address
		{
			get => _address;
			set => SetField2(ref _address, value);
		}

		public void Load(ICSObject resource, ObjectResult response)
		{
			var server = (CentralServer.Server)resource;
			IsEnabled = server.IsNtpServerEnabled;
			Address = server.NtpServerAddress;
			ResetChanges();
			Update();
		}

		public void Save(ICSObject resource, UpdateRequest request)
		{
			var server = (CentralServer.Server)resource;
			server.IsNtpServerEnabled = IsEnabled;
			server.NtpServerAddress = Address?.Trim();
		}
	}
}
