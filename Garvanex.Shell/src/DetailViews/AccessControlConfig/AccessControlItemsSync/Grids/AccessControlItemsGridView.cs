/*
 * Shows the items of the access control items grid view model in a read-only grid with a title
 * column and a kind column.
 */
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews.Server;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItemsSync.Grids
{
    /// <summary>
    /// Shows an <see cref="AccessControlItemsGridViewModel"/>: title and kind of each item.
    /// </summary>
    public class AccessControlItemsGridView : ReadOnlyGridView
    {
        /// <summary>
        /// Columns are Title at 300 pixels and Kind at 200, both read from
        /// AccessControlItemGridItem.
        /// </summary>
        public AccessControlItemsGridView()
            : base(b => b
                .AddColumn(c => c.NewTextColumn<AccessControlItemGridItem, string>(Resources.TitleColumn_Caption, 300, x => x.Title))
                .AddColumn(c => c.NewTextColumn<AccessControlItemGridItem, string>(Resources.Column_Type, 200, x => x.Kind)))
        {
            Name = "AccessControlItemsGridView";
            ViewModelType = typeof(AccessControlItemsGridViewModel);
        }

        protected override void BindViewModel()
        {
            var viewModel = (AccessControlItemsGridViewModel)ViewModel;
            // The handler works on the view model as a whole, while the grid shows only its
            // ItemsSource.
            _gridViewHandler.DataSource = viewModel;
            _grid.DataSource = viewModel.ItemsSource;
        }
    }
}
