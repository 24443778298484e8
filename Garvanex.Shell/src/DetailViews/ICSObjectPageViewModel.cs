/*
 * Page contract with a settable IsLoaded, a read-only IsUnloadRequired, and Save and Load against
 * an ICSObject.
 */
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews
{
    public interface ICSObjectPageViewModel
    {
        bool IsLoaded { get; set; }
        bool IsUnloadRequired { get; }

        void Save(ICSObject resource, UpdateRequest request);
        void Load(ICSObject resource, ObjectResult response);
    }
}
