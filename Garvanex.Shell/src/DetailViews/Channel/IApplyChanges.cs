/*
 * Single-method contract: ApplyChanges takes no arguments and returns a bool.
 */
namespace Garvanex.Shell.Views.DetailViews.Channel
{
    public interface IApplyChanges
    {
        bool ApplyChanges();
    }
}
