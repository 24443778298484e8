using System;
using System.Threading;
using System.Threading.Tasks;
using CentralServer;

namespace Garvanex.Shell.Helpers
{
    /// <summary>
    /// Calls on a given server of the installation (a recording server, for example), over its own
    /// connection.
    /// </summary>
    public static class ServerHelpers
    {
        /// <summary>
        /// Runs an admin call on the server with the given id and returns its answer; the connection
        /// is taken for the call and given back after it.
        /// </summary>
        public static async Task<T> ExecuteAsync<T>(this int serverId, Func<AdminSession, T> call, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var connection = await Globals.GetConnectionAsync(serverId);
            using (connection.UseRef())
            {
                await connection.EnsureConnectionAsync(cancellationToken);
                return await connection.DataManager.DoAsync(call, cancellationToken);
            }
        }

        /// <summary>
        /// Text telling that the licence has no more channel slots of the kind, with the slots it has.
        /// </summary>
        public static string GetNotEnoughLicensesMessage(License license, ModelLicenses modelLicense)
        {
            return string.Format(Garvanex.Shell.Properties.Resources.ServerHelpers_GetNotEnoughLicensesMessage_Format, modelLicense, license?.GetChannelSlots(modelLicense) ?? 0);
        }
    }
}
