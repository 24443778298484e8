namespace Garvanex.Shell.Views.DetailViews.Storage
{
    /// <summary>
    /// Pages of the storage dialog, in their order.
    /// </summary>
    public enum StoragePageType
    {
        Paths,
        DurationQuota,
        RetentionQuota
    }
}
