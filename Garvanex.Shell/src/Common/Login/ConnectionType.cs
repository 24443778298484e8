/*
 * Connection kinds: Default is 0, so it is the enum's default value, and Cloud is 1.
 */
namespace Garvanex.Shell.Views.Common.Login
{
    public enum ConnectionType
    {
        Default,
        Cloud
    }
}
