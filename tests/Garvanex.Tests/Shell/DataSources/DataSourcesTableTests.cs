/*
 * Exports a data-source profile from the Data sources table to a temporary JSON file and imports
 * it back. It checks both the file contents and the copies the import creates. Dialogs are
 * answered in two ways: a handler takes the import/export form, and AnswerFileDialog supplies the
 * file path. The file has a unique name and is deleted in the finally block whatever the outcome.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell;
using Garvanex.Shell.Views;
using Garvanex.Shell.Views.TableViews.Configuration.DataSources;
using Garvanex.Tests.Data;
using Xunit;

namespace Garvanex.Tests.Shell.DataSources
{
    /// <summary>
    /// The Data sources table, logged in to the central-server stand-in. The stand-in's licence has no
    /// PosData feature, which keeps the table off; the test starts behind that check.
    /// </summary>
    public class DataSourcesTableTests : IClassFixture<CentralServerHostFixture>
    {
        private readonly CentralServerHostFixture _host;

        public DataSourcesTableTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void A_data_source_profile_is_exported_to_a_file_and_imported_back()
        {
            // A new GUID in N format gives each run its own file name in the temp folder.
            var path = Path.Combine(Path.GetTempPath(), "garvanex-data-source-" + Guid.NewGuid().ToString("N") + ".json");
            EventHandler<DialogUtils.DialogShowingEventArgs> answer = (s, e) =>
            {
                // Profile and database, both ticked: OK.
                if (e.Form.Controls.Find("ImportExportView", true).Any())
                {
                    // Cancel keeps the form from being shown, while the OK DialogResult is
                    // returned as if the user had confirmed.
                    e.Cancel = true;
                    e.Form.DialogResult = DialogResult.OK;
                }
            };
            using (var session = new MainWindowSession(_host.Port))
            {
                session.Answer(answer);
                try
                {
                    var main = Globals.GetMainView().MainViewModel;
                    Assert.True(main.NavBarItems.ContainsKey(ViewType.DataSources));
                    // The table is reached by navigating the main view model. WaitFor then waits
                    // until its view can be found in the main form.
                    main.NavigationViewType = ViewType.DataSources;
                    MainWindowSession.WaitFor(() => MainWindowSession.Find<DataSourcesTableView>(session.Form) != null);
                    var viewModel = (DataSourcesTableViewModel)MainWindowSession.Find<DataSourcesTableView>(session.Form).ViewModel;
                    // The table starts off, and is turned on by hand before it is refreshed.
                    Assert.False(viewModel.IsEnabled);
                    viewModel.IsEnabled = true;
                    Assert.True(MainWindowSession.Wait(viewModel.RefreshAsync()));

                    viewModel.SetSelectedItems(viewModel.Items.Where(x => x.Title == "POS receipts").ToList());
                    // AnswerFileDialog gives the path to the file dialog Export opens. Its using
                    // scope covers only that one action.
                    using (MainWindowSession.AnswerFileDialog(path))
                        viewModel.Actions.Single(x => x.Text == "Export").Execute(null);
                    Assert.True(Garvanex.Shell.Views.TableViews.Configuration.DataSources.Helpers.TryDeserializeConfigurationExport(File.ReadAllText(path), out var exported));
                    // The export holds the selected profile first, followed by the database it
                    // uses.
                    Assert.Equal(new[] { "POS receipts", "POS history" }, exported.Cast<IResource>().Select(x => x.Title));
                    Assert.Equal("RECEIPT", ((DataSourceProfile)exported[0]).GetConfigAsPos().Rules[0].Text);

                    using (MainWindowSession.AnswerFileDialog(path))
                        viewModel.Actions.Single(x => x.Text == "Import").Execute(null);
                    // The imported copies come with a (2) suffix on their titles, and the test
                    // waits until the table lists them.
                    MainWindowSession.WaitFor(() => viewModel.Items.Any(x => x.Title == "POS receipts (2)"));

                    var profile = (DataSourceProfile)viewModel.Items.Single(x => x.Title == "POS receipts (2)").Resource;
                    var database = (TimeSeriesDatabase)viewModel.Items.Single(x => x.Title == "POS history (2)").Resource;
                    // The copy points at the imported database, which arrives disabled.
                    Assert.Equal(database.Id, profile.DatabaseId);
                    Assert.False(database.IsEnabled);
                    Assert.Equal("TOTAL", profile.GetConfigAsPos().Rules[1].Text);
                }
                finally
                {
                    File.Delete(path);
                }
            }
        }
    }
}
