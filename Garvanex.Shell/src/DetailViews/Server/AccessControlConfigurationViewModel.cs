using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Server page of the access control configurations the server runs (the access control
	/// systems it is joined to). Load lists those kept under the server in the session cache;
	/// Edit opens a configuration's own dialog; Save adds a deletion for every configuration
	/// removed on the page.
	/// </summary>
	[View(typeof(AccessControlConfigurationView))]
	public class AccessControlConfigurationViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
	{
		private readonly List<CentralServer.AccessControlConfig> _removed = new List<CentralServer.AccessControlConfig>();

		public AccessControlConfigurationViewModel()
		{
			Configurations = new BaseGridViewModel<CentralServer.AccessControlConfig>(new BindingList<CentralServer.AccessControlConfig>());
			Configurations.CurrentChanged += (sender, args) => Update();

			RemoveCommand = new HardCommand(ExecuteRemoveCommand, () => Configurations.Current != null);
			EditCommand = new HardCommand(ExecuteEditCommand, () => Configurations.Current != null);

			RegisterGetIsChangedDelegate(() => _removed.Count > 0);
		}

		public BaseGridViewModel<CentralServer.AccessControlConfig> Configurations { get; }

		public ICommand RemoveCommand { get; }

		public ICommand EditCommand { get; }

		public void Load(ICSObject resource, ObjectResult response)
		{
			Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.AccessControlConfig });
			_removed.Clear();
			Configurations.Items.Clear();
			foreach (var configuration in Globals.CurrentSession.DataReader.GetData<CentralServer.AccessControlConfig>().Values
				         .Where(x => x.ParentId == resource.Id)
				         .OrderBy(x => x.Title))
				Configurations.Items.Add(configuration);

			Configurations.Current = Configurations.Items.FirstOrDefault();
			ResetChanges();
			Update();
		}

		public void Save(ICSObject resource, UpdateRequest request)
		{
			foreach (var configuration in _removed)
				request.UpdateRequestObjects.Add(configuration.ToDeleteRequestObject());
		}

		private void ExecuteEditCommand()
		{
			var configuration = Configurations.Current;
			if (!Views.Common.Utils.EditCSObject(configuration).IsSuccess)
				return;

			// The dialog saved the configuration itself; the row shows what the server holds now.
			Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.AccessControlConfig });
			if (Globals.CurrentSession.DataReader.GetData<CentralServer.AccessControlConfig>().TryGetValue(configuration.Id, out var saved))
			{
				Configurations.Items[Configurations.Items.IndexOf(configuration)] = saved;
				Configurations.Current = saved;
				Configurations.SetSelectedItems(new[] { saved });
			}
		}

		private void ExecuteRemoveCommand()
		{
			var configuration = Configurations.Current;
			if (configuration == null)
				return;

			_removed.Add(configuration);
			Configurations.Items.Remove(configuration);
			Configurations.Current = Configurations.Items.FirstOrDefault();
			UpdateState();
			Update();
		}
	}
}
