/*
 * Resource table item that adds IResource, ImageType, Title and a nullable int FolderId.
 */
using CentralServer;
using Garvanex.Controls;

namespace Garvanex.Shell.Views.TableViews
{
    public interface IResourceTableItem : IBaseCsObjectTableItem
    {
        IResource Resource { get; }

        ImageType ImageType { get; }

        string Title { get; }

        int? FolderId { get; }
    }
}
