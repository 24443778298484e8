/*
 * Carries one batch of log lines from LogViewModel to LogView. The list reference is stored as
 * given.
 */
using System;
using System.Collections.Generic;

namespace Garvanex.Shell.Views.TableViews.Monitoring.Devices
{
  public class LogEventArgs : EventArgs
  {
    public LogEventArgs(List <LogLine> logLines)
    {
      Lines = logLines;
    }

    public List<LogLine> Lines { get; private set; }
  }
}
