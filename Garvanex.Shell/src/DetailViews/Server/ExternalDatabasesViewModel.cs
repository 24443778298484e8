/*
 * Keeps the list of external database connections for a server page and tracks whether the user
 * changed it. Load copies the server's connections into a snapshot list and into grid rows, then
 * resets change tracking. Add, Edit and Remove change the rows, with Add and Edit going through
 * the database setup dialog, and Save writes the rows back to the server object. The changed state
 * is worked out by comparing the rows with the snapshot taken at load, field by field and in
 * order.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Views.DetailViews.Server.ExternalAudit;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Server page of the external databases: the databases outside the system the server reads
	/// data from. Add and Edit open the database dialog of the external audit page; Load reads the
	/// list from the server, Save writes it back.
	/// </summary>
	[View(typeof(ExternalDatabasesView))]
	public class ExternalDatabasesViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
	{
		/// <summary>
		/// Snapshot of the connections as loaded, which IsListChanged compares the rows against. It
		/// starts empty so the comparison works before any Load.
		/// </summary>
		private List<ExternalDatabaseConnection> _loaded = new List<ExternalDatabaseConnection>();

		public ExternalDatabasesViewModel()
		{
			Databases = new BaseGridViewModel<ExternalDatabaseItem>(new BindingList<ExternalDatabaseItem>());
			// The page refreshes whenever the chosen row changes. Edit and Remove are enabled only
			// while a row is chosen.
			Databases.CurrentChanged += (sender, args) => Update();

			AddCommand = new HardCommand(ExecuteAddCommand);
			EditCommand = new HardCommand(ExecuteEditCommand, () => Databases.Current != null);
			RemoveCommand = new HardCommand(ExecuteRemoveCommand, () => Databases.Current != null);

			// The page's changed state comes from IsListChanged rather than from tracked
			// properties.
			RegisterGetIsChangedDelegate(IsListChanged);
		}

		public BaseGridViewModel<ExternalDatabaseItem> Databases { get; }

		public ICommand AddCommand { get; }

		public ICommand EditCommand { get; }

		public ICommand RemoveCommand { get; }

		public void Load(ICSObject resource, ObjectResult response)
		{
			var server = (CentralServer.Server)resource;
			// A null list from the server is treated as empty.
			_loaded = server.ExternalDatabases?.ToList() ?? new List<ExternalDatabaseConnection>();

			Databases.Items.Clear();
			foreach (var database in _loaded)
			{
				Databases.Items.Add(new ExternalDatabaseItem
				{
					Title = database.Title,
					DatabaseType = database.DatabaseType.ToDatabaseType(),
					ConnectionData = database.ConnectionData,
					ConnectionString = database.ConnectionString
				});
			}

			// The first row is chosen after loading, or none when the list is empty.
			Databases.Current = Databases.Items.FirstOrDefault();
			// Resets tracking after the rows are filled, so the freshly loaded list does not count
			// as an edit.
			ResetChanges();
			Update();
		}

		public void Save(ICSObject resource, UpdateRequest request)
		{
			var server = (CentralServer.Server)resource;
			// Rows whose kind is DatabaseType.None are left out. EditItem never accepts None, so
			// only rows loaded with that kind are dropped here.
			server.ExternalDatabases = Databases.Items
				.Where(x => x.DatabaseType != DatabaseType.None)
				.Select(x => new ExternalDatabaseConnection
				{
					Title = x.Title,
					DatabaseType = x.DatabaseType.ToDatabaseType(),
					ConnectionData = x.ConnectionData,
					ConnectionString = x.ConnectionString
				})
				.ToList();
		}

		private bool IsListChanged()
		{
			// Zip stops at the shorter list, so this count check is what catches added or removed
			// rows; for example, 2 loaded connections and 3 rows returns true here.
			if (_loaded.Count != Databases.Items.Count)
				return true;

			// Rows are paired by position, so the same connections in another order also count as
			// changed.
			return _loaded.Zip(Databases.Items, (loaded, item) =>
					loaded.Title != item.Title
					|| loaded.DatabaseType.ToDatabaseType() != item.DatabaseType
					|| loaded.ConnectionData != item.ConnectionData
					|| loaded.ConnectionString != item.ConnectionString)
				.Any(x => x);
		}

		private void ExecuteAddCommand()
		{
			var item = new ExternalDatabaseItem();
			// A cancelled dialog leaves the list untouched, because the new row is added only
			// after OK.
			if (!EditItem(item))
				return;

			Databases.Items.Add(item);
			// The new row becomes the chosen one.
			Databases.Current = item;
			UpdateState();
			Update();
		}

		private void ExecuteEditCommand()
		{
			var item = Databases.Current;
			// Edit changes the chosen row in place. Title and DatabaseType go through SetField,
			// while the two connection fields are plain properties.
			if (item == null || !EditItem(item))
				return;

			UpdateState();
			Update();
		}

		private void ExecuteRemoveCommand()
		{
			var item = Databases.Current;
			if (item == null)
				return;

			Databases.Items.Remove(item);
			// After removal the first row is chosen, or none when the list is now empty.
			Databases.Current = Databases.Items.FirstOrDefault();
			UpdateState();
			Update();
		}

		/// <summary>
		/// Shows the database dialog on the item's fields; on OK with a database chosen the item
		/// takes the kind, the fields, the connection string and, as its title, the connection
		/// with the password masked.
		/// </summary>
		private static bool EditItem(ExternalDatabaseItem item)
		{
			// The dialog starts on the item's current kind and connection fields. Connection may
			// be null, hence the null-conditional calls.
			var setup = new DatabaseSetupViewModel { DatabaseType = item.DatabaseType };
			setup.Connection?.SetData(item.ConnectionData);

			using (var view = new DatabaseSetupView { ViewModel = setup })
			{
				// Cancel, or a kind of None, leaves the item as it was and returns false.
				if (!DialogUtils.ShowDialogView(view) || setup.DatabaseType == DatabaseType.None)
					return false;
			}

			item.DatabaseType = setup.DatabaseType;
			item.ConnectionData = setup.Connection?.GetData();
			item.ConnectionString = setup.Connection?.GetConnectionString();
			item.Title = setup.Connection?.GetDisplayConnectionInfo();
			return true;
		}
	}

	/// <summary>
	/// One row of the external databases page.
	/// </summary>
	public class ExternalDatabaseItem : ViewModel
	{
		private string _title;
		private DatabaseType _databaseType;

		public string Title
		{
			get => _title;
			set => SetField(ref _title, value);
		}

		public DatabaseType DatabaseType
		{
			get => _databaseType;
			set => SetField(ref _databaseType, value);
		}

		/// <summary>
		/// A plain property with no SetField call, unlike Title and DatabaseType.
		/// </summary>
		public string ConnectionData { get; set; }

		public string ConnectionString { get; set; }
	}
}
