/*
 * Adds a per-category GetHasChanges to the IChangeable and ICommandViewModel contracts.
 */
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Shell.Views.DetailViews
{
    public interface IViewModelCategorySource : IChangeable, ICommandViewModel
    {
        bool GetHasChanges(string category);
    }
}
