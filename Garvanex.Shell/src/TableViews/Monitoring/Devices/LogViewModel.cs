/*
 * Keeps the full log history in Events and notifies a bound view. AddLog appends a batch and
 * raises LogAdded with only that batch, and Clear empties the history and raises Cleared.
 */
using System;
using System.Collections.Generic;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.TableViews.Monitoring.Devices
{
  public class LogViewModel : DialogViewModel
  {
    public LogViewModel()
    {
      Events = new List<LogLine>();
    }

    public List<LogLine> Events { get; private set; }

    public void AddLog(List<LogLine> logLines)
    {
      OnLogLine(new LogEventArgs(logLines));
    }

    public void Clear()
    {
      Events.Clear();
      if (Cleared != null)
        Cleared(this, EventArgs.Empty);
    }

    public event EventHandler Cleared;

    public event EventHandler<LogEventArgs> LogAdded;

    private void OnLogLine(LogEventArgs e)
    {
      // History is updated before LogAdded, so a handler that reads Events already sees the new
      // batch.
      Events.AddRange(e.Lines);
      if (LogAdded != null)
        LogAdded(this, e);
    }
  }
}
