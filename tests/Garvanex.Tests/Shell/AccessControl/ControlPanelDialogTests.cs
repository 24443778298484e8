/*
 * Opens control panel 18010 in its dialog and adds the item the server's control panel core offers
 * under the title Loading dock. It then applies the change and reads the panel's items back from
 * the server, ordered by Index.
 */
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Shell;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.DetailViews.ControlPanel;
using Garvanex.Tests.Data;
using Xunit;

namespace Garvanex.Tests.Shell.AccessControl
{
    /// <summary>
    /// The seed control panel in the dialog its kind opens: the items page shows its item, takes an
    /// item the server's control-panel core offers, and saving stores both.
    /// </summary>
    public class ControlPanelDialogTests : IClassFixture<CentralServerHostFixture>
    {
        private readonly CentralServerHostFixture _host;

        public ControlPanelDialogTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void An_item_added_from_the_core_is_saved_with_the_panel()
        {
            using (new MainWindowSession(_host.Port, mainWindow: false))
            {
                var panel = Globals.CurrentSession.DataManager.LoadObjectEx<CentralServer.ControlPanel>(18010, DatabaseType.Single);
                using (var form = new Form())
                using (var view = MainWindowSession.ShowDialog<ControlPanelView>(form, panel))
                {
                    var dialog = (ControlPanelViewModel)view.ViewModel;

                    var items = dialog.GetViewModel<ControlPanelItemsPageViewModel2>(PageViewType.ControlPanelItems2);
                    // The panel starts with one item and with the dialog unchanged.
                    Assert.Equal(new[] { "Main entrance" }, items.ControlPanelControlViewModel.GetData().Items.Select(x => x.Title));
                    Assert.False(dialog.IsChanged);

                    // Wait blocks on the task until the offered items arrive, and their Values are
                    // then filtered by title.
                    var offered = MainWindowSession.Wait(dialog.GetControlPanelItemsAsync());
                    // Only Loading dock is taken from the offered items, after which the items
                    // page reports its configuration changed.
                    items.ControlPanelControlViewModel.AddItems(offered.Values.Where(x => x.Title == "Loading dock"));
                    Assert.True(items.IsConfigurationChanged);
                    Assert.True(dialog.ApplyChanges(false));
                    dialog.Close(false);
                }

                // The request is limited to this panel as its resource, so only the panel's own
                // items come back.
                var saved = Globals.CurrentSession.DataManager.GetObjects(new ObjectRequestEx { Resources = { panel }, ObjectTypes = { CSObjectTypes.ControlPanelItem } })
                    .GetCsObjects<CentralServer.ControlPanelItem>().OrderBy(x => x.Index).ToList();
                Assert.Equal(new[] { "Main entrance", "Loading dock" }, saved.Select(x => x.Title));
                // Ordering by Index puts the added item after the existing one, carrying ItemId
                // 18002 and the Door type.
                Assert.Equal(18002, saved[1].ItemId);
                Assert.Equal(ControlPanels.Managed.ItemType.Door, saved[1].Type);
            }
        }
    }
}
