using System.Linq;
using System.Windows.Forms;
using Garvanex.Shell.Views;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.DetailViews.LayoutTemplate;
using Garvanex.Shell.Views.TableViews.Configuration.Layouts;
using Garvanex.Tests.Data;
using Xunit;

namespace Garvanex.Tests.Shell.Configuration
{
    /// <summary>
    /// The Layouts table and the layout template dialog, against the central-server stand-in.
    /// </summary>
    public class LayoutsTests : IClassFixture<CentralServerHostFixture>
    {
        private readonly CentralServerHostFixture _host;

        public LayoutsTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void The_layout_template_of_the_table_saves_a_changed_title()
        {
            using (var client = new MainWindowSession(_host.Port))
            {
                var template = client.ShowTable<LayoutsTableViewModel>(ViewType.Layouts).Items.Single();
                using (var form = new Form())
                using (var view = MainWindowSession.ShowDialog<LayoutTemplateView>(form, template.CsObject))
                {
                    var viewModel = (LayoutTemplateViewModel)view.ViewModel;
                    var details = viewModel.GetViewModel<LayoutTemplateDetailViewModel>(PageViewType.Details);
                    Assert.Equal((2, 2), (details.ColumnCount, details.RowCount));
                    details.Title = "Quad view B";
                    viewModel.OkCommand.Execute(null);
                    Assert.True(viewModel.Result.IsApplied);
                }

                Assert.Equal("Quad view B", client.ShowTable<LayoutsTableViewModel>(ViewType.Layouts).Items.Single().Title);
            }
        }
    }
}
