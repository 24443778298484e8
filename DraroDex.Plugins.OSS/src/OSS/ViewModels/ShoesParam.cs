/*
 * Builds one selectable colour item for each people colour in UpperParam's shared table and hooks
 * each item's events back to this object. A summary selection change rebuilds the filter item list
 * with AddColorFilterItems and publishes it under the Shoes category. A watchlist selection change
 * stores the single chosen colour and the excluded flag, then hands over to the base handler.
 * Dispose unhooks and disposes every item and then drops the list.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.ViewModels.FeatureItem;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// The shoes filter of the people search: shoe colours, with excluded and similar colours,
    /// under the same rules as the tops and bottoms colours.
    /// </summary>
    public class ShoesParam : FeatureParams
    {
        private ObservableCollection<ShoesColorItem> _ShoesColorList;
        private double _ShoesColorSimilarity = 1d;
        /// <summary>
        /// Reused and cleared on every rebuild, so it holds only the latest selection.
        /// </summary>
        private List<FilterDataItem> FilterDataItemList { get; set; } = new List<FilterDataItem>();

        [JsonIgnore]
        public ObservableCollection<ShoesColorItem> ShoesColorList
        {
            get { return _ShoesColorList; }
            set { _ShoesColorList = value; OnPropertyChanged("ShoesColorList"); }
        }

        public double ShoesColorSimilarity
        {
            get { return _ShoesColorSimilarity; }
            set { _ShoesColorSimilarity = value; OnPropertyChanged("ShoesColorSimilarity"); }
        }

        public ShoesParam()
        {
            Similarity = 1d;
            // The hex key is kept as ShoesColor. The caption is turned into the request value by
            // UpperParam.ValueOf, so every caption here must come from PeopleColors.
            _ShoesColorList = new ObservableCollection<ShoesColorItem>(UpperParam.PeopleColors().Select(c => new ShoesColorItem { IsSelect = false, ShoesColor = c.Key, DisplayStr = c.Value, ValueRequest = UpperParam.ValueOf(c.Value), ToolTipText = c.Value }));
            foreach (ShoesColorItem item in _ShoesColorList)
            {
                item.ItemType = Constants.FeatureItemType.Color;
                item.OnHandleItemSelectionChanged += ItemSummarySelectionChanged;
                item.OnHandlePeoplewatchlistItemSelectionChanged += PeopleWatchlistItemSelectionChanged;
            }
        }

        public override void ItemSummarySelectionChanged()
        {
            // Dispose sets the list to null; this guard ignores any selection event that arrives
            // after that.
            if (_ShoesColorList == null)
            {
                return;
            }
            FilterDataItemList.Clear();
            AddColorFilterItems(_ShoesColorList, Utilities.CurrentTagShoes, Constants.FeatureCategory.Shoes, FilterDataItemList);
            PublishFilterItems(FilterDataItemList, Constants.FeatureCategory.Shoes);
        }

        public override void PeopleWatchlistItemSelectionChanged()
        {
            // Only the first selected colour reaches the watchlist. With none selected, the value
            // is an empty string.
            ItemColorChanged = ShoesColorList.FirstOrDefault(a => a.IsSelect == true)?.ValueRequest ?? string.Empty;
            // The excluded state travels as the strings "yes" or "no".
            ColorExcludedValue = IsExcluded ? "yes" : "no";
            base.PeopleWatchlistItemSelectionChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && ShoesColorList != null)
            {
                foreach (ShoesColorItem item in ShoesColorList)
                {
                    item.OnHandleItemSelectionChanged -= ItemSummarySelectionChanged;
                    item.OnHandlePeoplewatchlistItemSelectionChanged -= PeopleWatchlistItemSelectionChanged;
                    item.Dispose();
                }
                // Assigned through the setter, so PropertyChanged fires and bound views let go of
                // the disposed items.
                ShoesColorList = null;
                FilterDataItemList.Clear();
            }
            base.Dispose(disposing);
        }
    }
}
