/*
 * Base view model for one alarm section. It holds checkable alarm items (AlarmEventList) and a
 * parallel list of filter items (FilterDataAlarmList) built from them. A subclass fills the alarm
 * list and then calls AddHandlerForAlarmEventItem, which subscribes each item and rebuilds the
 * filter list. After that, every check change flows through FilterItemSelectionChanged into the
 * filter items' Selected flags. OnChangeFilterDataItemList then updates IsDisplayFilterData, which
 * triggers a border redraw, and raises OnHandleFilterControlChanged when the number of selected
 * filter items changed. The class also has helpers that convert images between Base64, GDI+
 * bitmaps and frozen WPF images.
 */
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DraroDex.Plugins.OSS.Common.Utitlity;
using System.Reflection;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using Constants = DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels
{
    public class SectionAlarmEvent : ViewModelBase, IDisposable
    {
        private ObservableCollection<AlarmEventItem> _AlarmEventList;
        private ObservableCollection<FilterDataItem> _FilterDataAlarmList;
        private bool _IsDisplayFilterData;

        /// <summary>
        /// The filter border starts in the Bottom style until a caller sets another.
        /// </summary>
        private Constants.FilterBorderThicknessStyle _FilterBorderThickness = Constants.FilterBorderThicknessStyle.Bottom;

        private bool _IsOnFilter;
        private bool _IsMouseEnter;

        /// <summary>
        /// Raised with SectionEventType every time IsDisplayFilterData is set.
        /// </summary>
        public event OnHandleRefreshBorderBrushEventHandler OnHandleRefreshBorderBrush;

        /// <summary>
        /// Raised when IsOnFilter changes, and when a selection update changes the selected filter
        /// item count.
        /// </summary>
        public event OnHandleFilterControlChangedEventHandler OnHandleFilterControlChanged;

        public ObservableCollection<AlarmEventItem> AlarmEventList
        {
            get { return _AlarmEventList; }
            set
            {
                _AlarmEventList = value;
                OnPropertyChanged("AlarmEventList");
            }
        }

        public ObservableCollection<FilterDataItem> FilterDataAlarmList
        {
            get { return _FilterDataAlarmList; }
            set
            {
                _FilterDataAlarmList = value;
                OnPropertyChanged("FilterDataAlarmList");
            }
        }

        public bool IsDisplayFilterData
        {
            get
            {
                return _IsDisplayFilterData;
            }
            set
            {
                if (!Equals(_IsDisplayFilterData, value))
                {
                    _IsDisplayFilterData = value;
                    OnPropertyChanged("IsDisplayFilterData");
                }
                // Runs on every assignment, even an unchanged one, so listeners redraw the border
                // each time the selection is reevaluated.
                ReDrawBorderFilterControl();
            }
        }

        public Constants.FilterBorderThicknessStyle FilterBorderThickness
        {
            get
            {
                return _FilterBorderThickness;
            }
            set
            {
                _FilterBorderThickness = value;
                OnPropertyChanged("FilterBorderThickness");
            }
        }

        public bool IsOnFilter
        {
            get { return _IsOnFilter; }
            set
            {
                if (!Equals(_IsOnFilter, value))
                {
                    _IsOnFilter = value;
                    OnPropertyChanged("IsOnFilter");
                    // The notification and the search button callback fire only on an actual
                    // change, after the new value is stored.
                    OnHandleFilterControlChanged?.Invoke();
                    CallBack.ChangeButtonSearchBackgroundCB();
                }
            }
        }

        public Common.Constants.SystemType SectionEventType { get; set; }

        /// <summary>
        /// Snapshot of the selected filter item count, taken before a selection update.
        /// OnChangeFilterDataItemList compares it with the count afterwards.
        /// </summary>
        public int SelectedFilterItemCount { get; set; }

        public SectionAlarmEvent()
        {
            // The field is always null at this point, so each instance starts with an empty list,
            // set without a change notification.
            if (_AlarmEventList == null)
            {
                _AlarmEventList = new ObservableCollection<AlarmEventItem>();
            }
        }

        public bool IsMouseEnter
        {
            get
            {
                return _IsMouseEnter;
            }
            set
            {
                _IsMouseEnter = value;
                OnPropertyChanged("IsMouseEnter");
            }
        }

        /// <summary>
        /// Decodes Base64 image data into a frozen image. Invalid or null input is logged and
        /// returns null instead of throwing.
        /// </summary>
        public System.Windows.Media.Imaging.BitmapSource Base64ToImage(string base64)
        {
            try
            {
                byte[] buffer = Convert.FromBase64String(base64);
                BitmapImage bitmapImage = null;
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream(buffer))
                {
                    bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.StreamSource = ms;
                    // OnLoad reads the whole stream during EndInit, which is why the MemoryStream
                    // can be disposed right after.
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    // Only the height is set, so WPF scales the width to keep the aspect ratio.
                    bitmapImage.DecodePixelHeight = 100;
                    bitmapImage.EndInit();
                }
                // A frozen image is read-only and can be used from threads other than the one that
                // created it.
                bitmapImage.Freeze();
                return bitmapImage;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }

        /// <summary>
        /// Takes ownership of the bitmap: after a copy is made, the caller's bitmap is disposed, so
        /// the caller must not use it afterwards.
        /// </summary>
        public BitmapImage BitmapToImageSource(System.Drawing.Bitmap bitmap)
        {
            if (bitmap == null) return null;
            try
            {
                BitmapImage bitmapimage = null;
                using (System.IO.MemoryStream memory = new System.IO.MemoryStream())
                {
                    using (System.Drawing.Bitmap duplicate = new System.Drawing.Bitmap(bitmap))
                    {
                        bitmap.Dispose();
                        bitmap = null;
                        duplicate.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                        // The stream is rewound because Save leaves the position at the end, and
                        // the decoder reads from the current position.
                        memory.Position = 0;
                        bitmapimage = new BitmapImage();
                        bitmapimage.BeginInit();
                        bitmapimage.StreamSource = memory;
                        bitmapimage.CacheOption = BitmapCacheOption.OnLoad;
                        bitmapimage.EndInit();
                    }
                }
                bitmapimage.Freeze();
                return bitmapimage;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }

        /// <summary>
        /// Encodes as JPEG with no error handling. A null bitmap or a failed save throws to the
        /// caller, unlike the helpers above, which log and return null.
        /// </summary>
        public string ConvertBitmapToBase64(System.Drawing.Bitmap bmp)
        {
            using (var ms = new System.IO.MemoryStream())
            {
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                string base64String = Convert.ToBase64String(ms.ToArray());
                return base64String;
            }
        }
        /// <summary>
        /// Turns the filter off, which may raise OnHandleFilterControlChanged, and unchecks every
        /// alarm item. The filter items are not changed directly here.
        /// </summary>
        public virtual void ResetValueToDefault()
        {
            IsOnFilter = false;
            if (AlarmEventList != null)
            {
                foreach (var alarmEventItem in AlarmEventList)
                {
                    alarmEventItem.IsCheckedEvent = false;
                }
            }
        }
        public virtual void ReDrawBorderFilterControl()
        {
            OnHandleRefreshBorderBrush?.Invoke(SectionEventType);
        }

        /// <summary>
        /// Event subscription with += does not skip duplicates, so each call adds one more
        /// subscription per item. The filter list is rebuilt even when there are no items.
        /// </summary>
        public virtual void AddHandlerForAlarmEventItem()
        {
            if (AlarmEventList != null)
            {
                foreach (var alarmEventItem in AlarmEventList)
                {
                    alarmEventItem.OnHandleSelectionChanged += FilterItemSelectionChanged;
                }
            }
            CreateFilterDataAlarmEvent();
        }

        public void RemoveHandlerForAlarmEventItem()
        {
            if (AlarmEventList != null)
            {
                foreach (var alarmEventItem in AlarmEventList)
                {
                    alarmEventItem.OnHandleSelectionChanged -= FilterItemSelectionChanged;
                }
            }
        }

        /// <summary>
        /// Rebuilds the filter list in place, so bindings keep the same collection instance, with
        /// one unselected entry per alarm item in the same order.
        /// </summary>
        private void CreateFilterDataAlarmEvent()
        {
            if (AlarmEventList != null)
            {
                if (FilterDataAlarmList == null)
                {
                    FilterDataAlarmList = new ObservableCollection<FilterDataItem>();
                }
                FilterDataAlarmList.Clear();
                foreach (var alarmEventItem in AlarmEventList)
                {
                    // People, Vehicle, LPR, Genesis and Container items are keyed by
                    // MatchingListId; every other type is keyed by EventItemValue. That is why the
                    // matching methods below compare both keys.
                    switch (alarmEventItem.AlarmType)
                    {
                        case Constants.SystemType.People:
                            FilterDataAlarmList.Add(new FilterDataItem()
                            {
                                DisplayText = alarmEventItem.EventItemName,
                                MatchingListId = alarmEventItem.MatchingListId,
                                Selected = false
                            });
                            break;
                        case Constants.SystemType.Vehicle:
                            FilterDataAlarmList.Add(new FilterDataItem()
                            {
                                DisplayText = alarmEventItem.EventItemName,
                                MatchingListId = alarmEventItem.MatchingListId,
                                Selected = false
                            });
                            break;
                        case Constants.SystemType.LPR:
                            FilterDataAlarmList.Add(new FilterDataItem()
                            {
                                DisplayText = alarmEventItem.EventItemName,
                                MatchingListId = alarmEventItem.MatchingListId,
                                Selected = false
                            });
                            break;
                        case Constants.SystemType.Genesis:
                            FilterDataAlarmList.Add(new FilterDataItem()
                            {
                                DisplayText = alarmEventItem.EventItemName,
                                MatchingListId = alarmEventItem.MatchingListId,
                                Selected = false
                            });
                            break;
                        case Constants.SystemType.Container:
                            FilterDataAlarmList.Add(new FilterDataItem()
                            {
                                DisplayText = alarmEventItem.EventItemName,
                                MatchingListId = alarmEventItem.MatchingListId,
                                Selected = false
                            });
                            break;
                        default:
                            {
                                FilterDataAlarmList.Add(new FilterDataItem()
                                {
                                    DisplayText = alarmEventItem.EventItemName,
                                    EventItemValue = alarmEventItem.EventItemValue,
                                    Selected = false
                                });
                                break;
                            }
                    }
                }
            }
            // Runs even when there are no alarm items, so the display flag is refreshed anyway.
            OnChangeFilterDataItemList();
        }

        /// <summary>
        /// Runs after any subscribed alarm item changes selection. It snapshots the count, marks
        /// each filter item selected when a checked alarm item shares its non-empty list id or
        /// value, and then notifies.
        /// </summary>
        private void FilterItemSelectionChanged()
        {
            if (FilterDataAlarmList != null)
            {
                SelectedFilterItemCount = FilterDataAlarmList.Where(a => a.Selected).Count();
                foreach (var FilterDataItem in FilterDataAlarmList)
                {
                    // The checked items are collected again for each filter item.
                    var selectedAlarmEventLists = AlarmEventList.Where(a => a.IsCheckedEvent).ToList();
                    if (selectedAlarmEventLists != null
                        && (selectedAlarmEventLists.Where(a => !string.IsNullOrEmpty(a.MatchingListId) && a.MatchingListId.Equals(FilterDataItem.MatchingListId)).Any()
                        || selectedAlarmEventLists.Where(a => !string.IsNullOrEmpty(a.EventItemValue) && a.EventItemValue.Equals(FilterDataItem.EventItemValue)).Any()))
                    {
                        FilterDataItem.Selected = true;
                    }
                    else
                    {
                        FilterDataItem.Selected = false;
                    }
                }
            }
            OnChangeFilterDataItemList();
        }

        private void OnChangeFilterDataItemList()
        {
            IsDisplayFilterData = (FilterDataAlarmList != null) ? (FilterDataAlarmList.Where(a => a.Selected).Any()) : false;
            // Only the count is compared. Checking a second item moves the count from 1 to 2 and
            // raises the change, but a change that keeps the same number selected raises nothing.
            if (SelectedFilterItemCount != ((FilterDataAlarmList != null) ? FilterDataAlarmList.Where(a => a.Selected).Count() : 0))
            {
                AddOrRemoveFilterDataItem();
            }
        }

        /// <summary>
        /// Subclasses can override this to react to a filter item being added or removed; by
        /// default it only raises the event.
        /// </summary>
        public virtual void AddOrRemoveFilterDataItem()
        {
            OnHandleFilterControlChanged?.Invoke();
        }

        /// <summary>
        /// Removes one filter item's selection from both lists. Because &amp;&amp; binds tighter
        /// than ||, each condition reads as "value matches or list id matches", and empty keys
        /// never match.
        /// </summary>
        public virtual void ClearFilterDataItem(FilterDataItem FilterDataItem)
        {
            if (FilterDataAlarmList != null)
            {
                SelectedFilterItemCount = FilterDataAlarmList.Where(a => a.Selected).Count();
                foreach (var filterDataItem in FilterDataAlarmList)
                {
                    if (!string.IsNullOrEmpty(filterDataItem.EventItemValue) && filterDataItem.EventItemValue.Equals(FilterDataItem.EventItemValue)
                        || !string.IsNullOrEmpty(filterDataItem.MatchingListId) && filterDataItem.MatchingListId.Equals(FilterDataItem.MatchingListId))
                    {
                        filterDataItem.Selected = false;
                    }
                }
            }
            if (AlarmEventList != null)
            {
                foreach (var alarmEventItem in AlarmEventList.Where(a => !string.IsNullOrEmpty(a.EventItemValue) && a.EventItemValue.Equals(FilterDataItem.EventItemValue)
                || !string.IsNullOrEmpty(a.MatchingListId) && a.MatchingListId.Equals(FilterDataItem.MatchingListId)))
                {
                    // The flag is true only while IsCheckedEvent is being cleared, so during the
                    // uncheck the item can tell that it came from clearing a filter item.
                    alarmEventItem.FlagNotUpdateFilterDataItem = true;
                    alarmEventItem.IsCheckedEvent = false;
                    alarmEventItem.FlagNotUpdateFilterDataItem = false;
                }
            }
            OnChangeFilterDataItemList();
        }

        /// <summary>
        /// Applies a saved selection. Items whose list id or value is in the list are checked and
        /// the rest are unchecked; a null list unchecks everything. Nothing happens until the
        /// filter list has been built.
        /// </summary>
        public void PresetFilterItemSelectionChanged(System.Collections.Generic.List<string> matchingList)
        {
            if (FilterDataAlarmList != null)
            {
                foreach (var alarmEventItem in AlarmEventList)
                {
                    alarmEventItem.IsCheckedEvent = false;
                    if (matchingList != null)
                    {
                        if (matchingList.Contains(alarmEventItem.MatchingListId) || matchingList.Contains(alarmEventItem.EventItemValue))
                        {
                            alarmEventItem.IsCheckedEvent = true;
                        }
                        else
                        {
                            alarmEventItem.IsCheckedEvent = false;
                        }
                    }
                }
                foreach (var FilterDataItem in FilterDataAlarmList)
                {
                    FilterDataItem.Selected = false;
                    if (matchingList != null)
                    {
                        if (matchingList.Contains(FilterDataItem.MatchingListId) || matchingList.Contains(FilterDataItem.EventItemValue))
                        {
                            FilterDataItem.Selected = true;
                        }
                        else
                        {
                            FilterDataItem.Selected = false;
                        }
                    }
                }
            }
            // The snapshot is set to the current count just before the comparison, so this path
            // updates the display flag but never raises OnHandleFilterControlChanged itself.
            SelectedFilterItemCount = (FilterDataAlarmList != null) ? FilterDataAlarmList.Where(a => a.Selected).Count() : 0;
            OnChangeFilterDataItemList();
        }

        #region IDisposable Support

        private bool _DisposedValue = false; // To detect redundant calls

        /// <summary>
        /// Unsubscribes before disposing, so no handler runs on a disposed item. A second call does
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    RemoveHandlerForAlarmEventItem();

                    if (AlarmEventList != null)
                    {
                        foreach (var alarmEventItem in AlarmEventList)
                        {
                            alarmEventItem.Dispose();
                        }
                        AlarmEventList.Clear();
                        // Setting the property to null raises AlarmEventList change notification,
                        // so bound views see the list disappear.
                        AlarmEventList = null;
                    }

                    if (FilterDataAlarmList != null)
                    {
                        foreach (var filterDataItem in FilterDataAlarmList)
                        {
                            filterDataItem.Dispose();
                        }
                        FilterDataAlarmList.Clear();
                        FilterDataAlarmList = null;
                    }
                }

                _DisposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion IDisposable Support

        #region "Delegate"

        /// <summary>
        /// Used by OnHandleFilterControlChanged, which carries no arguments; listeners read the
        /// state from this view model.
        /// </summary>
        public delegate void OnHandleFilterControlChangedEventHandler();

        public delegate void OnHandleRefreshBorderBrushEventHandler(Constants.SystemType systemType);

        #endregion "Delegate"
    }
}
