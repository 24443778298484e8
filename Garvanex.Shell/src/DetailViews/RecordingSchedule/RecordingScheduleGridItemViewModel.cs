/*
 * Wraps one recording schedule entry as a grid row. Its single Time offset in seconds is shown as
 * a weekday and a time of day, and its recording profile resource id is shown as ProfileId. All
 * three values are read from the wrapped entry on each access and are registered with TrackChanges
 * in the constructor.
 */
using System;
using System.Linq.Expressions;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Helpers;
using Garvanex.Views.Grids;
using Garvanex.Data;

namespace Garvanex.Shell.Views.DetailViews.RecordingSchedule
{
    public class RecordingScheduleGridItemViewModel : ChangeableViewModel
    {
        public RecordingScheduleGridItemViewModel(RecordingScheduleItem recordingScheduleItem)
        {
            RecordingScheduleItem = recordingScheduleItem;
            TrackChanges(() => Day);
            TrackChanges(() => Time);
            TrackChanges(() => ProfileId);
        }

        public DayOfWeek Day
        {
            // Uses the same one-week period of 604800 seconds as the event schedule rows, so both
            // grids convert offsets the same way.
            get { return ConversionHelpers.ConvertSecondsToWeekDay(ConversionHelpers.FromServerToUiSeconds(RecordingScheduleItem.Time, 7 * 24 * 60 * 60)); }
        }

        public int ProfileId
        {
            get { return RecordingScheduleItem.RecordingProfileResourceId; }
        }

        public RecordingScheduleItem RecordingScheduleItem {  get;  private set;   }

        public DateTime Time
        {
            get { return ConversionHelpers.ConvertSecondsToDateTime(ConversionHelpers.FromServerToUiSeconds(RecordingScheduleItem.Time, 7 * 24 * 60 * 60)); }
        }
    }
}
