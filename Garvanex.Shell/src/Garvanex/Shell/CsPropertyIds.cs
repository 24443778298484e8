namespace Garvanex.Shell.CsPropertyIds
{
    /// <summary>
    /// Names of the device-wizard row properties whose changes are raised by name.
    /// </summary>
    public static class Property
    {
        public const string ModelId = "ModelId";
        public const string Host = "Host";
        public const string Port = "Port";
        public const string Secure = "Secure";
        public const string Username = "Username";
        public const string Password = "Password";
        public const string DeviceTitle = "DeviceTitle";
    }

    /// <summary>
    /// Names of server object properties looked up by name.
    /// </summary>
    public static class PropertyId
    {
        public const string Title = "Title";
    }
}
