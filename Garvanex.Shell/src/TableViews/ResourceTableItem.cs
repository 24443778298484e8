using CentralServer;
using Garvanex.Controls;
using Garvanex.Shell.Helpers;

namespace Garvanex.Shell.Views.TableViews
{
    /// <summary>
    ///     A table row for one server resource: its type, title, icon and folder.
    /// </summary>
    public class ResourceTableItem : BaseCsObjectTableItem, IResourceTableItem
    {
        public ResourceTableItem(IResource resource)
            : base(resource)
        {
        }

        public IResource Resource => (IResource)CsObject;

        public ResourceType ItemType => Resource.Type;

        public string Title => Resource.Title;

        public ImageType ImageType => ImageHelper.GetImageType(ItemType);

        /// <summary>
        ///     The folder the resource lies in; null for objects that are not kept in folders.
        /// </summary>
        public int? FolderId => (Resource as Resource)?.FolderId;
    }
}
