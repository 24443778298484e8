namespace Garvanex.Infrastructure.Bindings.AggregatedProperties
{
    /// <summary>
    /// What an aggregated key property offers as the key of a record not stored yet.
    /// </summary>
    public enum DraftRecordNewValue
    {
        /// <summary>
        /// Nothing: the key is shown as read.
        /// </summary>
        None,
    }
}
