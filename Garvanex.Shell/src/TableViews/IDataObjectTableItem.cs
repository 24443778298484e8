/*
 * Table item that exposes its underlying data as an untyped object.
 */
namespace Garvanex.Shell.Views.TableViews
{
    public interface IDataObjectTableItem : ITableItem
    {
        object DataObject { get; }
    }
}
