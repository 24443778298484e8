/*
 * Folder access levels None 0, View 1 and Edit 2, each localized through a nameof Resources key;
 * None is also the default value.
 */
using System.ComponentModel.DataAnnotations;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Shared.ResourceFolders
{
    public enum FolderAccessMode
    {
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.FolderAccessMode_None))]
        None,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.FolderAccessMode_View))]
        View,
        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.FolderAccessMode_Edit))]
        Edit
    }
}
