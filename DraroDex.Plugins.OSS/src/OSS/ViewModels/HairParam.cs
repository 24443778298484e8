/*
 * Holds the hair-style and hair-color filter options and turns the user's picks into filter
 * entries. The constructor builds two fixed item lists and subscribes this object to each item's
 * three selection events. When any item changes, ItemSummarySelectionChanged refreshes the style
 * icons and rebuilds FilterDataItemList from the selected styles, then the selected colors, then
 * the exclude flag. It also updates the similarity and exclude enable flags before passing the
 * list on. In watchlist mode, PeopleWatchlistItemSelectionChanged records the first selected style
 * and color, and SelectionOnlyItem clears the current style pick.
 */
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.ViewModels.FeatureItem;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using static DraroDex.Plugins.OSS.Common.Constants;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.ViewModels
{
    public class HairParam : FeatureParams
    {
        #region Declaration

        private ObservableCollection<HairTypeItem>? _HairTypeList;
        private ObservableCollection<HairColorItem>? _HairColorList;
        /// <summary>
        /// Both similarity fields are set to 1 in the constructor.
        /// </summary>
        private double _HairTypesimilarity;
        private double _HairColorSimilarity;
        #endregion

        #region Properties

        /// <summary>
        /// Newtonsoft skips the two option lists when serializing. The similarity values and
        /// FilterDataItemList are still written.
        /// </summary>
        [JsonIgnore]
        public ObservableCollection<HairTypeItem>? HairTypeList
        {
            get => _HairTypeList;
            set
            {
                _HairTypeList = value;
                OnPropertyChanged("HairTypeList");
            }
        }

        [JsonIgnore]
        public ObservableCollection<HairColorItem>? HairColorList
        {
            get => _HairColorList;
            set
            {
                _HairColorList = value;
                OnPropertyChanged("HairColorList");
            }
        }

        public double HairTypeSimilarity
        {
            get => _HairTypesimilarity;
            set
            {
                _HairTypesimilarity = value;
                OnPropertyChanged("HairTypeSimilarity");
            }
        }

        public double HairColorSimilarity
        {
            get => _HairColorSimilarity;
            set
            {
                _HairColorSimilarity = value;
                OnPropertyChanged("HairColorSimilarity");
            }
        }

        /// <summary>
        /// ItemSummarySelectionChanged clears and refills this same list instance rather than
        /// replacing it. Anything holding a reference to it sees each rebuild.
        /// </summary>
        public List<FilterDataItem> FilterDataItemList { get; set; }
        #endregion

        public HairParam()
        {
            // The backing fields are written directly, so no property-change notifications fire
            // during construction.
            _HairTypesimilarity = 1;
            _HairColorSimilarity = 1;
            // Both lists must exist before any handler runs, because ItemSummarySelectionChanged
            // reads both without a null check on the color list.
            GetHairTypeList();
            GetHairColorList();
            // This makes sure ItemSummarySelectionChanged has a list to Clear on its first call.
            if (FilterDataItemList == null)
            {
                FilterDataItemList = [];
            }
        }

        private void GetHairTypeList()
        {
            try
            {
                // The default items are created only when no list exists yet. The loop below still
                // attaches handlers to whatever list is present. Calling this again would
                // subscribe the same handlers a second time.
                if (_HairTypeList == null)
                {
                    _HairTypeList =
                    [
                        new HairTypeItem
                        {
                            // Items start unselected, so their initial icon is the "disable"
                            // variant. ItemSummarySelectionChanged swaps to the active image once
                            // an item is selected.
                            IsSelect = false,
                            DisplayStr = Properties.Resources.LongLower,
                            HairType = "long-hair",
                            ValueRequest = "long-hair",
                            DisplayIcon = PeopleFeatureUtils.GetInstance().GetFeatureImage("long-hair", "disable"),
                            ToolTipText = Properties.Resources.LongHair
                        },
                        new HairTypeItem
                        {
                            IsSelect = false,
                            DisplayStr = Properties.Resources.ShortLower,
                            HairType = "short-hair",
                            ValueRequest = "short-hair",
                            DisplayIcon = PeopleFeatureUtils.GetInstance().GetFeatureImage("short-hair", "disable"),
                            ToolTipText = Properties.Resources.ShortHair
                        }
                    ];
                }
                foreach (var item in _HairTypeList)
                {
                    // Tagging the items as Style is what lets SelectionOnlyItem act on style items
                    // only.
                    item.ItemType = FeatureItemType.Style;
                    item.OnHandleItemSelectionChanged += new FeatureItem.FeatureItem.OnHandleItemSelectionChangedEventHandler(ItemSummarySelectionChanged);
                    item.OnHandleOtherItemSelectionChanged += new FeatureItem.FeatureItem.OnHandleOtherItemSelectionChangedEventHandler(SelectionOnlyItem);
                    item.OnHandlePeoplewatchlistItemSelectionChanged += new FeatureItem.FeatureItem.OnHandlePeoplewatchlistItemSelectionChangedEventHandler(PeopleWatchlistItemSelectionChanged);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged with the method name and swallowed, so construction
                // continues even if the list or its handlers were only partly set up.
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void GetHairColorList()
        {
            try
            {
                if (_HairColorList == null)
                {
                    // HairColor holds the swatch color shown to the user. ValueRequest is the enum
                    // member name, for example ColorValue.gray.ToString() gives "gray".
                    _HairColorList =
                    [
                        new HairColorItem { IsSelect = false, HairColor="#000000", DisplayStr = Properties.Resources.Black, ValueRequest =  ColorValue.black.ToString(),ToolTipText=Properties.Resources.Black},
                        new HairColorItem { IsSelect = false, HairColor="#808080", DisplayStr = Properties.Resources.Gray, ValueRequest =  ColorValue.gray.ToString(),ToolTipText=Properties.Resources.Gray},
                        new HairColorItem { IsSelect = false, HairColor="#FEFEFE", DisplayStr = Properties.Resources.White,ValueRequest =  ColorValue.white.ToString(), ToolTipText = Properties.Resources.White },
                        new HairColorItem { IsSelect = false, HairColor="#81481F", DisplayStr = Properties.Resources.Brown, ValueRequest =  ColorValue.brown.ToString(),ToolTipText=Properties.Resources.Brown},
                        new HairColorItem { IsSelect = false, HairColor="#E18C0B", DisplayStr = Properties.Resources.Gold, ValueRequest =  ColorValue.gold.ToString(),ToolTipText=Properties.Resources.Gold}
                    ];
                }
                foreach (var item in _HairColorList)
                {
                    // These items are tagged as Color, so SelectionOnlyItem ignores them.
                    item.ItemType = FeatureItemType.Color;

                    item.OnHandleItemSelectionChanged += new FeatureItem.FeatureItem.OnHandleItemSelectionChangedEventHandler(ItemSummarySelectionChanged);
                    item.OnHandleOtherItemSelectionChanged += new FeatureItem.FeatureItem.OnHandleOtherItemSelectionChangedEventHandler(SelectionOnlyItem);
                    item.OnHandlePeoplewatchlistItemSelectionChanged += new FeatureItem.FeatureItem.OnHandlePeoplewatchlistItemSelectionChangedEventHandler(PeopleWatchlistItemSelectionChanged);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        public override void ItemSummarySelectionChanged()
        {

            if (_HairTypeList != null)
            {

                foreach (var item in _HairTypeList)
                {
                    // IsSelect is a nullable bool read with .Value. A selected item gets the image
                    // for an empty state string, and an unselected one gets the "disable" image.
                    item.DisplayIcon = item.IsSelect.Value ? PeopleFeatureUtils.GetInstance().GetFeatureImage(item.HairType, string.Empty) : PeopleFeatureUtils.GetInstance().GetFeatureImage(item.HairType, "disable");
                }
            }

            // The list is rebuilt in a fixed order: selected styles, then selected colors, then
            // the exclude entry, then a placeholder if nothing else was added. All entries use the
            // Hair category.
            FilterDataItemList.Clear();
            if (_HairTypeList.Any(a => a.IsSelect.Value))
            {
                var item = _HairTypeList.Where(a => a.IsSelect.Value);
                foreach (var data in item)
                {
                    FilterDataItemList.Add(new FilterDataItem { DisplayText = data.DisplayStr, ValueText = data.ValueRequest, Category = FeatureCategory.Hair });
                }
            }
            if (_HairColorList.Any(a => a.IsSelect.Value))
            {
                var item = _HairColorList.Where(a => a.IsSelect.Value);
                foreach (var data in item)
                {
                    FilterDataItemList.Add(new FilterDataItem { DisplayText = data.DisplayStr, ValueText = data.ValueRequest, Category = FeatureCategory.Hair });
                }
            }


            // Example with five colors: selecting one enables the similarity option; selecting two
            // disables it. Selecting all five disables the exclude option. In that case IsExcluded
            // is also reset to false, but only when it was set and IsFlagNotChangeExcluded is
            // true.
            var countHairColorSelected = HairColorList.Where(x => x.IsSelect.HasValue && x.IsSelect.Value).Count();
            IsEnabledSimilar = countHairColorSelected == 1;
            if (countHairColorSelected == HairColorList.Count() && IsExcluded && IsFlagNotChangeExcluded)
            {
                IsExcluded = false;
            }
            IsEnabledExcluded = !(countHairColorSelected == HairColorList.Count());

            if (IsExcluded)
            {
                // When IsExcluded is set, a "yes" entry is added after the color entries.
                FilterDataItemList.Add(new FilterDataItem { DisplayText = Properties.Resources.ExcludeSelectedColor, ValueText = "yes", Category = FeatureCategory.Hair });
            }

            if (FilterDataItemList.Count == 0)
            {
                // With nothing selected and no exclusion, one entry with an empty ValueText is
                // added. Receivers therefore always get at least one Hair entry.
                FilterDataItemList.Add(new FilterDataItem { ValueText = string.Empty, Category = FeatureCategory.Hair });
            }

            // The rebuilt list goes to the base class only after the enable flags above have been
            // updated.
            DataItemSelectionChanged(FilterDataItemList);
        }

        public override void PeopleWatchlistItemSelectionChanged()
        {
            // Both values are cleared first, so a list with no selection leaves them empty.
            ItemChanged = string.Empty;
            ItemColorChanged = string.Empty;

            // Only the first selected item in list order is recorded. For example, with black and
            // gray both selected, ItemColorChanged becomes "black".
            var itemChanged = HairTypeList.FirstOrDefault(a => a.IsSelect.Value);
            if (itemChanged != null)
                ItemChanged = itemChanged.ValueRequest;

            var itemColorChanged = HairColorList.FirstOrDefault(a => a.IsSelect.Value);
            if (itemColorChanged != null)
                ItemColorChanged = itemColorChanged.ValueRequest;

            // The exclude state is passed on as the string "yes" or "no".
            ColorExcludedValue = "no";
            if (IsExcluded)
            {
                ColorExcludedValue = "yes";
            }

            // The base call comes last so it sees the values set above.
            base.PeopleWatchlistItemSelectionChanged();
        }

        private void SelectionOnlyItem(Constants.FeatureItemType featureItemType)
        {
            // This acts only when the control is in PeopleWatchlist mode and the event came from a
            // style item.
            if (ItemControlType == ControlParmeterType.PeopleWatchlist && featureItemType == FeatureItemType.Style)
            {
                // The item is found through IsSelect.Value being true, so the toggle below always
                // turns it off. This leaves no style selected.
                var item = HairTypeList.FirstOrDefault(a => a.IsSelect.Value);
                if (item != null)
                {
                    // IsFlagNotRaiseChange is set only for the duration of the toggle and cleared
                    // right after.
                    item.IsFlagNotRaiseChange = true;
                    item.IsSelect = !item.IsSelect;
                    item.IsFlagNotRaiseChange = false;
                }
            }
        }
    }
}
