/*
 * Editor contract with CreateObject and LoadObject(object), and it inherits a settable
 * ResourceContext.
 */
using Garvanex.Data;

namespace Garvanex.Shell.Views.DetailViews
{
    public interface ICsObjectEditor : IResourceContextProvider
    {
        void CreateObject();

        void LoadObject(object @object);
    }
}
