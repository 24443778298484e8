/*
 * Opens access control dialogs inside a MainWindowSession connected to the hosted central server
 * and drives their page view models directly. Pages load their data asynchronously, so each test
 * waits with MainWindowSession.WaitFor until a page reports its data before it asserts anything.
 * It then changes one value and applies it. Saved results are checked by reloading objects from
 * the server after the dialog is disposed. One test clicks a DevExpress drop-down glyph through
 * reflection, and another creates a configuration from a dialog opened with no object.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CentralServer;
using DevExpress.Utils.Win;
using DevExpress.XtraEditors.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.UserControls;
using Garvanex.Shell;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.DetailViews.AccessControlConfig;
using Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItems;
using DefinitionItem = Garvanex.Shell.Views.DetailViews.AccessControlConfig.Definitions.Item;
using ItemsPageItem = Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItems.Item;
using ActionEditorViewModel = Garvanex.Shell.Views.DetailViews.AccessControlConfig.Definitions.Editors.ActionEditorViewModel;
using StatusEditorView = Garvanex.Shell.Views.DetailViews.AccessControlConfig.Definitions.Editors.StatusEditorView;
using Garvanex.Shell.Views.DetailViews.AccessControlConfig.Definitions;
using Garvanex.Shell.Views.DetailViews.AccessControlConfig.Gallaher;
using Garvanex.Tests.Data;
using Xunit;

namespace Garvanex.Tests.Shell.AccessControl
{
    /// <summary>
    /// The access control configuration of the central-server stand-in, opened in the dialog its kind
    /// opens: its pages list what the server holds, and a changed definition is saved.
    /// </summary>
    public class AccessControlConfigDialogTests : IClassFixture<CentralServerHostFixture>
    {
        private readonly CentralServerHostFixture _host;

        public AccessControlConfigDialogTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void The_dialog_lists_the_seed_doors_and_definitions_unchanged_and_saves_a_changed_action()
        {
            using (new MainWindowSession(_host.Port, mainWindow: false))
            {
                // Configuration 18000 is read from the Config database. The same call after the
                // dialog is disposed shows what ApplyChanges wrote.
                var config = Globals.CurrentSession.DataManager.LoadObjectEx<CentralServer.AccessControlConfig>(18000, DatabaseType.Config);
                using (var form = new Form())
                using (var view = MainWindowSession.ShowDialog<AccessControlConfigView>(form, config))
                {
                    var dialog = (AccessControlConfigViewModel)view.ViewModel;

                    var items = dialog.GetViewModel<AccessControlItemsPageViewModel>(PageViewType.AccessControlItems);
                    // Doors arrive asynchronously, so the test blocks until both are listed and
                    // then compares their titles sorted alphabetically.
                    MainWindowSession.WaitFor(() => items.ItemsTable.Items.OfType<ItemsPageItem.SecurityConfigItem>().Count() == 2);
                    Assert.Equal(new[] { "Loading dock", "Main entrance" }, items.ItemsTable.Items.OfType<ItemsPageItem.SecurityConfigItem>().Select(x => x.Resource.Title).OrderBy(x => x));

                    var definitions = dialog.GetViewModel<DefinitionsPageViewModel>(PageViewType.AccessControlDefinitions);
                    MainWindowSession.WaitFor(() => definitions.IsDataLoaded);
                    Assert.Null(definitions.Warning);
                    var lockAction = definitions.ItemsTable.Items.OfType<DefinitionItem.ActionItem>().Single(x => x.Action.Token == "lock");
                    Assert.Equal(ItemStatus.New, lockAction.ItemStatus);
                    Assert.False(definitions.IsActualConfigurationSaved);
                    // Definitions the system added are shown, not an edit of the dialog.
                    Assert.False(dialog.IsChanged);

                    // The Gallaher actions page is visible for this configuration, while the last
                    // test expects it hidden for a new InnerRangeIntegriti one.
                    Assert.True(dialog.PageViewModelInfos[PageViewType.AccessControlGallaherActions].IsVisible);
                    var actions = dialog.GetViewModel<ActionsPageViewModel>(PageViewType.AccessControlGallaherActions);
                    // This page loads only once activated, so Activate is called before waiting
                    // for IsConfigurationReceived.
                    actions.Activate();
                    MainWindowSession.WaitFor(() => actions.IsConfigurationReceived);
                    Assert.Equal(new[] { "Lock", "Unlock" }, actions.Table.Items.Select(x => x.Title).OrderBy(x => x));

                    // Making unlock the current item is what gives the page an action editor, so
                    // the cast on the next line depends on this order.
                    definitions.ItemsTable.Current = definitions.ItemsTable.Items.OfType<DefinitionItem.ActionItem>().Single(x => x.Action.Token == "unlock");
                    var editor = (ActionEditorViewModel)definitions.EditorViewModel;
                    editor.CustomTitle = "Release door";
                    Assert.True(dialog.IsChanged);
                    // ApplyChanges(true) must succeed before the dialog is disposed, because the
                    // reload below reads only what it wrote.
                    Assert.True(dialog.ApplyChanges(true));
                }

                var saved = Globals.CurrentSession.DataManager.LoadObjectEx<CentralServer.AccessControlConfig>(18000, DatabaseType.Config);
                Assert.Equal("Release door", saved.Actions.Single(x => x.Token == "unlock").CustomTitle);
                // Only the custom title changed: both tokens are still present and the single
                // parameter value is still 5.
                Assert.Equal(new[] { "lock", "unlock" }, saved.Actions.Select(x => x.Token).OrderBy(x => x));
                Assert.Equal("5", saved.ParameterValues.Single().Value);
            }
        }

        [Fact]
        public void A_severity_picked_from_the_status_editors_drop_down_listing_them_as_text_is_kept_by_the_status()
        {
            using (new MainWindowSession(_host.Port, mainWindow: false))
            {
                var config = Globals.CurrentSession.DataManager.LoadObjectEx<CentralServer.AccessControlConfig>(18000, DatabaseType.Config);
                using (var form = new Form())
                using (var view = MainWindowSession.ShowDialog<AccessControlConfigView>(form, config))
                {
                    var dialog = (AccessControlConfigViewModel)view.ViewModel;
                    // The definitions page is made active so its view, including the status
                    // editor, is built inside the form.
                    dialog.ActiveViewType = PageViewType.AccessControlDefinitions;
                    var definitions = dialog.GetViewModel<DefinitionsPageViewModel>(PageViewType.AccessControlDefinitions);
                    MainWindowSession.WaitFor(() => definitions.IsDataLoaded);
                    var open = definitions.ItemsTable.Items.OfType<DefinitionItem.StatusItem>().Single(x => x.Status.Token == "open");
                    definitions.ItemsTable.Current = open;
                    // DoEvents lets the form process the change of current item, so the status
                    // editor shows the open status before it is searched for.
                    Application.DoEvents();

                    // A click on the drop-down glyph lists the severities as text, the status's own focused; Alarm is picked.
                    var editor = MainWindowSession.Find<StatusEditorView>(form);
                    var edit = MainWindowSession.Find<GarvanexGridLookUpEdit>(editor);
                    Assert.Equal("Warning", edit.Text.Trim());
                    // OnClick is protected on Control, so it is invoked by reflection on the label
                    // inside the edit whose Tag is an EditorButton.
                    typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(MainWindowSession.Find<Label>(edit, x => x.Tag is EditorButton), new object[] { EventArgs.Empty });
                    var rows = MainWindowSession.Find<DataGridView>(((IPopupControl)edit).PopupWindow).Rows.Cast<DataGridViewRow>();
                    // Each row's cells are joined with a pipe and trimmed, so a row is compared as
                    // the text it shows.
                    Assert.Equal(new[] { "Normal", "Warning", "Alarm" }, rows.Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value)).Trim()));
                    // Row handle 1 is Warning, the open status's current severity. Setting handle
                    // 2 picks Alarm.
                    Assert.Equal(1, edit.Properties.View.FocusedRowHandle);
                    edit.Properties.View.FocusedRowHandle = 2;
                    edit.ClosePopup();

                    // The focus moves on to the title.
                    MainWindowSession.Find<GarvanexTextEdit>(editor, x => x.Name == "_title").Focus();
                    // The severity is checked only after the focus has left the edit.
                    Assert.Equal(AccessControlSeverities.Alarm, open.Status.Severity);
                    Assert.Equal("Alarm", edit.Text.Trim());
                    Assert.True(dialog.IsChanged);
                }
            }
        }

        [Fact]
        public void The_servers_access_control_page_lists_the_configuration_opens_its_dialog_and_removes_it_right_after_an_edit()
        {
            using (new MainWindowSession(_host.Port, mainWindow: false))
            {
                // The server's access control page is built on its own, without a dialog, and
                // loaded with server 1 and null.
                var page = new Garvanex.Shell.Views.DetailViews.Server.AccessControlConfigurationViewModel();
                page.Load(Globals.CurrentSession.DataManager.LoadObjectEx<CentralServer.Server>(1, DatabaseType.Config), null);
                Assert.Equal("Main building access", page.Configurations.Current.Title);

                // The edit command shows the configuration dialog, and the callback receives its
                // form. It sets a new description on the details page and presses OK.
                MainWindowSession.AnswerDialogs(() => page.EditCommand.Execute(null), form =>
                {
                    var dialog = (AccessControlConfigViewModel)MainWindowSession.Find<AccessControlConfigView>(form).ViewModel;
                    dialog.GetViewModel<AccessControlConfigDetailViewModel>(PageViewType.Details).Description = "Doors and gates of the main building";
                    dialog.OkCommand.Execute(null);
                });

                // Removing right after the edit must still empty the list and mark the page
                // changed.
                page.RemoveCommand.Execute(null);
                Assert.Empty(page.Configurations.Items);
                Assert.True(page.IsChanged);
            }
        }

        [Fact]
        public void A_new_configuration_is_created_and_its_definitions_page_tells_that_none_were_received()
        {
            using (new MainWindowSession(_host.Port, mainWindow: false))
            {
                using (var form = new Form())
                using (var view = MainWindowSession.ShowDialog(form, null, new AccessControlConfigView()))
                {
                    var dialog = (AccessControlConfigViewModel)view.ViewModel;

                    var details = dialog.GetViewModel<AccessControlConfigDetailViewModel>(PageViewType.Details);
                    details.Title = "Warehouse";
                    // Choosing InnerRangeIntegriti sets the ConfigViewModel type that the next
                    // line casts to, so the system type must be set first.
                    details.SystemType = AccessControlSystemType.InnerRangeIntegriti;
                    ((Garvanex.Shell.Views.DetailViews.AccessControlConfig.InnerRangeIntegriti.InnerRangeIntegritiConfigViewModel)details.ConfigViewModel).Host = "integriti.local";
                    Assert.False(dialog.PageViewModelInfos[PageViewType.AccessControlGallaherActions].IsVisible);
                    // Applying stores the new configuration. The definitions page then ends with a
                    // Warning and no loaded definitions.
                    Assert.True(dialog.ApplyChanges(true));

                    var definitions = dialog.GetViewModel<DefinitionsPageViewModel>(PageViewType.AccessControlDefinitions);
                    MainWindowSession.WaitFor(() => definitions.Warning != null);
                    Assert.False(definitions.IsDataLoaded);
                    Assert.Empty(definitions.ItemsTable.Items.OfType<DefinitionItem.ActionItem>());
                    dialog.Close(false);
                }

                // The data reader is refreshed for AccessControlConfig before the new object is
                // searched for by title.
                Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.AccessControlConfig });
                var created = Globals.CurrentSession.DataReader.GetData<CentralServer.AccessControlConfig>().Values.Single(x => x.Title == "Warehouse");
                // The new configuration is parented to server 1, and its Configuration text
                // contains the host typed on the InnerRangeIntegriti page.
                Assert.Equal(1, created.ParentId);
                Assert.Contains("integriti.local", created.Configuration);
            }
        }
    }
}
