/*
 * Stacks a path box and a loop switch in a single-column table and, once a
 * VideoFileDetailViewModel is attached, binds them two ways to its Path and Loop. Errors for the
 * model's properties are shown through a DxPropertyErrorManager, and the path caption is entered
 * in FieldNames under Path.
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
    /// Video file page of a channel: file path and loop switch.
    /// </summary>
    public class VideoFileDetailView : DetailView
    {
        private readonly GarvanexTableLayoutPanel _table;
        private readonly GarvanexTextBox _path;
        private readonly GarvanexCheckBox _loop;

        public VideoFileDetailView()
        {
            Name = "VideoFileDetailView";

            _path = new GarvanexTextBox { Name = "_path", Caption = Resources.VideoFileDetailView_Path, EditMaximumSize = new System.Drawing.Size(380, 0) };
            _loop = new GarvanexCheckBox { Name = "_loop", Caption = Resources.VideoFileDetailView_Loop };

            _table = new GarvanexTableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1 };
            // Each control is docked to the top and auto-sized, so the table grows with them in
            // the order listed.
            foreach (Control control in new Control[] { _path, _loop })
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
            // Throws InvalidCastException if the view model is not a VideoFileDetailViewModel.
            var viewModel = (VideoFileDetailViewModel)ViewModel;

            // The path reaches the model on every change. The loop binding passes no update mode
            // and binds Checked rather than EditValue.
            ControlBindings.AddBinding(_path.TextEdit, x => x.EditValue, viewModel, x => x.Path, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_loop.CheckEdit, x => x.Checked, viewModel, x => x.Loop);

            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = viewModel });
            viewModel.FieldNames[nameof(viewModel.Path)] = _path.Caption;
        }
    }
}
