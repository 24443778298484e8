/*
 * Holds a server's syslog switch, host and port for editing, copying them from a
 * CentralServer.Server on Load and back onto it on Save. Load and Save both cast the object to
 * CentralServer.Server and throw for any other type.
 */
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Server page of the syslog server the server sends its log messages to: the switch, the
	/// server's host and its port.
	/// </summary>
	[View(typeof(SyslogServerView))]
	public class SyslogServerViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
	{
		private bool _isEnabled;
		private string _host;
		private int _port;

		public SyslogServerViewModel()
		{
			// Host and port are checked only while sending is on.
			AddValidationRule(() => Host, () => this,
				x => !x.IsEnabled || ValidationHelpers.IsValidHostName(x.Host) || ValidationHelpers.IsValidIpAddress(x.Host),
				x => string.Format(Resources.GenericValidation_Field_NotValidHost_ErrorFormat));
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
		public string Host
		{
			get => _host;
			set => SetField2(ref _host, value);
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public int Port
		{
			get => _port;
			set => SetField2(ref _port, value);
		}

		public void Load(ICSObject resource, ObjectResult response)
		{
			var server = (CentralServer.Server)resource;
			IsEnabled = server.IsSyslogServerEnabled;
			Host = server.SyslogServerHost;
			Port = server.SyslogServerPort;
			// Marks the values just assigned as the unchanged state, so loading them does not
			// count as a user edit.
			ResetChanges();
			Update();
		}

		public void Save(ICSObject resource, UpdateRequest request)
		{
			var server = (CentralServer.Server)resource;
			server.IsSyslogServerEnabled = IsEnabled;
			// The host is trimmed on the way out, and a null host stays null. Host and port are
			// written even while sending is off.
			server.SyslogServerHost = Host?.Trim();
			server.SyslogServerPort = Port;
		}
	}
}
