/*
 * Holds one log entry, whose severity LogView maps to a text color.
 */
namespace Garvanex.Shell.Views.TableViews.Monitoring.Devices
{
  public class LogLine
  {
    public EventSeverity Severity { get; set; }
    public string Text { get; set; }
  }
}
