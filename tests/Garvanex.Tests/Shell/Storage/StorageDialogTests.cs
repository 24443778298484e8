/*
 * Drives the storage dialog that the storage page of the central server's dialog opens, against
 * the fixture's server. WithServerDialog builds the server's default detail view, loads server 1
 * into its editor and hands the view model to a test. The storage dialog then opened is caught by
 * a handler registered with session.Answer. That handler either cancels the showing and drives the
 * view model directly, or hooks the form's Shown event to work with live controls. Results go into
 * captured locals that are checked after the handler has run, and saved values are read back from
 * the server.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using DevExpress.XtraEditors;
using Garvanex.Controls.Controls;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell;
using Garvanex.Shell.Data;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.DetailViews.Storage;
using Garvanex.Tests.Data;
using Xunit;
using ServerStoragePage = Garvanex.Shell.Views.DetailViews.Server.StorageViewModel;

namespace Garvanex.Tests.Shell.Storage
{
    /// <summary>
    /// The storage dialog, opened from the storage page of the server's dialog, against the
    /// central-server stand-in.
    /// </summary>
    public class StorageDialogTests : IClassFixture<CentralServerHostFixture>
    {
        private readonly CentralServerHostFixture _host;

        public StorageDialogTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        /// <summary>
        /// Runs <paramref name="action"/> on the dialog view model of the seed's server, loaded as its dialog loads it.
        /// </summary>
        private static void WithServerDialog(Action<BaseObjectViewModel> action)
        {
            // Servers are refreshed first so the record edited is the server's current one, not a
            // copy cached by an earlier test.
            Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.Server });
            var server = Globals.CurrentSession.DataReader.GetData<CentralServer.Server>().Values.Single(x => x.Id == 1);
            // The view type comes from the object info registered for the server type; the using
            // disposes the view once the action returns.
            using (var view = (CsObjectView)Activator.CreateInstance(ServerModelHelpers.GetCsObjectInfo(typeof(CentralServer.Server)).DefaultViewType))
            {
                var serverViewModel = (BaseObjectViewModel)view.ViewModel;
                // LoadObject fills the editor and its pages, which the action reaches through
                // PageViewModelInfos.
                serverViewModel.CsObjectEditor.LoadObject(server);
                action(serverViewModel);
            }
        }

        [Fact]
        public void The_storage_dialog_shows_the_seed_storage_directories_and_saves_a_quota()
        {
            string[] shown = null;
            string caption = null;
            EventHandler<DialogUtils.DialogShowingEventArgs> answer = (s, e) =>
            {
                // The handler sees every dialog shown in the session and ignores any without a
                // StorageDialogView.
                var view = e.Form.Controls.Find("StorageDialogView", true).OfType<StorageDialogView>().SingleOrDefault();
                if (view == null)
                    return;
                // Cancel stops the dialog from being shown; the handler works on its view model
                // instead and sets the form's DialogResult itself.
                e.Cancel = true;
                var dialog = (StorageDialogViewModel)view.ViewModel;
                // Pages are indexed by StoragePageType, so Paths selects the directories page.
                var directories = (DirectoriesPageViewModel)dialog.MultiPageViewModel.Pages[(int)StoragePageType.Paths];
                shown = directories.TableViewModel.Items.Select(x => x.Path).ToArray();
                directories.TableViewModel.Current = directories.TableViewModel.Items.Single(x => x.Path == "/var/tmp/garvanex/main-b");
                // A quota of 30 GB is stored as QuotaSpace 30 × 1024 = 30720, which is checked at
                // the end.
                directories.EditorViewModel.QuotaGB = 30;
                directories.EditorViewModel.ApplyCommand.Execute(null);
                caption = dialog.Caption;
                dialog.OkCommand.Execute(null);
                // The storage page sees OK only if the dialog's own OK succeeded.
                e.Form.DialogResult = dialog.Result.IsSuccess ? DialogResult.OK : DialogResult.Cancel;
            };

            using (var session = new MainWindowSession(_host.Port, mainWindow: false))
            {
                session.Answer(answer);
                WithServerDialog(serverViewModel =>
                {
                    var page = (ServerStoragePage)serverViewModel.PageViewModelInfos[PageViewType.Storage].ViewModel;

                    page.DirectoriesCommand.Execute(null);
                    // Waits both for the handler's capture and for the storage page to register
                    // the edit.
                    MainWindowSession.WaitFor(() => shown != null && page.IsChanged);

                    Assert.Equal(new[] { "/var/tmp/garvanex/main-a", "/var/tmp/garvanex/main-b" }, shown);
                    Assert.Contains(Garvanex.Shell.Properties.Resources.StorageDialogViewModel_Caption, caption);
                    // The caption must be formatted, with no {0} placeholder left in it.
                    Assert.DoesNotContain("{0}", caption);
                    Assert.True(page.IsChanged);
                    // OK of the server's dialog writes the directory with the server.
                    serverViewModel.OkCommand.Execute(null);
                    Assert.True(serverViewModel.Result.IsApplied);
                });

                // Storage directories are refreshed so the quota is read as the server saved it.
                Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.StorageDirectory });
                var saved = Globals.CurrentSession.DataReader.GetData<StorageDirectory>().Values.Single(x => x.Path == "/var/tmp/garvanex/main-b");
                Assert.Equal(30 * 1024, saved.QuotaSpace);
            }
        }

        [Fact]
        public void A_new_local_directory_applied_in_the_editor_is_the_highlighted_row_and_Delete_removes_it()
        {
            object added = null;
            object[] highlighted = null;
            string[] left = null;
            using (var session = new MainWindowSession(_host.Port, mainWindow: false))
            {
                // Works from Shown so the grid and its focus exist; dialogs without a
                // DirectoriesPageView are skipped.
                session.Answer((s, e) => e.Form.Shown += (sender, args) =>
                {
                    var page = MainWindowSession.Find<DirectoriesPageView>(e.Form);
                    if (page == null)
                        return;
                    var directories = (DirectoriesPageViewModel)page.ViewModel;
                    var grid = (DevExpress.XtraGrid.Views.Base.ColumnView)MainWindowSession.Find<DevExpress.XtraGrid.GridControl>(e.Form).MainView;
                    grid.FocusedRowHandle = grid.GetRowHandle(1); // a click on main-b
                    // Focus sits on main-b first, so the test shows that the new row, not the
                    // focused one, ends up highlighted.
                    directories.TableViewModel.CreateLocalDirectoryCommand.Execute(null);
                    directories.EditorViewModel.ApplyCommand.Execute(null);
                    added = directories.TableViewModel.Items.Last();
                    // The rows' validation runs after the apply and puts the view model's selection back on the grid.
                    for (var i = 0; i < 20; i++)
                        Application.DoEvents();
                    // Selected row handles are mapped back to their row objects for comparison
                    // with the added item.
                    highlighted = grid.GetSelectedRows().Select(grid.GetRow).ToArray();
                    // Delete removes the highlighted new directory, leaving only the two seed
                    // paths.
                    directories.TableViewModel.DeleteCommand.Execute(null);
                    left = directories.TableViewModel.Items.Select(x => x.Path).ToArray();
                    // Closing the form ends the dialog so that DirectoriesCommand can return.
                    e.Form.Close();
                });
                WithServerDialog(serverViewModel =>
                {
                    ((ServerStoragePage)serverViewModel.PageViewModelInfos[PageViewType.Storage].ViewModel).DirectoriesCommand.Execute(null);
                    MainWindowSession.WaitFor(() => left != null);
                });
            }

            // Exactly one row is selected, and it is the added item.
            Assert.Equal(new[] { added }, highlighted);
            Assert.Equal(new[] { "/var/tmp/garvanex/main-a", "/var/tmp/garvanex/main-b" }, left);
        }

        [Fact]
        public void A_fallback_timeout_of_30_keeps_the_server_dialog_open_with_its_range_message_and_180_is_saved()
        {
            using (new MainWindowSession(_host.Port, mainWindow: false))
            {
                WithServerDialog(serverViewModel =>
                {
                    var fallback = ((ServerStoragePage)serverViewModel.PageViewModelInfos[PageViewType.Storage].ViewModel).Fallback;

                    // 30 lies outside the allowed range of 60 to 300, so OK is refused and the
                    // IDataErrorInfo indexer for that field returns the range message.
                    fallback.FallbackStorageActivationTimeout = 30;
                    serverViewModel.OkCommand.Execute(null);
                    Assert.False(serverViewModel.Result.IsApplied);
                    Assert.Equal(string.Format(Garvanex.Shell.Properties.Resources.Validation_FieldValueMustBeInRangeFormat, 60, 300),
                        ((System.ComponentModel.IDataErrorInfo)fallback)[nameof(fallback.FallbackStorageActivationTimeout)]);

                    // 180 is within range, so the same OK now applies.
                    fallback.FallbackStorageActivationTimeout = 180;
                    serverViewModel.OkCommand.Execute(null);
                    Assert.True(serverViewModel.Result.IsApplied);
                });

                // The server record holds 180 × 1000 = 180000 for the 180 entered on the page.
                Assert.Equal(180000, Globals.CurrentSession.DataManager.LoadObjectEx<CentralServer.Server>(1, DatabaseType.Config).FallbackStorageActivationTimeout);
            }
        }

        [Fact]
        public void The_directory_editor_shows_a_new_shared_directory_and_each_rows_storage()
        {
            bool? pathEnabled = null;
            bool? usernameVisible = null;
            string applyText = null, newStorage = null, rowStorage = null;
            EventHandler<DialogUtils.DialogShowingEventArgs> answer = (s, e) =>
            {
                // Only a storage dialog gets the Shown hook; every other dialog passes through
                // untouched.
                if (MainWindowSession.Find<StorageDialogView>(e.Form) != null)
                    e.Form.Shown += (s2, a) =>
                    {
                        var view = MainWindowSession.Find<DirectoriesPageView>(e.Form);
                        var table = ((DirectoriesPageViewModel)view.ViewModel).TableViewModel;
                        TextEdit Box(string name) => MainWindowSession.Find<GarvanexTextBox>(view, x => x.Name == name).TextEdit;
                        // Creating a shared directory puts the editor into new-item mode, whose
                        // path, username, button text and storage are captured next.
                        table.CreateSharedDirectoryCommand.Execute(null);
                        pathEnabled = Box("_path").Enabled;
                        usernameVisible = MainWindowSession.Find<GarvanexTextBox>(view, x => x.Name == "_username").Visible;
                        applyText = MainWindowSession.Find<GarvanexSimpleButton>(view, x => x.Name == "_apply").Text;
                        newStorage = (string)Box("_storage").EditValue;
                        // Selecting the last existing row switches the editor to that row, and its
                        // storage name replaces the empty one.
                        table.Current = table.Items.Last();
                        rowStorage = (string)Box("_storage").EditValue;
                        e.Form.Close();
                    };
            };

            using (var session = new MainWindowSession(_host.Port, mainWindow: false))
            {
                session.Answer(answer);
                WithServerDialog(serverViewModel =>
                {
                    ((ServerStoragePage)serverViewModel.PageViewModelInfos[PageViewType.Storage].ViewModel).DirectoriesCommand.Execute(null);
                    // rowStorage is the last value the handler sets, so waiting on it means every
                    // capture is done.
                    MainWindowSession.WaitFor(() => rowStorage != null);
                });
            }

            Assert.True(pathEnabled);
            Assert.True(usernameVisible);
            Assert.Equal(Garvanex.Shell.Properties.Resources.DirectoryEditorView_AddButtonText_IsNew, applyText);
            // A new shared directory starts with an empty storage name.
            Assert.Equal("", newStorage);
            Assert.Equal("Main storage", rowStorage);
        }

        [Fact]
        public void The_fallback_page_shows_its_header()
        {
            using (var form = new Form())
            {
                var page = new FallbackPageView();
                form.Controls.Add(page);
                // The page is shown in a form so its header's Title label reports as visible.
                form.Show();

                var title = MainWindowSession.Find<Garvanex.Controls.Controls.GarvanexLabel>(MainWindowSession.Find<Garvanex.Controls.UserControls.GarvanexViewHeaderControl>(page), x => x.Name == "Title");
                Assert.True(title.Visible);
                Assert.Equal("Fallback storage", title.Text);
            }
        }
    }
}
