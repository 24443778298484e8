/*
 * Table row basics: a settable IsVisible and a read-only TableItemStatus Status.
 */
namespace Garvanex.Shell.Views.TableViews
{
    public interface ITableItem
    {
        bool IsVisible { get; set; }

        TableItemStatus Status { get; }
    }
}
