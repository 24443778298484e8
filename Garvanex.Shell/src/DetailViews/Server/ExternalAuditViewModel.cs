using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Views.DetailViews.Server.ExternalAudit;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Server page of the external audit database: the database the server copies its audit journal
	/// to. Configure opens the database dialog on the stored fields; on OK the page keeps the kind,
	/// the fields (JSON) and the connection string built from them, and Save writes them to the server.
	/// </summary>
	[View(typeof(ExternalAuditView))]
	public class ExternalAuditViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
	{
		private DatabaseType _databaseType;
		private string _connectionData;
		private string _connectionString;
		private string _displayConnectionInfo;

		public ExternalAuditViewModel()
		{
			ConfigureCommand = new HardCommand(ExecuteConfigureCommand);
			DisableCommand = new HardCommand(ExecuteDisableCommand, () => DatabaseType != DatabaseType.None);
		}

		public ICommand ConfigureCommand { get; }

		public ICommand DisableCommand { get; }

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public DatabaseType DatabaseType
		{
			get => _databaseType;
			private set => SetField(ref _databaseType, value);
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public string ConnectionData
		{
			get => _connectionData;
			private set => SetField(ref _connectionData, value);
		}

		/// <summary>
		/// The connection with the password masked; null while no database is set.
		/// </summary>
		[NotifyPropertyChanged(false)]
		public string DisplayConnectionInfo
		{
			get => _displayConnectionInfo;
			private set => SetField(ref _displayConnectionInfo, value);
		}

		public void Load(ICSObject resource, ObjectResult response)
		{
			var server = (CentralServer.Server)resource;
			_databaseType = server.ExternalAuditDatabaseType.ToDatabaseType();
			_connectionData = server.ExternalAuditConnectionData;
			_connectionString = server.ExternalAuditConnectionString;
			_displayConnectionInfo = CreateConnection(_databaseType, _connectionData)?.GetDisplayConnectionInfo();
			ResetChanges();
			this.NotifyProperties(true);
			Update();
		}

		public void Save(ICSObject resource, UpdateRequest request)
		{
			var server = (CentralServer.Server)resource;
			server.ExternalAuditDatabaseType = DatabaseType == DatabaseType.None
				? VMSManagedDatabases.Serialization.DatabaseType.None
				: DatabaseType.ToDatabaseType();
			server.ExternalAuditConnectionData = DatabaseType == DatabaseType.None ? null : ConnectionData;
			server.ExternalAuditConnectionString = DatabaseType == DatabaseType.None ? null : _connectionString;
		}

		/// <summary>
		/// The dialog's connection model of the kind, filled with the stored fields; null for None.
		/// </summary>
		private static DatabaseConnectionViewModel CreateConnection(DatabaseType databaseType, string data)
		{
			var setup = new DatabaseSetupViewModel { DatabaseType = databaseType };
			setup.Connection?.SetData(data);
			return setup.Connection;
		}

		private void ExecuteConfigureCommand()
		{
			var setup = new DatabaseSetupViewModel { DatabaseType = DatabaseType };
			setup.Connection?.SetData(ConnectionData);

			using (var view = new DatabaseSetupView { ViewModel = setup })
			{
				if (!DialogUtils.ShowDialogView(view))
					return;
			}

			DatabaseType = setup.DatabaseType;
			ConnectionData = setup.Connection?.GetData();
			_connectionString = setup.Connection?.GetConnectionString();
			DisplayConnectionInfo = setup.Connection?.GetDisplayConnectionInfo();
			Update();
		}

		private void ExecuteDisableCommand()
		{
			DatabaseType = DatabaseType.None;
			ConnectionData = null;
			_connectionString = null;
			DisplayConnectionInfo = null;
			Update();
		}
	}
}
