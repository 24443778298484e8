namespace Garvanex.Shell.Views.TableViews.Monitoring.Devices
{
    /// <summary>
    /// Represents the event severity of the desktop client
    /// </summary>
    public enum EventSeverity
    {
        /// <summary>
        /// The default event.
        /// </summary>
        Default,

        /// <summary>
        /// The trace event.
        /// </summary>
        Trace,

        /// <summary>
        /// The info event.
        /// </summary>
        Info,

        /// <summary>
        /// The warning event.
        /// </summary>
        Warning,

        /// <summary>
        /// The error event.
        /// </summary>
        Error
    }
}
