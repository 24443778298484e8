/*
 * Builds two sleeve-length items and one colour item for each people colour, and hooks all of them
 * to this object through Attach. A summary selection change refreshes each sleeve icon (enabled
 * when selected, "disable" otherwise), then rebuilds the filter item list with sleeves first and
 * colours after, and publishes it under the Top category. In a people watchlist, SelectionOnlyItem
 * keeps at most one sleeve length selected. PeopleWatchlistItemSelectionChanged sends the first
 * chosen sleeve and colour. PeopleColors and ValueOf are static and shared with ShoesParam.
 * Dispose detaches and disposes every item, then nulls both lists.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels.FeatureItem;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// The tops filter of the people search: sleeve length (long/short) and colours, with
    /// excluded and similar colours. It follows the bottoms filter (LowerParam).
    /// </summary>
    public class UpperParam : FeatureParams
    {
        private ObservableCollection<UpperTypeItem> _UpperTypeList;
        private ObservableCollection<UpperColorItem> _UpperColorList;
        private double _UpperTypeSimilarity = 1d;
        private double _UpperColorSimilarity = 1d;
        /// <summary>
        /// Reused and cleared on every rebuild; it holds only the current selection.
        /// </summary>
        private List<FilterDataItem> FilterDataItemList { get; set; } = new List<FilterDataItem>();

        [JsonIgnore]
        public ObservableCollection<UpperTypeItem> UpperTypeList
        {
            get { return _UpperTypeList; }
            set { _UpperTypeList = value; OnPropertyChanged("UpperTypeList"); }
        }

        [JsonIgnore]
        public ObservableCollection<UpperColorItem> UpperColorList
        {
            get { return _UpperColorList; }
            set { _UpperColorList = value; OnPropertyChanged("UpperColorList"); }
        }

        public double UpperTypeSimilarity
        {
            get { return _UpperTypeSimilarity; }
            set { _UpperTypeSimilarity = value; OnPropertyChanged("UpperTypeSimilarity"); }
        }

        public double UpperColorSimilarity
        {
            get { return _UpperColorSimilarity; }
            set { _UpperColorSimilarity = value; OnPropertyChanged("UpperColorSimilarity"); }
        }

        public UpperParam()
        {
            // For each sleeve item, UpperType, ValueRequest and the image key are the same string.
            // That lets ItemSummarySelectionChanged look up the icon from UpperType. Both items
            // start with the "disable" icon because nothing is selected yet.
            _UpperTypeList = new ObservableCollection<UpperTypeItem>
            {
                new UpperTypeItem { IsSelect = false, UpperType = "long-sleeves", DisplayStr = Resources.LongSleeves, ValueRequest = "long-sleeves", ToolTipText = Resources.LongSleeves, DisplayIcon = FilterFeatureUtils.GetInstance().GetFeatureImage("long-sleeves", "disable") },
                new UpperTypeItem { IsSelect = false, UpperType = "short-sleeves", DisplayStr = Resources.ShortSleeves, ValueRequest = "short-sleeves", ToolTipText = Resources.ShortSleeves, DisplayIcon = FilterFeatureUtils.GetInstance().GetFeatureImage("short-sleeves", "disable") },
            };
            // The hex key becomes UpperColor, and the caption is mapped to its request value by
            // ValueOf.
            _UpperColorList = new ObservableCollection<UpperColorItem>(PeopleColors().Select(c => new UpperColorItem { IsSelect = false, UpperColor = c.Key, DisplayStr = c.Value, ValueRequest = ValueOf(c.Value), ToolTipText = c.Value }));
            foreach (UpperTypeItem item in _UpperTypeList)
            {
                // Style marks a sleeve item. SelectionOnlyItem limits only Style items to a single
                // choice, so colour items get Color.
                item.ItemType = Constants.FeatureItemType.Style;
                Attach(item);
            }
            foreach (UpperColorItem item in _UpperColorList)
            {
                item.ItemType = Constants.FeatureItemType.Color;
                Attach(item);
            }
        }

        /// <summary>The eleven people colours (hex code, caption), as the other clothing filters list them.</summary>
        internal static List<KeyValuePair<string, string>> PeopleColors()
        {
            // A new list is built on every call. Its order sets the order of the colour items in
            // every filter that uses it.
            return new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("#000000", Resources.Black), new KeyValuePair<string, string>("#808080", Resources.Gray),
                new KeyValuePair<string, string>("#FEFEFE", Resources.White), new KeyValuePair<string, string>("#81481F", Resources.Brown),
                new KeyValuePair<string, string>("#EA5428", Resources.Orange), new KeyValuePair<string, string>("#FEFE54", Resources.Yellow),
                new KeyValuePair<string, string>("#377E22", Resources.Green), new KeyValuePair<string, string>("#0000F4", Resources.Blue),
                new KeyValuePair<string, string>("#9400D3", Resources.Purple), new KeyValuePair<string, string>("#FF69B4", Resources.Pink),
                new KeyValuePair<string, string>("#D00404", Resources.Red),
            };
        }

        /// <summary>The request value (ColorValue name) of a colour caption.</summary>
        internal static string ValueOf(string caption)
        {
            // Keyed by the localized captions and rebuilt on every call. For example,
            // Resources.Black gives ColorValue.black, returned as "black". A caption not found in
            // PeopleColors throws KeyNotFoundException.
            var values = new Dictionary<string, Constants.ColorValue>
            {
                { Resources.Black, Constants.ColorValue.black }, { Resources.Gray, Constants.ColorValue.gray }, { Resources.White, Constants.ColorValue.white },
                { Resources.Brown, Constants.ColorValue.brown }, { Resources.Orange, Constants.ColorValue.orange }, { Resources.Yellow, Constants.ColorValue.yellow },
                { Resources.Green, Constants.ColorValue.green }, { Resources.Blue, Constants.ColorValue.blue }, { Resources.Purple, Constants.ColorValue.purple },
                { Resources.Pink, Constants.ColorValue.pink }, { Resources.Red, Constants.ColorValue.red },
            };
            return values[caption].ToString();
        }

        private void Attach(FeatureItem.FeatureItem item)
        {
            // Each item gets the same three handlers; Detach removes exactly these three.
            item.OnHandleItemSelectionChanged += ItemSummarySelectionChanged;
            item.OnHandleOtherItemSelectionChanged += SelectionOnlyItem;
            item.OnHandlePeoplewatchlistItemSelectionChanged += PeopleWatchlistItemSelectionChanged;
        }

        private void Detach(FeatureItem.FeatureItem item)
        {
            item.OnHandleItemSelectionChanged -= ItemSummarySelectionChanged;
            item.OnHandleOtherItemSelectionChanged -= SelectionOnlyItem;
            item.OnHandlePeoplewatchlistItemSelectionChanged -= PeopleWatchlistItemSelectionChanged;
            // The item is disposed here, after it has been unhooked.
            item.Dispose();
        }

        public override void ItemSummarySelectionChanged()
        {
            // Dispose nulls both lists; this guard ignores any event that arrives after that.
            if (_UpperTypeList == null || _UpperColorList == null)
            {
                return;
            }
            foreach (UpperTypeItem item in _UpperTypeList)
            {
                // A selected sleeve uses the empty variant of its image and an unselected one uses
                // "disable", so the icons always match the selection.
                item.DisplayIcon = FilterFeatureUtils.GetInstance().GetFeatureImage(item.UpperType, item.IsSelect == true ? string.Empty : "disable");
            }
            // Cleared before refilling, so the published list never keeps a stale entry.
            FilterDataItemList.Clear();
            foreach (UpperTypeItem item in _UpperTypeList.Where(a => a.IsSelect == true))
            {
                FilterDataItemList.Add(new FilterDataItem { DisplayText = item.DisplayStr, ValueText = item.ValueRequest, Category = Constants.FeatureCategory.Top });
            }
            // Colour entries follow the sleeve entries, all under the Top category.
            AddColorFilterItems(_UpperColorList, Utilities.CurrentTagUpper, Constants.FeatureCategory.Top, FilterDataItemList);
            PublishFilterItems(FilterDataItemList, Constants.FeatureCategory.Top);
        }

        /// <summary>The watchlist takes the first chosen sleeve length and colour.</summary>
        public override void PeopleWatchlistItemSelectionChanged()
        {
            // With nothing selected, ItemChanged and ItemColorChanged are empty strings.
            ItemChanged = UpperTypeList.FirstOrDefault(a => a.IsSelect == true)?.ValueRequest ?? string.Empty;
            ItemColorChanged = UpperColorList.FirstOrDefault(a => a.IsSelect == true)?.ValueRequest ?? string.Empty;
            ColorExcludedValue = IsExcluded ? "yes" : "no";
            base.PeopleWatchlistItemSelectionChanged();
        }

        /// <summary>In a people watchlist only one sleeve length may be chosen.</summary>
        private void SelectionOnlyItem(Constants.FeatureItemType featureItemType)
        {
            // Acts only when the control is a people watchlist and the change came from a sleeve
            // item. It quietly deselects the first sleeve that is currently selected; colours are
            // never limited here.
            if (ItemControlType == Constants.ControlParmeterType.PeopleWatchlist && featureItemType == Constants.FeatureItemType.Style)
            {
                DeselectQuietly(UpperTypeList.FirstOrDefault(a => a.IsSelect == true));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Both lists are joined into one copied list, with a null list treated as empty,
                // so a single loop can detach every item.
                foreach (var item in (UpperTypeList ?? new ObservableCollection<UpperTypeItem>()).Cast<FeatureItem.FeatureItem>().Concat(UpperColorList ?? new ObservableCollection<UpperColorItem>()).ToList())
                {
                    Detach(item);
                }
                // Set to null through the setters, so bound views are told and later events hit
                // the null guard.
                UpperTypeList = null;
                UpperColorList = null;
                FilterDataItemList.Clear();
            }
            base.Dispose(disposing);
        }
    }
}
