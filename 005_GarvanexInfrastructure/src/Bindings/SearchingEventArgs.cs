using System;
using System.Collections.Generic;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// Asks the view of a list which texts of a row a search looks in: one delegate per searchable
    /// column, each giving the column's text for a row.
    /// </summary>
    public class SearchingEventArgs : EventArgs
    {
        public IList<Func<object, string>> SearchDelegates { get; set; }
    }
}
