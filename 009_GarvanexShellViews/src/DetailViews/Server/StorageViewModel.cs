using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Views.DetailViews.Storage;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Server page of the recording storage: the storages kept on the server, the daily window in
	/// which old recordings are erased and the timeout before recording moves to the fallback
	/// storage. The window and the timeout are the storage dialog's pages, run on a copy of the
	/// server's storage settings: Load fills the copy from the server, Save writes it back.
	/// </summary>
	[View(typeof(StorageView))]
	public class StorageViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
	{
		private readonly CentralServer.Server _settings = new CentralServer.Server();

		public StorageViewModel()
		{
			Storages = new BaseGridViewModel<CentralServer.ServerStorage>(new BindingList<CentralServer.ServerStorage>());
			RetentionQuota = new RetentionQuotaPageViewModel(_settings);
			Fallback = new FallbackPageViewModel(_settings);
			RegisterSubModel(() => RetentionQuota);
			RegisterSubModel(() => Fallback);
			// The pages start from the settings of a new server, so their editors hold valid values
			// (a time picker takes no default date) when the view is bound before Load.
			RetentionQuota.Load();
			Fallback.Load();
		}

		/// <summary>
		/// The storages kept on the server, by title.
		/// </summary>
		public BaseGridViewModel<CentralServer.ServerStorage> Storages { get; }

		public RetentionQuotaPageViewModel RetentionQuota { get; }

		public FallbackPageViewModel Fallback { get; }

		public void Load(ICSObject resource, ObjectResult response)
		{
			var server = (CentralServer.Server)resource;
			Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.ServerStorage });
			Storages.Items.Clear();
			foreach (var storage in Globals.CurrentSession.DataReader.GetData<CentralServer.ServerStorage>().Values
				         .Where(x => x.ServerId == server.Id)
				         .OrderBy(x => x.Title))
				Storages.Items.Add(storage);

			CopyStorageSettings(server, _settings);
			RetentionQuota.Load();
			Fallback.Load();
			ResetChanges();
			Update();
		}

		public void Save(ICSObject resource, UpdateRequest request)
		{
			RetentionQuota.Save();
			Fallback.Save();
			CopyStorageSettings(_settings, (CentralServer.Server)resource);
		}

		private static void CopyStorageSettings(CentralServer.Server from, CentralServer.Server to)
		{
			to.FallbackStorageActivationTimeout = from.FallbackStorageActivationTimeout;
			to.IsEraserTimeIntervalAvailable = from.IsEraserTimeIntervalAvailable;
			to.EraserTimeIntervalFromTime = from.EraserTimeIntervalFromTime;
			to.EraserTimeIntervalToTime = from.EraserTimeIntervalToTime;
		}
	}
}
