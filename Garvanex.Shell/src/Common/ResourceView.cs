using CentralServer;

namespace Garvanex.Shell.Views.Common
{
    /// <summary>
    /// Grid selector of server resources, listed by title.
    /// </summary>
    public class ResourceView : GridSelectorViewBase<IResource>
    {
        public ResourceView()
        {
            GridViewBinder.AddColumn(c => c.NewTextColumn<IResource, string>(Garvanex.Shell.Properties.Resources.ResourceView_TitleColumn_Caption, 300, x => x.Title));
        }
    }
}
