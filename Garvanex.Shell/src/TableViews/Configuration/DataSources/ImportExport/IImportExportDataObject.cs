/*
 * Two GetObject contracts differing only in return type, so a class implementing both must
 * implement one explicitly.
 */
using CentralServer;

namespace Garvanex.Shell.Views.TableViews.Configuration.DataSources.ImportExport
{
    public interface IServerDataObject
    {
        ICSObject GetObject();
    }

    public interface IResourceDataObject
    {
        IResource GetObject();
    }
}
