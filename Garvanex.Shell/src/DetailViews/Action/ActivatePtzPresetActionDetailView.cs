using System;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.UserControls;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Action
{
    /// <summary>
    /// Page of a PTZ preset action: the shared action fields, the preset of the target channel (read
    /// from its recording server), the priority and a reload of the presets.
    /// </summary>
    public class ActivatePtzPresetActionDetailView : DefaultActionDetailView
    {
        private readonly GarvanexLookupEditBox2 _preset;
        private readonly GarvanexLookupEditBox2 _priority;
        private readonly GarvanexLabel _error;
        private readonly GarvanexSimpleButton _reload;

        public ActivatePtzPresetActionDetailView()
        {
            _preset = AddLookup(Resources.ActivatePtzPresetActionDetailView_Preset_Caption, null);
            _priority = AddLookup(Resources.ActivatePtzPresetActionDetailView_Priority_Caption, null);
            _error = AddEditor(new GarvanexLabel { Name = "_error" });
            _reload = AddButton(Resources.ActivatePtzPresetActionDetailView_Reload_Text);
            ViewModelBinding += OnViewModelBinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var viewModel = (ActivatePtzPresetActionDetailViewModel)ViewModel;
            _priority.LookUpEdit.Properties.DataSource = viewModel.PtzPriorities;
            // The presets are read again after each reload; the list follows the editability that
            // a finished load changes.
            ControlBindings.AddActionBinding(this, viewModel, x => x.IsPtzEditable, (view, value) => _preset.LookUpEdit.Properties.DataSource = value.PtzPresets.ToList());
            ControlBindings.AddBinding(_preset.LookUpEdit, x => x.EditValue, viewModel, x => x.PtzPresetId, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddOneWayBinding(_preset, x => x.Enabled, viewModel, x => x.IsPtzEditable);
            ControlBindings.AddBinding(_priority.LookUpEdit, x => x.EditValue, viewModel, x => x.PtzPriority, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddOneWayBinding(_error, x => x.Text, viewModel, x => x.DataErrorMessage);
            ControlBindings.AddCommandBinding(_reload, viewModel.LoadServerDataCommand);
            ControlBindings.AddOneWayBinding(_reload, x => x.Visible, viewModel, x => x.HasServer);
            viewModel.FieldNames[nameof(viewModel.PtzPresetId)] = _preset.Caption;
        }
    }
}
