using CentralServer;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Common.Folders.AssignedFolders
{
    /// <summary>
    /// Two-list page of the folders a user or user group may see; a folder a group already shows
    /// to it says so.
    /// </summary>
    public class UserFoldersView : ResourceSelectorView
    {
        public UserFoldersView()
        {
            LeftHeadingText = Resources.UserFoldersView_AccessibleFolders;
            RightHeadingText = Resources.UserFoldersView_OtherFolders;
        }

        protected override string GetRowText(IResource resource)
        {
            var text = base.GetRowText(resource);
            return ViewModel is IInheritedSelector selector && resource != null && selector.GetIsInherited(resource.Id)
                ? text + " " + Resources.UserFoldersView_InheritedSuffix
                : text;
        }
    }
}
