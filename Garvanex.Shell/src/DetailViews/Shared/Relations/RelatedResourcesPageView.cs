using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.DetailViews.Shared.Relations
{
    /// <summary>
    /// Two-list page of the resources related to the edited one.
    /// </summary>
    public class RelatedResourcesPageView : ResourceSelectorView
    {
        public RelatedResourcesPageView()
        {
            LeftHeadingText = Resources.RelatedResourcesPageView_SelectedResources;
            RightHeadingText = Resources.RelatedResourcesPageView_AvailableResources;
        }
    }
}
