/*
 * Sets up the cloud connector dialog with a fixed caption, the server-connections image as its
 * icon, and a registered apply command.
 */
using Garvanex.Controls;
using Garvanex.Data;
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.TableViews;
using System.Drawing;

namespace Garvanex.Shell.Views.MainView.CloudConnector
{
    /// <summary>
    ///     CloudConnector settings view model.
    /// </summary>
    public class CloudConnectorDialogViewModel : MultiPageDialogViewModel
    {
        public CloudConnectorDialogViewModel()
        {
            Caption = "Cloud connector";

            // Apply availability relies on this registration.
            RegisterApplyCommand();
        }

        public override Bitmap IconBitmap => Images.icon_16_server_connections;
    }
}
