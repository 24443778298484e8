namespace Garvanex.Shell.Views.Wizards
{
    /// <summary>
    /// Device row of a device wizard whose connection parameters the parameters page edits.
    /// </summary>
    public interface IDeviceConnectionItem
    {
        string Host { get; set; }

        int Port { get; set; }

        string Username { get; set; }

        string Password { get; set; }

        /// <summary>
        /// Validates the row again after an edit.
        /// </summary>
        void Update();
    }
}
