using CentralServer;
using Garvanex.Controls;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Data;
using Garvanex.Infrastructure.Tools.Formatters;

namespace Garvanex.Shell.Views.TableViews
{
    /// <summary>
    ///     Column set-ups shared by the tables of the shell.
    /// </summary>
    public static class TableExtensions
    {
        /// <summary>
        ///     A resource id as the resource's icon and title; an id of 0 or one not in the session cache shows no icon.
        /// </summary>
        private static readonly IFormatter ResourceHtmlFormatter = new DelegateFormatter<object>(x =>
        {
            var id = x as int? ?? 0;
            var resource = id == 0 ? null : Globals.CurrentSession?.DataReader.GetCachedItem<Resource>(id);
            var title = Globals.Formatters.ResourceDisplayNameFormatter.Format(null, x, null);
            return resource == null
                ? title
                : Globals.Formatters.ImageTypeToHtmlStringFormatter.Format(null, resource.GetImageType(), null) + System.Net.WebUtility.HtmlEncode(title);
        });

        /// <summary>
        ///     Shows a column of resource ids as icon and title (HTML drawn); search uses the title alone.
        /// </summary>
        public static GridColumnBinder FormatAsHtmlResource(this GridColumnBinder column)
        {
            return column
                .FormatWith(ResourceHtmlFormatter)
                .AllowHtmlDraw(UiGlobals.ImageStore16.ImageCollection)
                .SearchWith(Globals.Formatters.ResourceDisplayNameFormatter);
        }
    }
}
