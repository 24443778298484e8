/*
 * Defines the rows of the access-control items table: a base row with Id, ParentId, icon and HTML
 * display text, plus nested group and resource row types. Rows form a tree through ParentId
 * pointing at a parent's Id, and the page deduplicates rows by Id.
 */
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Views.Grids;
using CentralServer;
using Garvanex.Shell.Helpers;
using Garvanex.Data;
using Garvanex.Shell.Data;
using Garvanex.Infrastructure.Tools;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItems;

public class Item : ValidatableGridItem
{
    public string Id { get; set; }

    public ImageType ImageType { get; set; }

    public string ParentId { get; set; }

    [NotifyPropertyChanged(false)]
    public string HtmlDisplayName { get; set; }

    [NotifyPropertyChanged(false)]
    public string HtmlInfo { get; set; }

    /// <summary>
    /// Passes null to the ValidatableGridItem base; both nested row types go through this
    /// constructor.
    /// </summary>
    public Item() : base(null)
    {
    }

    public class GroupItem : Item
    {
        private readonly AccessControlItemsPageViewModel _context;

        public GroupItem(ImageType imageType, string title, string id, AccessControlItemsPageViewModel context)
        {
            _context = context;

            ImageType = imageType;
            Id = id;
            // The title is HTML-escaped before it is combined with the image tag, so a character
            // such as '<' in a table name shows as text rather than markup.
            HtmlDisplayName = CsObjectHelpers.CombineImageTitle(DxHtmlTools.CreateImageTag(ImageType), DxHtmlTools.EscapeHtmlTags(title));
        }
    }


    public class SecurityConfigItem : Item
    {
        private readonly AccessControlItemsPageViewModel _context;

        public SecurityConfigItem(IResource resource, AccessControlItemsPageViewModel context)
        {
            Resource = resource;
            ImageType = resource.GetImageType();
            // The Id is built only from the resource Id, with no type part; the page uses it to
            // detect duplicate rows.
            Id = $"Resource:{resource.Id}";
            HtmlDisplayName = CsObjectHelpers.GetDisplayString(resource, true, true);
            _context = context;
        }
        
        public IResource Resource { get; private set; }
    }
}
