
/*
 * Editor contract with Refresh and Accept, both parameterless and returning nothing.
 */
namespace Garvanex.Shell.Views.DetailViews.Channel.Editors
{
    public interface IEditor
    {
        void Refresh();
        void Accept();
    }    
}
