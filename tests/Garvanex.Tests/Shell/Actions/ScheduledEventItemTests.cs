using System;
using Garvanex.Shell.Views.DetailViews.Event;
using Xunit;

namespace Garvanex.Tests.Shell.Actions
{
    /// <summary>
    /// The dialog for one time of a scheduled event: OK stores the chosen day and time as seconds
    /// since the start of the week (what the event's parameters keep), Cancel keeps the item.
    /// </summary>
    public class ScheduledEventItemTests
    {
        [Fact]
        public void OkStoresWeekSecondsAndCancelKeepsTheItem()
        {
            var item = new ScheduledEventItem(3600, true);

            var cancelled = new ScheduledEventItemViewModel(item) { Day = DayOfWeek.Friday, Time = new DateTime(1, 1, 1, 8, 0, 0) };
            cancelled.CancelCommand.Execute(null);
            Assert.Equal(3600, item.SecondsSinceWeekStart);

            var accepted = new ScheduledEventItemViewModel(item) { Day = DayOfWeek.Tuesday, Time = new DateTime(1, 1, 1, 10, 30, 0) };
            accepted.OkCommand.Execute(null);
            Assert.True(accepted.Result.IsSuccess);
            Assert.Equal(2 * 86400 + 10 * 3600 + 30 * 60, item.SecondsSinceWeekStart);
            Assert.Equal(item.SecondsSinceWeekStart, item.Clone().SecondsSinceWeekStart);
        }
    }
}
