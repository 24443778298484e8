using Garvanex.Data;

namespace Garvanex.Shell
{
    /// <summary>
    ///     Where and as whom the last session logged in, kept for the next login.
    /// </summary>
    public class ConnectionData
    {
        public ConnectionData(ConnectionArgs connectionArgs)
        {
            ConnectionArgs = connectionArgs;
        }

        public ConnectionArgs ConnectionArgs { get; }
    }
}
