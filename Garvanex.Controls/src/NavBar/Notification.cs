namespace Garvanex.Controls.NavBar
{
    /// <summary>
    /// The counts a view reports next to its navigation item: critical and warning texts, null when there is none.
    /// </summary>
    public class Notification
    {
        public string CriticalText { get; set; }

        public string WarningText { get; set; }
    }
}
