using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Views.VideoDialog
{
    /// <summary>
    /// A dialog that shows a video: <see cref="Video"/> is the view model of the live picture (its view comes from
    /// its [View] attribute), closed with the dialog's Close button.
    /// </summary>
    [View(typeof(VideoDialogView))]
    public class VideoDialogViewModel : DialogViewModel
    {
        public VideoDialogViewModel(IViewModel video)
        {
            Video = video;
            Caption = "Video";
            CloseCommand = new HardCommand(() => Close(false));
        }

        public IViewModel Video { get; }

        public ICommand CloseCommand { get; }
    }

    /// <summary>
    /// Shows a <see cref="VideoDialogViewModel"/>: the video's own view above a footer with a Close button. A video
    /// view model without a view leaves a note in its place.
    /// </summary>
    public class VideoDialogView : GarvanexXtraView, IDialogView
    {
        private readonly PlaceHolderView _video = new PlaceHolderView { Dock = DockStyle.Fill, Name = "_video", UseDefaultBindings = true };
        private readonly GarvanexLabel _noVideo = new GarvanexLabel { Dock = DockStyle.Fill, Name = "_noVideo", Text = "No video view.", AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None };
        private readonly DialogViewFooterControl _footer = new DialogViewFooterControl { Dock = DockStyle.Bottom, Name = "_footer" };

        public VideoDialogView()
        {
            ViewModelType = typeof(VideoDialogViewModel);
            _footer.OkButton.Visible = false;
            _footer.CancelButton.Text = "Close";
            Controls.Add(_video);
            Controls.Add(_noVideo);
            Controls.Add(_footer);
            Size = new Size(800, 600);
        }

        public IButtonControl AcceptButton => _footer.CancelButton;

        public IButtonControl CancelButton => _footer.CancelButton;

        public IDialogViewModel DialogViewModel => ViewModel as IDialogViewModel;

        protected override void BindViewModel()
        {
            base.BindViewModel();

            var viewModel = (VideoDialogViewModel)ViewModel;
            _video.ViewModel = viewModel.Video;
            _noVideo.Visible = _video.Control == null;
            _video.Visible = !_noVideo.Visible;
            ControlBindings.AddCommandBinding(_footer.CancelButton, viewModel.CloseCommand);
        }

        protected override void UnbindViewModel()
        {
            _video.ViewModel = null;
            base.UnbindViewModel();
        }
    }
}
