using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.DetailViews.Shared.ResourceFolders
{
    /// <summary>
    /// Two-list page of the folders a resource is linked into.
    /// </summary>
    public class ResourceFolderRelationPageView : ResourceSelectorView
    {
        public ResourceFolderRelationPageView()
        {
            LeftHeadingText = Resources.ResourceFolderRelationPageView_SelectedFolders;
            RightHeadingText = Resources.ResourceFolderRelationPageView_AvailableFolders;
        }
    }
}
