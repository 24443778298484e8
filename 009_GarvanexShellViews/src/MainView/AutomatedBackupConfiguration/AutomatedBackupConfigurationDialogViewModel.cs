using System.Drawing;
using Garvanex.Infrastructure.Bindings.Converters;
using Garvanex.Infrastructure.Bindings.Reflection;
using Garvanex.Infrastructure.Bindings.Validation;
using Garvanex.Shell.Services.RestClientService.Core.Response;
using Garvanex.Shell.Services.RestClientService.Configuration.Resources;
using Garvanex.Infrastructure.SimpleValidation;
using Garvanex.Shell.Services.RestClientService.Core.Client;
using Garvanex.Shell.Services.RestClientService.Configuration.Requests;
using Garvanex.Controls.UiGlobals;
using Garvanex.Shell.Properties;
using DraroDex.Centralserver.Datastructures.Backup;

namespace Garvanex.Shell.Views.MainView.AutomatedBackupConfiguration
{
    /// <summary>
    /// Dialog model for the automated backup setup. This class sets only the caption, the icon and
    /// the apply command.
    /// </summary>
    public class AutomatedBackupConfigurationDialogViewModel : MultiPageDialogViewModel
    {

        public AutomatedBackupConfigurationDialogViewModel()
        {
            Caption = Resources.AutomatedBackupConfigurationViewModel_Caption;
            // The apply command is registered at construction, so it exists before any view binds
            // to the dialog.
            RegisterApplyCommand();
        }

        public override Bitmap IconBitmap => Images.icon_16_details;
    }
}
