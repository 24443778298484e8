namespace CentralServer
{
    // Server settings edited on the administration client's watchdog, NTP, push-notification,
    // syslog and video-sharing pages.
    public partial class Server
    {
        /// <summary>
        /// Whether the watchdog restarts the server's services when they stop responding.
        /// </summary>
        public bool IsWatchdogEnabled { get; set; }

        /// <summary>
        /// How long a service may stay unresponsive before the watchdog restarts it, in seconds.
        /// </summary>
        public int WatchdogTimeout { get; set; }

        /// <summary>
        /// Whether the server synchronises its clock with <see cref="NtpServerAddress"/>.
        /// </summary>
        public bool IsNtpServerEnabled { get; set; }

        /// <summary>
        /// Host name or IP address of the NTP server the server takes its time from.
        /// </summary>
        public string NtpServerAddress { get; set; }

        /// <summary>
        /// Whether the server sends push notifications to the mobile clients.
        /// </summary>
        public bool IsPushNotificationsEnabled { get; set; }

        /// <summary>
        /// Whether the server sends its log messages to the syslog server below.
        /// </summary>
        public bool IsSyslogServerEnabled { get; set; }

        /// <summary>
        /// Host name or IP address of the syslog server.
        /// </summary>
        public string SyslogServerHost { get; set; }

        /// <summary>
        /// Port of the syslog server; 514 is the standard syslog port.
        /// </summary>
        public int SyslogServerPort { get; set; } = 514;

        /// <summary>
        /// Whether the server runs the video sharing service, which shares video under
        /// <see cref="VideoSharingGuid"/>.
        /// </summary>
        public bool IsVideoSharingServiceEnabled { get; set; }

        /// <summary>
        /// Port the video sharing service listens on.
        /// </summary>
        public int VideoSharingServicePort { get; set; }
    }
}
