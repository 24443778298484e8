namespace Garvanex.Shell.Views.DetailViews.Shared.ResourceFolders
{
    /// <summary>
    /// Linked resources page of a folder: the resources linked into the folder.
    /// </summary>
    public class FolderResourceRelationPageViewModel : ResourceFolderRelationSelectorViewModel
    {
        public FolderResourceRelationPageViewModel() : base(ResourceFolderRelationEditMode.Folder)
        {
        }
    }
}
