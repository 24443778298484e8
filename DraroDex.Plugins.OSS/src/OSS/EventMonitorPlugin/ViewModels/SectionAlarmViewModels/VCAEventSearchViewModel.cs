/*
 * Holds the VCA event search state: the full event list, a per-camera-model subset, filter items,
 * supported devices and filter display flags. Event checks and filter selection are kept in step
 * in both directions. AddHandlerForAlarmEventItem routes each event's selection change to
 * FilterItemSelectionChanged, which updates FilterDataItem.Selected. CloseVCAFilterData,
 * ResetValueToDefault and RestorePresetVCASearch push filter or preset state back onto the events.
 * DisplayVCAFilterData ends most syncs by updating IsDisplayFilterData and the selected count and
 * raising the two events for listeners, while presets are copied to and from the event list by
 * camera model and VCA identifier.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;
using DraroDex.Plugins.OSS.Domain.Classes;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDex.Plugins.OSS.Models;
using System.Windows;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels
{
    /// <summary>
    /// A view-model for the VCA event search
    /// </summary>
    public class VCAEventSearchViewModel : SectionAlarmEvent
    {
        // Raised when the filter control state is changed
        public delegate void OnHandleFilterControlChangedEventHandler();

        /// <summary>
        /// Raised when IsOnFilter actually changes value, and by DisplayVCAFilterData only when the
        /// number of selected filters differs from SelectedFilterItemCount.
        /// </summary>
        public event OnHandleFilterControlChangedEventHandler OnHandleFilterControlChanged;

        // Raised when the filter border brush needs a refresh
        public delegate void OnHandleRefreshBorderBrushEventHandler(Constants.SystemType systemType);

        /// <summary>
        /// Always raised with SystemType.VCA. One DisplayVCAFilterData call raises it twice: once
        /// through the IsDisplayFilterData setter and once directly.
        /// </summary>
        public event OnHandleRefreshBorderBrushEventHandler OnHandleRefreshBorderBrush;


        private ObservableCollection<VCAAlarmEventItem> _VCAAlarmEventList;

        /// <summary>
        /// Holds the last count published by DisplayVCAFilterData. It raises no PropertyChanged and
        /// exists to detect changes in the count.
        /// </summary>
        public int SelectedFilterItemCount { get; set; }

        private ObservableCollection<VCAAlarmEventItem> _VCAAlarmEventListWithModel;
        public ObservableCollection<VCAAlarmEventItem> VCAAlarmEventList
        {
            get => _VCAAlarmEventList;
            set
            {
                _VCAAlarmEventList = value;
                OnPropertyChanged(nameof(VCAAlarmEventList));
            }
        }

        public ObservableCollection<VCAAlarmEventItem> VCAAlarmEventListWithModel
        {
            get => _VCAAlarmEventListWithModel;
            set
            {
                _VCAAlarmEventListWithModel = value;
                OnPropertyChanged(nameof(VCAAlarmEventListWithModel));
            }
        }
     
        private ObservableCollection<FilterDataItem> _VCAFilterData;

        public ObservableCollection<FilterDataItem> VCAFilterData
        {
            get => _VCAFilterData;
            set
            {
                _VCAFilterData = value;
                OnPropertyChanged(nameof(VCAFilterData));
            }
        }

        private ObservableCollection<string> _VCASupportDeviceList;
        public ObservableCollection<string> VCASupportDeviceList
        {
            get => _VCASupportDeviceList;
            set
            {
                _VCASupportDeviceList = value;
                OnPropertyChanged(nameof(VCASupportDeviceList));
            }
        }

        private string _VCADeviceSelect;
        public string VCADeviceSelect
        {
            get => _VCADeviceSelect;
            set
            {
                _VCADeviceSelect = value;
                // Rebuilds the subset in place, relying on the collection the constructor created.
                // It keeps events whose CameraModel equals the new value and, for each
                // VCAIdentifer, only the first such event. For example, events (A,id1), (A,id1),
                // (A,id2), (B,id1) with value A give the first (A,id1) and (A,id2).
                VCAAlarmEventListWithModel.Clear();
                if (VCAAlarmEventList != null && VCAAlarmEventList.Count > 0)
                {
                    foreach (var item in VCAAlarmEventList)
                    {
                        if (item.CameraModel == value)
                        {
                            if (!VCAAlarmEventListWithModel.Where(a => a.VCAIdentifer == item.VCAIdentifer)
                                    .Any())
                            {
                                VCAAlarmEventListWithModel.Add(item);
                            }
                        }
                    }
                }
            } 
        }

        private bool _IsDisplayFilterData;
        public bool IsDisplayFilterData
        {
            get => _IsDisplayFilterData;
            set
            {
                // Notifies only on a real change, but the border refresh below runs on every
                // assignment, including assigning the same value.
                if (!Equals(_IsDisplayFilterData, value))
                {
                    _IsDisplayFilterData = value;
                    OnPropertyChanged(nameof(IsDisplayFilterData));
                }
                OnHandleRefreshBorderBrush?.Invoke(Constants.SystemType.VCA);
            }
        }

        private bool _IsOnFilter;

        public bool IsOnFilter
        {
            get => _IsOnFilter;
            set
            {
                // Both notifications fire only on an actual change, so assigning false twice
                // raises OnHandleFilterControlChanged at most once.
                if (!Equals(_IsOnFilter, value))
                {
                    _IsOnFilter = value;
                    OnPropertyChanged(nameof(IsOnFilter));
                    OnHandleFilterControlChanged?.Invoke();
                }
            }
        }
        private Constants.FilterBorderThicknessStyle _FilterBorderThickness = Constants.FilterBorderThicknessStyle.Bottom;
        public Constants.FilterBorderThicknessStyle FilterBorderThickness
        {
            get => _FilterBorderThickness;
            set
            {
                _FilterBorderThickness = value;
                OnPropertyChanged(nameof(FilterBorderThickness));
            }
        }

        private bool _IsMouseEnter = false;
        public bool IsMouseEnter
        {
            get => _IsMouseEnter;
            set
            {
                _IsMouseEnter = value;
                OnPropertyChanged(nameof(IsMouseEnter));
            }
        }


        public VCAEventSearchViewModel()
        {
            // Creates empty collections so the setters and filter methods can enumerate them
            // without null checks.
            if (_VCAAlarmEventList == null)
            {
                _VCAAlarmEventList = new ObservableCollection<VCAAlarmEventItem>();
            }
            if (_VCAAlarmEventListWithModel == null)
            {
                _VCAAlarmEventListWithModel = new ObservableCollection<VCAAlarmEventItem>();
            }
            if (_VCAFilterData == null)
            {
                _VCAFilterData = new ObservableCollection<FilterDataItem>();
            }
            if (_VCASupportDeviceList == null)
            {
                _VCASupportDeviceList = new ObservableCollection<string>();
            }
        }

        public void SetAnalyticRules()
        {
          
        }

        /// <summary>
        /// Call when alarmEvent item reload
        /// </summary>
        public void AddHandlerForAlarmEventItem()
        {
            // Subscribes only the items in the list at call time; items added later are not
            // covered. Calling this twice attaches the handler twice, so each check would sync
            // twice.
            if(VCAAlarmEventList != null)
            {
                foreach(var alarmEventItem in VCAAlarmEventList)
                {
                    alarmEventItem.OnHandleSelectionChanged += FilterItemSelectionChanged;
                }
            }
        }

        /// <summary>
        /// Call this on the current list before VCAAlarmEventList is replaced; otherwise the old
        /// items keep this view-model referenced and keep triggering filter syncs.
        /// </summary>
        public void RemoveHandlerForAlarmEventItem()
        {
            if (VCAAlarmEventList != null)
            {
                foreach (var alarmEventItem in VCAAlarmEventList)
                {
                    alarmEventItem.OnHandleSelectionChanged -= FilterItemSelectionChanged;
                }
            }
        }

        /// <summary>
        /// Call when AlarmEventItem SelectionChanged
        /// </summary>
        private void FilterItemSelectionChanged()
        {
            // Rebuilds filter selection from the whole event list, not just the item that changed.
            // A filter is selected when a checked event has its DisplayText as VCAIdentifer and
            // the same CameraModel. It is cleared when an unchecked event matches the same way.
            // The clearing pass runs second, so a filter matched by both a checked and an
            // unchecked event ends unselected.
            var vcaSelectedList = VCAAlarmEventList.Where(a => a.IsCheckedEvent).ToList();
            var vcaUnSelectedList = VCAAlarmEventList.Where(a => !a.IsCheckedEvent).ToList();
            if (vcaSelectedList != null && vcaSelectedList.Any())
            {
                foreach (var item in VCAFilterData.Where(x => !x.Selected && vcaSelectedList.Any(v => v.VCAIdentifer == x.DisplayText && v.CameraModel == x.CameraModel)))
                {
                    item.Selected = true;
                }
            }
            if (vcaUnSelectedList != null && vcaUnSelectedList.Any())
            {
                // A filter item follows the event of its own camera model, so an unchecked event of
                // another model with the same VCAIdentifer leaves it selected.
                foreach (var item in VCAFilterData.Where(x => x.Selected && vcaUnSelectedList.Any(v => v.VCAIdentifer == x.DisplayText && v.CameraModel == x.CameraModel)))
                {
                    item.Selected = false;
                }
            }
            DisplayVCAFilterData();
        }

        /// <summary>
        /// Close alarm event fitler data
        /// </summary>
        /// <param name="item"></param>
        public void CloseVCAFilterData(FilterDataItem item)
        {
            if (VCAFilterData != null)
            {
                // Matches on DisplayText alone, so closing one item clears every selected filter
                // with that text across all camera models.
                var vcaFilters = VCAFilterData.Where(c => c.Selected && !string.IsNullOrEmpty(c.DisplayText) && c.DisplayText.Equals(item.DisplayText)).ToList();
                if (vcaFilters != null)
                {
                    foreach (var filter in vcaFilters)
                    {
                        filter.Selected = false;
                    }
                    // Unchecks every event whose VCAIdentifer equals a closed filter's text,
                    // regardless of model. When handlers are attached, each uncheck re-runs
                    // FilterItemSelectionChanged before the final display refresh.
                    foreach (var temp in VCAAlarmEventList.Where(x => vcaFilters.Any(v=>v.DisplayText == x.VCAIdentifer)))
                    {
                        temp.IsCheckedEvent = false;
                    }
                }
            }
            DisplayVCAFilterData();
        }

        /// <summary>
        /// Publishes the current filter selection: IsDisplayFilterData is true when at least one
        /// filter is selected.
        /// </summary>
        private void DisplayVCAFilterData()
        {
            IsDisplayFilterData = VCAFilterData.Where(a => a.Selected).Any();
            var count = GetSelectedFilterItemCount();
            // For example, going from 2 to 3 selected filters raises OnHandleFilterControlChanged,
            // but swapping one selected filter for another (2 to 2) does not.
            if (SelectedFilterItemCount != count)
            {
                SelectedFilterItemCount = count;
                OnHandleFilterControlChanged?.Invoke();
            }
            OnHandleRefreshBorderBrush?.Invoke(Constants.SystemType.VCA);
        }

        public void ResetValueToDefault()
        {
            // Filters are cleared first, then events. With handlers attached, the intermediate
            // syncs may reselect filters for events that are still checked, but the last sync runs
            // with every event unchecked and clears them.
            foreach (var filterItem in VCAFilterData)
            {
                filterItem.Selected = false;
            }
            foreach (var alarmEvent in VCAAlarmEventList)
            {
                alarmEvent.IsCheckedEvent = false;
            }

            // Raises OnHandleFilterControlChanged only if filtering was on; DisplayVCAFilterData
            // may raise it once more if the count changed.
            IsOnFilter = false;

            DisplayVCAFilterData();
        }

        private int GetSelectedFilterItemCount()
        {
            // Counts the selected filters, giving 0 when the collection is null or empty.
            return VCAFilterData != null && VCAFilterData.Any() ? VCAFilterData.Where(x => x.Selected).Count() : 0;
        }
        public void AddNewPresetAlarmVCASearch(AlarmPresetData alarmPresetData)
        {
            // Leaves the preset untouched when there are no events.
            if (VCAAlarmEventList != null && VCAAlarmEventList.Count > 0)
            {
                // Clear empties the existing list instance, so other holders of it see it emptied.
                // A new list with one entry per checked event then replaces it, and that list is
                // empty when nothing is checked.
                alarmPresetData.VCAAlarmPreset.AlarmType.Clear();
                var alarmSelectedList = VCAAlarmEventList.Where(a => a.IsCheckedEvent);
                if (alarmSelectedList != null)
                {
                    alarmPresetData.VCAAlarmPreset.AlarmType = alarmSelectedList.Select(c => new AlarmVCAItemPreset
                    {
                        CameraModel = c.CameraModel,
                        VCAIdentifer = c.VCAIdentifer,
                        VCAName = c.VCAName,
                        VCAType = c.VCAType,
                    }).ToList();
                }
            }
        }

        /// <summary>
        /// When restore preset of VCA, will update all filter items from preset vca
        /// </summary>
        /// <param name="vcaAlarmItemPreset"></param>
        public void RestorePresetVCASearch(VCAAlarmItemPreset vcaAlarmItemPreset)
        {
            // A null preset changes nothing. A preset whose AlarmType is null or empty clears
            // every filter and every event.
            if (VCAFilterData != null && vcaAlarmItemPreset != null)
            {
                foreach (var filterDataItem in VCAFilterData)
                {
                    filterDataItem.Selected = false;
                    if (vcaAlarmItemPreset.AlarmType != null && vcaAlarmItemPreset.AlarmType.Any())
                    {
                        // Filters match on camera model and identifier only. Events below also
                        // require VCAType to match, so an entry with a different type selects the
                        // filter but not the event.
                        if (vcaAlarmItemPreset.AlarmType.Any(x => filterDataItem.CameraModel == x.CameraModel && x.VCAIdentifer == filterDataItem.DisplayText))
                        {
                           filterDataItem.Selected = true;
                        }
                    }
                }

            }
            if (VCAAlarmEventList != null && vcaAlarmItemPreset != null)
            {
                // Update all alarmType item selected
                foreach (var alarmEventItem in VCAAlarmEventList)
                {
                    // With handlers attached, each assignment re-runs FilterItemSelectionChanged
                    // against the partly updated list and can adjust the filter selection set
                    // above. This method makes no separate DisplayVCAFilterData call.
                    alarmEventItem.IsCheckedEvent = false;
                    if (vcaAlarmItemPreset.AlarmType != null && vcaAlarmItemPreset.AlarmType.Any())
                    {
                        if (vcaAlarmItemPreset.AlarmType.Any(x => x.CameraModel == alarmEventItem.CameraModel && x.VCAIdentifer == alarmEventItem.VCAIdentifer && x.VCAType == alarmEventItem.VCAType))
                        {
                            alarmEventItem.IsCheckedEvent = true;
                        }
                    }
                }
            }

        }

    }
}
