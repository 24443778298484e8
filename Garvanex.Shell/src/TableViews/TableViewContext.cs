using System.Collections.Generic;
using CentralServer;

namespace Garvanex.Shell.Views
{
    /// <summary>
    ///     What a table shows when another table navigates to it: the breadcrumb path, the objects it was opened
    ///     for (for example the devices whose channels are listed) and the group new items are created in.
    /// </summary>
    public class TableViewContext
    {
        public TableViewContext(IList<string> path)
        {
            Path = path ?? new List<string>();
        }

        public IList<string> Path { get; }

        public List<ICSObject> Resources { get; set; }

        public IResource ParentGroup { get; set; }
    }
}
