using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.DetailViews.Shared.ResourceFolders
{
    /// <summary>
    /// Two-list page of the resources linked into a folder.
    /// </summary>
    public class FolderResourceRelationPageView : ResourceSelectorView
    {
        public FolderResourceRelationPageView()
        {
            LeftHeadingText = Resources.FolderResourceRelationPageView_SelectedResources;
            RightHeadingText = Resources.FolderResourceRelationPageView_AvailableResources;
        }
    }
}
