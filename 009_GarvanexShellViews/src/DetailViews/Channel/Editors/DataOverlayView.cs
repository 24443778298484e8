using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvanex.Controls.Controls;
using Garvanex.D2D;
using Garvanex.D2D.VideoOverlay;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors
{
    /// <summary>
    /// Dialog of a channel's data overlay: the overlay scene (Direct2D) with OK, Cancel, Apply and
    /// a reset to the default place of the data text.
    /// </summary>
    public class DataOverlayView : GarvanexXtraView
    {
        private readonly BetterWfHost _host;
        private readonly SimpleButton _ok;
        private readonly SimpleButton _cancel;
        private readonly SimpleButton _apply;
        private readonly SimpleButton _reset;
        private DataOverlayViewModel _overlayViewModel;

        public DataOverlayView()
        {
            Name = "DataOverlayView";
            _host = new BetterWfHost { Dock = DockStyle.Fill, Name = "_host" };
            _host.Initiaize(new VideoOverlayFactory());
            _ok = new SimpleButton { Name = "_ok", Text = "OK" };
            _cancel = new SimpleButton { Name = "_cancel", Text = "Cancel" };
            _apply = new SimpleButton { Name = "_apply", Text = "Apply" };
            _reset = new SimpleButton { Name = "_reset", Text = "Reset", AutoSize = true };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { _cancel, _apply, _ok, _reset });
            Controls.Add(_host);
            Controls.Add(buttons);

            ViewModelType = typeof(DataOverlayDialogViewModel);
            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += OnViewModelUnbinding;
            Controller.Touched += Controller_Touched;
        }

        public VideoOverlayController Controller => (VideoOverlayController)_host.Controller;

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var dialog = (DataOverlayDialogViewModel)ViewModel;
            _overlayViewModel = dialog.ViewModel;
            if (_overlayViewModel.VideoOverlayData != null)
            {
                Controller.SetData(_overlayViewModel.VideoOverlayData);
                Controller.EnsureSelection();
            }
            ControlBindings.AddCommandBinding(_ok, dialog.OkCommand, BindingOptions.AttachCommandEnabledEvents);
            ControlBindings.AddCommandBinding(_cancel, dialog.CancelCommand, BindingOptions.AttachCommandEnabledEvents);
            ControlBindings.AddCommandBinding(_apply, dialog.ApplyCommand, BindingOptions.AttachCommandEnabledEvents);
            ControlBindings.AddCommandBinding(_reset, _overlayViewModel.ResetToDefaultsCommand, BindingOptions.AttachCommandEnabledEvents);
        }

        private void OnViewModelUnbinding(object sender, EventArgs e)
        {
            ControlBindings.Clear();
            _overlayViewModel = null;
        }

        /// <summary>
        /// A text box moved with the mouse is an edit of the overlay.
        /// </summary>
        private void Controller_Touched(object sender, EventArgs e)
        {
            _overlayViewModel?.Update();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Controller.Touched -= Controller_Touched;
                _host.Terminate();
            }
            base.Dispose(disposing);
        }
    }
}
