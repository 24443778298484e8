/*
 * Dialog view model for the multi-page settings window; sets its caption from resources and
 * supplies its icon bitmap.
 */
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.MainView.Settings
{
    public class SettingsDialogViewModel : MultiPageDialogViewModel
    {
        public SettingsDialogViewModel()
        {
            Caption = Properties.Resources.SettingsViewModel_Caption;
        }

        public override System.Drawing.Bitmap IconBitmap => Garvanex.Shell.Images.icon_16_details;
    }
}
