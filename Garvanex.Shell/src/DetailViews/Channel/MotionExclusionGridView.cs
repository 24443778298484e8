/*
 * Hosts the exclusion grid editor and keeps its cells in step with the dialog's inner grid view
 * model. On binding, the wrapped MotionExclusionGridViewModel's excluded cells are loaded into the
 * controller under its lock, and the three buttons are bound to the dialog's commands. From then
 * on, every DataUpdated from the controller copies the controller's cells back into that model.
 * Unbinding drops the bindings and the model reference; Dispose detaches from the controller and
 * terminates the host.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvanex.Controls.Controls;
using Garvanex.D2D;
using Garvanex.D2D.ExclusionGrid;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Dialog of the motion exclusion grid: the grid editor (a Direct2D scene) over the wrapped
    /// view model's cells, with OK, Cancel and Apply.
    /// </summary>
    public class MotionExclusionGridView : GarvanexXtraView
    {
        private readonly BetterWfHost _host;
        private readonly SimpleButton _ok;
        private readonly SimpleButton _cancel;
        private readonly SimpleButton _apply;
        private MotionExclusionGridViewModel _gridViewModel;

        public MotionExclusionGridView()
        {
            Name = "MotionExclusionGridView";
            _host = new BetterWfHost { Dock = DockStyle.Fill, Name = "_host" };
            // The host is initialised here, before Controller is first read at the end of the
            // constructor.
            _host.Initiaize(new ExclusionGridFactory());
            _ok = new SimpleButton { Name = "_ok", Text = "OK" };
            _cancel = new SimpleButton { Name = "_cancel", Text = "Cancel" };
            _apply = new SimpleButton { Name = "_apply", Text = "Apply" };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            // In a right-to-left flow the first control added sits rightmost, so the row reads OK,
            // Apply, Cancel from left to right.
            buttons.Controls.AddRange(new Control[] { _cancel, _apply, _ok });
            Controls.Add(_host);
            Controls.Add(buttons);

            ViewModelType = typeof(MotionExclusionGridDialogViewModel);
            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += OnViewModelUnbinding;
            Controller.DataUpdated += Controller_DataUpdated;
        }

        /// <summary>
        /// Throws InvalidCastException if the host's controller is not an ExclusionGridController.
        /// </summary>
        public ExclusionGridController Controller => (ExclusionGridController)_host.Controller;

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var dialog = (MotionExclusionGridDialogViewModel)ViewModel;
            _gridViewModel = dialog.ViewModel;
            using (Controller.Lock())
            {
                Controller.SetExcludedCells(_gridViewModel.ExcludedCells);
                Controller.RequestUpdate();
            }
            ControlBindings.AddCommandBinding(_ok, dialog.OkCommand, BindingOptions.AttachCommandEnabledEvents);
            ControlBindings.AddCommandBinding(_cancel, dialog.CancelCommand, BindingOptions.AttachCommandEnabledEvents);
            ControlBindings.AddCommandBinding(_apply, dialog.ApplyCommand, BindingOptions.AttachCommandEnabledEvents);
        }

        private void OnViewModelUnbinding(object sender, EventArgs e)
        {
            ControlBindings.Clear();
            _gridViewModel = null;
        }

        private void Controller_DataUpdated(object sender, EventArgs e)
        {
            // After unbinding, _gridViewModel is null, so edits made in the grid are no longer
            // written anywhere.
            _gridViewModel?.SetExcludedCells(Controller.GetExcludedCells());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Controller.DataUpdated -= Controller_DataUpdated;
                _host.Terminate();
            }
            base.Dispose(disposing);
        }
    }
}
