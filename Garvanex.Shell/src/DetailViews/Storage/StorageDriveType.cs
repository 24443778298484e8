/*
 * Drive kinds: Unknown is 0 and so the default, Local is 1, Shared is 2.
 */
namespace Garvanex.Shell.Views.DetailViews.Storage
{
    public enum StorageDriveType
    {
        Unknown,
        Local,
        Shared
    }
}
