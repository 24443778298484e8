/*
 * Checks the filtering of the navigation tree manager and of the grid view binder. The navigation
 * test fills a NavigationItemsTable through the manager, then selects by Value, vetoes a selection
 * from SelectedItemChanging and filters with Search, reading the visible items back from the
 * table's rows. The grid test binds a list of Row objects to a grid on a shown form and counts the
 * rows left by their IsVisible property and by the search string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Controls;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Controls.NavBar;
using Garvanex.Controls.NavBar.NavigationTree;
using Xunit;

namespace Garvanex.Tests.Controls
{
    public class NavigationAndGridTests
    {
        [Fact]
        public void Navigation_selection_can_be_vetoed_and_search_hides_items_unless_revealed()
        {
            var table = new NavigationItemsTable();
            var manager = new NavigationTreeManager(new NavigationTreeView { ViewModel = table }, table) { UseTopLevelGroups = true };
            var group = new NavBarGroup { Text = "Configuration", ImageType = ImageType.Settings };
            var devices = new NavBarItem { Text = "Devices", Value = 1, Group = group };
            var channels = new NavBarItem { Text = "Channels", Value = 2, Group = group };
            var users = new NavBarItem { Text = "Users", Value = 3, Group = group };

            // The group is added before the items that refer to it, all between SuspendBind and
            // ResumeBind.
            manager.SuspendBind();
            manager.NavigationGroups.Add(group);
            foreach (var item in new[] { devices, channels, users })
                manager.NavigationItems.Add(item);
            manager.ResumeBind();

            var changed = new List<string>();
            manager.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // Setting Value picks the item with the matching Value, here Channels, and raises
            // PropertyChanged for Value.
            manager.Value = 2;
            Assert.Same(channels, manager.SelectedItem);
            Assert.Contains(nameof(NavigationTreeManager.Value), changed);

            // a handler of SelectedItemChanging keeps the current item (the main window asks the open view)
            manager.SelectedItemChanging += (s, e) => e.Cancel = ReferenceEquals(e.NewItem, users);
            // The request comes from the table; the handler cancels it for Users, so Channels and
            // Value 2 stay.
            table.RequestSelect(users);
            Assert.Same(channels, manager.SelectedItem);
            Assert.Equal(2, manager.Value);

            // search keeps the items whose text holds every word; ItemSearching may show more
            manager.ItemSearching += (s, e) => e.IsVisible |= ReferenceEquals(e.Element, users) && e.SearchWords.Contains("admin");
            // "dev" matches "Devices" despite the capital D, so matching ignores case; Channels
            // and Users are hidden.
            manager.Search("dev");
            Assert.Equal(new[] { devices }, table.Rows.SelectMany(r => r.Items));
            // No item text holds "admin"; only the ItemSearching handler makes Users visible.
            manager.Search("admin");
            Assert.Equal(new[] { users }, table.Rows.SelectMany(r => r.Items));
            // A null search shows all three items again.
            manager.Search(null);
            Assert.Equal(3, table.Rows.SelectMany(r => r.Items).Count());
        }

        public class Row
        {
            public string Title { get; set; }

            public int Id { get; set; }

            /// <summary>
            /// Read by the binder's default row visibility; Garage sets it to false.
            /// </summary>
            public bool IsVisible { get; set; } = true;
        }

        [Fact]
        public void Grid_binder_shows_rows_by_their_visibility_and_the_search_text()
        {
            using (var form = new Form())
            {
                var grid = new GarvanexGridControl { Dock = DockStyle.Fill };
                var view = new GarvanexGridView();
                grid.MainView = view;
                form.Controls.Add(grid);
                form.Show();

                // Each call returns the binder, so the setup chains; Search(false) leaves the Id
                // column out of the search.
                view.GridViewBinder
                    .SetDefaultRowVisibility()
                    .AddColumn(c => c.NewTextColumn<Row, string>("Title", 200, x => x.Title))
                    .AddColumn(c => c.NewTextColumn<Row, int>("Id", 60, x => x.Id).Search(false));

                var rows = new List<Row>
                {
                    new Row { Title = "Front door", Id = 17 },
                    new Row { Title = "Back door", Id = 18 },
                    new Row { Title = "Garage", Id = 170, IsVisible = false }
                };
                grid.DataSource = rows;

                // Garage is hidden by its IsVisible value, leaving two rows.
                Assert.Equal(2, view.DataRowCount);

                // Every word must match: "Back door" holds "door" but not "front", so only the
                // first row stays.
                view.GridViewBinder.SetSearchString("front door");
                Assert.Equal(1, view.DataRowCount);
                Assert.Same(rows[0], view.GetRow(0));

                // the id column is not searched
                view.GridViewBinder.SetSearchString("17");
                // If Id were searched, Front door with Id 17 would match; zero rows shows that it
                // is not.
                Assert.Equal(0, view.DataRowCount);

                // SetSearchString returns the binder. After ResetVisibility all three rows show,
                // Garage included, so the IsVisible filter no longer applies.
                view.GridViewBinder.SetSearchString(string.Empty).ResetVisibility();
                Assert.Equal(3, view.DataRowCount);
            }
        }
    }
}
