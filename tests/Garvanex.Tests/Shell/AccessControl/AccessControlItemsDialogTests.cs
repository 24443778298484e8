/*
 * Loads the doors of configuration 18000 into the multiple-items dialog in a plain form, changes
 * one door's title in the details editor and presses OK. It then reads the doors back from the
 * server to check that only that title changed and that its trailing space was dropped.
 */
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Shell;
using Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItemsSync;
using Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItemsSync.Editors.AccessControlItemEditor;
using Garvanex.Tests.Data;
using Xunit;

namespace Garvanex.Tests.Shell.AccessControl
{
    /// <summary>
    /// The dialog that edits several access control items: the seed doors in its grid, a title typed
    /// for the current one in its details page, written to the server on OK; an empty title is refused.
    /// </summary>
    public class AccessControlItemsDialogTests : IClassFixture<CentralServerHostFixture>
    {
        private readonly CentralServerHostFixture _host;

        public AccessControlItemsDialogTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void A_title_typed_for_a_door_is_written_on_ok()
        {
            using (new MainWindowSession(_host.Port, mainWindow: false))
            {
                var request = new ObjectRequest();
                request.Add(CSObjectTypes.DoorConfig);
                // Doors are ordered by id, so the loaded list and the saved list compare in the
                // same order.
                var doors = Globals.CurrentSession.DataManager.GetObjects(request).GetCsObjects<CentralServer.DoorConfig>().Where(x => x.AccessControlId == 18000).OrderBy(x => x.Id).ToList();

                using (var form = new Form())
                using (var view = new MultipleAccessControlItemsView())
                {
                    var dialog = view.ViewModel;
                    dialog.SetItems(doors);
                    form.Controls.Add(view);
                    form.Show();
                    // DoEvents lets the shown form settle before the Details editor is taken from
                    // ViewModelMap.
                    Application.DoEvents();

                    Assert.Equal(MultipleItemsViewType.Details, dialog.ActiveViewType);
                    var editor = (AccessControlItemEditorViewModel)dialog.ViewModelMap[MultipleItemsViewType.Details];
                    dialog.AccessControlItemsTable.Current = dialog.AccessControlItemsTable.Items.Single(x => x.Title == "Loading dock");
                    // A title of only a space disables OK, so blank titles count as empty.
                    editor.Title = " ";
                    Assert.False(dialog.OkCommand.CanExecute(null));
                    // The trailing space does not reach the server: the saved title is Dock gate.
                    editor.Title = "Dock gate ";
                    Assert.True(dialog.IsChanged);
                    dialog.OkCommand.Execute(null);
                    Assert.True(dialog.IsClosed);
                }

                var saved = Globals.CurrentSession.DataManager.GetObjects(request).GetCsObjects<CentralServer.DoorConfig>().Where(x => x.AccessControlId == 18000).OrderBy(x => x.Id);
                // Only the current door changed, and Main entrance keeps its title.
                Assert.Equal(new[] { "Main entrance", "Dock gate" }, saved.Select(x => x.Title));
            }
        }
    }
}
