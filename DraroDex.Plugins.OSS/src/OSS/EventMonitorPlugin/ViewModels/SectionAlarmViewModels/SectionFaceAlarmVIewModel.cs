/*
 * Holds the face part of an alarm filter, which has two modes picked by SelectedFaceAlarmTab: tab
 * 0 filters by one watchlist face image and tab 1 by checked category names. A watchlist image
 * reaches WatchlistItem from the ConditionSearchViewModel callback wired in
 * CreateFaceImageAlarmEvent, from a restored preset, or from a direct SetWatchlistItem call. Each
 * change to the image runs UpdateStatusButton, which compares the new base64 string with
 * CurrentBase64String to decide whether to call AddOrRemoveFilterDataItem. For that comparison to
 * work, CurrentBase64String may only be reassigned after it runs. Presets are written from the
 * active tab by AddNewPresetAlarmFaceSearch and read back by RestorePresetFaceSearch.
 */
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels
{
    public class SectionFaceAlarmViewModel : SectionAlarmEvent
    {
        public delegate void OnHandleFilterEventEventHandler();
        public event OnHandleFilterEventEventHandler OnHandleFilterEvent;
        private AlarmEventItem _WatchlistItem;
        /// <summary>
        /// 0 selects the watchlist image mode and 1 the category mode; the switches that read it
        /// ignore any other value.
        /// </summary>
        private int _SelectedFaceAlarmTab;

        public AlarmEventItem WatchlistItem
        {
            get { return _WatchlistItem; }
            set { _WatchlistItem = value; OnPropertyChanged("WatchlistItem"); }
        }

        public int SelectedFaceAlarmTab
        {
            get { return _SelectedFaceAlarmTab; }
            set { _SelectedFaceAlarmTab = value; OnPropertyChanged("SelectedFaceAlarmTab"); }
        }

        private bool _IsBodyContentWatchlist;
        public bool IsBodyContentWatchlist
        {
            get { return _IsBodyContentWatchlist; }
            set { _IsBodyContentWatchlist = value; OnPropertyChanged("IsBodyContentWatchlist"); }
        }

        private bool _IsBodyContentCategoryType;
        public bool IsBodyContentCategoryType
        {
            get { return _IsBodyContentCategoryType; }
            set { _IsBodyContentCategoryType = value; OnPropertyChanged("IsBodyContentCategoryType"); }
        }

        /// <summary>
        /// Starts true because no image exists until SetWatchlistItem or a preset supplies one.
        /// </summary>
        private bool _IsWatchlistEmpty = true;
        public bool IsWatchlistEmpty
        {
            get { return _IsWatchlistEmpty; }
            set { _IsWatchlistEmpty = value; OnPropertyChanged("IsWatchlistEmpty"); }
        }

        private ConditionSearchViewModel _ConditionSearchModel;
        public ConditionSearchViewModel ConditionSearchModel
        {
            get { return _ConditionSearchModel; }
            set { _ConditionSearchModel = value; OnPropertyChanged(nameof(ConditionSearchModel)); }
        }

        /// <summary>
        /// Base64 string last passed through UpdateStatusButton; a difference from
        /// WatchlistItem.base64Watchlist counts as a change.
        /// </summary>
        public string CurrentBase64String { get; set; } = string.Empty;

        public SectionFaceAlarmViewModel() : base()
        {
            SectionEventType = Constants.SystemType.Face;
        }

        public void CreateCategoryTypeFaceAlarmEvent(List<string> alarmEventTypes)
        {
            // A null list returns before AlarmEventList is touched, so the previous items stay; an
            // empty list clears them.
            if (alarmEventTypes is null) return;
            if (AlarmEventList == null)
            {
                AlarmEventList = new ObservableCollection<AlarmEventItem>();
            }
            else
            {
                AlarmEventList.Clear();
            }

            //remove duplicate category
            alarmEventTypes = alarmEventTypes
                .Where(x => !string.IsNullOrEmpty(x))
                .GroupBy(x => new { x })
                .Select(c => c.FirstOrDefault())
                .OrderBy(x => x)
                .ToList();

            // The query above groups by an anonymous type, which compares by value, so equal
            // strings collapse and the result is sorted; e.g. ["B", "", "A", "B", null] becomes
            // ["A", "B"].
            foreach (var item in alarmEventTypes)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    // Every category starts unchecked, and name and value are the same string;
                    // AddNewPresetAlarmFaceSearch later saves EventItemValue.
                    AlarmEventList.Add(new AlarmEventItem
                    {
                        AlarmType = Constants.SystemType.Face,
                        IsCheckedEvent = false,
                        EventItemName = item,
                        EventItemValue = item
                    });
                }
            }
            // Runs only after the list holds all the new items.
            base.AddHandlerForAlarmEventItem();
        }

        public void CreateFaceImageAlarmEvent()
        {
            // A fresh empty item replaces any previous one, and CurrentBase64String is synced to
            // its empty string so the first image set afterwards counts as a change.
            WatchlistItem = new AlarmEventItem();
            WatchlistItem.BitmapWatchlistItem = null;
            WatchlistItem.base64Watchlist = string.Empty;
            WatchlistItem.MatchingListId = string.Empty;
            WatchlistItem.AlarmType = Constants.SystemType.Face;
            IsWatchlistEmpty = true;
            CurrentBase64String = WatchlistItem.base64Watchlist;

            // Assigned through the field, so no ConditionSearchModel change notification is
            // raised; the subscription below routes a chosen face registration into
            // SetFaceWatchingImage.
            _ConditionSearchModel = new ConditionSearchViewModel
            {
                IsShowWatchlistDefault = false,
                IsEditMode = false,
                IsShowTotalWatchlist = false,
                HasWatchlistResult = false,
            };
            _ConditionSearchModel.OnHandleSetWatchlistItem += SetFaceWatchingImage;
        }

        public void RemoveFilterDataItem(FilterDataItem filterDataItem)
        {
            base.ClearFilterDataItem(filterDataItem);
        }

        public override void ResetValueToDefault()
        {
            base.ResetValueToDefault();

            // WatchlistItem is replaced while CurrentBase64String still holds the old image, so
            // UpdateStatusButton sees a change only if an image was set; e.g. "abc" against ""
            // calls AddOrRemoveFilterDataItem, an already empty watchlist does not.
            WatchlistItem = new AlarmEventItem
            {
                base64Watchlist = string.Empty,
                BitmapWatchlistItem = null,
                MatchingListId = string.Empty,
                AlarmType = Constants.SystemType.Face
            };

            IsWatchlistEmpty = true;
            UpdateStatusButton();

            //assign current value for FilterDataItem
            CurrentBase64String = WatchlistItem.base64Watchlist;
        }

        private void SetFaceWatchingImage(FaceRegisteredItem faceRegisteredItem)
        {
            // A null registration is ignored and the current watchlist stays as it was.
            if (faceRegisteredItem != null)
            {
                SetWatchlistItem(faceRegisteredItem.Base64FaceImage, faceRegisteredItem.MatchingListId);
            }
        }

        public void SetWatchlistItem(string base64FaceRegisteredItem, string matchinglistId)
        {
            // Needs a non-null WatchlistItem, which ReleaseMemoryObject sets to null.
            WatchlistItem.MatchingListId = matchinglistId;
            WatchlistItem.base64Watchlist = base64FaceRegisteredItem;
            WatchlistItem.BitmapWatchlistItem = Base64ToImage(base64FaceRegisteredItem);
            IsWatchlistEmpty = false;

            // WatchlistItem already holds the new string while CurrentBase64String holds the old
            // one, so choosing a different image calls AddOrRemoveFilterDataItem and re-choosing
            // the same image does not.
            UpdateStatusButton();
            //assign current value for FilterDataItem
            CurrentBase64String = base64FaceRegisteredItem;
            ReDrawBorderFilterControl();
        }

        public void ClearImageWatchlist()
        {
            // The flag is set even when WatchlistItem is null; the item itself is emptied in
            // place, not replaced.
            IsWatchlistEmpty = true;
            if (WatchlistItem != null)
            {
                WatchlistItem.MatchingListId = string.Empty;
                WatchlistItem.base64Watchlist = string.Empty;
                WatchlistItem.BitmapWatchlistItem = null;

                UpdateStatusButton();
                //assign current value for FilterDataItem
                CurrentBase64String = WatchlistItem.base64Watchlist;
            }
        }

        private void UpdateStatusButton()
        {
            // String != is an ordinal comparison, so null against an empty string also counts as a
            // change.
            if (CurrentBase64String != WatchlistItem.base64Watchlist)
            {
                base.AddOrRemoveFilterDataItem();
            }
        }

        public async void GetFaceMatching(bool isSearchButtonClicked)
        {
            // Does nothing until CreateFaceImageAlarmEvent has created the search model.
            if (ConditionSearchModel == null)
                return;

            // As an async void method, control returns to the caller at this await, and the caller
            // cannot observe when the search ends.
            await ConditionSearchModel.SearchFaceRegistered(null);
        }

        public void CancelProcessingSearch()
        {
            if (ConditionSearchModel == null)
                return;

            ConditionSearchModel.ClearFaceRegistrationData();
        }

        private void ReleaseMemoryObject()
        {
            if (WatchlistItem != null)
            {
                WatchlistItem.Dispose();
                WatchlistItem = null;
            }

            if (ConditionSearchModel != null)
            {
                // Unsubscribing before Dispose drops the model's delegate reference to this view
                // model.
                ConditionSearchModel.OnHandleSetWatchlistItem -= SetFaceWatchingImage;
                ConditionSearchModel.Dispose();
                ConditionSearchModel = null;
            }
        }

        public void OpenFaceRgisteredControl()
        {
            // Turns the filter on if needed, then shows the body for the current tab; other tab
            // values leave both flags unchanged.
            if (!IsOnFilter)
                IsOnFilter = true;


            switch (SelectedFaceAlarmTab)
            {
                case 0:
                    IsBodyContentWatchlist = true;
                    IsBodyContentCategoryType = false;
                    break;
                case 1:
                    IsBodyContentWatchlist = false;
                    IsBodyContentCategoryType = true;
                    break;
            }
        }

        public void ResetConditionSearchSetting()
        {
            // ConditionSearchModel is used without a null check, so CreateFaceImageAlarmEvent must
            // have run first.
            ConditionSearchModel.ClearConditionSearch();
            ConditionSearchModel.FaceRegisteredList.Clear();
            ConditionSearchModel.IsLoadingDataFaceRegistered = false;
            ConditionSearchModel.FaceRegisteredSearchResult(false);
        }

        /// <summary>
        /// This function will set Inital Data Filter in Alarm and New Events Screen
        /// </summary>
        /// <param name="presetData"></param>
        public void RestorePresetFaceSearch(Domain.Classes.AlarmPresetData presetData)
        {
            if (WatchlistItem != null)
            {
                // Any saved category selects tab 1, otherwise tab 0; nothing is restored when
                // WatchlistItem is null.
                SelectedFaceAlarmTab = presetData.FaceAlarmPreset.Categories.Count > 0 ? 1 : 0;

                switch (SelectedFaceAlarmTab)
                {
                    case 0:
                        if (presetData.FaceAlarmPreset.MatchingListID != null && !string.IsNullOrEmpty(presetData.FaceAlarmPreset.MatchingListID))
                        {
                            IsBodyContentWatchlist = true;
                            IsBodyContentCategoryType = false;
                            WatchlistItem.MatchingListId = presetData.FaceAlarmPreset.MatchingListID;
                            WatchlistItem.base64Watchlist = presetData.FaceAlarmPreset.Base64Watchlist;
                            // CurrentBase64String is set to the preset image before
                            // SetWatchlistItem, so UpdateStatusButton finds no difference and
                            // skips AddOrRemoveFilterDataItem.
                            CurrentBase64String = presetData.FaceAlarmPreset.Base64Watchlist;
                            SetWatchlistItem(presetData.FaceAlarmPreset.Base64Watchlist, presetData.FaceAlarmPreset.MatchingListID);
                            PresetFilterItemSelectionChanged(null);
                        }
                        else
                        {
                            // With no saved ID both bodies are hidden and the watchlist is
                            // emptied, but CurrentBase64String is left unchanged.
                            IsBodyContentWatchlist = false;
                            IsBodyContentCategoryType = false;
                            WatchlistItem.base64Watchlist = string.Empty;
                            WatchlistItem.BitmapWatchlistItem = null;
                            WatchlistItem.MatchingListId = string.Empty;
                            IsWatchlistEmpty = true;
                        }
                        break;
                    case 1:
                        // Tab 1 is chosen only when Categories has items, so this guard holds
                        // whenever the case is reached.
                        if (presetData.FaceAlarmPreset.Categories != null && presetData.FaceAlarmPreset.Categories.Count > 0)
                        {
                            IsBodyContentWatchlist = false;
                            IsBodyContentCategoryType = true;
                            PresetFilterItemSelectionChanged(presetData.FaceAlarmPreset.Categories);
                            WatchlistItem.base64Watchlist = string.Empty;
                            WatchlistItem.BitmapWatchlistItem = null;
                            WatchlistItem.MatchingListId = string.Empty;
                            IsWatchlistEmpty = true;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// This function will add new preset by current Face filter search
        /// </summary>
        /// <param name="alarmPresetData"></param>
        public void AddNewPresetAlarmFaceSearch(Domain.Classes.AlarmPresetData alarmPresetData)
        {
            // Clearing first means the preset keeps only the active tab's criteria: on tab 0 the
            // categories stay empty, and on tab 1 the ID and image stay null.
            alarmPresetData.FaceAlarmPreset.MatchingListID = null;
            alarmPresetData.FaceAlarmPreset.Base64Watchlist = null;
            alarmPresetData.FaceAlarmPreset.Categories.Clear();
            switch (SelectedFaceAlarmTab)
            {
                case 0:
                    alarmPresetData.FaceAlarmPreset.MatchingListID = WatchlistItem.MatchingListId;
                    alarmPresetData.FaceAlarmPreset.Base64Watchlist = WatchlistItem.base64Watchlist;
                    break;
                case 1:
                    //category List
                    var categoryList = new List<string>();
                    // With no category items the preset keeps the list cleared above; otherwise it
                    // gets the values of checked items only, e.g. three categories with two
                    // checked save two strings.
                    if (AlarmEventList != null && AlarmEventList.Count > 0)
                    {
                        alarmPresetData.FaceAlarmPreset.Categories.Clear();
                        var categoryCheckedList = AlarmEventList.Where(a => a.IsCheckedEvent == true).ToList();
                        foreach (var categoryItem in categoryCheckedList)
                        {
                            categoryList.Add(categoryItem.EventItemValue);
                        }
                        alarmPresetData.FaceAlarmPreset.Categories = categoryList;
                    }
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // This class's objects are released before the base class disposes, whatever the
            // disposing flag.
            ReleaseMemoryObject();
            base.Dispose(disposing);
        }
    }
}
