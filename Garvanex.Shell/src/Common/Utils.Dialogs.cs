using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews.Storage;

namespace Garvanex.Shell.Views.Common
{
    public static partial class Utils
    {
        /// <summary>
        /// Lets the user pick the group of an external service, or none (id 0); true when one was
        /// taken, which is then in <paramref name="group"/>.
        /// </summary>
        public static bool SelectExternalServiceGroup(ref IResource group)
        {
            return SelectOneOf<ExternalServiceGroup>(ref group, CSObjectTypes.ExternalServiceGroup,
                new DefaultResource(CSObjectTypes.ExternalServiceGroup, ResourceType.VisualGroup, Resources.None));
        }

        /// <summary>
        /// Lets the user pick a mail server, with a "none" entry (id 0) first when
        /// <paramref name="allowNone"/> is set; true when one was taken, which is then in
        /// <paramref name="mailServer"/>.
        /// </summary>
        public static bool SelectMailServer(ref IResource mailServer, bool allowNone)
        {
            return SelectOneOf<MailServer>(ref mailServer, CSObjectTypes.MailServer,
                allowNone ? new IResource[] { new DefaultResource(CSObjectTypes.MailServer, ResourceType.MailServer, Resources.None) } : new IResource[0]);
        }

        public static async Task<bool> ChooseStorageDirectoryAsync(CentralServer.Server server, IList<StorageDirectoryData> dirs)
        {
            var connection = await Globals.GetConnectionAsync(server.Id);
            using (connection.UseRef())
            {
                // Storages are reloaded first so the dialog shows what the server holds now.
                await Globals.CurrentSession.DataReader.RefreshAsync(new[] { CSObjectTypes.ServerStorage }, DatabaseType.Main);

                using (var cancellationSource = new CancellationTokenSource())
                {
                    var token = cancellationSource.Token;
                    try
                    {
                        // Reconnection runs under a progress dialog whose cancel button signals
                        // this token.
                        await DialogUtils.DoWithUiProgressAsync(connection.EnsureConnectionAsync(token),
                            Resources.ReconnectingViewModel_Caption, Resources.ReconnectingViewModel_Caption, cancellationSource);
                    }
                    catch (OperationCanceledException ex)
                    {
                        // Only a cancellation from this token aborts with false. Any other
                        // cancellation is caught and the dialog still opens.
                        if (ex.CancellationToken == token)
                            return false;
                    }
                }

                var model = new StorageDialogViewModel
                {
                    MultiPageViewModel = new StorageViewModel(connection, new ResourceContext { Server = server }, server, dirs)
                };
                model.MultiPageViewModel.Load();

                using (var view = new StorageDialogView())
                {
                    view.ViewModel = model;
                    // The result is true only when the user confirms the storage dialog.
                    return (bool)DialogUtils.ShowDialogView(view);
                }
            }
        }
    }
}
