/*
 * Wraps one event schedule entry as a grid row and shows its start and end each as a weekday plus
 * a time of day. Every read recomputes the value from the entry's raw TimeFrom or TimeTo seconds.
 * The value is first passed through FromServerToUiSeconds and then split by the ConversionHelpers
 * converters. Nothing is cached, so the row always shows the current state of the wrapped entry.
 */
using System;
using System.Linq.Expressions;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Helpers;
using Garvanex.Views.Grids;
using Garvanex.Data;

namespace Garvanex.Shell.Views.DetailViews.EventSchedule
{
    public class EventScheduleGridItemViewModel : ChangeableViewModel
    {
        public EventScheduleGridItemViewModel(EventScheduleItem eventScheduleItem)
        {
            EventScheduleItem = eventScheduleItem;
            // The derived properties have no setters, so the base class's TrackChanges is given
            // lambdas over the computed getters.
            TrackChanges(() => DayFrom);
            TrackChanges(() => TimeFrom);
            TrackChanges(() => DayTo);
            TrackChanges(() => TimeTo);
        }

        public DayOfWeek DayFrom
        {
            // 7 * 24 * 60 * 60 is 604800, the number of seconds in one week, and is passed to the
            // server-to-UI conversion together with the raw offset.
            get { return ConversionHelpers.ConvertSecondsToWeekDay(ConversionHelpers.FromServerToUiSeconds(EventScheduleItem.TimeFrom, 7 * 24 * 60 * 60)); }
        }

        public DayOfWeek DayTo
        {
            get { return ConversionHelpers.ConvertSecondsToWeekDay(ConversionHelpers.FromServerToUiSeconds(EventScheduleItem.TimeTo, 7 * 24 * 60 * 60)); }
        }

        public EventScheduleItem EventScheduleItem { get; private set;}

        public DateTime TimeFrom
        {
            get { return ConversionHelpers.ConvertSecondsToDateTime(ConversionHelpers.FromServerToUiSeconds(EventScheduleItem.TimeFrom, 7*24*60*60)); }
        }

        public DateTime TimeTo
        {
            get { return ConversionHelpers.ConvertSecondsToDateTime(ConversionHelpers.FromServerToUiSeconds(EventScheduleItem.TimeTo, 7 * 24 * 60 * 60)); }
        }
    }
}
