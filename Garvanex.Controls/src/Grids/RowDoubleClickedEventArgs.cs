/*
 * Carries the handle and the data object of a double-clicked grid row to event handlers.
 */
using System;

namespace Garvanex.Controls.Grids
{
    public class RowDoubleClickedEventArgs : EventArgs
    {
        public RowDoubleClickedEventArgs(int rowHandle, object row)
        {
            RowHandle = rowHandle;
            Row = row;
        }

        public int RowHandle { get; }

        public object Row { get; }
    }
}
