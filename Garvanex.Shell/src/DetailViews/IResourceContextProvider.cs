/*
 * Exposes a ResourceContext that has both a getter and a setter.
 */
using Garvanex.Data;

namespace Garvanex.Shell.Views.DetailViews
{
    public interface IResourceContextProvider
    {
        ResourceContext Context { get; set; }
    }
}
