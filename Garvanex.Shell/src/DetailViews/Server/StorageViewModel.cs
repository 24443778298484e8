using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.DetailViews.Storage;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Server page of the recording storage: the storages kept on the server, the timeout before
	/// recording moves to the fallback storage, and the storage dialog (<see cref="StorageDialogView"/>)
	/// for the server's recording directories, their quotas, the recording duration and the erase
	/// window. The page works on a copy of the server's storage settings and on copies of its
	/// directories: Load fills them from the server, Save writes them back into the request.
	/// </summary>
	[View(typeof(StorageView))]
	public class StorageViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
	{
		private readonly CentralServer.Server _settings = new CentralServer.Server();
		private readonly List<StorageDirectoryData> _directories = new List<StorageDirectoryData>();
		private readonly List<StorageDirectory> _loadedDirectories = new List<StorageDirectory>();
		private bool _isStorageChanged;

		public StorageViewModel()
		{
			Storages = new BaseGridViewModel<CentralServer.ServerStorage>(new BindingList<CentralServer.ServerStorage>());
			Fallback = new FallbackPageViewModel(_settings);
			RegisterSubModel(() => Fallback);
			RegisterGetIsChangedDelegate(() => _isStorageChanged);
			DirectoriesCommand = new HardCommand(ExecuteDirectoriesCommand, () => _settings.Id != 0);
			// The page starts from the settings of a new server, so its editors hold valid values
			// when the view is bound before Load.
			Fallback.Load();
		}

		/// <summary>
		/// The storages kept on the server, by title.
		/// </summary>
		public BaseGridViewModel<CentralServer.ServerStorage> Storages { get; }

		public FallbackPageViewModel Fallback { get; }

		/// <summary>
		/// Opens the storage dialog on the page's copies.
		/// </summary>
		public ICommand DirectoriesCommand { get; }

		/// <summary>
		/// The server's directories as the page holds them, in their priority order.
		/// </summary>
		public IList<StorageDirectoryData> Directories => _directories;

		public override void FillObjectRequest(ObjectRequestEx request)
		{
			request.RequestObjectType(CSObjectTypes.StorageDirectory);
		}

		public void Load(ICSObject resource, ObjectResult response)
		{
			var server = (CentralServer.Server)resource;
			Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.ServerStorage, CSObjectTypes.StorageDirectory });
			Storages.Items.Clear();
			foreach (var storage in Globals.CurrentSession.DataReader.GetData<CentralServer.ServerStorage>().Values
				         .Where(x => x.ServerId == server.Id)
				         .OrderBy(x => x.Title))
				Storages.Items.Add(storage);

			_loadedDirectories.Clear();
			_loadedDirectories.AddRange(Globals.CurrentSession.DataReader.GetData<StorageDirectory>().Values
				.Where(x => x.ServerId == server.Id)
				.OrderBy(x => x.PriorityIndex));
			_directories.Clear();
			_directories.AddRange(_loadedDirectories.Select(x => new StorageDirectoryData(x)));

			_settings.Id = server.Id;
			_settings.Title = server.Title;
			CopyStorageSettings(server, _settings);
			Fallback.Load();
			_isStorageChanged = false;
			ResetChanges();
			Update();
		}

		public void Save(ICSObject resource, UpdateRequest request)
		{
			Fallback.Save();
			CopyStorageSettings(_settings, (CentralServer.Server)resource);
			if (!_isStorageChanged)
				return;

			foreach (var data in _directories)
			{
				if (data.OriginalDirectory == null || !data.Equals(new StorageDirectoryData(data.OriginalDirectory)))
					request.UpdateRequestObjects.Add(data.Directory.ToUpdateRequestObject());
			}

			foreach (var removed in _loadedDirectories.Where(x => _directories.All(d => d.Directory.Id != x.Id)))
				request.UpdateRequestObjects.Add(removed.ToDeleteRequestObject());
		}

		private async void ExecuteDirectoriesCommand()
		{
			if (await Utils.ChooseStorageDirectoryAsync(_settings, _directories))
			{
				_isStorageChanged = true;
				Update();
			}
		}

		private static void CopyStorageSettings(CentralServer.Server from, CentralServer.Server to)
		{
			to.FallbackStorageActivationTimeout = from.FallbackStorageActivationTimeout;
			to.IsEraserTimeIntervalAvailable = from.IsEraserTimeIntervalAvailable;
			to.EraserTimeIntervalFromTime = from.EraserTimeIntervalFromTime;
			to.EraserTimeIntervalToTime = from.EraserTimeIntervalToTime;
			to.RecordingDurationQuota = from.RecordingDurationQuota;
		}
	}
}
