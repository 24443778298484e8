/*
 * Carries the CSV file path chosen for export to event handlers.
 */
using System;

namespace Garvanex.Shell.Views.TableViews
{
    public class ExportToCsvEventArgs : EventArgs
    {
        public string Path { get; set; }
    }
}
