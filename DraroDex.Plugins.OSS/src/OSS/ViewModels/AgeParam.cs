/*
 * Holds the age filter as four fixed age brackets, each an AgeItem whose selection events the
 * constructor wires back into this class. When a selection changes, ItemSummarySelectionChanged
 * rebuilds FilterDataItemList from the selected brackets and passes it to
 * DataItemSelectionChanged. If no bracket is selected, the list holds one empty-valued Age entry
 * instead. In people-watchlist mode, ItemChanged carries the first selected bracket's request
 * value, and a change in another feature item toggles that bracket off with IsFlagNotRaiseChange
 * set around the toggle.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels.FeatureItem;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.ViewModels
{
    public class AgeParam : FeatureParams
    {
        private ObservableCollection<AgeItem> _AgeList;
        /// <summary>
        /// AgeList is left out of JSON, while FilterDataItemList is not, so the chosen brackets are
        /// carried as filter items.
        /// </summary>
        [JsonIgnoreAttribute]
        public ObservableCollection<AgeItem> AgeList
        {
            get => _AgeList;
            set
            {
                _AgeList = value;
                OnPropertyChanged(nameof(AgeList));
            }
        }

        public List<FilterDataItem> FilterDataItemList { get; set; }

        public AgeParam() : base()
        {
            Similarity = 1;
            if (_AgeList == null)
            {
                // Request values are ranges such as "0-10" plus an open-ended "61+", and every
                // bracket starts unselected.
                _AgeList = new ObservableCollection<AgeItem>
                {
                    new AgeItem { IsSelect = false, DisplayStr = Resources.Child, ValueRequest = "0-10"},
                    new AgeItem { IsSelect = false, DisplayStr = Resources.DisplayTextYoungAdultAge, ValueRequest = "11-20"},
                    new AgeItem { IsSelect = false, DisplayStr = Resources.Adult, ValueRequest = "21-60"},
                    new AgeItem { IsSelect = false, DisplayStr = Resources.DisplayTextSeniorAge, ValueRequest = "61+"}
                };
            }

            // Handlers are attached only to the items present now, so items in a collection later
            // assigned through AgeList get no handlers from here.
            foreach (AgeItem ageItem in _AgeList)
            {
                ageItem.OnHandleItemSelectionChanged += ItemSummarySelectionChanged;
                ageItem.OnHandleOtherItemSelectionChanged += OtherItemSelectionChanged;
                ageItem.OnHandlePeoplewatchlistItemSelectionChanged += PeopleWatchlistItemSelectionChanged;
            }

            if (FilterDataItemList == null)
            {
                FilterDataItemList = new List<FilterDataItem>();
            }
        }

        /// <summary>
        /// Select Age Item
        /// </summary>
        public override void ItemSummarySelectionChanged()
        {
            if (_AgeList == null)
            {
                return;
            }
            // The list is cleared and rebuilt on every call, so it mirrors the current selection.
            // For example, Child and Adult selected gives two entries valued "0-10" and "21-60".
            FilterDataItemList.Clear();
            if (_AgeList.Any(a => a.IsSelect.Value))
            {
                foreach (AgeItem ageItem in AgeList)
                {
                    if (ageItem.IsSelect.Value == true)
                    {
                        FilterDataItemList.Add(new FilterDataItem()
                        {
                            DisplayText = ageItem.DisplayStr,
                            ValueText = ageItem.ValueRequest,
                            Category = FeatureCategory.Age,
                        });
                    }
                }
            }
            // With nothing selected, one placeholder with an empty ValueText is added, so the
            // receiver always gets at least one Age entry.
            if (FilterDataItemList.Count == 0)
            {
                FilterDataItemList.Add(new FilterDataItem()
                {
                    ValueText = string.Empty,
                    Category = FeatureCategory.Age,
                });
            }

            DataItemSelectionChanged(FilterDataItemList);
        }

        public override void PeopleWatchlistItemSelectionChanged()
        {
            // Reset first, so that with no selection ItemChanged stays empty.
            ItemChanged = string.Empty;
            // Only the first selected bracket is used. With Adult and Senior both selected,
            // ItemChanged becomes "21-60".
            var itemSelected = AgeList.FirstOrDefault(a => a.IsSelect.Value == true);
            if (itemSelected != null)
            {
                ItemChanged = itemSelected.ValueRequest;
            }
            // The base handler runs after ItemChanged is set, so it sees the new value.
            base.PeopleWatchlistItemSelectionChanged();
        }

        private void OtherItemSelectionChanged(FeatureItemType featureItemType)
        {
            // Outside people-watchlist mode, changes in other feature items leave the age
            // selection untouched.
            if (ItemControlType == ControlParmeterType.PeopleWatchlist)
            {
                var age = AgeList.FirstOrDefault(a => a.IsSelect.Value == true);
                if (age != null)
                {
                    age.IsFlagNotRaiseChange = true;
                    age.IsSelect = !age.IsSelect;
                    age.IsFlagNotRaiseChange = false;
                }
            }
        }
    }
}
