/*
 * Table item that adds an int Id, the ICSObject, and read-only IsCreated and IsUpdated flags.
 */
using CentralServer;

namespace Garvanex.Shell.Views.TableViews
{
    public interface IBaseCsObjectTableItem : IDataObjectTableItem
    {
        int Id { get; }

        ICSObject CsObject { get; }

        bool IsCreated { get; }
        bool IsUpdated { get; }

    }
}
