/*
 * Runs the administration client's main window for each test. The constructor logs in through a
 * MainWindowSession on the fixture's port and Dispose closes it, so every test starts from a fresh
 * login but shares the server that the class fixture keeps. Tests reach view models through the
 * devices table found in the form, select grid rows through the DevExpress view as a click would,
 * and answer modal dialogs through AnswerDialogs. Results are checked by refreshing the table or
 * reading the session's DataReader. Tests that change user settings restore and save them in
 * finally blocks, so later tests see the old values.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using DevExpress.XtraTreeList;
using Garvanex.Data;
using Garvanex.Shell;
using Garvanex.Shell.Data;
using Garvanex.Shell.Views.Common.Folders;
using Garvanex.Shell.Views.MainView.About;
using Garvanex.Shell.Views.MainView.Settings;
using Garvanex.Shell.Views.TableViews.Configuration.Devices;
using Garvanex.Tests.Data;
using Xunit;
using static Garvanex.Tests.Shell.MainWindowSession;
using Utils = Garvanex.Shell.Views.Common.Utils;

namespace Garvanex.Tests.Shell
{
    /// <summary>
    /// The jobs of the administration client's main window and its dialogs, from the login on, against the
    /// central-server stand-in. Modal dialogs are answered on their Shown event, as a user would.
    /// </summary>
    public class AdministrationJobsTests : IClassFixture<CentralServerHostFixture>, IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own logged-in session.
        /// </summary>
        private readonly MainWindowSession _session;

        public AdministrationJobsTests(CentralServerHostFixture host)
        {
            _session = new MainWindowSession(host.Port);
        }

        public void Dispose() => _session.Dispose();

        /// <summary>
        /// The view is looked up anew on each use, so this follows whatever devices table view the
        /// form currently holds.
        /// </summary>
        private DevicesTableViewModel Devices => (DevicesTableViewModel)Find<DevicesTableView>(_session.Form).ViewModel;

        /// <summary>
        /// Clicks the button; the edited controls hand their values on first, as when the focus leaves them.
        /// </summary>
        private static void Click(Form form, string buttonName)
        {
            // ValidateChildren pushes pending edits of the form's controls into their bindings
            // before the click. Only the first visible button of that name is clicked, so a hidden
            // duplicate is skipped.
            form.ValidateChildren();
            ((Button)form.Controls.Find(buttonName, true).First(x => x.Visible)).PerformClick();
        }

        private DevicesTableItem Refreshed(string title)
        {
            // Refreshes from the server and waits. It then returns the first item with that title,
            // or null when none has it, which is why callers use ?. on the result.
            Wait(Devices.RefreshAsync());
            return Devices.Items.FirstOrDefault(x => x.Title == title);
        }

        /// <summary>
        /// Selects the row of the device in the table, as a click does.
        /// </summary>
        private void Select(string title) => SelectRow(Find<DevicesTableView>(_session.Form), Devices.Items.IndexOf(Refreshed(title)));

        private static void SelectRow(Control view, params int[] indexes)
        {
            // Clears the selection, focuses the first given row, then adds each given row to the
            // selection. Indexes are positions in the item list, turned into grid row handles. At
            // least one index is needed, or indexes[0] throws.
            var grid = (DevExpress.XtraGrid.Views.Base.ColumnView)Find<DevExpress.XtraGrid.GridControl>(view).MainView;
            grid.ClearSelection();
            grid.FocusedRowHandle = grid.GetRowHandle(indexes[0]);
            foreach (var index in indexes)
                grid.SelectRow(grid.GetRowHandle(index));
        }

        [Fact]
        public void After_login_the_devices_table_lists_the_devices_of_all_folders()
        {
            // Counts only visible device rows, skipping other item kinds such as groups, and waits
            // until that count matches the number of devices the session's data reader holds
            // across all folders.
            WaitFor(() => Devices.Items.Count(x => x.ItemType == ResourceType.Device && x.IsVisible) == Globals.CurrentSession.DataReader.GetData<Device>().Count);
        }

        [Fact]
        public void The_object_dialog_shows_OK_at_its_bottom_right()
        {
            // The table's edit command opens the dialog through this.
            AnswerDialogs(() => Utils.EditCSObject(Refreshed("Gate camera").Resource), form =>
            {
                var ok = form.Controls.Find("_ok", true).Single();
                // Maps the OK button's client rectangle to the screen and back into the form's
                // client coordinates, so its position is measured against the whole form and not
                // its parent panel.
                var bounds = form.RectangleToClient(ok.RectangleToScreen(ok.ClientRectangle));
                Assert.True(ok.Visible);
                Assert.True(form.ClientRectangle.Contains(bounds), $"{bounds} outside {form.ClientRectangle}");
                // Bottom right means the left edge lies past half the width and the top lies below
                // three quarters of the height. For a 400x300 client area, that is left over 200
                // and top over 225.
                Assert.True(bounds.Left > form.ClientSize.Width / 2 && bounds.Top > form.ClientSize.Height * 3 / 4);
            });
        }

        [Fact]
        public void The_device_model_picker_lists_the_models()
        {
            DeviceModelWrapper model = null;
            // The filter accepts every model; the test needs only that the picker's grid has at
            // least one row.
            AnswerDialogs(() => Utils.SelectDeviceModel(x => true, ref model), form =>
                Assert.NotEqual(0, ((DevExpress.XtraGrid.Views.Base.ColumnView)Find<DevExpress.XtraGrid.GridControl>(form).MainView).RowCount));
        }

        [Fact]
        public void New_device_group_opens_its_dialog_and_saves_the_group()
        {
            // The new-group action is found by the title that the object info gives DeviceGroup,
            // so the test follows the resource text.
            var command = Devices.Actions.Single(x => x.Text == ServerModelHelpers.GetCsObjectInfo(CSObjectTypes.DeviceGroup).NewItemCommandTitle);
            AnswerDialogs(() => command.Execute(null), form =>
            {
                ((Garvanex.Controls.UserControls.GarvanexTextBox)form.Controls.Find("_titleDetailedTextbox", true).Single()).TextEdit.Text = "Lobby";
                // OK goes through Click so the typed title reaches the view model before the
                // dialog saves.
                Click(form, "_ok");
            });

            // Refreshed returns null when no row is titled Lobby, which fails this check just as a
            // wrong kind would.
            Assert.Equal(ResourceType.DeviceGroup, Refreshed("Lobby")?.ItemType);
        }

        [Fact]
        public void A_kind_without_a_view_of_its_own_offers_no_dialog_without_a_view_model()
        {
            // Collects the default view type of every object kind; none of them may fall back to
            // the generic CsObjectView.
            var viewTypes = ServerDataExtensions.CsObjectInfoMapByCsObjectTypes.Values.Select(x => x.DefaultViewType).ToList();

            Assert.DoesNotContain(typeof(Garvanex.Shell.Views.DetailViews.CsObjectView), viewTypes);
            Assert.Equal(typeof(Garvanex.Shell.Views.DetailViews.GenericGroup.GenericGroupView<VisualGroup>), ServerModelHelpers.GetCsObjectInfo(CSObjectTypes.VisualGroup).DefaultViewType);
            Assert.Equal(typeof(Garvanex.Shell.Views.DetailViews.Organization.OrganizationView), ServerModelHelpers.GetCsObjectInfo(CSObjectTypes.Organization).DefaultViewType);
        }

        [Fact]
        public void Settings_shows_what_was_saved_when_reopened()
        {
            var command = Globals.GetMainView().MainViewModel.ApplicationCommands.Single(x => x.Text == Garvanex.Shell.Properties.Resources.SettingsViewModel_Caption);
            GeneralSettingsPageViewModel General(Form form) => (GeneralSettingsPageViewModel)((SettingsDialogViewModel)Find<SettingsView>(form).ViewModel).MultiPageViewModel.Pages[0];
            // Kept so the finally block can restore it, because the settings dialog saves the
            // setting and it outlives the test.
            var showIds = Garvanex.Shell.Properties.Settings.Default.ShowIds;
            try
            {
                AnswerDialogs(() => command.Execute(null), form =>
                {
                    // The current Lcid must be one of the values the locale list offers.
                    Assert.Contains((object)General(form).Lcid, General(form).Locales.Select(x => x.Value));
                    // Flipped from the saved value so the second opening can tell a saved change
                    // from the old state.
                    General(form).ShowIds = !showIds;
                    // The settings dialog registers no Apply command: its button stays off.
                    Assert.False(form.Controls.Find("_apply", true).Single().Enabled);
                    Click(form, "_okButton");
                });
                AnswerDialogs(() => command.Execute(null), form =>
                {
                    Assert.Equal(!showIds, General(form).ShowIds);
                    // The General page's header shows its title.
                    Assert.True(Find<Garvanex.Controls.UserControls.GarvanexViewHeaderControl>(Find<GeneralSettingsPageView>(form)).Controls["Title"].Visible);
                });
                // The views rebuilt for the saved settings: the shown table reads the server again.
                WaitFor(() => Devices.Items.Count > 0);
            }
            finally
            {
                // Restores both the stored setting and the Globals copy that the saved change may
                // have set, then saves the settings.
                Garvanex.Shell.Properties.Settings.Default.ShowIds = Globals.ShowIds = showIds;
                Garvanex.Shell.Properties.Settings.Default.Save();
            }
        }

        [Fact]
        public void Settings_refuse_an_auto_refresh_interval_out_of_range_with_its_message_on_the_field_and_the_error_icon()
        {
            var command = Globals.GetMainView().MainViewModel.ApplicationCommands.Single(x => x.Text == Garvanex.Shell.Properties.Resources.SettingsViewModel_Caption);
            // Kept so the finally block can restore and save the interval that the dialog
            // overwrites.
            var interval = Garvanex.Shell.Properties.Settings.Default.AutoRefreshInterval;
            try
            {
                AnswerDialogs(() => command.Execute(null), form =>
                {
                    var pages = ((SettingsDialogViewModel)Find<SettingsView>(form).ViewModel).MultiPageViewModel;
                    ((MonitoringSettingsPageViewModel)pages.Pages[1]).AutoRefreshInterval = 5000;
                    Click(form, "_okButton");

                    // The dialog stays open on the Monitoring page, its header titled, the range message on the field.
                    Assert.True(form.Visible);
                    // The refused OK switches the dialog to the page that holds the error.
                    Assert.Equal(1, pages.ActivePageIndex);
                    Assert.True(Find<Garvanex.Controls.UserControls.GarvanexViewHeaderControl>(Find<MonitoringSettingsPageView>(form)).Controls["Title"].Visible);
                    var field = ((Garvanex.Controls.UserControls.GarvanexTextBox)form.Controls.Find("_autoRefreshInterval", true).Single()).TextEdit;
                    Assert.Equal(string.Format(Garvanex.Shell.Properties.Resources.GenericValidation_FieldMustBeInRange_ErrorFormat, 0, 3600), field.ErrorText);
                    // The dialog's error icon shows once at its top right.
                    Assert.Single(Find<SettingsView>(form).Controls.OfType<PictureBox>(), x => x.Visible);
                    // Typing 45 stores 45000, so the field shows seconds while the setting keeps
                    // milliseconds.
                    field.Text = "45";
                    Click(form, "_okButton");
                });
                Assert.Equal(45000, Garvanex.Shell.Properties.Settings.Default.AutoRefreshInterval);
            }
            finally
            {
                Garvanex.Shell.Properties.Settings.Default.AutoRefreshInterval = interval;
                Garvanex.Shell.Properties.Settings.Default.Save();
            }
        }

        [Fact]
        public void About_opens_from_the_application_menu()
        {
            var command = Globals.GetMainView().MainViewModel.ApplicationCommands.Single(x => x.Text == Garvanex.Shell.Properties.Resources.MainViewModel_About);
            AnswerDialogs(() => command.Execute(null), form => Assert.NotNull(Find<AboutView>(form)));
        }

        [Fact]
        public void Typing_in_the_folder_search_narrows_the_tree()
        {
            var folders = Find<FolderFilterView>(_session.Form);
            var tree = Find<TreeList>(folders);
            // Search narrows the tree at once; a parent stays visible when a child matches, so the
            // root folder shows above Entrance.
            folders.Search("Entr");

            // Takes the visible top-level nodes and each one's visible direct children, in tree
            // order; deeper levels are not looked at.
            var shown = tree.Nodes.Where(x => x.Visible).SelectMany(x => new[] { x }.Concat(x.Nodes.Where(n => n.Visible)));
            Assert.Equal(new[] { "Root folder", "Entrance" }, shown.Select(x => ((FolderTreeGridItem)tree.GetDataRecordByNode(x)).Text));
        }

        /// <summary>
        /// Assign group on the rows of the devices, the group picked in the dialog, as a user does.
        /// </summary>
        private void AssignGroup(string group, params string[] devices)
        {
            Wait(Devices.RefreshAsync());
            // Maps each device title to its row index in the refreshed list. Single throws when a
            // title is missing or appears twice.
            SelectRow(Find<DevicesTableView>(_session.Form), devices.Select(x => Devices.Items.IndexOf(Devices.Items.Single(i => i.Title == x))).ToArray());
            var assign = Devices.Actions.Single(x => x.Text == Garvanex.Shell.Properties.Resources.ResourceTableViewModel_Actions_AssignGroup_Text);
            AnswerDialogs(() => assign.Execute(null), form =>
            {
                var picker = Find<Garvanex.Shell.Views.Common.ResourceView>(form);
                var items = ((Garvanex.Shell.Views.Common.AddToGroupSelectorViewModel)picker.ViewModel).Items;
                SelectRow(picker, items.IndexOf(items.Single(x => x.Title == group)));
                // Of the buttons named OkButton or _okButton, only _okButton may be visible, so
                // the click below hits the one button the user sees.
                Assert.Equal(new[] { "_okButton" }, form.Controls.Find("OkButton", true).Concat(form.Controls.Find("_okButton", true)).Where(x => x.Visible).Select(x => x.Name));
                Click(form, "_okButton");
            });
        }

        [Fact]
        public void Assign_group_one_after_another_and_to_several_at_once_keeps_every_membership_and_remove_from_group_takes_them_out()
        {
            // Creates three groups directly through UpdateObjects in the default folder, each with
            // a new id from the session's generator.
            foreach (var title in new[] { "Dock", "Gate", "Site" })
                Utils.UpdateObjects(new UpdateRequest { UpdateRequestObjects = { new DeviceGroup { Id = Globals.CurrentSession.IdGenerator.GetNextId(), Title = title, FolderId = Globals.CurrentSession.DefaultFolderId }.ToUpdateRequestObject() } });
            AssignGroup("Dock", "Parking encoder");
            AssignGroup("Gate", "Gate camera");
            // Site is given to both devices in one pick, after each already belongs to another
            // group; the memberships must add up rather than replace each other.
            AssignGroup("Site", "Gate camera", "Parking encoder");

            var groups = Globals.CurrentSession.DataReader.GetData<DeviceGroup>().Values.ToDictionary(x => x.Id, x => x.Title);
            var devices = Globals.CurrentSession.DataReader.GetData<Device>().Values.ToDictionary(x => x.Id, x => x.Title);
            // Lists the group-to-device relations as "Group: Device" and sorts them, so the check
            // does not depend on the order in which the server returns them.
            Assert.Equal(new[] { "Dock: Parking encoder", "Gate: Gate camera", "Site: Gate camera", "Site: Parking encoder" },
                Globals.CurrentSession.DataReader.GetData<Relation>().Values.Where(x => groups.ContainsKey(x.ParentId))
                    .Select(x => groups[x.ParentId] + ": " + devices[x.ChildId]).OrderBy(x => x));

            var remove = Devices.Actions.Single(x => x.Text == Garvanex.Shell.Properties.Resources.ResourceTableViewModel_Actions_RemoveFromGroup_Text);
            Wait(Devices.RefreshAsync());
            // Waits until the remove command can run and no refresh of the table is in progress.
            WaitFor(() => remove.CanExecute(null) && !Devices.IsUpdating);
            remove.Execute(null);
            // The command refreshes the table once the server took the change.
            WaitFor(() => !remove.CanExecute(null) && !Devices.IsUpdating);
            // Lets the form handle pending messages from the last refresh before the session is
            // disposed.
            Application.DoEvents();
        }

        [Fact]
        public void The_filter_buttons_count_the_rows_of_the_last_refresh()
        {
            var view = Find<DevicesTableView>(_session.Form);
            // Picks the device filter by formatting its text for a count of 1 and comparing it
            // with the resource format, so the choice does not depend on the count the filter
            // shows now.
            var deviceFilter = Devices.Filters.Single(x => x.ComposeText(1) == string.Format(Garvanex.Shell.Properties.Resources.DevicesTableViewModel_Filters_Device_Format, 1));
            // The filter text follows the last refresh, so the test waits until it carries the
            // full device count.
            WaitFor(() => deviceFilter.Text == deviceFilter.ComposeText(Globals.CurrentSession.DataReader.GetData<Device>().Count));
            Application.DoEvents();

            // The same text must appear on one of the filter panel's controls, that is, on screen
            // and not only in the view model.
            Assert.Contains(deviceFilter.Text, view.Controls.Find("_filtersPanel", true).Single().Controls.Cast<Control>().Select(x => x.Text));
        }
    }
}
