namespace Garvanex.Shell.Views.BulkEdit.Device
{
    /// <summary>
    /// Data model used in the Network section of the device bulk editor. A null value means the
    /// edited devices differ in it (when loaded) or that it is left as it is (when saved).
    /// </summary>
    public class DeviceBulkData
    {
        /// <summary>
        /// Gets or sets the host name or address of the devices.
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// Gets or sets the port the server connects to.
        /// </summary>
        public int? Port { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the server connects over a secure connection.
        /// </summary>
        public bool? SecureConnection { get; set; }

        /// <summary>
        /// Gets or sets the user name the server logs in with.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Gets or sets the password the server logs in with.
        /// </summary>
        public string Password { get; set; }
    }
}
