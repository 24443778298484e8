namespace CentralServer
{
    // Device settings edited on the administration client's device pages (bulk edit, network page,
    // device wizards).
    public partial class Device
    {
        /// <summary>
        /// Whether the server connects to the device over a secure connection (HTTPS) on <see cref="Port"/>.
        /// </summary>
        public bool Secure { get; set; }
    }
}
