/*
 * Puts a VideoOverlayViewModel into the generic OK/Cancel/Apply dialog. It sets the caption from
 * resources and uses the channels icon from Images.
 */
using Garvanex.Infrastructure.Bindings;
using System.Drawing;

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors {
    public class VideoOverlayDialogViewModel : WrappedDialogViewModel<VideoOverlayViewModel> {
        public VideoOverlayDialogViewModel(VideoOverlayViewModel viewModel)
            : base(viewModel) {
            Caption = Properties.Resources.VideoOverlayViewModel_Caption;
        }

        public override Bitmap IconBitmap {
            get {
                return Images.icon_16_channels;
            }
        }
    }
}
