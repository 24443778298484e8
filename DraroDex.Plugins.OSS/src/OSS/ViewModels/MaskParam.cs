/*
 * Provides the face-mask filter of a search as two selectable items: "have-mask", which sends
 * "yes", and "no-mask", which sends "none". The constructor builds both items and wires each
 * item's three selection events to handlers in this class. On a selection change,
 * ItemSummarySelectionChanged swaps each item's icon between its active and "disable" image and
 * publishes the selected items as FaceMask filter entries. In a people-watchlist control,
 * SelectionOnlyItem quietly deselects the current choice, and PeopleWatchlistItemSelectionChanged
 * records the chosen value in ItemChanged. Dispose unhooks the same handlers.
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
    /// The face-mask filter of the people search (mask / no mask), built like the hat filter.
    /// </summary>
    public class MaskParam : FeatureParams
    {
        private ObservableCollection<MaskItem> _Masklist;
        /// <summary>
        /// This list is reused across calls. It is cleared at the start of each summary, so it
        /// holds only the current selections.
        /// </summary>
        private List<FilterDataItem> FilterDataItemList { get; set; } = new List<FilterDataItem>();

        [JsonIgnore]
        public ObservableCollection<MaskItem> Masklist
        {
            get { return _Masklist; }
            set { _Masklist = value; OnPropertyChanged("Masklist"); }
        }

        public MaskParam()
        {
            Similarity = 1d;
            _Masklist = new ObservableCollection<MaskItem>
            {
                new MaskItem { IsSelect = false, MaskType = "have-mask", DisplayStr = Resources.Mask, ValueRequest = "yes", ToolTipText = Resources.Mask, DisplayIcon = FilterFeatureUtils.GetInstance().GetFeatureImage("have-mask", "disable") },
                new MaskItem { IsSelect = false, MaskType = "no-mask", DisplayStr = Resources.NoMask, ValueRequest = "none", ToolTipText = Resources.NoMask, DisplayIcon = FilterFeatureUtils.GetInstance().GetFeatureImage("no-mask", "disable") },
            };
            foreach (MaskItem item in _Masklist)
            {
                item.ItemType = Constants.FeatureItemType.Style;
                item.OnHandleItemSelectionChanged += ItemSummarySelectionChanged;
                item.OnHandleOtherItemSelectionChanged += SelectionOnlyItem;
                item.OnHandlePeoplewatchlistItemSelectionChanged += PeopleWatchlistItemSelectionChanged;
            }
        }

        public override void ItemSummarySelectionChanged()
        {
            // After Dispose sets Masklist to null, a late selection event ends here instead of
            // throwing.
            if (_Masklist == null)
            {
                return;
            }
            FilterDataItemList.Clear();
            foreach (MaskItem item in _Masklist)
            {
                // A selected item gets the image with an empty state, and anything whose IsSelect
                // is not true gets the "disable" image.
                item.DisplayIcon = FilterFeatureUtils.GetInstance().GetFeatureImage(item.MaskType, item.IsSelect == true ? string.Empty : "disable");
                if (item.IsSelect == true)
                {
                    FilterDataItemList.Add(new FilterDataItem { DisplayText = item.DisplayStr, ValueText = item.ValueRequest, Category = Constants.FeatureCategory.FaceMask });
                }
            }
            // This is published even when the list is empty, so clearing both items still sends an
            // empty FaceMask filter.
            PublishFilterItems(FilterDataItemList, Constants.FeatureCategory.FaceMask);
        }

        public override void PeopleWatchlistItemSelectionChanged()
        {
            // Example: with only the mask item selected, ItemChanged becomes "yes"; with nothing
            // selected, it becomes an empty string.
            ItemChanged = Masklist.FirstOrDefault(a => a.IsSelect == true)?.ValueRequest ?? string.Empty;
            base.PeopleWatchlistItemSelectionChanged();
        }

        /// <summary>In a people watchlist only one of mask / no mask may be chosen.</summary>
        private void SelectionOnlyItem(Constants.FeatureItemType featureItemType)
        {
            // Outside a people watchlist nothing is deselected, so both items can be chosen and
            // both produce filter entries.
            if (ItemControlType == Constants.ControlParmeterType.PeopleWatchlist)
            {
                DeselectQuietly(Masklist.FirstOrDefault(a => a.IsSelect == true));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Masklist != null)
            {
                foreach (MaskItem item in Masklist)
                {
                    item.OnHandleItemSelectionChanged -= ItemSummarySelectionChanged;
                    item.OnHandleOtherItemSelectionChanged -= SelectionOnlyItem;
                    item.OnHandlePeoplewatchlistItemSelectionChanged -= PeopleWatchlistItemSelectionChanged;
                    item.Dispose();
                }
                // The handlers are removed before the list is dropped, so disposed items no longer
                // call back into this object.
                Masklist = null;
                FilterDataItemList.Clear();
            }
            base.Dispose(disposing);
        }
    }
}
