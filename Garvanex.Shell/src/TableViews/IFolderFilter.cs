/*
 * SetFolders takes an int array of folder ids and a shouldRefresh flag.
 */
namespace Garvanex.Shell.Views.TableViews
{
    public interface IFolderFilter
    {
        void SetFolders(int[] folderIds, bool shouldRefresh);
    }
}
