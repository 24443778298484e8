/*
 * Builds the ALPR plugin page in code as one checkbox inside a one-column table. When a view model
 * is attached, it binds that checkbox's checked state to the view model's IsEnabled flag.
 */
using System;
using System.Windows.Forms;
using Garvanex.Controls.Layouts;
using Garvanex.Shell.Properties;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Device.Plugins
{
    /// <summary>
    /// Page of the ALPR ONVIF plugin of a device: one switch for the plate events.
    /// </summary>
    public class MobotixVaxAlprOnvifPluginPageView : DetailView
    {
        private readonly GarvanexTableLayoutPanel _table;
        private readonly GarvanexCheckBox _isEnabled;

        public MobotixVaxAlprOnvifPluginPageView()
        {
            Name = "MobotixVaxAlprOnvifPluginPageView";

            _isEnabled = new GarvanexCheckBox { Name = "_isEnabled", Caption = Resources.MobotixVaxAlprOnvifPluginPageView_IsEnabled, Dock = DockStyle.Top, AutoSize = true };
            // Top docking with AutoSize on both the table and the checkbox lets the page height
            // follow its single row.
            _table = new GarvanexTableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1 };
            _table.Controls.Add(_isEnabled);
            Controls.Add(_table);

            // The binding is set up in this handler because it reads ViewModel when the view model
            // is attached, not in the constructor.
            ViewModelBinding += OnViewModelBinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            // Throws InvalidCastException if the view model is not a MobotixVaxAlprOnvifPluginPageViewModel.
            var viewModel = (MobotixVaxAlprOnvifPluginPageViewModel)ViewModel;
            // The binding targets the inner CheckEdit's Checked property, not the GarvanexCheckBox
            // wrapper.
            ControlBindings.AddBinding(_isEnabled.CheckEdit, x => x.Checked, viewModel, x => x.IsEnabled);
        }
    }
}
