using System.Drawing;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.BulkEdit.Device
{
    /// <summary>
    /// Dialog of the device bulk editor: hosts the pages of <see cref="DeviceViewModel"/>.
    /// </summary>
    public class DevicesDialogViewModel : MultiPageDialogViewModel
    {
        public DevicesDialogViewModel()
        {
            Caption = Resources.DevicesDialogViewModel_Caption;
            DeviceViewModel = new DeviceViewModel();
            MultiPageViewModel = DeviceViewModel;
        }

        /// <summary>
        /// The pages of the edited devices.
        /// </summary>
        public DeviceViewModel DeviceViewModel { get; }

        public override Bitmap IconBitmap => Images.icon_16_devices;
    }
}
