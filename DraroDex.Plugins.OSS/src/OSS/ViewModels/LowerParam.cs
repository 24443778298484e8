/*
 * Holds the filter options for lower-body garments, split into style choices and colour choices,
 * and turns the user's choices into filter entries. Each option item raises three events that are
 * wired back into this instance. When any selection changes, ItemSummarySelectionChanged updates
 * the style icons and rebuilds FilterDataItemList from the selected styles and colours. It then
 * adds or removes similar colours, appends an exclusion entry and passes the list to the base
 * DataItemSelectionChanged. PeopleWatchlistItemSelectionChanged instead records one selected style
 * and one colour value plus an exclude flag before deferring to the base. The constructor must
 * build and wire both lists; Dispose unhooks and disposes them along with the filter entries.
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
using System.Reflection;
using System.Windows;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.ViewModels
{
    public class LowerParam : FeatureParams
    {
        #region Atribute

        /// <summary>
        /// Style options, built and subscribed once in the constructor and unsubscribed and
        /// disposed by RemoveHandlerLowerParam.
        /// </summary>
        private ObservableCollection<LowerTypeItem> _LowerTypeList;
        /// <summary>
        /// Colour options; IsSelect is three-state here: true means explicitly chosen, false means
        /// not chosen, and null marks a colour pulled in as similar to the tagged colour.
        /// </summary>
        private ObservableCollection<LowerColorItem> _LowerColorList;
        /// <summary>
        /// Both similarity values start at 1 in the constructor; in this class they are only stored
        /// and announced through change notifications.
        /// </summary>
        private double _LowerTypeSimilarity;
        private double _LowerColorSimilarity;

        #endregion Atribute

        #region Property

        /// <summary>
        /// JsonIgnore keeps the item collection out of Newtonsoft serialization; a deserialized
        /// instance still gets a fresh list because the parameterless constructor builds it.
        /// </summary>
        [JsonIgnore]

        public ObservableCollection<LowerTypeItem> LowerTypeList
        {
            get
            {
                return _LowerTypeList;
            }
            set
            {
                _LowerTypeList = value;
                // Raising the notification lets bound views react when the whole collection is
                // replaced, including being set to null during teardown.
                OnPropertyChanged("LowerTypeList");
            }
        }

        [JsonIgnore]

        public ObservableCollection<LowerColorItem> LowerColorList
        {
            get
            {
                return _LowerColorList;
            }
            set
            {
                _LowerColorList = value; OnPropertyChanged("LowerColorList");
            }
        }

        public double LowerTypeSimilarity
        {
            get { return _LowerTypeSimilarity; }
            set { _LowerTypeSimilarity = value; OnPropertyChanged("LowerTypeSimilarity"); }
        }

        public double LowerColorSimilarity
        {
            get { return _LowerColorSimilarity; }
            set { _LowerColorSimilarity = value; OnPropertyChanged("LowerColorSimilarity"); }
        }

        /// <summary>
        /// Output of the selection logic; it is cleared and refilled on every
        /// ItemSummarySelectionChanged and then handed to the base class.
        /// </summary>
        public List<FilterDataItem> FilterDataItemList { get; set; }
        #endregion Property

        #region Constructor
        public LowerParam()
        {
            _LowerTypeSimilarity = 1d;
            _LowerColorSimilarity = 1d;
            // Building the lists also subscribes this instance to every item's events, so the
            // instance must be disposed to detach them.
            GetLowerTypeList();
            GetLowerColorList();

            // A new instance has no initializer for this property, so the list is created here;
            // ItemSummarySelectionChanged calls Clear on it without a null check.
            if (FilterDataItemList == null)
            {
                FilterDataItemList = new List<FilterDataItem>();
            }
        }
        #endregion Constructor

        #region Method

        /// <summary>
        /// Creates the style items only when none exist, both unselected and showing the "disable"
        /// icon variant. It then tags each item as Style and subscribes to its events. An exception
        /// is logged and swallowed, so the list may be left only partly wired.
        /// </summary>
        private void GetLowerTypeList()
        {
            try
            {

                if (_LowerTypeList == null)
                {
                    _LowerTypeList = new ObservableCollection<LowerTypeItem>()
                    {
                        new LowerTypeItem() { IsSelect = false, LowerType = "long", DisplayStr = Resources.LongLower, ValueRequest = "long", DisplayIcon = PeopleFeatureUtils.GetInstance().GetFeatureImage("long", "disable"),ToolTipText= Resources.LongLower},
                        new LowerTypeItem() { IsSelect = false, LowerType = "short", DisplayStr = Resources.ShortLower, ValueRequest = "short", DisplayIcon = PeopleFeatureUtils.GetInstance().GetFeatureImage("short", "disable"),ToolTipText = Resources.ShortLower },
                    };
                }
                // Each item reports summary changes, exclusive-selection requests and watchlist
                // changes back into this instance.
                foreach (LowerTypeItem item in _LowerTypeList)
                {
                    item.ItemType = Constants.FeatureItemType.Style;
                    item.OnHandleItemSelectionChanged += ItemSummarySelectionChanged;
                    item.OnHandleOtherItemSelectionChanged += SelectionOnlyItem;
                    item.OnHandlePeoplewatchlistItemSelectionChanged += PeopleWatchlistItemSelectionChanged;
                }
            }
            catch (Exception error)
            {
                Utilities.WriteLogException(error.Message, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Undoes both Get methods: each item is unsubscribed from all three events and disposed,
        /// then each list is cleared and set to null through its property so bound views are
        /// notified.
        /// </summary>
        private void RemoveHandlerLowerParam()
        {
            if (LowerTypeList != null)
            {
                foreach (LowerTypeItem item in LowerTypeList)
                {
                    item.OnHandleItemSelectionChanged -= ItemSummarySelectionChanged;
                    item.OnHandleOtherItemSelectionChanged -= SelectionOnlyItem;
                    item.OnHandlePeoplewatchlistItemSelectionChanged -= PeopleWatchlistItemSelectionChanged;
                    item.Dispose();
                }
                LowerTypeList.Clear();
                LowerTypeList = null;
            }

            if (LowerColorList != null)
            {
                foreach (LowerColorItem item in LowerColorList)
                {
                    item.OnHandleItemSelectionChanged -= ItemSummarySelectionChanged;
                    item.OnHandleOtherItemSelectionChanged -= SelectionOnlyItem;
                    item.OnHandlePeoplewatchlistItemSelectionChanged -= PeopleWatchlistItemSelectionChanged;
                    item.Dispose();
                }
                LowerColorList.Clear();
                LowerColorList = null;
            }
        }
        /// <summary>
        /// Same pattern as the style list: each colour gets a display colour, a localized label
        /// used as text and tooltip, and a request value from the name of the matching ColorValue
        /// member.
        /// </summary>
        private void GetLowerColorList()
        {
            try
            {
                if (_LowerColorList == null)
                {
                    _LowerColorList = new ObservableCollection<LowerColorItem>()
                    {
                        new LowerColorItem() {IsSelect = false, LowerColor = "#000000", DisplayStr = Resources.Black, ValueRequest = Constants.ColorValue.black.ToString(), ToolTipText = Resources.Black},
                        new LowerColorItem() {IsSelect = false, LowerColor = "#808080", DisplayStr = Resources.Gray, ValueRequest = Constants.ColorValue.gray.ToString(), ToolTipText = Resources.Gray},
                        new LowerColorItem() {IsSelect = false, LowerColor = "#FEFEFE", DisplayStr = Resources.White, ValueRequest = Constants.ColorValue.white.ToString(), ToolTipText = Resources.White},
                        new LowerColorItem() {IsSelect = false, LowerColor = "#81481F", DisplayStr = Resources.Brown, ValueRequest = Constants.ColorValue.brown.ToString(), ToolTipText = Resources.Brown},
                        new LowerColorItem() {IsSelect = false, LowerColor = "#EA5428", DisplayStr = Resources.Orange, ValueRequest = Constants.ColorValue.orange.ToString(), ToolTipText = Resources.Orange},
                        new LowerColorItem() {IsSelect = false, LowerColor = "#FEFE54", DisplayStr = Resources.Yellow, ValueRequest = Constants.ColorValue.yellow.ToString(), ToolTipText = Resources.Yellow},
                        new LowerColorItem() {IsSelect = false, LowerColor = "#377E22", DisplayStr = Resources.Green, ValueRequest = Constants.ColorValue.green.ToString(), ToolTipText = Resources.Green},
                        new LowerColorItem() {IsSelect = false, LowerColor = "#0000F4", DisplayStr = Resources.Blue, ValueRequest = Constants.ColorValue.blue.ToString(), ToolTipText = Resources.Blue},
                        new LowerColorItem() {IsSelect = false, LowerColor = "#9400D3", DisplayStr = Resources.Purple, ValueRequest = Constants.ColorValue.purple.ToString(), ToolTipText = Resources.Purple},
                        new LowerColorItem() {IsSelect = false, LowerColor = "#FF69B4", DisplayStr = Resources.Pink, ValueRequest = Constants.ColorValue.pink.ToString(), ToolTipText = Resources.Pink},
                        new LowerColorItem() {IsSelect = false, LowerColor = "#D00404", DisplayStr = Resources.Red, ValueRequest = Constants.ColorValue.red.ToString(), ToolTipText = Resources.Red},
                    };
                }
                // Tagging these as Color matters because SelectionOnlyItem acts only on Style
                // items.
                foreach (LowerColorItem item in _LowerColorList)
                {

                    item.ItemType = Constants.FeatureItemType.Color;
                    item.OnHandleItemSelectionChanged += ItemSummarySelectionChanged;
                    item.OnHandleOtherItemSelectionChanged += SelectionOnlyItem;
                    item.OnHandlePeoplewatchlistItemSelectionChanged += PeopleWatchlistItemSelectionChanged;
                }
            }
            catch (Exception error)
            {
                Utilities.WriteLogException(error.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        #region Override Method

        /// <summary>
        /// Rebuilds the filter in three stages: style icons, entries for chosen styles and colours,
        /// then similar-colour expansion or reset plus the exclusion flag. The finished list goes
        /// to base.DataItemSelectionChanged.
        /// </summary>
        public override void ItemSummarySelectionChanged()
        {
            #region Icon 

            if (_LowerTypeList != null)
            {
                foreach (LowerTypeItem item in _LowerTypeList)
                {
                    // A chosen style shows the icon with an empty variant name, and an unchosen
                    // style shows the "disable" variant.
                    item.DisplayIcon = item.IsSelect.Value
                                         ? PeopleFeatureUtils.GetInstance().GetFeatureImage(item.LowerType, string.Empty)
                                         : PeopleFeatureUtils.GetInstance().GetFeatureImage(item.LowerType, "disable");
                }
            }

            #endregion

            #region Filter Data

            // Rebuilding from empty ensures deselected options do not linger from the previous
            // call.
            FilterDataItemList.Clear();
            if (_LowerTypeList != null)
            {
                if (_LowerTypeList.Any(a => a.IsSelect.HasValue && a.IsSelect.GetValueOrDefault() == true))
                {
                    foreach (LowerTypeItem item in _LowerTypeList)
                    {
                        if (item.IsSelect.Value == true)
                        {
                            FilterDataItemList.Add(new FilterDataItem()
                            {
                                DisplayText = item.DisplayStr,
                                ValueText = item.ValueRequest,
                                Category = Constants.FeatureCategory.Bottom
                            });
                        }
                    }
                }
            }
            if (_LowerColorList != null)
            {
                // The colour loop runs only when at least one colour is explicitly chosen;
                // otherwise no colour entries are added here, including similar ones.
                if (_LowerColorList.Any(a => a.IsSelect.HasValue && a.IsSelect.GetValueOrDefault() == true))
                {
                    foreach (LowerColorItem item in _LowerColorList)
                    {
                        // For an explicitly chosen colour, its similar-colour list is loaded first
                        // so the expansion step below can read it.
                        if ((item.IsSelect.HasValue && item.IsSelect.GetValueOrDefault() == true))
                        {
                            GetSimilarColors(item);
                            FilterDataItemList.Add(new FilterDataItem()
                            {
                                DisplayText = item.DisplayStr,
                                ValueText = item.ValueRequest,
                                Category = Constants.FeatureCategory.Bottom
                            });
                        }
                        else if (item.IsSelect.HasValue == false)
                        {
                            // A null IsSelect is a colour added earlier as similar; it is re-added
                            // with IncludeSimilarColor so the next stage can keep or remove it.
                            FilterDataItemList.Add(new FilterDataItem()
                            {
                                DisplayText = item.DisplayStr,
                                ValueText = item.ValueRequest,
                                Category = Constants.FeatureCategory.Bottom,
                                IncludeSimilarColor = true
                            });
                        }
                    }
                }
            }

            #endregion

            #region --- Similar Colors ---

            // This placeholder ensures the LowerSimilarColors check below finds an empty item, not
            // null, when no colour matches Utilities.CurrentTagLower.
            LowerColorItem lowerColor = new LowerColorItem();
            if (IsIncludedSimilar)
            {
                // With the similar option on and at least one explicit choice, only the colour
                // named by Utilities.CurrentTagLower stays chosen. That colour's similar list is
                // then re-added.
                if (LowerColorList.Count(a => a.IsSelect.HasValue && a.IsSelect.GetValueOrDefault() == true) > 0)
                {
                    // IsResetColor stays true while IsSelect values are changed in code below and
                    // is cleared again after the block.
                    Utilities.IsResetColor = true;
                    foreach (LowerColorItem item in LowerColorList)
                    {
                       
                        // Example: if CurrentTagLower is "red" and red and blue are chosen, blue
                        // is set to false and its entry removed, while red becomes
                        // ColorIncludedValue and the source of similar colours.
                        if (item.ValueRequest.Equals(Utilities.CurrentTagLower) == false)
                        {
                            var existingColor = FilterDataItemList.FirstOrDefault(a => a.ValueText.Equals(item.ValueRequest));
                            if (existingColor != null)
                            {
                                FilterDataItemList.Remove(existingColor);
                            }

                            item.IsSelect = false;
                            item.IsSelectSimilarColor = false;
                        }
                        else
                        {
                            ColorIncludedValue = item.ValueRequest;
                            lowerColor = item;
                        }
                    }

                    if (lowerColor.LowerSimilarColors != null && lowerColor.LowerSimilarColors.Count > 0)
                    {
                        foreach (String i in lowerColor.LowerSimilarColors)
                        {
                            foreach (LowerColorItem j in LowerColorList)
                            {
                                // The match compares the lowercased similar name with
                                // ValueRequest. It skips the tagged colour itself, so that colour
                                // keeps IsSelect true rather than becoming null.
                                if (j.ValueRequest.Equals(i.ToLower()) && !(i.Equals(Utilities.CurrentTagLower)))
                                {
                                    j.IsSelect = null;
                                    j.IsSelectSimilarColor = true;
                                    FilterDataItemList.Add(new FilterDataItem()
                                    {
                                        DisplayText = j.DisplayStr,
                                        ValueText = j.ValueRequest,
                                        Category = Constants.FeatureCategory.Bottom,
                                        IncludeSimilarColor = true
                                    });
                                }
                            }
                        }
                    }
                }
                else
                {
                    // No colour is explicitly chosen, so only null (similar) items pass the skip
                    // below; each is reset to false and its entry removed.
                    Utilities.IsResetColor = false;
                    foreach (LowerColorItem item in LowerColorList)
                    {
                        if (item.IsSelect.HasValue && !item.IsSelect.GetValueOrDefault())
                        {
                            continue;
                        }

                        item.IsSelect = false;
                        item.IsSelectSimilarColor = false;
                        // The removal runs only when the list is non-empty and its first entry has
                        // display text.
                        if (FilterDataItemList != null && FilterDataItemList.Count > 0 && FilterDataItemList.FirstOrDefault().DisplayText != null)
                        {
                            var existingColor = FilterDataItemList.FirstOrDefault(a => a.ValueText.Equals(item.ValueRequest));
                            if (existingColor != null)
                            {
                                FilterDataItemList.Remove(existingColor);
                            }
                        }
                    }
                }
                Utilities.IsResetColor = false;
            }
            else
            {
                // With the similar option off, every null item becomes an ordinary unchosen colour
                // and loses its entry, leaving only explicit choices.
                Utilities.IsResetColor = true;
                foreach (LowerColorItem item in LowerColorList)
                {
                    if (!item.IsSelect.HasValue)
                    {
                        item.IsSelect = false;
                        item.IsSelectSimilarColor = false;
                        if (FilterDataItemList != null && FilterDataItemList.Count > 0 && FilterDataItemList.FirstOrDefault() != null && FilterDataItemList.FirstOrDefault().DisplayText != null)
                        {
                            var existingColor = FilterDataItemList.FirstOrDefault(a => a.ValueText.Equals(item.ValueRequest));
                            if (existingColor != null)
                            {
                                FilterDataItemList.Remove(existingColor);
                            }
                        }
                    }
                }
                Utilities.IsResetColor = false;
            }

            // Only true values count, so similar colours marked null never count as chosen.
            int countSelectedColor = LowerColorList.Where(x => x.IsSelect.HasValue && x.IsSelect.Value).Count();
            // The similar option is enabled only for exactly one chosen colour; for example, one
            // chosen enables it and two chosen disable it.
            IsEnabledSimilar = countSelectedColor == 1 ? true : false;

            // Choosing every colour leaves nothing to exclude. Exclusion is therefore turned off
            // when IsFlagNotChangeExcluded allows it, and the option is disabled.
            if (countSelectedColor == LowerColorList.Count() && IsExcluded && IsFlagNotChangeExcluded)
            {
                IsExcluded = false;
            }
            IsEnabledExcluded = countSelectedColor == LowerColorList.Count() ? false : true;

            // Exclusion is sent as its own Bottom entry with value "yes" after the colour entries.
            if (IsExcluded)
            {
                FilterDataItemList.Add(new FilterDataItem()
                {
                    DisplayText = Resources.ExcludeSelectedColor,
                    ValueText = "yes",
                    Category = Constants.FeatureCategory.Bottom
                });
            }

            // With nothing chosen, an entry with an empty value keeps the list non-empty, so the
            // base still receives a Bottom-category item.
            if (FilterDataItemList.Any() == false)
            {
                FilterDataItemList.Add(new FilterDataItem() { ValueText = string.Empty, Category = Constants.FeatureCategory.Bottom });
            }
            #endregion
            base.DataItemSelectionChanged(FilterDataItemList);
        }

        /// <summary>
        /// Looks up the base similarColor map by the lowercased request value. If the key is
        /// missing or maps to null, the item's LowerSimilarColors is left unchanged.
        /// </summary>
        private void GetSimilarColors(LowerColorItem lowerColorItem)
        {
            if (similarColor.ContainsKey(lowerColorItem.ValueRequest.ToLower()) && similarColor[lowerColorItem.ValueRequest.ToLower()] != null)
            {
                lowerColorItem.LowerSimilarColors = similarColor[lowerColorItem.ValueRequest.ToLower()];
            }
        }

        /// <summary>
        /// Both values are reset to empty first, so a style or colour missing from the selection is
        /// reported as empty and no earlier value is carried over.
        /// </summary>
        public override void PeopleWatchlistItemSelectionChanged()
        {
            ItemChanged = string.Empty;
            ItemColorChanged = string.Empty;
            // Only the first chosen style and first chosen colour are recorded; if black and red
            // are both chosen, black is taken because it comes earlier in the list.
            var tmp = LowerTypeList.FirstOrDefault(a => a.IsSelect.HasValue && a.IsSelect.GetValueOrDefault());
            if (tmp != null)
            {
                ItemChanged = tmp.ValueRequest;
            }
            var item = LowerColorList.FirstOrDefault(a => a.IsSelect.HasValue && a.IsSelect.GetValueOrDefault());
            if (item != null)
            {
                ItemColorChanged = item.ValueRequest;
            }
            // Exclusion is reported as the text "yes" or "no" rather than as a boolean.
            ColorExcludedValue = "no";
            if (IsExcluded)
            {
                ColorExcludedValue = "yes";
            }
            base.PeopleWatchlistItemSelectionChanged();
        }

        #region Method Set
        /// <summary>
        /// Runs only in PeopleWatchlist mode and only for Style requests. It flips the currently
        /// chosen style off, so that one style stays chosen at a time.
        /// </summary>
        private void SelectionOnlyItem(Constants.FeatureItemType featureItemType)
        {
            if (ItemControlType == Constants.ControlParmeterType.PeopleWatchlist)
            {
                #region Long/Short lower

                if (featureItemType == Constants.FeatureItemType.Style)
                {
                    LowerTypeItem lowerTypeItem = LowerTypeList.FirstOrDefault(a => a.IsSelect.Value);
                    if (lowerTypeItem != null)
                    {
                        // IsFlagNotRaiseChange is held true only around the toggle and cleared
                        // right after.
                        lowerTypeItem.IsFlagNotRaiseChange = true;
                        lowerTypeItem.IsSelect = !lowerTypeItem.IsSelect;
                        lowerTypeItem.IsFlagNotRaiseChange = false;
                    }
                }

                #endregion
            }
        }

        #endregion

        #region IDisposible

        /// <summary>
        /// Handlers are removed and items disposed before the filter entries are disposed, and the
        /// base cleanup runs last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            RemoveHandlerLowerParam();
            if (FilterDataItemList != null)
            {
                foreach (FilterDataItem item in FilterDataItemList)
                {
                    item.Dispose();
                }
                FilterDataItemList.Clear();
                FilterDataItemList = null;
            }

            base.Dispose(disposing);
        }
        #endregion IDisposible

        #endregion Override Method

        #endregion Method
    }
}
