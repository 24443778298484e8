/*
 * Adds two lookups to the shared action page, one for the output and one for the mode. It fills
 * them from the view model's Outputs and Modes lists and refills them whenever those lists change.
 * The selected ids are bound both ways to OutputId and ModeId.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Action
{
    /// <summary>
    /// Page of a digital-output action: the shared action fields, the output of the target device
    /// and the mode to set it to.
    /// </summary>
    public class ControlDigitalOutputActionDetailView : DefaultActionDetailView
    {
        private readonly GarvanexLookupEditBox2 _output;
        private readonly GarvanexLookupEditBox2 _mode;

        public ControlDigitalOutputActionDetailView()
        {
            _output = AddLookup(Resources.ControlDigitalOutputActionDetailView_Output_Caption, null);
            _mode = AddLookup(Resources.ControlDigitalOutputActionDetailView_Mode_Caption, null);
            ViewModelBinding += OnViewModelBinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            // A direct cast, so a view model of any other type throws here.
            var viewModel = (ControlDigitalOutputActionDetailViewModel)ViewModel;

            // The lists are refilled when the target or the output changes.
            ListChangedEventHandler fillOutputs = (s, a) => _output.LookUpEdit.Properties.DataSource = viewModel.Outputs.Select(x => new LookupEntry<string>(x.Id, x.Title)).ToList();
            ListChangedEventHandler fillModes = (s, a) => _mode.LookUpEdit.Properties.DataSource = viewModel.Modes.Select(x => new LookupEntry<string>(x.Id, x.Title)).ToList();
            // Each handler is called once with null arguments, which it ignores. This gives both
            // lookups their entries before any list change and before the EditValue bindings are
            // added.
            fillOutputs(null, null);
            fillModes(null, null);
            viewModel.Outputs.ListChanged += fillOutputs;
            viewModel.Modes.ListChanged += fillModes;
            // When this DisposeAction runs, it removes both handlers, so the view model's lists
            // stop calling into this view.
            ControlBindings.Register(new DisposeAction(() =>
            {
                viewModel.Outputs.ListChanged -= fillOutputs;
                viewModel.Modes.ListChanged -= fillModes;
            }));

            // OnPropertyChanged writes each new selection to the view model at once, rather than
            // waiting until the editor is validated.
            ControlBindings.AddBinding(_output.LookUpEdit, x => x.EditValue, viewModel, x => x.OutputId, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_mode.LookUpEdit, x => x.EditValue, viewModel, x => x.ModeId, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            viewModel.FieldNames[nameof(viewModel.OutputId)] = _output.Caption;
            viewModel.FieldNames[nameof(viewModel.ModeId)] = _mode.Caption;
        }
    }
}
