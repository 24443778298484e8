/*
 * Covers the data-source profile dialog in two ways. The first is a full run from the Data sources
 * table's Edit action, with a handler that works the dialog as it is about to be shown. The second
 * runs DataProfileEditor directly on bytes held in memory. The handler records the preview text
 * and whether OK applied. The test body checks those and then reads the stored profile's POS
 * configuration back from the server.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.Controls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell;
using Garvanex.Shell.Views;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.DetailViews.DataSourceProfile;
using Garvanex.Shell.Views.TableViews;
using Garvanex.Shell.Views.TableViews.Configuration.DataSources;
using Garvanex.Tests.Data;
using Xunit;

namespace Garvanex.Tests.Shell.DataSources
{
    /// <summary>
    /// A data-source profile's dialog, opened by the Data sources table's Edit action against the
    /// central-server stand-in; the table starts behind the PosData licence check, which the stand-in
    /// does not pass.
    /// </summary>
    public class DataSourceProfileDialogTests : IClassFixture<CentralServerHostFixture>
    {
        private readonly CentralServerHostFixture _host;

        public DataSourceProfileDialogTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void The_dialog_reads_what_the_profiles_data_sources_sent_and_saves_a_rule_taken_from_it()
        {
            string preview = null;
            bool? applied = null;
            // Called for every dialog about to be shown. A form without a DataSourceProfileView is
            // let through untouched.
            EventHandler<DialogUtils.DialogShowingEventArgs> answer = (s, e) =>
            {
                var view = e.Form.Controls.Find("DataSourceProfileView", true).OfType<DataSourceProfileView>().SingleOrDefault();
                if (view == null)
                    return;
                // Setting Cancel stops the modal showing. The form is shown modeless instead, so
                // the handler can drive it and then close it itself.
                e.Cancel = true;
                e.Form.Show();
                var dialog = (DataSourceProfileViewModel)view.ViewModel;
                dialog.ActiveViewType = PageViewType.DataSourceProfileConfiguration;
                // DoEvents lets the form handle the page switch before the configuration page's
                // view model is read.
                Application.DoEvents();
                var page = (DataSourceProfileConfigurationViewModel)dialog.PageViewModelInfos[PageViewType.DataSourceProfileConfiguration].ViewModel;

                page.LoadFromDataProfileCommand.Execute(null);
                // WaitFor spins until data has arrived. StopCommand then ends receiving, and the
                // second wait makes sure no more data lands before the preview is read.
                MainWindowSession.WaitFor(() => page.DataProfileEditor.HasData);
                page.StopCommand.Execute(null);
                MainWindowSession.WaitFor(() => !page.IsReceivingData);
                // The preview is read from the rich edit control, so it is the text the user sees.
                // It is null if no such control is found.
                preview = MainWindowSession.Find<GarvanexRichEditViewerControl>(view)?.Text;

                // Coffee becomes the selection and is then made the text of a BeginDetail rule, as
                // picking it in the preview and choosing that rule would.
                page.DataProfileEditor.SelectionText = "Coffee";
                page.DataProfileEditor.SetRuleTextCommand.Execute(PosConfigRuleFlags.BeginDetail);
                page.DataProfileEditor.CodePage = 1252;
                dialog.OkCommand.Execute(null);
                applied = dialog.Result.IsApplied;
                e.Form.Close();
            };

            using (var session = new MainWindowSession(_host.Port))
            {
                session.Answer(answer);
                var table = session.ShowTable<DataSourcesTableViewModel>(ViewType.DataSources);
                // Without the PosData feature the table, with its New and Edit actions, is off.
                Assert.False(MainWindowSession.Find<DataSourcesTableView>(session.Form).Enabled);
                // Setting IsEnabled by hand gets past the licence check, and the refresh then
                // loads the table's items.
                table.IsEnabled = true;
                MainWindowSession.Wait(table.RefreshAsync());

                table.SetSelectedItems(table.Items.Where(x => x.Title == "POS receipts").ToList());
                // The handler runs the dialog to its end inside this call, which is why preview
                // and applied can be asserted right after it.
                table.Actions.Single(x => x.ActionType == UserActionType.Edit).Execute(null);

                // Only the first five lines are compared, so any further data sent does not
                // matter.
                Assert.Equal("RECEIPT 0001\nCoffee      2.50\nBagel       1.80\nTOTAL       4.30\nRECEIPT 0002", string.Join("\n", preview.Split('\n').Take(5)));
                Assert.True(applied);
                // The profile cache is refreshed so the stored configuration is read, not the copy
                // the dialog held.
                Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.DataSourceProfile });
                var config = Globals.CurrentSession.DataReader.GetData<DataSourceProfile>().Values.Single(x => x.Title == "POS receipts").GetConfigAsPos();
                Assert.Equal(1252, config.CodePage);
                // The new BeginDetail rule is stored between the existing begin and end rules.
                Assert.Equal(new[] { (PosConfigRuleFlags.BeginTransaction, "RECEIPT"), (PosConfigRuleFlags.BeginDetail, "Coffee"), (PosConfigRuleFlags.EndTransaction, "TOTAL") },
                    config.Rules.Select(x => (x.Flags, x.Text)));
            }
        }

        [Fact]
        public void The_line_ending_cuts_the_data_into_lines_and_the_rules_count_only_finished_transactions()
        {
            var editor = new DataProfileEditor();
            // Only a begin and an end rule are loaded, so a transaction is a RECEIPT line followed
            // by a TOTAL line.
            editor.Load(new DataSourceProfilePosConfig { Rules = { new DataSourceProfilePosRule { Flags = PosConfigRuleFlags.BeginTransaction, Text = "RECEIPT" }, new DataSourceProfilePosRule { Flags = PosConfigRuleFlags.EndTransaction, Text = "TOTAL" } } });
            editor.SetData(Encoding.UTF8.GetBytes("RECEIPT 1\nTOTAL 2\nRECEIPT 3\nTOTAL 4\nRECEIPT 5\n"));

            // Read with CR LF, the lone LFs stay in the lines as control pictures.
            Assert.Equal("RECEIPT 1\u240ATOTAL 2\u240ARECEIPT 3\u240ATOTAL 4\u240ARECEIPT 5\u240A", editor.Text);
            // Detection looks at the data, picks LF and splits the text again on it, so the
            // control pictures become real line breaks.
            editor.DetectLineEndingCommand.Execute(null);
            Assert.Equal(LineEndingType.Lf, editor.LineEndingType);
            Assert.Equal("RECEIPT 1\nTOTAL 2\nRECEIPT 3\nTOTAL 4\nRECEIPT 5\n", editor.Text);
            // The third receipt has no total yet.
            Assert.Equal(2, editor.CountTransactions());

            // A custom line ending must be given.
            editor.LineEndingType = LineEndingType.Custom;
            Assert.False(editor.Validate());
            // A single LF is enough to make the custom ending count as given.
            editor.CustomLineEnding = "\n";
            Assert.True(editor.Validate());
        }
    }
}
