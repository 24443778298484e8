namespace CentralServer
{
    /// <summary>
    /// How far a server function may be used: off, read only (announcing or reporting) or fully.
    /// </summary>
    public enum ConfigMode
    {
        Disabled = 0,
        Readonly = 1,
        ReadWrite = 2,
    }
}
