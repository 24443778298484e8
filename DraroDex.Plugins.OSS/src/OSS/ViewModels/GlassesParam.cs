/*
 * Offers a two-choice sunglasses filter (sunglasses / none) as a view model built on
 * FeatureParams. The constructor builds both GlassesItem options and subscribes three of their
 * events, so each selection change on an option runs a handler here. ItemSummarySelectionChanged
 * rebuilds FilterDataItemList under the Sunglasses category and passes it to the base class.
 * PeopleWatchlistItemSelectionChanged keeps only one value in ItemChanged, and SelectionOnlyItem
 * flips the selected option in PeopleWatchlist mode. Dispose tears down the options and then the
 * filter entries.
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
    /// 太陽眼鏡區塊ViewModel
    /// </summary>
    public class GlassesParam : FeatureParams
    {
        /// <summary>
        /// Backing field used by the handlers; null once RemoveHandlerGlassesParam has run.
        /// </summary>
        private ObservableCollection<GlassesItem> _GlassesList;

        /// <summary>
        /// Keeps the option list out of Newtonsoft serialization; FilterDataItemList has no such
        /// attribute.
        /// </summary>
        [JsonIgnore]
        public ObservableCollection<GlassesItem> GlassesList
        {
            get { return this._GlassesList; }
            // Stores and notifies only; subscriptions stay on the items built in the constructor.
            set { this._GlassesList = value; this.OnPropertyChanged("GlassesList"); }
        }

        public List<FilterDataItem> FilterDataItemList { get; set; }

        /// <summary>
        /// 初始化太陽眼鏡區塊物件
        /// </summary>
        public GlassesParam() : base()
        {
            this.Similarity = 1;

            if (this._GlassesList == null)
            {
                // Sunglasses first, sending "yes", then no sunglasses, sending "none"; both
                // unselected, and the order decides which wins in FirstOrDefault.
                this._GlassesList = new ObservableCollection<GlassesItem>
                {
                    new GlassesItem
                    {
                        IsSelect = false,
                        DisplayStr = Resources.SunGlasses,
                        ValueRequest = "yes",
                    },//有戴太陽眼鏡
                    new GlassesItem
                    {
                        IsSelect = false,
                        DisplayStr = Resources.NoGlasses,
                        ValueRequest = "none",
                    }//無戴太陽眼鏡
                };
            }

            // 註冊選項的相關事件
            foreach (GlassesItem item in this._GlassesList)
            {
                // All three handlers go on each option, and RemoveHandlerGlassesParam removes the
                // same three.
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
        private void RemoveHandlerGlassesParam()
        {
            if (this.GlassesList != null)
            {
                foreach (GlassesItem item in this.GlassesList)
                {
                    item.OnHandleItemSelectionChanged -= this.ItemSummarySelectionChanged;
                    item.OnHandleOtherItemSelectionChanged -= this.SelectionOnlyItem;
                    item.OnHandlePeoplewatchlistItemSelectionChanged -= this.PeopleWatchlistItemSelectionChanged;
                    // Each option loses its handlers before being disposed.
                    item.Dispose();
                }

                this.GlassesList.Clear();
                // Through the property, so bindings are told the list is now null;
                // ItemSummarySelectionChanged then returns at its guard.
                this.GlassesList = null;
            }
        }

        #region FeatureParams 的實作
        /// <summary>
        /// 處理項目被選取/取消後發生的事件，並組合項目為摘要文字
        /// </summary>
        public override void ItemSummarySelectionChanged()
        {
            if (this._GlassesList == null)
            {
                return;
            }

            // The same list instance is emptied and refilled each time.
            this.FilterDataItemList.Clear();

            if (this._GlassesList.Any(a => a.IsSelect.Value))
            {
                foreach (GlassesItem item in this._GlassesList)
                {
                    // IsSelect is read through .Value, so each option's IsSelect must hold a value
                    // here.
                    if (item.IsSelect.Value)
                    {
                        // One Sunglasses entry per selected option: with only the first selected,
                        // a single entry with ValueText "yes" is sent.
                        this.FilterDataItemList.Add(new FilterDataItem
                        {
                            DisplayText = item.DisplayStr,
                            ValueText = item.ValueRequest,
                            Category = Constants.FeatureCategory.Sunglasses,
                        });
                    }
                }
            }

            // With nothing selected, one placeholder with empty ValueText is sent, so the base
            // never gets an empty list.
            if (this.FilterDataItemList.Count == 0)
            {
                this.FilterDataItemList.Add(new FilterDataItem
                {
                    ValueText = string.Empty,
                    Category = Constants.FeatureCategory.Sunglasses,
                });
            }

            base.DataItemSelectionChanged(this.FilterDataItemList);
        }

        /// <summary>
        /// 處理項目被選取/取消後，組合項目為 PeopleWatchlist 字串
        /// </summary>
        public override void PeopleWatchlistItemSelectionChanged()
        {
            // Reset so that no selection leaves an empty string rather than the last value.
            this.ItemChanged = string.Empty;

            // First selected option only; with both selected, "yes" is used.
            GlassesItem temp = this.GlassesList.FirstOrDefault(a => a.IsSelect.Value);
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
            // Only PeopleWatchlist mode turns an option off; other modes allow both options at
            // once.
            if (this.ItemControlType == Constants.ControlParmeterType.PeopleWatchlist)
            {
                GlassesItem temp = this.GlassesList.FirstOrDefault(a => a.IsSelect.Value);
                if (temp != null)
                {
                    // The first option still selected is switched off, with IsFlagNotRaiseChange
                    // held true only for that assignment.
                    temp.IsFlagNotRaiseChange = true;
                    temp.IsSelect = !temp.IsSelect;
                    temp.IsFlagNotRaiseChange = false;
                }
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Options are detached and disposed before the filter entries are disposed and the
            // list set to null; base.Dispose runs last.
            this.RemoveHandlerGlassesParam();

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
