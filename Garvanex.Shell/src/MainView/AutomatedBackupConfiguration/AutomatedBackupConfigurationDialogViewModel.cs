/*
 * Multi-page dialog view model whose constructor sets its caption from the Resources strings and
 * calls RegisterApplyCommand, and whose icon bitmap is Images.icon_16_details.
 */
using System.Drawing;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.MainView.AutomatedBackupConfiguration
{
    public class AutomatedBackupConfigurationDialogViewModel : MultiPageDialogViewModel
    {

        public AutomatedBackupConfigurationDialogViewModel()
        {
            Caption = Resources.AutomatedBackupConfigurationViewModel_Caption;
            RegisterApplyCommand();
        }

        public override Bitmap IconBitmap => Images.icon_16_details;
    }
}
