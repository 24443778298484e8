/*
 * Holds every connection setting of one server as tracked properties and validates them: address
 * and ports, internet-facing address and ports when a network is set, HTTPS and its certificate,
 * multicast, cipher, SNMP, RTSP and mDNS. Load reads the server object and refreshes the cached
 * policies, then resets change tracking. Save writes the values back and drops the certificate
 * when HTTPS is off. Three commands open a network picker, a picker for certificates stored under
 * this server, or a five-second TCP test of the server's address and VMS port. HasNetwork and
 * EnableHttps decide which port rules apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Server page of the connection settings: address and ports of the server, the same as seen
	/// from the internet when the server sits in a network, HTTPS with its certificate, multicast,
	/// the connection cipher, SNMP, RTSP and mDNS. Load reads them from the server, Save writes
	/// them back.
	/// </summary>
	public class ServerConnectionViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
	{
		/// <summary>
		/// Milliseconds to wait for the test connection: 5000 is five seconds.
		/// </summary>
		private const int TestConnectionTimeout = 5000;

		private int _networkId;
		private string _serverIp;
		private int _serverVmsPort;
		private int _serverHttpPort;
		private int _serverHttpsPort;
		private bool _enableHttps;
		private int _digitalCertificateId;
		private bool _enableMulticastMode;
		private EncryptionCipher _encryptionCipher;
		private string _internetIp;
		private int _internetVmsPort;
		private int _internetHttpPort;
		private int _internetHttpsPort;
		private int _snmpPort;
		private string _snmpCommunity;
		private int _rtspPort;
		private ConfigMode _mDnsMode;
		/// <summary>
		/// Id of the loaded server. The certificate picker keeps only certificates whose ParentId
		/// matches it.
		/// </summary>
		private int _serverId;

		public ServerConnectionViewModel()
		{
			// Without the multi-server feature the server is the only one: networks and internet
			// addresses do not apply.
			IsLimited = !Globals.Features.Contains(Feature.MultiServer);
			// The cipher and mDNS choices list every value of their enums, in declaration order.
			EncryptionCiphers = Enum.GetValues(typeof(EncryptionCipher)).Cast<EncryptionCipher>().ToList();
			MDnsModes = Enum.GetValues(typeof(ConfigMode)).Cast<ConfigMode>().ToList();

			ChangeNetworkCommand = new HardCommand(ExecuteChangeNetworkCommand);
			// Certificates can be picked only while HTTPS is on.
			SelectSslCertificateCommand = new HardCommand(ExecuteSelectSslCertificateCommand, () => EnableHttps);
			// The test needs an address, so a blank or whitespace-only ServerIp disables it.
			TestConnectionCommand = new HardCommand(ExecuteTestConnectionCommand, () => !string.IsNullOrWhiteSpace(ServerIp));

			// Without the multi-server feature an empty address passes.
			AddValidationRule(() => ServerIp, () => this, x => IsLimited || !string.IsNullOrWhiteSpace(x.ServerIp),
				x => string.Format(Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat), ValidationSeverity.Error);
			// Each port rule checks the range 1 to 65535 only while its condition holds. The
			// server VMS, HTTP, SNMP and RTSP ports are always checked, the HTTPS port only with
			// HTTPS on, the internet ports only with a network, and the internet HTTPS port only
			// with both.
			AddPortRule(() => ServerVmsPort, x => true);
			AddPortRule(() => ServerHttpPort, x => true);
			AddPortRule(() => ServerHttpsPort, x => x.EnableHttps);
			AddPortRule(() => InternetVmsPort, x => x.HasNetwork);
			AddPortRule(() => InternetHttpPort, x => x.HasNetwork);
			AddPortRule(() => InternetHttpsPort, x => x.HasNetwork && x.EnableHttps);
			AddPortRule(() => SnmpPort, x => true);
			AddPortRule(() => RtspPort, x => true);
			// A cipher value that is not defined in the enum fails this rule, whatever number the
			// server sent.
			AddValidationRule(() => EncryptionCipher, () => this, x => Enum.IsDefined(typeof(EncryptionCipher), x.EncryptionCipher),
				x => string.Format(Resources.GenericValidation_FieldValueNotInList_ErrorFormat), ValidationSeverity.Error);
			AddValidationRule(() => MDnsMode, () => this, x => Enum.IsDefined(typeof(ConfigMode), x.MDnsMode),
				x => string.Format(Resources.GenericValidation_FieldValueNotInList_ErrorFormat), ValidationSeverity.Error);
			// With HTTPS on, a certificate id of 0 means none is chosen and fails. With HTTPS off,
			// any id passes.
			AddValidationRule(() => DigitalCertificateId, () => this, x => !x.EnableHttps || x.DigitalCertificateId != 0,
				x => string.Format(Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat), ValidationSeverity.Error);
		}

		/// <summary>
		/// True without the multi-server feature: only the server's own ports are shown.
		/// </summary>
		public bool IsLimited { get; }

		/// <summary>
		/// True when a policy object exists, which the connection cipher is part of.
		/// </summary>
		public bool HasSystemPolicies { get; private set; }

		public IList<EncryptionCipher> EncryptionCiphers { get; }

		public IList<ConfigMode> MDnsModes { get; }

		public ICommand ChangeNetworkCommand { get; }

		public ICommand SelectSslCertificateCommand { get; }

		public ICommand TestConnectionCommand { get; }

		/// <summary>
		/// A NetworkId of 0 means no network, as offered by the network picker.
		/// </summary>
		public bool HasNetwork => NetworkId != 0;

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public int NetworkId
		{
			get => _networkId;
			// The refresh also announces HasNetwork, which the view's layout follows.
			set => SetField2(ref _networkId, value);
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public string ServerIp
		{
			get => _serverIp;
			// Set through SetField2 like NetworkId. TestConnectionCommand's condition reads this
			// value.
			set => SetField2(ref _serverIp, value);
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public int ServerVmsPort
		{
			get => _serverVmsPort;
			set => SetField(ref _serverVmsPort, value);
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public int ServerHttpPort
		{
			get => _serverHttpPort;
			set => SetField(ref _serverHttpPort, value);
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public int ServerHttpsPort
		{
			get => _serverHttpsPort;
			set => SetField(ref _serverHttpsPort, value);
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public bool EnableHttps
		{
			get => _enableHttps;
			// EnableHttps feeds three validation rules and the certificate command's condition,
			// and Save reads it to decide the certificate id.
			set => SetField2(ref _enableHttps, value);
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public int DigitalCertificateId
		{
			get => _digitalCertificateId;
			set => SetField(ref _digitalCertificateId, value);
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public bool EnableMulticastMode
		{
			get => _enableMulticastMode;
			set => SetField(ref _enableMulticastMode, value);
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public EncryptionCipher EncryptionCipher
		{
			get => _encryptionCipher;
			set => SetField(ref _encryptionCipher, value);
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public string InternetIp
		{
			get => _internetIp;
			set => SetField(ref _internetIp, value);
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public int InternetVmsPort
		{
			get => _internetVmsPort;
			set => SetField(ref _internetVmsPort, value);
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public int InternetHttpPort
		{
			get => _internetHttpPort;
			set => SetField(ref _internetHttpPort, value);
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public int InternetHttpsPort
		{
			get => _internetHttpsPort;
			set => SetField(ref _internetHttpsPort, value);
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public int SnmpPort
		{
			get => _snmpPort;
			set => SetField(ref _snmpPort, value);
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public string SnmpCommunity
		{
			get => _snmpCommunity;
			set => SetField(ref _snmpCommunity, value);
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public int RtspPort
		{
			get => _rtspPort;
			set => SetField(ref _rtspPort, value);
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public ConfigMode MDnsMode
		{
			get => _mDnsMode;
			set => SetField(ref _mDnsMode, value);
		}

		public void Load(ICSObject resource, ObjectResult response)
		{
			var server = (CentralServer.Server)resource;
			// Kept so the certificate picker can filter by parent.
			_serverId = server.Id;
			// Refreshes the policies cache before reading it, so HasSystemPolicies reflects the
			// server's present data.
			Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.Policies });
			HasSystemPolicies = Globals.CurrentSession.DataReader.GetCache<Policies>().Values.Any();

			NetworkId = server.NetworkId;
			ServerIp = server.Host;
			ServerVmsPort = server.Port;
			ServerHttpPort = server.HttpPort;
			ServerHttpsPort = server.HttpsPort;
			EnableHttps = server.EnableHttps;
			DigitalCertificateId = server.DigitalCertificateId;
			EnableMulticastMode = server.EnableMulticastMode;
			EncryptionCipher = server.EncryptionCipher;
			InternetIp = server.InternetHost;
			InternetVmsPort = server.InternetPort;
			InternetHttpPort = server.InternetHttpPort;
			InternetHttpsPort = server.InternetHttpsPort;
			SnmpPort = server.SnmpPort;
			SnmpCommunity = server.SnmpCommunity;
			RtspPort = server.RtspPort;
			MDnsMode = server.MDnsMode;

			// Must follow all setters, so the loaded values are not tracked as user edits.
			ResetChanges();
			// Announces the loaded properties together after the reset, and then Update refreshes
			// the page.
			this.NotifyProperties(true);
			Update();
		}

		public void Save(ICSObject resource, UpdateRequest request)
		{
			var server = (CentralServer.Server)resource;
			server.NetworkId = NetworkId;
			server.Host = ServerIp;
			server.Port = ServerVmsPort;
			server.HttpPort = ServerHttpPort;
			server.HttpsPort = ServerHttpsPort;
			server.EnableHttps = EnableHttps;
			// With HTTPS off, the stored certificate id is cleared to 0 even if one was chosen
			// earlier.
			server.DigitalCertificateId = EnableHttps ? DigitalCertificateId : 0;
			server.EnableMulticastMode = EnableMulticastMode;
			server.EncryptionCipher = EncryptionCipher;
			server.InternetHost = InternetIp;
			server.InternetPort = InternetVmsPort;
			server.InternetHttpPort = InternetHttpPort;
			server.InternetHttpsPort = InternetHttpsPort;
			server.SnmpPort = SnmpPort;
			server.SnmpCommunity = SnmpCommunity;
			server.RtspPort = RtspPort;
			server.MDnsMode = MDnsMode;
		}

		private void AddPortRule(System.Linq.Expressions.Expression<Func<int>> property, Func<ServerConnectionViewModel, bool> isChecked)
		{
			// Compiled once. Each validation then reads the property's current value, and the same
			// expression names the property the rule belongs to.
			var getValue = property.Compile();
			// For example, EnableHttps false and ServerHttpsPort 0 passes; EnableHttps true and 0
			// fails; 443 passes when checked.
			AddValidationRule(property, () => this, x => !isChecked(x) || ValidationHelpers.IsInRange(getValue(), 1, 65535),
				x => string.Format(Resources.GenericValidation_FieldMustBeInRange_ErrorFormat, 1, 65535), ValidationSeverity.Error);
		}

		/// <summary>
		/// Offers the networks of the system and a "no network" entry (id 0).
		/// </summary>
		private void ExecuteChangeNetworkCommand()
		{
			Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.Network });
			// A resource with id 0 built here heads the list, so picking it sets NetworkId to 0
			// and clears HasNetwork.
			var noNetwork = new CentralServer.Resource { Id = 0, Title = Resources.ServerConnectionViewModel_NetworkTitle };
			// The real networks follow, refreshed from the server and sorted by title.
			var networks = new IResource[] { noNetwork }
				.Concat(Globals.CurrentSession.DataReader.GetData<Network>().Values.OrderBy(x => x.Title));
			if (SelectResourceId(networks, NetworkId, out var id))
			{
				// Only a confirmed choice changes NetworkId; cancelling keeps the old value.
				NetworkId = id;
				Update();
			}
		}

		/// <summary>
		/// Offers the digital certificates kept under this server.
		/// </summary>
		private void ExecuteSelectSslCertificateCommand()
		{
			Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.Resource });
			// Only certificates whose parent is this server are offered, sorted by title.
			var certificates = Globals.CurrentSession.DataReader.GetData<CentralServer.Resource>().Values
				.Where(x => x.ParentId == _serverId && x.Type == ResourceType.DigitalCertificate)
				.OrderBy(x => x.Title);
			if (SelectResourceId(certificates, DigitalCertificateId, out var id))
			{
				DigitalCertificateId = id;
				Update();
			}
		}

		private static bool SelectResourceId(IEnumerable<IResource> items, int currentId, out int id)
		{
			// id starts as the current value, so the caller keeps it when false is returned.
			id = currentId;
			var model = new SingleItemSelectorViewModel<IResource>(items.ToList())
			{
				Caption = Resources.Utils_SelectResource_Caption
			};
			// Preselects the current item; if no item has that id, nothing is selected.
			model.Current = model.Items.FirstOrDefault(x => x.Id == currentId);

			using (var view = new ViewWrapper { View = new ResourceView { ViewModel = model, TableCaption = Resources.Utils_SelectResource_TableCaption } })
			{
				// Returns false on cancel, or when the dialog closes with no row chosen.
				if (!(bool)DialogUtils.ShowDialogView(view) || model.Current == null)
					return false;
			}

			id = model.Current.Id;
			return true;
		}

		/// <summary>
		/// Opens a TCP connection to the server's address and port and tells whether it was taken.
		/// </summary>
		private void ExecuteTestConnectionCommand()
		{
			// Built from the untrimmed address for the messages, while the connect call below
			// trims it.
			var address = string.Format("{0}:{1}", ServerIp, ServerVmsPort);
			try
			{
				using (var client = new TcpClient())
				{
					// Connects asynchronously and waits up to TestConnectionTimeout. Leaving the
					// using block disposes the client, whether or not it connected.
					var connect = client.ConnectAsync(ServerIp.Trim(), ServerVmsPort);
					// A timeout and a client that is not connected both report failure without an
					// exception.
					if (!connect.Wait(TestConnectionTimeout) || !client.Connected)
					{
						DialogUtils.ShowError(string.Format(Resources.ServerConnectionViewModel_TestConnection_Failed_Format, address));
						return;
					}
				}
			}
			catch (Exception ex) when (ex is AggregateException || ex is SocketException || ex is ArgumentException)
			{
				// Wait wraps a connect failure in an AggregateException, so its inner message is
				// shown when present. A SocketException or ArgumentException, such as a port
				// outside the socket's range, shows its own message.
				DialogUtils.ShowError(string.Format(Resources.ServerConnectionViewModel_TestConnection_Failed_Format, address),
					(ex as AggregateException)?.InnerException?.Message ?? ex.Message);
				return;
			}

			// Reached only after a connection was made within the timeout.
			DialogUtils.ShowInformation(string.Format(Resources.ServerConnectionViewModel_TestConnection_Succeeded_Format, address));
		}
	}
}
