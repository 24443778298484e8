/*
 * Dialog view model that pairs a channel's video view model with a PTZ configuration view model.
 * It takes its caption from the channel title and closes through its OK command.
 */
using System.Drawing;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.DetailViews.Channel.Dialogs
{
    public class PtzDialogViewModel : DialogViewModel
    {
        public override Bitmap IconBitmap => Images.icon_16_channels;


        public PtzConfigurationViewModel PtzConfigurationViewModel { get; private set; }
        public ICommand OkCommand { get; }

        public VideoViewModel VideoViewModel { get; private set; }

        /// <summary>
        /// The parameter named imagingViewModel is the PTZ configuration view model and is stored
        /// as PtzConfigurationViewModel.
        /// </summary>
        public PtzDialogViewModel(VideoViewModel videoViewModel, PtzConfigurationViewModel imagingViewModel)
        {
            // Reads videoViewModel.Channel before any property is assigned, so a null view model
            // or channel throws here.
            Caption = videoViewModel.Channel.Title;
            VideoViewModel = videoViewModel;
            PtzConfigurationViewModel = imagingViewModel;
            OkCommand = new HardCommand(() => Close(true));
        }
        private void CloseCmdAct()
        {
            Close(true);
        }
    }
}
