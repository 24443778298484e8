namespace Garvanex.Shell.Views.DetailViews.Server
{
    /// <summary>
    ///     A server and its pages: details, connections, failover, watchdog, storage, the security,
    ///     authentication, audit and bookmark policies, auth providers, external audit, syslog, external
    ///     databases, access control, NTP, push notifications and the video sharing service.
    /// </summary>
    public class ServerViewModel : ResourceViewModel<CentralServer.Server>
    {
        public ServerViewModel()
            : base(CentralServer.DatabaseType.Config)
        {
            foreach (var page in new[]
                     {
                         PageViewType.Details, PageViewType.ServerConnection, PageViewType.Failover, PageViewType.Watchdog,
                         PageViewType.Storage, PageViewType.SecurityPolicy, PageViewType.AuthenticationPolicy, PageViewType.OAuth2,
                         PageViewType.AuditPolicy, PageViewType.ExternalAudit, PageViewType.SyslogServer, PageViewType.ExternalDatabases,
                         PageViewType.BookmarkPolicy, PageViewType.AccessControlConfiguration, PageViewType.NtpServer,
                         PageViewType.PushNotifications, PageViewType.VideoSharingServiceConfiguration
                     })
            {
                PageViewModelInfos.Register(new PageViewModelInfo(page));
            }
        }
    }
}
