/*
 * Hosts the Direct2D overlay scene in a dialog view. The generic base creates the host with a
 * VideoOverlayFactory and adds OK, Cancel and Apply buttons. When a WrappedDialogViewModel<T> is
 * bound, it unwraps the inner editor model, hands it to the derived OnBound, and binds the buttons
 * to the dialog's commands. Mouse edits reported by the controller's Touched event call the inner
 * model's Update. VideoOverlaySimpleView attaches the controller to the overlay model.
 * VideoOverlayView adds a toolbar of fixed tools plus one button per command the analytics model
 * currently lists.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvanex.Controls.Controls;
using Garvanex.D2D;
using Garvanex.D2D.VideoOverlay;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors
{
    /// <summary>
    /// The overlay scene (Direct2D) of a dialog with OK, Cancel and Apply over the editor model the
    /// dialog wraps; derived views show the model in the scene when it is bound.
    /// </summary>
    public abstract class OverlaySceneView<T> : GarvanexXtraView where T : ChangeableViewModel, IApplyChanges
    {
        private readonly BetterWfHost _host;
        private readonly SimpleButton _ok;
        private readonly SimpleButton _cancel;
        private readonly SimpleButton _apply;

        protected OverlaySceneView()
        {
            _host = new BetterWfHost { Dock = DockStyle.Fill, Name = "_host" };
            // Initiaize must run before Controller is read, since Controller casts the host's
            // controller; the Touched subscription at the end of the constructor depends on it.
            _host.Initiaize(new VideoOverlayFactory());
            _ok = new SimpleButton { Name = "_ok", Text = "OK" };
            _cancel = new SimpleButton { Name = "_cancel", Text = "Cancel" };
            _apply = new SimpleButton { Name = "_apply", Text = "Apply" };
            Buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            // Right-to-left flow puts the first control at the right, so the buttons read OK,
            // Apply, Cancel from left to right.
            Buttons.Controls.AddRange(new Control[] { _cancel, _apply, _ok });
            // Docking lays out later-added controls first, so the bottom strip takes its space and
            // the fill host gets the rest.
            Controls.Add(_host);
            Controls.Add(Buttons);

            ViewModelType = typeof(WrappedDialogViewModel<T>);
            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += OnViewModelUnbinding;
            Controller.Touched += Controller_Touched;
        }

        public VideoOverlayController Controller => (VideoOverlayController)_host.Controller;

        protected FlowLayoutPanel Buttons { get; }

        protected T OverlayViewModel { get; private set; }

        protected abstract void OnBound(T viewModel);

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var dialog = (WrappedDialogViewModel<T>)ViewModel;
            OverlayViewModel = dialog.ViewModel;
            // OverlayViewModel is set before OnBound runs, so derived code can use it; the buttons
            // are bound only afterwards.
            OnBound(OverlayViewModel);
            ControlBindings.AddCommandBinding(_ok, dialog.OkCommand, BindingOptions.AttachCommandEnabledEvents);
            ControlBindings.AddCommandBinding(_cancel, dialog.CancelCommand, BindingOptions.AttachCommandEnabledEvents);
            ControlBindings.AddCommandBinding(_apply, dialog.ApplyCommand, BindingOptions.AttachCommandEnabledEvents);
        }

        private void OnViewModelUnbinding(object sender, EventArgs e)
        {
            ControlBindings.Clear();
            // Once this is null, Touched reaches no model, because the handler uses a
            // null-conditional call.
            OverlayViewModel = null;
        }

        /// <summary>
        /// A shape moved with the mouse is an edit of the model.
        /// </summary>
        private void Controller_Touched(object sender, EventArgs e)
        {
            OverlayViewModel?.Update();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The handler is detached before the host is terminated.
                Controller.Touched -= Controller_Touched;
                _host.Terminate();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// The overlay scene over the video with OK, Cancel and Apply. Binding hands the scene
    /// controller to the overlay editor model.
    /// </summary>
    public class VideoOverlaySimpleView : OverlaySceneView<VideoOverlayViewModel>
    {
        public VideoOverlaySimpleView()
        {
            Name = "VideoOverlaySimpleView";
        }

        protected override void OnBound(VideoOverlayViewModel viewModel)
        {
            // The overlay model receives the scene controller; VideoOverlayView calls this before
            // adding its tools.
            viewModel.Attach(Controller);
        }
    }

    /// <summary>
    /// The analytics overlay editor: the scene with buttons that add zones and lines, delete the
    /// selected element, and run the commands offered for it (a rule, a region, a zone counter).
    /// </summary>
    public class VideoOverlayView : VideoOverlaySimpleView
    {
        private readonly FlowLayoutPanel _tools;

        public VideoOverlayView()
        {
            Name = "VideoOverlayView";
            _tools = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Name = "_tools" };
            Controls.Add(_tools);
        }

        protected override void OnBound(VideoOverlayViewModel viewModel)
        {
            base.OnBound(viewModel);
            var analytics = viewModel.VideoAnalytics;
            // Old buttons are cleared on every bind; with no analytics model the toolbar stays
            // empty.
            _tools.Controls.Clear();
            if (analytics == null)
            {
                return;
            }
            // Computed once at bind time and captured by the commands: an 800 by 600 view adds new
            // shapes at (400, 300) even if it is resized later.
            var center = new System.Drawing.Point(Width / 2, Height / 2);
            AddTool("Zone", new HardCommand(() => analytics.AddPolygon(center)));
            AddTool("Line", new HardCommand(() => analytics.AddPolyline(center)));
            AddTool("Delete", analytics.DeleteCommand);
            RebuildCommands(analytics);
            // The command buttons are rebuilt whenever the listed commands change.
            analytics.ListCommands.ListChanged += (s, e) => RebuildCommands(analytics);
        }

        private void RebuildCommands(VideoAnalyticsViewModel analytics)
        {
            // Indexes 0 to 2 hold Zone, Line and Delete, so only later buttons are removed.
            // Example: with two listed commands there are five buttons, and the loop removes
            // indexes 4 and 3.
            for (var i = _tools.Controls.Count - 1; i >= 3; i--)
            {
                _tools.Controls.RemoveAt(i);
            }
            foreach (var command in analytics.ListCommands)
            {
                AddTool(command.Text, command);
            }
        }

        private void AddTool(string text, Garvanex.Infrastructure.Bindings.Commands.ICommand command)
        {
            var button = new SimpleButton { Text = text, AutoSize = true };
            button.Click += (s, e) =>
            {
                // CanExecute is checked on each click; the button itself is never disabled.
                if (command.CanExecute(null))
                {
                    command.Execute(null);
                }
            };
            _tools.Controls.Add(button);
        }
    }
}
