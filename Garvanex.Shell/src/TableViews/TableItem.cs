using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.TableViews
{
    /// <summary>
    ///     A row of a table view: whether the table's search and filters leave it visible, and its status
    ///     (the most severe one reported while the row was built).
    /// </summary>
    public abstract class TableItem : PropertyChangedNotifier, ITableItem
    {
        public bool IsVisible { get; set; } = true;

        public TableItemStatus Status { get; private set; }

        /// <summary>
        ///     Raises the row's status to the given one when that is more severe (later in <see cref="TableItemStatus" />).
        /// </summary>
        protected void UpdateStatus(TableItemStatus status)
        {
            if (status > Status)
            {
                Status = status;
            }
        }
    }
}
