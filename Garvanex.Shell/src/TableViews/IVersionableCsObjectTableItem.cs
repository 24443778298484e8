/*
 * Table item contract adding a numeric Id and its CentralServer object to created/updated
 * tracking.
 */
using CentralServer;

namespace Garvanex.Shell.Views.TableViews
{
    public interface IVersionableCsObjectTableItem : IDataObjectTableItem, IVersionableItem
    {
        int Id { get; }

        ICSObject CsObject { get; }
    }
}
