/*
 * Checks the audit journal table of the main window. Each test opens its own MainWindowSession on
 * the fixture's port, so every test adds at least one login record. Because the fixture is shared
 * across the class, the journal grows from test to test, so assertions look for kinds of records
 * rather than exact counts. Refresh finds the table view model in the form and waits for one
 * refresh. The filter tests change the filter, either on the model or through its dialog, before
 * reading the items.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using CentralServer.Audit;
using Garvanex.Controls.Controls;
using Garvanex.Controls.UserControls;
using Garvanex.Shell;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.TableViews.Audit.Filter;
using Garvanex.Shell.Views.TableViews.Audit.AuditJournalProblems;
using Garvanex.Tests.Data;
using Xunit;

namespace Garvanex.Tests.Shell
{
    /// <summary>
    /// The audit journal table of the main window, read from the journal the central-server stand-in keeps.
    /// </summary>
    public class AuditJournalTests : IClassFixture<CentralServerHostFixture>
    {
        private readonly CentralServerHostFixture _host;

        public AuditJournalTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        private static AuditJournalProblemsTableViewModel Refresh(MainWindowSession session)
        {
            var table = (AuditJournalProblemsTableViewModel)MainWindowSession.Find<AuditJournalProblemsTableView>(session.Form).ViewModel;
            // Requires that Wait reports the refresh as finished before the items are read.
            Assert.True(MainWindowSession.Wait(table.RefreshAsync()));
            return table;
        }

        [Fact]
        public void The_journal_lists_the_login_and_a_device_change_with_their_formatted_fields()
        {
            using (var session = new MainWindowSession(_host.Port))
            {
                // Renaming a device through UpdateObjects should leave a UserAdministerDevice
                // record that names the new title.
                var device = (Device)Globals.CurrentSession.DataReader.GetData<Device>().Values.First(x => x.Title == "Parking encoder").Clone();
                device.Title = "Parking encoder north";
                var request = new UpdateRequest();
                request.UpdateRequestObjects.Add(new UpdateRequestObject(RequestOperationType.Update, device));
                // An ErrorCode of 0 is the success result required before the journal is read.
                Assert.Equal(0, Garvanex.Shell.Views.Common.Utils.UpdateObjects(request).ErrorCode);

                var items = Refresh(session).Items;

                var login = items.First(x => x.Record.EventType == EventType.UserLogin);
                // For both records, Result holds the user name and Details contains the
                // application or object title after a colon.
                Assert.Equal("admin", login.Result);
                Assert.Contains(": Administration", login.Details);
                var change = items.First(x => x.Record.EventType == EventType.UserAdministerDevice);
                Assert.Equal("admin", change.Result);
                Assert.Contains(": Parking encoder north", change.Details);
                Assert.Equal("Central server", change.Server);
                // A lower index is higher in the list: the change, made after the login, must come
                // before it.
                Assert.True(items.IndexOf(change) < items.IndexOf(login), "newest first");
            }
        }

        [Fact]
        public void With_IDs_shown_the_ID_column_shows_each_records_number()
        {
            var showIds = Settings.Default.ShowIds;
            // ShowIds is turned on before the session starts, so the table is built with its Id
            // column.
            Settings.Default.ShowIds = true;
            try
            {
                using (var session = new MainWindowSession(_host.Port))
                {
                    var items = Refresh(session).Items;
                    var grid = (DevExpress.XtraGrid.Views.Base.ColumnView)MainWindowSession.Find<DevExpress.XtraGrid.GridControl>(MainWindowSession.Find<AuditJournalProblemsTableView>(session.Form)).MainView;

                    // Reads the displayed text of the Id cell for each row by list index and
                    // compares it, in order, with each item's Id.
                    var shown = Enumerable.Range(0, items.Count).Select(x => grid.GetRowCellDisplayText(grid.GetRowHandle(x), grid.Columns["Id"]));
                    Assert.Equal(items.Select(x => x.Id.ToString()), shown);
                }
            }
            finally
            {
                // Restored without Save, so only the in-memory setting is reset.
                Settings.Default.ShowIds = showIds;
            }
        }

        [Fact]
        public void The_filter_keeps_the_chosen_events_up_to_its_limit_in_its_order()
        {
            // An earlier login (and its logout) before the one below.
            new MainWindowSession(_host.Port).Dispose();

            using (var session = new MainWindowSession(_host.Port))
            {
                var table = (AuditJournalProblemsTableViewModel)MainWindowSession.Find<AuditJournalProblemsTableView>(session.Form).ViewModel;
                // Three filter settings at once: only UserLogin events, oldest first, at most two
                // records.
                table.AuditJournalFilter.Events.Add((int)EventType.UserLogin);
                table.AuditJournalFilter.OrderBy = AuditData.AuditRecordsOrder.TimeAsc;
                table.AuditJournalFilter.RecordLimit = 2;

                var items = Refresh(session).Items;

                // At least two logins exist, from the disposed session above and from this one, so
                // the limit of 2 is reached exactly.
                Assert.Equal(2, items.Count);
                Assert.All(items, x => Assert.Equal(EventType.UserLogin, x.Record.EventType));
                // With TimeAsc, the first of the two records must carry the smaller id.
                Assert.True(items[0].Id < items[1].Id);
            }
        }

        [Fact]
        public void An_event_ticked_on_the_filter_dialogs_events_page_narrows_the_journal_to_it()
        {
            // An earlier login and its logout, so the journal holds more than one kind of event.
            new MainWindowSession(_host.Port).Dispose();

            using (var session = new MainWindowSession(_host.Port))
            {
                var table = Refresh(session);
                // Before filtering, the journal must hold a record that is not a login, so that
                // the later narrowing can be seen.
                Assert.Contains(table.Items, x => x.Record.EventType != EventType.UserLogin);
                var filter = table.Actions.Single(x => x.Text == Resources.FilterViewModel_Filter);
                // The action's text must be fully formatted, with no placeholder left in it.
                Assert.DoesNotContain("{0}", filter.Text);

                MainWindowSession.AnswerDialogs(() => filter.Execute(null), form =>
                {
                    ((FilterMultiPageDialogViewModel)MainWindowSession.Find<FilterMultiPageDialogView>(form).ViewModel).FilterViewModel.ActivePageIndex = 1;
                    // Lets the dialog switch to page 1 and lay out its visible events page before
                    // its grid is searched.
                    Application.DoEvents();
                    var grid = MainWindowSession.Find<DataGridView>(MainWindowSession.Find<FilterItemsPageView>(form, x => x.Visible));
                    // Finds the row whose second cell shows the UserLogin name; the first cell
                    // holds its check box.
                    var row = grid.Rows.Cast<DataGridViewRow>().Single(x => Equals(x.Cells[1].Value, EventType.UserLogin.ToString()));

                    // What a click on the row's box does.
                    grid.CurrentCell = row.Cells[0];
                    // Puts the check-box cell into edit mode. The formatted value,
                    // NotifyCurrentCellDirty and EndEdit then commit the tick to the grid as the
                    // box's own click would.
                    Assert.True(grid.BeginEdit(false));
                    ((IDataGridViewEditingCell)row.Cells[0]).EditingCellFormattedValue = true;
                    grid.NotifyCurrentCellDirty(true);
                    grid.EndEdit();

                    // OK closes the dialog and hands the ticked events to the table's filter.
                    MainWindowSession.Find<GarvanexSimpleButton>(form, x => x.Name == "_okButton").PerformClick();
                });

                // Waits for a finished refresh with at least one row in which every row is a
                // login; the count check keeps an empty list from passing the All test.
                MainWindowSession.WaitFor(() => !table.IsUpdating && table.Items.Count > 0 && table.Items.All(x => x.Record.EventType == EventType.UserLogin));
            }
        }

        [Fact]
        public void The_filter_dialogs_period_page_shows_the_time_of_the_journals_first_record_once_looked_up()
        {
            using (var session = new MainWindowSession(_host.Port))
            {
                var filter = Refresh(session).Actions.Single(x => x.Text == Resources.FilterViewModel_Filter);
                MainWindowSession.AnswerDialogs(() => filter.Execute(null), form =>
                {
                    var model = ((FilterMultiPageDialogViewModel)MainWindowSession.Find<FilterMultiPageDialogView>(form).ViewModel).FilterViewModel;
                    var firstEvent = MainWindowSession.Find<GarvanexTextBox>(MainWindowSession.Find<FilterPeriodPageView>(form), x => x.Caption == Resources.FilterPeriodPageView_FirstEvent_Caption);
                    // The first event time arrives after the dialog opens, so the test waits until
                    // the model holds it and the box shows text.
                    MainWindowSession.WaitFor(() => model.FirstEventDateTimeUtc > DateTime.MinValue && firstEvent.TextEdit.Text.Length > 0);
                    // The box shows the value in DateTime.ToString's default format for the
                    // current culture.
                    Assert.Equal(model.FirstEventDateTimeUtc.Value.ToString(), firstEvent.TextEdit.Text);
                });
            }
        }

        [Fact]
        public void A_period_unticked_on_its_page_from_after_till_is_refused_with_the_rules_message_until_corrected()
        {
            using (var session = new MainWindowSession(_host.Port))
            {
                var filter = Refresh(session).Actions.Single(x => x.Text == Resources.FilterViewModel_Filter);
                MainWindowSession.AnswerDialogs(() => filter.Execute(null), form =>
                {
                    var period = ((FilterMultiPageDialogViewModel)MainWindowSession.Find<FilterMultiPageDialogView>(form).ViewModel).FilterViewModel.FilterPeriodPageViewModel;
                    // Unticked as a click does, the focus staying on the box: the date boxes are on at once.
                    var page = MainWindowSession.Find<FilterPeriodPageView>(form);
                    // Unticks only the first two check boxes found on the period page.
                    foreach (var box in MainWindowSession.All(page).OfType<GarvanexCheckBox>().Take(2))
                        box.CheckEdit.Checked = false;
                    Assert.All(MainWindowSession.All(page).OfType<GarvanexDateTimeEdit>(), x => Assert.True(x.Enabled));
                    // A start one day after the end breaks the rule that the end must be later
                    // than the start.
                    period.From.Value = period.To.Value.AddDays(1);

                    MainWindowSession.Find<GarvanexSimpleButton>(form, x => x.Name == "_okButton").PerformClick();

                    // The refused OK leaves the dialog open, with the rule's message on the page
                    // model and a visible error icon on the page.
                    Assert.True(form.Visible);
                    Assert.Equal(Resources.FilterPeriodPageViewModel_ToMustBeGreaterThanFrom, ((IDataErrorInfo)period).Error);
                    Assert.Contains(MainWindowSession.All(MainWindowSession.Find<FilterPeriodPageView>(form)), x => x is PictureBox && x.Visible);

                    // The rule lives on the end and reads the start: a corrected start clears it.
                    period.From.Value = period.To.Value.AddDays(-1);
                    Assert.Equal(string.Empty, ((IDataErrorInfo)period).Error);
                    MainWindowSession.Find<GarvanexSimpleButton>(form, x => x.Name == "_okButton").PerformClick();
                    Assert.False(form.Visible);
                });
            }
        }

        [Fact]
        public void Export_to_CSV_writes_the_rows_the_table_shows()
        {
            // A unique file name in the temp folder keeps runs from reading each other's exports;
            // the finally block deletes it.
            var path = Path.Combine(Path.GetTempPath(), "garvanex-audit-" + Guid.NewGuid().ToString("N") + ".csv");
            using (var session = new MainWindowSession(_host.Port))
            {
                var table = Refresh(session);
                try
                {
                    // AnswerFileDialog answers the file dialog with this path for the length of
                    // the using block, so the Export action writes there without user input.
                    using (MainWindowSession.AnswerFileDialog(path))
                        table.Actions.Single(x => Equals(x.Tag, "Export")).Execute(null);

                    var lines = File.ReadAllLines(path);
                    // The file holds one header line plus one line per table item.
                    Assert.Equal(table.Items.Count + 1, lines.Length);
                    // Values are written in double quotes, and one row must hold a login by admin.
                    Assert.Contains(lines, x => x.Contains("\"UserLogin\"") && x.Contains("\"admin\""));
                }
                finally
                {
                    File.Delete(path);
                }
            }
        }
    }
}
