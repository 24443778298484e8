/*
 * Holds the hat filter choices for a feature filter and turns the user's selection into filter
 * data items. The constructor builds the two hat-type entries and subscribes to their selection
 * events. Each summary change recolours the icons and passes a Hat-category FilterDataItem list to
 * DataItemSelectionChanged. In people-watchlist mode, the first selected value is copied to
 * ItemChanged, and SelectionOnlyItem toggles the selected entry with its events suppressed.
 * Dispose releases both item collections and the filter list.
 */
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels.FeatureItem;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.ViewModels.FeatureParam
{

    public class HatParam : FeatureParams
    {
        private ObservableCollection<HatItem> _HatList;
        private ObservableCollection<HatItem> _HatTypes;
        private double _HatSimilarity;

        /// <summary>
        /// Unlike HatSimilarity, both item collections are left out of JSON serialization, so they
        /// come from code rather than saved data.
        /// </summary>
        [JsonIgnore]
        public ObservableCollection<HatItem> HatList
        {
            get { return _HatList; }
            set {
                _HatList = value;
                OnPropertyChanged("HatList");
            }
        }
        [JsonIgnore]
        public ObservableCollection<HatItem> HatTypes
        {
            get
            {
                return _HatTypes;
            }
            set {
                _HatTypes = value;
                OnPropertyChanged("HatTypes");
            }
        }
        public double HatSimilarity
        {
            get { return _HatSimilarity; }
            set
            {
                _HatSimilarity = value;
                OnPropertyChanged("HatSimilarity");
            }
        }
        /// <summary>
        /// Reused across calls: ItemSummarySelectionChanged clears and refills it rather than
        /// allocating a new list.
        /// </summary>
        private List<FilterDataItem> FilterDataItemList { get; set; } = null;

        #region For class Initialization
        public HatParam()
        {
            // Assigned through the property, so a change notification is raised; the default
            // similarity is 1.
            HatSimilarity = 1d;
            // Must run in the constructor because the selection handlers read HatTypes without a
            // null check before filtering it.
            GetHatTypes();
            // The auto-property starts as null, so this branch always runs on construction.
            if (FilterDataItemList == null)
            {
                FilterDataItemList = new List<FilterDataItem>();
            }
        }
        /// <summary>
        /// Builds the three-entry list only if absent and subscribes each entry to the summary
        /// handler alone. Calling it again would attach the handler a second time to the same
        /// items.
        /// </summary>
        private void GetHatList()
        {
            if (_HatList == null)
            {
                _HatList = new ObservableCollection<HatItem>
                {
                    new HatItem { IsSelect = false, DisplayStr = Resources.Hat, ValueRequest = "cap_hat" },
                    new HatItem { IsSelect = false, DisplayStr = Resources.KnitHat, ValueRequest = "knit-hat" },
                    new HatItem { IsSelect = false, DisplayStr = Resources.DisplayTextNoHat, ValueRequest = "none" },
                };
            }

            foreach (HatItem p in _HatList)
            {
                p.OnHandleItemSelectionChanged += new FeatureItem.FeatureItem.OnHandleItemSelectionChangedEventHandler(ItemSummarySelectionChanged);
            }
        }

        private void GetHatTypes()
        {
            if (_HatTypes == null)
            {
                _HatTypes = new ObservableCollection<HatItem>
                {
                    new HatItem
                    {
                        // ItemSummarySelectionChanged picks the icon name from ValueRequest: an
                        // entry whose value contains "yes" uses "hat", and any other value uses
                        // "no-hat".
                        IsSelect = false,
                        DisplayStr = Resources.Hat,
                        ValueRequest = "yes",
                        DisplayIcon = FilterFeatureUtils.GetInstance().GetFeatureImage("hat", "disable"),
                        ToolTipText = Resources.Hat
                    },
                    new HatItem { IsSelect = false, DisplayStr = Resources.DisplayTextNoHat, ValueRequest = "none",
                        DisplayIcon = FilterFeatureUtils.GetInstance().GetFeatureImage("no-hat", "disable"),
                        ToolTipText = Resources.DisplayTextNoHat }
                };
            }

            foreach (HatItem p in _HatTypes)
            {
                p.OnHandleItemSelectionChanged += new FeatureItem.FeatureItem.OnHandleItemSelectionChangedEventHandler(ItemSummarySelectionChanged);
                p.OnHandleOtherItemSelectionChanged += new FeatureItem.FeatureItem.OnHandleOtherItemSelectionChangedEventHandler(SelectionOnlyItem);
                p.OnHandlePeoplewatchlistItemSelectionChanged += new FeatureItem.FeatureItem.OnHandlePeoplewatchlistItemSelectionChangedEventHandler(PeopleWatchlistItemSelectionChanged);
            }
        }
        #endregion
        #region For PeopleWatchlistItemSelectionChanged
        public override void PeopleWatchlistItemSelectionChanged()
        {
            // Reset first so that, with nothing selected, the base handler sees an empty string
            // rather than a stale value.
            ItemChanged = string.Empty;
            #region Hat
            // Only the first selected entry is reported, even if both are selected.
            HatItem statusHat = HatTypes.FirstOrDefault(a => a.IsSelect == true);
            if (statusHat != null)
            {
                ItemChanged = statusHat.ValueRequest;
            }
            #endregion

            base.PeopleWatchlistItemSelectionChanged();
        }
        #endregion
        #region For SelectionOnlyItem
        private void SelectionOnlyItem(Constants.FeatureItemType featureItemType)
        {
            if (ItemControlType == Constants.ControlParmeterType.PeopleWatchlist)
            {//For PeopleWatchlist Item Only
                // Other feature item types are ignored, and outside watchlist mode the method does
                // nothing.
                if (featureItemType == Constants.FeatureItemType.HatCapHat)
                {
                    HatItem statusColor = HatTypes.FirstOrDefault(a => a.IsSelect == true);
                    if (statusColor != null)
                    {
                        statusColor.IsFlagNotRaiseChange = true;//Not raise event
                        statusColor.IsSelect = !statusColor.IsSelect;

                        // Cleared right after the toggle so later user clicks on this item raise
                        // their events again.
                        statusColor.IsFlagNotRaiseChange = false;
                    }
                }
            }
        }
        #endregion
        #region For ItemSummarySelectionChanged
        public override void ItemSummarySelectionChanged()
        {
            // Emptied on every call so the list reflects only the current selection.
            FilterDataItemList.Clear();

            // Change icons for display
            if (HatTypes != null)
            {
                foreach (HatItem hatItem in HatTypes)
                {
                    // For example, "yes" maps to "hat" and "none" maps to "no-hat".
                    string dataName = hatItem.ValueRequest.Contains("yes") ? "hat" : "no-hat";

                    // IsSelect is a nullable bool read with .Value, so every entry needs a
                    // non-null selection state when this runs.
                    if (hatItem.IsSelect.Value)
                    {
                        // An empty state string requests the active icon, while "disable" requests
                        // the greyed one.
                        hatItem.DisplayIcon = FilterFeatureUtils.GetInstance().GetFeatureImage(dataName, string.Empty);
                    }
                    else
                    {
                        hatItem.DisplayIcon = FilterFeatureUtils.GetInstance().GetFeatureImage(dataName, "disable");
                    }
                }
            }

            if (HatTypes.Where(a => a.IsSelect.Value).Any())
            {
                foreach (HatItem hatItem in HatTypes)
                {
                    if (hatItem.IsSelect.Value)
                    {
                        // One entry is added per selected item, so selecting both hat and no-hat
                        // sends two Hat-category items.
                        FilterDataItemList.Add(new FilterDataItem { DisplayText = hatItem.DisplayStr, ValueText = hatItem.ValueRequest, Category = Constants.FeatureCategory.Hat });
                    }
                }
            }

            // With nothing selected, a single Hat item with an empty ValueText is sent, so the
            // receiver still gets an entry for this category.
            if (FilterDataItemList.Count == 0)
            {
                FilterDataItemList.Add(new FilterDataItem { ValueText = string.Empty, Category = Constants.FeatureCategory.Hat });
            }
            // Hands the assembled list to the base class, which takes it from here.
            DataItemSelectionChanged(FilterDataItemList);
        }
        #endregion
        #region IDisposable Support
        protected override void Dispose(bool disposing)
        {
            // Guards against releasing the items twice when Dispose is called repeatedly.
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    if (HatTypes != null)
                    {
                        // Each element is cast to IDisposable by the foreach, so every item type
                        // must implement it.
                        foreach (IDisposable hatType in HatTypes)
                        {
                            hatType.Dispose();
                        }
                        HatTypes.Clear();
                        // Assigning null through the property raises a HatTypes change
                        // notification for any bound view.
                        HatTypes = null;
                    }

                    if (HatList != null)
                    {
                        foreach (IDisposable hatList in HatList)
                        {
                            hatList.Dispose();
                        }
                        HatList.Clear();
                        HatList = null;
                    }

                    if (FilterDataItemList != null)
                    {
                        foreach (IDisposable videoFilter in FilterDataItemList)
                        {
                            videoFilter.Dispose();
                        }
                        FilterDataItemList.Clear();
                        FilterDataItemList = null;
                    }

                    // The base class is disposed only on the managed path, where disposing is
                    // true.
                    base.Dispose(true);
                }
            }
            // Set even when disposing is false, so a later Dispose(true) call skips the cleanup
            // above.
            _DisposedValue = true;
        }
        #endregion
    }
}
