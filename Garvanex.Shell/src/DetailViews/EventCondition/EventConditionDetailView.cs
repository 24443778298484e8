/*
 * Connects the event-condition detail form to its EventConditionDetailViewModel once a view model
 * is attached. The constructor fills the default-state lookup with the on/off choices and
 * subscribes to ViewModelBinding. The handler then binds title, default state and save state both
 * ways, shows the server id read-only as a name and an icon, hooks the server button to the view
 * model's select command, and registers an error manager for validation.
 */
using System;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.Helpers;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.EventCondition
{
	public partial class EventConditionDetailView : DetailView
	{
		#region Constructors

		public EventConditionDetailView()
		{
			InitializeComponent();

			// The lookup is filled here, before any view model is bound, so it already holds its
			// choices when DefaultState is bound to it.
			_defaultState.LookUpEdit.Properties.BindLookupEditSource(Globals.Lookups.BoolOnOffLookup)
						 .HandleEmpty(0, string.Empty);

			ViewModelBinding += OnViewModelBinding;
		}

		#endregion

		#region Methods

		private void OnViewModelBinding(object sender, EventArgs e)
		{
			var viewModel = (EventConditionDetailViewModel)ViewModel;

			ControlBindings.AddBinding(_titleDetailedTextbox.TextEdit, x => x.EditValue, viewModel, x => x.Title, updateMode: DataSourceUpdateMode.OnPropertyChanged);
			// A ServerId of 0 means no server and shows Resources.None; any other id is shown
			// through the resource display-name formatter.
			ControlBindings.AddOneWayBinding(_serverEdit.GarvanexIconTextEditButton.IconTextEdit, x => x.EditValue, viewModel, x => x.ServerId, x => x == 0 ? Resources.None : x.FormatWith(Globals.Formatters.ResourceDisplayNameFormatter));
			// The icon is looked up by the server's resource image type in the session cache, and
			// is cleared when ServerId is 0.
			ControlBindings.AddOneWayNotifyPropertyChangedBinding(_serverEdit.GarvanexIconTextEditButton.IconTextEdit, x => x.Image, viewModel, x => x.ServerId, x => x != 0 ? ImageHelper.GetImage16(x.GetResourceImageType(Globals.CurrentSession.DataReader.Cache)) : null);
			ControlBindings.AddCommandBinding(_serverEdit.GarvanexIconTextEditButton.SimpleButton, viewModel.SelectServerCommand);
			ControlBindings.AddBinding(_defaultState.LookUpEdit, x => x.EditValue, viewModel, x => x.DefaultState, updateMode: DataSourceUpdateMode.OnPropertyChanged);
			ControlBindings.AddBinding(_saveState.CheckEdit, x => x.EditValue, viewModel, x => x.SaveState, updateMode: DataSourceUpdateMode.OnPropertyChanged);

			ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = ViewModel });
			// Each validated property name is paired with its control's caption here.
			viewModel.FieldNames[nameof(EventConditionDetailViewModel.Title)] = _titleDetailedTextbox.Caption;
			viewModel.FieldNames[nameof(EventConditionDetailViewModel.ServerId)] = _serverEdit.Caption;
		}

		#endregion
	}
}
