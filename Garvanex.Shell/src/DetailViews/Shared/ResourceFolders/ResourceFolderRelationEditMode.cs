/*
 * Edit modes with explicit values: Undefined 0, Resource 1, Folder 2.
 */
namespace Garvanex.Shell.Views.DetailViews.Shared.ResourceFolders
{
    public enum ResourceFolderRelationEditMode
    {
        Undefined = 0,
        Resource = 1,
        Folder = 2
    }
}
