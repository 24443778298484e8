using DevExpress.XtraEditors;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors
{
    /// <summary>
    /// Dialog of a channel's data overlay: the overlay scene (Direct2D) with OK, Cancel, Apply and
    /// a reset to the default place of the data text.
    /// </summary>
    public class DataOverlayView : OverlaySceneView<DataOverlayViewModel>
    {
        private readonly SimpleButton _reset;

        public DataOverlayView()
        {
            Name = "DataOverlayView";
            Size = new System.Drawing.Size(800, 600);
            _reset = new SimpleButton { Name = "_reset", Text = "Reset", AutoSize = true };
            Buttons.Controls.Add(_reset);
            ViewModelType = typeof(DataOverlayDialogViewModel);
        }

        protected override void OnBound(DataOverlayViewModel viewModel)
        {
            if (viewModel.VideoOverlayData != null)
            {
                Controller.SetData(viewModel.VideoOverlayData);
                Controller.EnsureSelection();
            }
            ControlBindings.AddCommandBinding(_reset, viewModel.ResetToDefaultsCommand, BindingOptions.AttachCommandEnabledEvents);
        }
    }
}
