/*
 * Builds a single-column page with a check box and a text box. Once the base view raises
 * ViewModelBinding, it ties them to a ChannelConfigurationViewModel. The controls exist from
 * construction, but the bindings wait for that handler because the model is attached later.
 */
using System;
using System.Windows.Forms;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Channel configuration page: whether the channel is enabled and its number. The dialog's
    /// wrapper shows the caption, so the page header is hidden.
    /// </summary>
    public class ChannelConfigurationView : DetailPageView
    {
        private readonly GarvanexCheckBox _enabled;
        private readonly GarvanexTextBox _channelNumber;

        public ChannelConfigurationView()
        {
            Name = "ChannelConfigurationView";
            IsHeaderVisible = false;
            ViewModelType = typeof(ChannelConfigurationViewModel);

            _enabled = new GarvanexCheckBox { Name = "_enabled", Caption = Resources.ChannelConfigurationView_Enabled };
            _channelNumber = new GarvanexTextBox { Name = "_channelNumber", Caption = Resources.ChannelConfigurationView_ChannelNumber };

            var table = new GarvanexTableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1 };
            // Each editor is docked to the top inside an auto-sized table, so the rows stack in
            // the order of this array.
            foreach (Control control in new Control[] { _enabled, _channelNumber })
            {
                control.Dock = DockStyle.Top;
                table.Controls.Add(control);
            }
            Panel.Controls.Add(table);

            ViewModelBinding += OnViewModelBinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var model = (ChannelConfigurationViewModel)ViewModel;

            // The error manager watches the same model as the bindings below, so validation errors
            // on bound properties show against their editors.
            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = model });
            // The check box pushes each toggle to the model at once; the channel number binding
            // below gives no mode and so uses the library's default.
            ControlBindings.AddBinding(_enabled.CheckEdit, x => x.EditValue, model, x => x.Enabled, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_channelNumber.TextEdit, x => x.EditValue, model, x => x.ChannelNumber);

            // Stores the caption the user sees under the property's name in the model's
            // FieldNames.
            model.FieldNames[nameof(ChannelConfigurationViewModel.ChannelNumber)] = _channelNumber.Caption;
        }
    }
}
