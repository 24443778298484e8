/*
 * Adds a command lookup below the shared action fields; once a view model is bound, it fills the
 * lookup from the view model's codes and ties the selection to Code in both directions.
 */
using System;
using System.Windows.Forms;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Action
{
    /// <summary>
    /// Page of an action on a camera zone of a Bolid Orion system: the shared action fields and the
    /// command.
    /// </summary>
    public class BolidOrionActionDetailView : DefaultActionDetailView
    {
        private readonly GarvanexLookupEditBox2 _code;

        public BolidOrionActionDetailView()
        {
            _code = AddLookup(Resources.BolidOrionActionDetailView_Code_Caption, null);
            ViewModelBinding += OnViewModelBinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            // The cast throws if the page is bound to any view model other than
            // BolidOrionActionDetailViewModel.
            var viewModel = (BolidOrionActionDetailViewModel)ViewModel;
            // Each code is listed under its enum display name.
            _code.LookUpEdit.Properties.DataSource = viewModel.Codes.ToLookupEntryList(Globals.Formatters.EnumDisplayNameFormatter);
            // OnPropertyChanged writes each pick to Code at once, not only when the editor loses
            // focus.
            ControlBindings.AddBinding(_code.LookUpEdit, x => x.EditValue, viewModel, x => x.Code, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            viewModel.FieldNames[nameof(viewModel.Code)] = _code.Caption;
        }
    }
}
