/*
 * Creates an event schedule through its detail page, saves it to the hosted central server and
 * reads back the schedule's title and the start times of its items.
 */
using System.Linq;
using CentralServer;
using Garvanex.Shell;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.DetailViews.EventSchedule;
using Garvanex.Tests.Data;
using Xunit;

namespace Garvanex.Tests.Shell.EventsActions
{
    /// <summary>
    /// An event schedule made in its dialog against the central-server stand-in: its ranges are
    /// stored as items of the schedule, and the grid shows one row per range.
    /// </summary>
    public class EventScheduleDialogTests : IClassFixture<CentralServerHostFixture>
    {
        private readonly CentralServerHostFixture _host;

        public EventScheduleDialogTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void The_ranges_of_a_new_schedule_are_stored_as_its_items()
        {
            using (new MainWindowSession(_host.Port, mainWindow: false))
            {
                using var view = new EventScheduleView();
                var viewModel = (EventScheduleViewModel)view.ViewModel;
                viewModel.CsObjectEditor.CreateObject();
                var details = viewModel.GetViewModel<EventScheduleDetailViewModel>(PageViewType.Details);
                details.Title = "Night shift";
                // Each ScheduleItem passed to SetItems becomes one grid row, so two items give a
                // count of 2.
                details.SetItems(new[] { new ScheduleItem(79200, 108000, 1), new ScheduleItem(165600, 194400, 1) });
                Assert.Equal(2, details.ItemsViewModel.Items.Count);

                Assert.True(viewModel.ApplyChanges(false));
                // The saved object's id links the stored schedule to its items through ResourceId.
                var id = viewModel.CsObject.Id;
                Assert.Equal("Night shift", Globals.CurrentSession.DataReader.GetData<CentralServer.EventSchedule>().Values.Single(x => x.Id == id).Title);
                // Only TimeFrom is compared, and after sorting, so the test does not depend on the
                // order in which the server returns the items.
                Assert.Equal(new[] { 79200, 165600 }, Globals.CurrentSession.DataReader.GetData<EventScheduleItem>().Values.Where(x => x.ResourceId == id).Select(x => x.TimeFrom).OrderBy(x => x));
            }
        }
    }
}
