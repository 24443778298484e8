namespace Garvanex.Shell.Views.DetailViews.Shared.ResourceFolders
{
    /// <summary>
    /// Folder page of a resource: the folders the resource is linked into.
    /// </summary>
    public class ResourceFolderRelationPageViewModel : ResourceFolderRelationSelectorViewModel
    {
        public ResourceFolderRelationPageViewModel() : base(ResourceFolderRelationEditMode.Resource)
        {
        }
    }
}
