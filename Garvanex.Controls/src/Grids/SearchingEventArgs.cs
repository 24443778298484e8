using System;
using System.Collections.Generic;

namespace Garvanex.Controls
{
    /// <summary>
    /// Asks the view showing a grid view model for the texts its searchable columns show, so the model can search
    /// them: one function per column, giving the column's text for a row.
    /// </summary>
    public class SearchingEventArgs : EventArgs
    {
        public IList<Func<object, string>> SearchDelegates { get; set; }
    }
}
