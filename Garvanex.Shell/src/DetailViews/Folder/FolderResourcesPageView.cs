using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.DetailViews.Folder
{
    /// <summary>
    /// Two-list page of the resources filed in a folder. It is shown without a wrapper, so its
    /// headings name the page.
    /// </summary>
    public class FolderResourcesPageView : ResourceSelectorView
    {
        public FolderResourcesPageView()
        {
            LeftHeadingText = Resources.FolderResourcesPageView_ResourcesInFolder;
            RightHeadingText = Resources.FolderResourcesPageView_OtherResources;
        }
    }
}
