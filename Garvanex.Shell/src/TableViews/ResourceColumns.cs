/*
 * Adds the three leading columns that every resource table shares. It is an extension method on
 * the grid binder and returns that binder, so a table view can chain its own columns after it.
 */
using Garvanex.Controls;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.TableViews
{
    public static class ResourceColumns
    {
        /// <summary>
        ///     The columns every resource table starts with: icon, id (when ids are shown) and title.
        /// </summary>
        public static GridViewBinder AddResourceColumns<T>(this GridViewBinder binder)
            where T : IResourceTableItem
        {
            // The icon column has an empty caption and a width of 24. The id column uses the id
            // formatter and is allowed only when the ShowIds setting is on.
            return binder
                .AddColumn(c => c.NewColumn<T, ImageType>(GridColumnType.ImageType, string.Empty, 24, x => x.ImageType))
                .AddColumn(c => c.NewTextColumn<T, int>(Resources.TableColumn_Id, 60, x => x.Id).FormatWith(Globals.Formatters.IdFormatter).SetAllowed(Settings.Default.ShowIds))
                .AddColumn(c => c.NewTextColumn<T, string>(Resources.TableColumn_Title, 250, x => x.Title));
        }

        /// <summary>
        /// This form binds the columns through the IResourceTableItem interface itself, for grids
        /// whose rows are known only by that interface.
        /// </summary>
        public static GridViewBinder AddResourceColumns(this GridViewBinder binder) => binder.AddResourceColumns<IResourceTableItem>();
    }
}
