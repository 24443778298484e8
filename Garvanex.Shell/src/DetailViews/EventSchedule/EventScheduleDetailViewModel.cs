/*
 * Turns a stored event schedule and its time-slot items into an editable page, and writes the
 * edits back. Load keeps the server items, sorted by start time, in _originalItems and fills Items
 * with clones of them. SetItems rebuilds Items from ScheduleItem slots, reusing those clones by
 * start time. Save diffs Items against _savedItems to emit delete and update request objects. The
 * page counts as changed whenever Items no longer matches _originalItems in order and content, so
 * Load must run before SetItems or Save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.DetailViews.EventSchedule;

/// <summary>
/// A schedule slot in server seconds, with a day index and a time of day derived for display
/// through ConversionHelpers.FromServerToUiSeconds1.
/// </summary>
public class ScheduleItem
{
    public ScheduleItem(int startTime, int endTime, int value)
    {
        StartTime = startTime;
        EndTime = endTime;
        Value = value;
        int startTimeUiSeconds;
        int endTimeUiSeconds;
        // Times below 604800 (100800 * 6) are converted over a 604800-second period, and the day
        // is taken from the converted value; larger times take their day from the raw server
        // value, and only the seconds within that day are converted.
        if (startTime < 100800 * 6)
        {
            startTimeUiSeconds = ConversionHelpers.FromServerToUiSeconds1(startTime, 604800);
            StartDay = startTimeUiSeconds / 86400;
            // The remainder within a day becomes ticks on DateTime's minimum date, at 10,000,000
            // ticks per second; for example, 90000 converted seconds gives StartDay 1 and a
            // remainder of 3600, shown as 01:00.
            StartDateTime = new DateTime((startTimeUiSeconds % 86400) * 10000000L);
            endTimeUiSeconds = ConversionHelpers.FromServerToUiSeconds1(endTime, 604800);
            EndDay = endTimeUiSeconds / 86400;
            EndDateTime = new DateTime((endTimeUiSeconds % 86400) * 10000000L);
        }
        else
        {
            StartDay = startTime / 86400;
            // For startTime 270000, StartDay is 3 and 3 * 86400 = 259200 is added to the value
            // converted over one day.
            startTimeUiSeconds = ConversionHelpers.FromServerToUiSeconds1(startTime, 86400) + StartDay * 86400;
            StartDateTime = new DateTime((startTimeUiSeconds % 86400) * 10000000L);
            EndDay = endTime / 86400;
            endTimeUiSeconds = ConversionHelpers.FromServerToUiSeconds1(endTime, 86400) + EndDay * 86400;
            EndDateTime = new DateTime((endTimeUiSeconds % 86400) * 10000000L);
        }
    }

    /// <summary>
    /// Builds a slot from a stored item, with Value fixed at 1.
    /// </summary>
    public ScheduleItem(EventScheduleItem scheduleItem)
        : this(scheduleItem.TimeFrom, scheduleItem.TimeTo, 1)
    {
    }

    public Int32 StartTime { get; }

    public Int32 EndTime { get; }

    public Int32 Value { get; }

    public Int32 StartDay { get; }

    public Int32 EndDay { get; }

    public DateTime StartDateTime { get; }

    public DateTime EndDateTime { get; }
}

public class EventScheduleDetailViewModel : GarvanexPageViewModel, ICSObjectPageViewModel, ITitleProvider
{
    #region EqualityComparer<EventScheduleItem> ScheduleItemIdComparer

    /// <summary>
    /// Matches items by Id only, so Save can pair a current item with its saved counterpart; the
    /// first delegate short-circuits when both references are the same object.
    /// </summary>
    private static readonly EqualityComparer ScheduleItemIdComparer = new EqualityComparer
    {
        ReferenceEquals,
        (x, y) => ((ICSObject)x).Id == ((ICSObject)y).Id,
        x => x.GetHashCode()
    };

    #endregion

    #region EqualityComparer<EventScheduleItem> ScheduleItemUpdateComparer

    /// <summary>
    /// Two items with the same Id count as unchanged only if ResourceId, TimeFrom, TimeTo and
    /// IsDeleted also match; used both to find updates in Save and to detect unsaved edits.
    /// </summary>
    private static readonly EqualityComparer ScheduleItemUpdateComparer = new EqualityComparer
    {
        ReferenceEquals,
        (x, y) => ((ICSObject)x).Id == ((ICSObject)y).Id && x.ResourceId == y.ResourceId && x.TimeFrom == y.TimeFrom && x.TimeTo == y.TimeTo && ((ICSObject)x).IsDeleted == ((ICSObject)y).IsDeleted,
        x => x.GetHashCode()
    };

    #endregion

    #region Fields

    /// <summary>
    /// Items as last loaded, sorted by TimeFrom; the baseline for change tracking and the source of
    /// the clones that SetItems reuses.
    /// </summary>
    private readonly List<EventScheduleItem> _originalItems = new List<EventScheduleItem>();

    /// <summary>
    /// The server-side state that Save diffs against; it is empty for a new resource, so every item
    /// then goes out as new.
    /// </summary>
    private List<EventScheduleItem> _savedItems = new List<EventScheduleItem>();

    private ICSObject _resource;

    private string _title;

    #endregion

    #region Constructors

    public EventScheduleDetailViewModel()
    {
        Items = new BindingList<EventScheduleItem>();
        ChangeUserCalendarCommand = new HardCommand(ExecuteChangeUserCalendarCommand);
        // The page reports changes whenever Items differs from the loaded originals.
        RegisterGetIsChangedDelegate(() => !CompareItems());

        AddValidationRule(() => Title, () => this, x => !string.IsNullOrWhiteSpace(x.Title),
            x => Resources.EventScheduleDetailViewModel_TitleField_Error);
        ItemsViewModel = new EventScheduleItemGridViewModel(this);
    }

    #endregion

    #region Properties

    public ICommand ChangeUserCalendarCommand { get; }

    [TrackChanges]
    [NotifyPropertyChanged(false)]
    public int UserCalendarId { get; private set; }

    public BindingList<EventScheduleItem> Items { get; }

    public BaseGridViewModel<EventScheduleGridItemViewModel> ItemsViewModel { get; }

    #endregion

    #region ICSObjectPageViewModel Members

    public void Load(ICSObject resource, ObjectResult response)
    {
        _resource = resource;
        var eventSchedule = (CentralServer.EventSchedule)_resource;
        Title = eventSchedule.Title;
        UserCalendarId = eventSchedule.UserCalendarId;

        // Reset first, so a new resource or a null response never diffs against a previous
        // resource's items.
        _savedItems = [];

        if (response != null)
        {
            _originalItems.Clear();
            // When response is null, _originalItems and Items keep their previous contents.
            _originalItems.AddRange(response.GetCsObjects<EventScheduleItem>().OrderBy(x => x.TimeFrom));

            if (!resource.IsNew())
            {
                // This is the same list instance as _originalItems, not a copy.
                _savedItems = _originalItems;
            }

            Items.Clear();
            foreach (var eventScheduleItem in _originalItems)
            {
                // Clones are used so edits to Items leave the originals intact for comparison.
                Items.Add(eventScheduleItem.CloneEx());
            }
        }

        // Changes are reset after filling, so the loaded state becomes the unchanged baseline.
        ResetChanges();
        Update();
    }

    public void Save(ICSObject resource, UpdateRequest request)
    {
        var eventTemplateDeviceList = (CentralServer.EventSchedule)resource;
        eventTemplateDeviceList.Title = _title;
        eventTemplateDeviceList.UserCalendarId = UserCalendarId;
        
        foreach (var eventScheduleItem in Items)
        {
            // Ids are assigned before the diff, so new items compare by a real Id instead of all
            // sharing 0.
            if (eventScheduleItem.Id == 0)
            {
                eventScheduleItem.Id = Globals.CurrentSession.IdGenerator.GetNextId();
            }
        }

        // The Id comparer pairs saved and current items, and the update comparer decides which
        // pairs changed; the fourth output is discarded.
        CollectionHelpers.Compare(_savedItems, Items, ScheduleItemIdComparer.GetComparer<EventScheduleItem>(),
            ScheduleItemUpdateComparer.GetComparer<EventScheduleItem>(), out IList<EventScheduleItem> updateItems,
            out IList<EventScheduleItem> deleteItems,
            out IList<EventScheduleItem> newItems,
            out IList<EventScheduleItem> _);

        foreach (EventScheduleItem eventScheduleItem in deleteItems)
        {
            request.UpdateRequestObjects.Add(eventScheduleItem.ToDeleteRequestObject());
        }

        foreach (EventScheduleItem eventScheduleItem in updateItems)
        {
            request.UpdateRequestObjects.Add(eventScheduleItem.ToUpdateRequestObject());
        }

        foreach (EventScheduleItem eventScheduleItem in newItems)
        {
            // New items are sent as update request objects as well.
            request.UpdateRequestObjects.Add(eventScheduleItem.ToUpdateRequestObject());
        }
    }

    #endregion

    #region Public Properties

    [NotifyPropertyChanged(false)]
    [TrackChanges]
    public string Title
    {
        get => _title;
        set => SetField2(ref _title, value);
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Rebuilds Items from the given slots, reusing a clone of the original item with the same
    /// start time so its Id survives. For example, with originals at 3600 and 7200 and slots
    /// starting at 3600 and 10800, the 3600 item keeps its Id, a new item is made for 10800, and
    /// 7200 is left out, so Save reports it deleted.
    /// </summary>
    public void SetItems(IList<ScheduleItem> items)
    {
        Dictionary<int, EventScheduleItem> dct = new Dictionary<Int32, EventScheduleItem>();
        foreach (var scheduleItem in _originalItems)
        {
            // On a duplicate TimeFrom only the first original is kept.
            if (!dct.ContainsKey(scheduleItem.TimeFrom))
            {
                dct.Add(scheduleItem.TimeFrom, scheduleItem.CloneEx());
            }
        }

        // List-change events are suspended while Items is cleared and refilled.
        using (Items.SuspendListChangedEvents(isOn: true))
        {
            Items.Clear();
            // Slots are sorted by start, so the order-sensitive CompareItems can match them
            // against the TimeFrom-sorted originals.
            foreach (var scheduleItem in items.OrderBy(x => x.StartTime))
            {
                if (!dct.TryGetValue(scheduleItem.StartTime, out EventScheduleItem currentScheduleItem))
                {
                    currentScheduleItem = new EventScheduleItem();
                }
                else
                {
                    // The entry is removed, so a second slot with the same start gets a fresh item
                    // rather than sharing this one.
                    dct.Remove(scheduleItem.StartTime);
                }

                currentScheduleItem.TimeFrom = scheduleItem.StartTime;
                currentScheduleItem.TimeTo = scheduleItem.EndTime;
                // Reads _resource, which only Load sets.
                currentScheduleItem.ResourceId = _resource.Id;
                Items.Add(currentScheduleItem);
            }
        }

        UpdateState();
    }

    #endregion

    #region Private Methods

    private bool CompareItems()
    {
        // SequenceEqual is order-sensitive, so a reordered but otherwise identical list counts as
        // changed.
        return _originalItems.SequenceEqual(Items, ScheduleItemUpdateComparer.GetComparer<EventScheduleItem>());
    }

    private void ExecuteChangeUserCalendarCommand()
    {
        // Works on a local copy, so UserCalendarId changes only when the selection dialog returns
        // true.
        int userCalendarId = UserCalendarId;
        if (Views.Common.Utils.SelectUserCalendar(ref userCalendarId, null, true, true))
        {
            UserCalendarId = userCalendarId;
        }

        Update();
    }
    #endregion
}
