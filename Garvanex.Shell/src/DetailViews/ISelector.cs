/*
 * Select takes its argument typed as object, so any value can be passed.
 */
namespace Garvanex.Shell.Views.DetailViews
{
    public interface ISelector
    {
        void Select(object @object);
    }
}
