namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// Target whose change notices can be held back for a batch of changes.
    /// </summary>
    public interface ISupportUpdate
    {
        void SuspendUpdates();

        /// <summary>
        /// Ends a suspension; with <paramref name="update"/> the target refreshes once.
        /// </summary>
        void ResumeUpdates(bool update);
    }
}
