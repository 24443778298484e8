/*
 * Stacks a port box and a view-only switch in a single-column table and binds them to a
 * VncDetailViewModel when one is attached. The port text is converted to and from an integer on
 * each change. Errors for the model's properties are shown through a DxPropertyErrorManager, and
 * the port caption is entered in FieldNames under Port.
 */
using System;
using System.Windows.Forms;
using Garvanex.Controls.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// VNC (cross-link) page of a channel: port and view-only switch.
    /// </summary>
    public class VncDetailView : DetailView
    {
        private readonly GarvanexTableLayoutPanel _table;
        private readonly GarvanexTextBox _port;
        private readonly GarvanexCheckBox _viewOnly;

        public VncDetailView()
        {
            Name = "VncDetailView";

            _port = new GarvanexTextBox { Name = "_port", Caption = Resources.VncDetailView_Port, EditMaximumSize = new System.Drawing.Size(380, 0) };
            _viewOnly = new GarvanexCheckBox { Name = "_viewOnly", Caption = Resources.VncDetailView_ViewOnly };

            _table = new GarvanexTableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1 };
            // Each control is docked to the top and auto-sized, so the table grows with them in
            // the order listed.
            foreach (Control control in new Control[] { _port, _viewOnly })
            {
                control.Dock = DockStyle.Top;
                control.AutoSize = true;
                _table.Controls.Add(control);
            }
            Controls.Add(_table);

            ViewModelBinding += OnViewModelBinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            // Throws InvalidCastException if the view model is not a VncDetailViewModel.
            var viewModel = (VncDetailViewModel)ViewModel;

            // The port is shown as its own value and parsed back after each edit. Any text that
            // does not parse as an integer, an empty box included, is written as 0. For example,
            // "5900" gives 5900 while "59a" gives 0.
            ControlBindings.AddBinding(_port.TextEdit, x => x.EditValue, viewModel, x => x.Port,
                x => (object)x, x => int.TryParse(Convert.ToString(x), out var port) ? port : 0,
                DataSourceUpdateMode.OnPropertyChanged);
            // Binds Checked with no update mode given, so this switch uses the binding's default
            // timing.
            ControlBindings.AddBinding(_viewOnly.CheckEdit, x => x.Checked, viewModel, x => x.ViewOnly);

            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = viewModel });
            viewModel.FieldNames[nameof(viewModel.Port)] = _port.Caption;
        }
    }
}
