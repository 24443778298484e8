/*
 * Offers a two-choice beard filter (beard / no beard) as a view model built on FeatureParams. The
 * constructor builds both BeardItem options and subscribes three of their events, so a selection
 * change in either item calls back into this class. ItemSummarySelectionChanged rebuilds
 * FilterDataItemList from the selected items and hands it to the base class.
 * PeopleWatchlistItemSelectionChanged reduces the selection to one request value in ItemChanged,
 * and SelectionOnlyItem flips the selected item in PeopleWatchlist mode. Dispose detaches the
 * subscriptions before disposing the items, and leaves the item list null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels.FeatureItem;

using Newtonsoft.Json;
using DraroDex.Plugins.OSS.Common;



namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// 有無鬍子區塊ViewModel
    /// </summary>
    public class BeardParam : FeatureParams
    {
        /// <summary>
        /// Backing field read directly by the handlers; it is null once RemoveHandlerBeardParam has
        /// run.
        /// </summary>
        private ObservableCollection<BeardItem> _BeardList;

        /// <summary>
        /// 有無鬍子項目選單的資料來源
        /// </summary>
        [JsonIgnore]
        public ObservableCollection<BeardItem> BeardList
        {
            get { return this._BeardList; }
            // The setter only stores and notifies; event subscriptions are made once, in the
            // constructor, on the items built there.
            set { this._BeardList = value; this.OnPropertyChanged("BeardList"); }
        }

        /// <summary>
        /// Unlike BeardList, this list carries no JsonIgnore attribute.
        /// </summary>
        public List<FilterDataItem> FilterDataItemList { get; set; }


        /// <summary>
        /// 初始化有無鬍子區塊物件
        /// </summary>
        public BeardParam() : base()
        {
            this.Similarity = 1;

            if (this._BeardList == null)
            {
                // Two options in fixed order, both unselected: beard first, sending "yes", then no
                // beard, sending "none"; this order decides which one FirstOrDefault picks when
                // both are selected.
                this._BeardList = new ObservableCollection<BeardItem>
                {
                    new BeardItem
                    {
                        IsSelect = false,
                        DisplayStr = Resources.Beard,
                        ValueRequest = "yes",
                    },// Beard
                    new BeardItem
                    {
                        IsSelect = false,
                        DisplayStr = Resources.NoBeard,   
                        ValueRequest = "none",      
                    }// No-Beard

                };
            }
            
            // 註冊選項的相關事件
            foreach (BeardItem item in this._BeardList)
            {
                // Each item gets all three handlers, and RemoveHandlerBeardParam removes the same
                // three; an item holding a subscription keeps this object reachable.
                item.OnHandleItemSelectionChanged += this.ItemSummarySelectionChanged;
                item.OnHandleOtherItemSelectionChanged += this.SelectionOnlyItem;
                item.OnHandlePeoplewatchlistItemSelectionChanged += this.PeopleWatchlistItemSelectionChanged;
            }
            if (this.FilterDataItemList == null)
            {
                this.FilterDataItemList = new List<FilterDataItem>();
            }
        }

        /// <summary>
        /// 移除選項相關事件
        /// </summary>
        private void RemoveHandlerBeardParam()
        {
            if (this.BeardList != null)
            {
                foreach (BeardItem item in this.BeardList)
                {
                    item.OnHandleItemSelectionChanged -= this.ItemSummarySelectionChanged;
                    item.OnHandleOtherItemSelectionChanged -= this.SelectionOnlyItem;
                    item.OnHandlePeoplewatchlistItemSelectionChanged -= this.PeopleWatchlistItemSelectionChanged;
                    // Handlers come off each item before that item is disposed.
                    item.Dispose();
                }

                this.BeardList.Clear();
                // Setting through the property raises PropertyChanged with a null list; later
                // ItemSummarySelectionChanged calls then return at once.
                this.BeardList = null;
            }
        }

        #region FeatureParams 的實作
        /// <summary>
        /// 處理項目被選取/取消後發生的事件，並組合項目為摘要文字
        /// </summary>
        public override void ItemSummarySelectionChanged()
        {
            if (this._BeardList == null)
            {
                return;
            }

            // The same list instance is emptied and refilled on every call rather than replaced.
            this.FilterDataItemList.Clear();

            if (this._BeardList.Any(a => a.IsSelect.Value))
            {
                foreach (BeardItem item in this._BeardList)
                {
                    // IsSelect is read through .Value, so every item must hold a value here or an
                    // InvalidOperationException is thrown.
                    if (item.IsSelect.Value)
                    {
                        // One entry per selected item, in list order: with both selected the
                        // entries carry "yes" then "none".
                        this.FilterDataItemList.Add(new FilterDataItem
                        {
                            DisplayText = item.DisplayStr,
                            ValueText = item.ValueRequest,
                            Category = Constants.FeatureCategory.Beard,
                        });
                    }
                }
            }

            // With nothing selected a single placeholder with empty ValueText and no DisplayText
            // is added, so the base always receives at least one Beard entry.
            if (this.FilterDataItemList.Count == 0)
            {
                this.FilterDataItemList.Add(new FilterDataItem
                {
                    ValueText = string.Empty,
                    Category = Constants.FeatureCategory.Beard,
                });
            }

            base.DataItemSelectionChanged(this.FilterDataItemList);
        }

        /// <summary>
        /// 處理項目被選取/取消後，組合項目為 PeopleWatchlist 字串
        /// </summary>
        public override void PeopleWatchlistItemSelectionChanged()
        {
            // Reset first, so with no selection the base sees an empty string rather than the
            // previous value.
            this.ItemChanged = string.Empty;

            // Only the first selected item counts; with both selected, "yes" wins because the
            // beard option comes first.
            BeardItem temp = this.BeardList.FirstOrDefault(a => a.IsSelect.Value);
            if (temp != null)
            {
                this.ItemChanged = temp.ValueRequest;
            }

            base.PeopleWatchlistItemSelectionChanged();
        }

        /// <summary>
        /// 選項被選取，將另一個選項取消
        /// </summary>
        /// <param name="featureItemType">目前被選取項目</param>
        private void SelectionOnlyItem(Constants.FeatureItemType featureItemType)
        {
            // Outside PeopleWatchlist mode both options may stay selected together; only this mode
            // turns one off.
            if (this.ItemControlType == Constants.ControlParmeterType.PeopleWatchlist)
            {
                BeardItem temp = this.BeardList.FirstOrDefault(a => a.IsSelect.Value);
                if (temp != null)
                {
                    // Turns off the first item still selected, with IsFlagNotRaiseChange set to
                    // true only around that one assignment and back to false right after.
                    temp.IsFlagNotRaiseChange = true;
                    temp.IsSelect = !temp.IsSelect;
                    temp.IsFlagNotRaiseChange = false;
                }
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Options are torn down before FilterDataItemList, and base.Dispose runs last.
            this.RemoveHandlerBeardParam();

            if (this.FilterDataItemList != null)
            {
                foreach (FilterDataItem item in this.FilterDataItemList)
                {
                    item.Dispose();
                }
                this.FilterDataItemList.Clear();
                this.FilterDataItemList = null;
            }
            base.Dispose(disposing);
        }


    }
}
