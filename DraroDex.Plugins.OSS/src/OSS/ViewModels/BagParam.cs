/*
 * Bag filter view model: one list offers bag presence ("yes" or "none") and another offers ten bag
 * colors, and selection changes on any item are turned into FilterDataItemList and passed to
 * DataItemSelectionChanged. The constructor and InitBagColorList subscribe to three events on
 * every item, and RemoveHandlerBagParam, called from Dispose, unsubscribes and disposes them.
 * IsSelect works as three states: true for a picked color, false for unpicked, and null for a
 * color added only as a similar match of the picked one. Utilities.IsResetColor is shared static
 * state; it is set while colors are reset in bulk and always left false when
 * ItemSummarySelectionChanged finishes.
 */
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.ViewModels.FeatureItem;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.ViewModels
{
    public class BagParam : FeatureParams
    {
        /// <summary>
        /// Both item lists are marked JsonIgnore, so Newtonsoft skips them and they are rebuilt by
        /// the constructor instead of being restored from JSON.
        /// </summary>
        private ObservableCollection<BagItem> _BagList;
        private ObservableCollection<BagColorItem> _BagColorList;

        private double _BagColorSimilarity;

        [JsonIgnore]
        public ObservableCollection<BagItem> BagList
        {
            get => _BagList; set
            {
                _BagList = value;
                OnPropertyChanged(nameof(BagList));
            }
        }

        [JsonIgnore]
        public ObservableCollection<BagColorItem> BagColorList
        {
            get => _BagColorList; set
            {
                _BagColorList = value;
                OnPropertyChanged(nameof(BagColorList));
            }
        }

        public double BagColorSimilarity
        {
            get => _BagColorSimilarity; set
            {
                _BagColorSimilarity = value;
                OnPropertyChanged(nameof(BagColorSimilarity));
            }
        }

        /// <summary>
        /// Rebuilt from scratch on every ItemSummarySelectionChanged call; it is the list handed to
        /// DataItemSelectionChanged.
        /// </summary>
        public List<FilterDataItem> FilterDataItemList { get; set; }

        /// <summary>
        /// Both similarity thresholds start at 1. Each preset item is wired to the same three
        /// handlers, so a click on any of them re-runs the filter build.
        /// </summary>
        public BagParam()
        {
            Similarity = 1d;
            _BagColorSimilarity = 1d;
            if (_BagList == null)
            {
                _BagList = new ObservableCollection<BagItem>()
                                                             {
                                                                new BagItem() {IsSelect=false, DisplayStr = Properties.Resources.Bag,ValueRequest="yes" },
                                                                new BagItem() {IsSelect = false,DisplayStr = Properties.Resources.NoBag,ValueRequest="none" },
                                                             };
            }
            foreach (BagItem item in _BagList)
            {
                item.OnHandleItemSelectionChanged += ItemSummarySelectionChanged;
                item.OnHandleOtherItemSelectionChanged += SelectionOnlyItem;
                item.OnHandlePeoplewatchlistItemSelectionChanged += PeopleWatchlistItemSelectionChanged;
            }

            InitBagColorList();

            // Ensures ItemSummarySelectionChanged can call Clear on this list without a null
            // check.
            if (FilterDataItemList == null)
            {
                FilterDataItemList = new List<FilterDataItem>();
            }
        }

        /// <summary>
        /// Builds ten colors, each with a hex swatch, a localized label and tooltip, and a request
        /// value taken from the ColorValue enum name. The request value is what the similar-color
        /// lookup and Utilities.CurrentTagBag are compared against.
        /// </summary>
        private void InitBagColorList()
        {
            try
            {
                if (_BagColorList == null)
                {
                    _BagColorList = new ObservableCollection<BagColorItem>()
                                                                  {
                                                                      new BagColorItem() {IsSelect = false,BagColor="#000000",DisplayStr = Properties.Resources.Black,ValueRequest=ColorValue.black.ToString(),ToolTipText=Properties.Resources.Black},
                                                            new BagColorItem(){IsSelect = false,BagColor="#FEFEFE",DisplayStr = Properties.Resources.White,ValueRequest=ColorValue.white.ToString(),ToolTipText=Properties.Resources.White },
                                                            new BagColorItem(){IsSelect = false,BagColor="#81481F",DisplayStr = Properties.Resources.Brown,ValueRequest=ColorValue.brown.ToString(),ToolTipText=Properties.Resources.Brown },
                                                            new BagColorItem() {IsSelect = false,BagColor="#EA5428",DisplayStr = Properties.Resources.Orange,ValueRequest=ColorValue.orange.ToString(),ToolTipText=Properties.Resources.Orange },
                                                            new BagColorItem() {IsSelect = false,BagColor="#FEFE54",DisplayStr = Properties.Resources.Yellow,ValueRequest=ColorValue.yellow.ToString(),ToolTipText=Properties.Resources.Yellow},
                                                            new BagColorItem()  {IsSelect = false,BagColor="#377E22",DisplayStr = Properties.Resources.Green,ValueRequest=ColorValue.green.ToString(),ToolTipText=Properties.Resources.Green},
                                                            new BagColorItem() {IsSelect = false,BagColor="#0000F4",DisplayStr = Properties.Resources.Blue,ValueRequest=ColorValue.blue.ToString(),ToolTipText=Properties.Resources.Blue },
                                                            new BagColorItem() {IsSelect = false,BagColor="#9400D3",DisplayStr = Properties.Resources.Purple,ValueRequest=ColorValue.purple.ToString(),ToolTipText=Properties.Resources.Purple},
                                                            new BagColorItem() {IsSelect = false,BagColor="#FF69B4",DisplayStr = Properties.Resources.Pink,ValueRequest=ColorValue.pink.ToString(),ToolTipText=Properties.Resources.Pink},
                                                            new BagColorItem() {IsSelect = false,BagColor="#D00404",DisplayStr = Properties.Resources.Red,ValueRequest=ColorValue.red.ToString(),ToolTipText=Properties.Resources.Red }
                                                                  };
                }
                foreach (BagColorItem item in _BagColorList)
                {
                    // Marks every color as FeatureItemType.Color, while bag presence items keep
                    // their own type; SelectionOnlyItem switches on this kind of value.
                    item.ItemType = FeatureItemType.Color;
                    item.OnHandleItemSelectionChanged += ItemSummarySelectionChanged;
                    item.OnHandleOtherItemSelectionChanged += SelectionOnlyItem;
                    item.OnHandlePeoplewatchlistItemSelectionChanged += PeopleWatchlistItemSelectionChanged;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged with the method name and not rethrown, so the constructor
                // still finishes even if only some colors got their handlers.
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Each item is unhooked before it is disposed so it no longer calls back into this object.
        /// The lists are then cleared and set to null through the property setters, which raises
        /// change notifications for bindings.
        /// </summary>
        private void RemoveHandlerBagParam()
        {
            if (BagList != null)
            {
                foreach (BagItem item in BagList)
                {
                    item.OnHandleItemSelectionChanged -= ItemSummarySelectionChanged;
                    item.OnHandleOtherItemSelectionChanged -= SelectionOnlyItem;
                    item.OnHandlePeoplewatchlistItemSelectionChanged -= PeopleWatchlistItemSelectionChanged;
                    item.Dispose();
                }
                BagList.Clear();
                BagList = null;
            }

            if (_BagColorList != null)
            {
                foreach (BagColorItem item in BagColorList)
                {
                    item.OnHandleItemSelectionChanged -= ItemSummarySelectionChanged;
                    item.OnHandleOtherItemSelectionChanged -= SelectionOnlyItem;
                    item.OnHandlePeoplewatchlistItemSelectionChanged -= PeopleWatchlistItemSelectionChanged;
                    item.Dispose();
                }
                BagColorList.Clear();
                BagColorList = null;
            }
        }

        /// <summary>
        /// Rebuilds the filter in fixed order: presence entries, color entries, the exclude flag,
        /// and an empty placeholder if nothing was chosen. Similar-color handling then adds or
        /// strips entries, IsEnabledSimilar is refreshed, and the result is passed on.
        /// </summary>
        public override void ItemSummarySelectionChanged()
        {
            FilterDataItemList.Clear();

            if (_BagList != null)
            {
                if (_BagList.Any(a => a.IsSelect.Value))
                {
                    foreach (BagItem item in _BagList)
                    {
                        if (item.IsSelect.Value)
                        {
                            // Every selected presence item adds one entry, so picking both "yes"
                            // and "none" yields two entries.
                            FilterDataItemList.Add(new FilterDataItem() { DisplayText = item.DisplayStr, ValueText = item.ValueRequest, Category = FeatureCategory.Bag });
                        }
                    }
                }
            }

            if (_BagColorList != null)
            {
                // Colors are collected only while at least one color is truly selected.
                // Null-marked similar colors are therefore dropped here once no color stays
                // picked.
                if (_BagColorList.Any(a => a.IsSelect.HasValue && a.IsSelect.Value))
                {
                    foreach (BagColorItem item in _BagColorList)
                    {
                        if (item.IsSelect == true)
                        {
                            // Loads the similar-color list before the entry is added, so the
                            // similar-color step below can expand it.
                            GetSimilarColors(item);

                            FilterDataItemList.Add(new FilterDataItem() { DisplayText = item.DisplayStr, ValueText = item.ValueRequest, Category = FeatureCategory.Bag });

                            continue;
                        }

                        if (item.IsSelect == null)
                        {
                            // A null-marked color is a similar match, not a direct pick, so its
                            // entry carries IncludeSimilarColor.
                            FilterDataItemList.Add(new FilterDataItem() { DisplayText = item.DisplayStr, ValueText = item.ValueRequest, Category = FeatureCategory.Bag, IncludeSimilarColor = true });
                        }
                    }
                }
            }

            if (IsExcluded)
            {
                // The exclude option travels as an extra entry with value "yes" under the Bag
                // category, not as a field of the color entries.
                FilterDataItemList.Add(new FilterDataItem() { DisplayText = Properties.Resources.ExcludeSelectedColor, ValueText = "yes", Category = FeatureCategory.Bag });
            }

            if (FilterDataItemList.Count == 0)
            {
                // The placeholder has an empty value and no DisplayText. The removal guards below
                // test the first entry's DisplayText, so they do nothing while only the
                // placeholder is present.
                FilterDataItemList.Add(new FilterDataItem() { ValueText = string.Empty, Category = FeatureCategory.Bag });
            }

            // Stays a fresh, unlisted item unless some color's request value equals
            // Utilities.CurrentTagBag. Its BagSimilarColors is checked before use.
            var similar_color_default = new BagColorItem();
            if (IsIncludedSimilar)
            {
                // With similar colors included and at least one color picked, only the color
                // matching Utilities.CurrentTagBag is kept. Every other color is unselected and
                // its entry removed. For example, with "red" as the current tag and red and blue
                // picked, blue loses its selection and its entry.
                if (BagColorList.Count(a => a.IsSelect.HasValue && a.IsSelect.Value) > 0)
                {
                    Utilities.IsResetColor = true;
                    foreach (BagColorItem item in BagColorList)
                    {
                        if (!item.ValueRequest.Equals(Utilities.CurrentTagBag))
                        {
                            var checkFirstItem = FilterDataItemList.FirstOrDefault(a => a.ValueText.Equals(item.ValueRequest));
                            if (checkFirstItem != null)
                            {
                                FilterDataItemList.Remove(checkFirstItem);
                            }

                            item.IsSelect = false;
                            item.IsSelectSimilarColor = false;
                            continue;
                        }
                        similar_color_default = item;
                        // The kept color also becomes ColorIncludedValue, the anchor for the
                        // expansion below.
                        ColorIncludedValue = item.ValueRequest;
                    }

                    if (similar_color_default.BagSimilarColors != null && similar_color_default.BagSimilarColors.Count > 0)
                    {
                        foreach (string request in similar_color_default.BagSimilarColors)
                        {
                            foreach (BagColorItem item in BagColorList)
                            {
                                // Each listed similar color is compared in lower case. A match
                                // other than the current tag is marked null and flagged as
                                // similar, and its entry gets IncludeSimilarColor, so it is told
                                // apart from the picked color.
                                if (item.ValueRequest.Equals(request.ToLower()) && !request.Equals(Utilities.CurrentTagBag))
                                {
                                    item.IsSelect = null;
                                    item.IsSelectSimilarColor = true;

                                    FilterDataItemList.Add(new FilterDataItem()
                                    {
                                        DisplayText = item.DisplayStr,
                                        ValueText = item.ValueRequest,
                                        Category = FeatureCategory.Bag,
                                        IncludeSimilarColor = true
                                    });
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With similar colors on but no color picked, the loop skips items that are
                    // false. Items still null, which are leftover similar marks, are reset to
                    // false and their entries removed if present.
                    Utilities.IsResetColor = false;
                    foreach (BagColorItem item in BagColorList)
                    {
                        if (item.IsSelect != null)
                        {
                            if (!item.IsSelect.HasValue || !item.IsSelect.Value)
                            {
                                continue;
                            }
                        }

                        item.IsSelect = false;
                        item.IsSelectSimilarColor = false;
                        if (FilterDataItemList != null && FilterDataItemList.Count > 0 && FilterDataItemList.FirstOrDefault().DisplayText != null)
                        {
                            var btn = FilterDataItemList.FirstOrDefault(a => a.ValueText.Equals(item.ValueRequest));
                            if (btn != null)
                            {
                                FilterDataItemList.Remove(btn);
                            }
                        }
                    }
                }
                Utilities.IsResetColor = false;
            }
            else
            {
                // With similar colors turned off, every null-marked similar color is reset to
                // false and its entry removed. Truly picked colors are left as they are.
                Utilities.IsResetColor = true;
                foreach (BagColorItem item in BagColorList)
                {
                    if (item.IsSelect == null)
                    {
                        item.IsSelect = false;
                        item.IsSelectSimilarColor = false;

                        if (FilterDataItemList != null && FilterDataItemList.Count > 0 && FilterDataItemList.FirstOrDefault() != null && FilterDataItemList.FirstOrDefault().DisplayText != null)
                        {
                            var btn = FilterDataItemList.FirstOrDefault(a => a.ValueText.Equals(item.ValueRequest));
                            if (btn != null)
                            {
                                FilterDataItemList.Remove(btn);
                            }
                        }
                    }
                }
                Utilities.IsResetColor = false;
            }

            // The similar-color option is enabled only when exactly one color is truly selected.
            // Null-marked similar colors are not counted, so one pick with three similar colors
            // still counts as one and enables it, while zero or two picks disable it.
            var selectedItem = BagColorList.Count(a => a.IsSelect.HasValue && a.IsSelect.Value);
            IsEnabledSimilar = selectedItem == 1 ? true : false;
            DataItemSelectionChanged(FilterDataItemList);
        }

        /// <summary>
        /// Looks up the lower-cased request value in similarColor. The item's BagSimilarColors is
        /// replaced only when the key exists and its list is not null; otherwise it keeps its
        /// earlier value.
        /// </summary>
        private void GetSimilarColors(BagColorItem bagColorItem)
        {
            if (similarColor.ContainsKey(bagColorItem.ValueRequest.ToLower()) && similarColor[bagColorItem.ValueRequest.ToLower()] != null)
            {
                bagColorItem.BagSimilarColors = similarColor[bagColorItem.ValueRequest.ToLower()];
            }
        }

        /// <summary>
        /// Records the first truly selected presence value and the first truly selected color
        /// value, or empty strings if none, plus "yes" or "no" for exclusion, before the base
        /// handler runs.
        /// </summary>
        public override void PeopleWatchlistItemSelectionChanged()
        {
            ItemChanged = string.Empty;
            ItemColorChanged = string.Empty;
            var itemTop = BagList.FirstOrDefault(a => a.IsSelect != null && a.IsSelect.Value);
            if (itemTop != null)
            {
                ItemChanged = itemTop.ValueRequest;
            }
            var itemColorTop = BagColorList.FirstOrDefault(a => a.IsSelect != null && a.IsSelect.Value);
            if (itemColorTop != null)
            {
                ItemColorChanged = itemColorTop.ValueRequest;
            }
            ColorExcludedValue = "no";
            if (IsExcluded)
            {
                ColorExcludedValue = "yes";
            }

            base.PeopleWatchlistItemSelectionChanged();
        }

        /// <summary>
        /// Only acts in PeopleWatchlist mode. For the given item type it finds the first item whose
        /// IsSelect is true and flips it to false. IsFlagNotRaiseChange is set true for the flip
        /// and reset to false afterwards.
        /// </summary>
        private void SelectionOnlyItem(FeatureItemType featureItemType)
        {
            if (ItemControlType == ControlParmeterType.PeopleWatchlist)
            {
                switch (featureItemType)
                {
                    case FeatureItemType.Style:
                        var itemStyle = BagList.FirstOrDefault(a => a.IsSelect.Value);
                        if (itemStyle != null)
                        {
                            itemStyle.IsFlagNotRaiseChange = true;
                            itemStyle.IsSelect = !itemStyle.IsSelect;
                            itemStyle.IsFlagNotRaiseChange = false;
                        }
                        break;

                    case FeatureItemType.Color:
                        var itemColor = BagColorList.FirstOrDefault(a => a.IsSelect == true);
                        if (itemColor != null)
                        {
                            itemColor.IsFlagNotRaiseChange = true;
                            itemColor.IsSelect = !itemColor.IsSelect;
                            itemColor.IsFlagNotRaiseChange = false;
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Handlers are removed and items disposed before the base class disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            RemoveHandlerBagParam();
            base.Dispose(disposing);
        }
    }
}
