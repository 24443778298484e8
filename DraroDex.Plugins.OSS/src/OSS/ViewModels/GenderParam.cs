/*
 * Offers a two-choice gender filter (male / female) as a view model built on FeatureParams. The
 * constructor creates both GenderItem options and subscribes three of their events, so any
 * selection change on an option calls back into this class. ItemSummarySelectionChanged turns the
 * selected options into FilterDataItem entries for the base class.
 * PeopleWatchlistItemSelectionChanged keeps only one value in ItemChanged, and SelectionOnlyItem
 * flips the selected option in PeopleWatchlist mode. Dispose detaches the handlers and disposes
 * the options, leaving GenderList null.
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
    /// 性別區塊ViewModel
    /// </summary>
    public class GenderParam : FeatureParams
    {
        /// <summary>
        /// Read directly by the handlers; null after RemoveHandlerGenderParam.
        /// </summary>
        private ObservableCollection<GenderItem> _GenderList;

        /// <summary>
        /// 性別項目選單的資料來源
        /// </summary>
        [JsonIgnore]
        public ObservableCollection<GenderItem> GenderList
        {
            get { return this._GenderList; }
            // Only stores and notifies bindings; the event subscriptions belong to the items
            // created in the constructor.
            set { this._GenderList = value; this.OnPropertyChanged("GenderList"); }
        }

        /// <summary>
        /// Refilled in place by ItemSummarySelectionChanged; unlike GenderList it has no JsonIgnore
        /// attribute.
        /// </summary>
        public List<FilterDataItem> FilterDataItemList { get; set; }

        /// <summary>
        /// 初始化性別區塊物件
        /// </summary>
        public GenderParam() : base()
        {
            this.Similarity = 1;

            if (this._GenderList == null)
            {
                // Male comes first and female second; both start unselected, and their request
                // values come from Constants.GenderValue through ToString.
                this._GenderList = new ObservableCollection<GenderItem>
                {
                    new GenderItem
                    {
                        IsSelect = false, 
                        DisplayStr = Resources.Male,
                        ValueRequest = Constants.GenderValue.Male.ToString(),
                    }, // 男性
                    new GenderItem
                    {
                        IsSelect = false, 
                        DisplayStr = Resources.Female,
                        ValueRequest = Constants.GenderValue.Female.ToString(),
                    }, // 女性
                };
            }

            // 註冊選項的相關事件
            foreach (GenderItem item in this._GenderList)
            {
                // Each option gets all three handlers; RemoveHandlerGenderParam must remove the
                // same three so the options stop calling into this object.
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
        private void RemoveHandlerGenderParam()
        {
            if (this.GenderList != null)
            {
                foreach (GenderItem item in this.GenderList)
                {
                    item.OnHandleItemSelectionChanged -= this.ItemSummarySelectionChanged;
                    item.OnHandleOtherItemSelectionChanged -= this.SelectionOnlyItem;
                    item.OnHandlePeoplewatchlistItemSelectionChanged -= this.PeopleWatchlistItemSelectionChanged;
                    // Handlers are removed from an option before it is disposed.
                    item.Dispose();
                }

                this.GenderList.Clear();
                // Assigning through the property raises PropertyChanged with null; afterwards
                // ItemSummarySelectionChanged returns at its guard.
                this.GenderList = null;
            }
        }

        #region FeatureParams 的實作
        /// <summary>
        /// 處理項目被選取/取消後發生的事件，並組合項目為摘要文字
        /// </summary>
        public override void ItemSummarySelectionChanged()
        {
            if (this._GenderList == null)
            {
                return;
            }

            // Clear keeps the same list instance, so it is reused on every call.
            this.FilterDataItemList.Clear();

            if (this._GenderList.Any(a => a.IsSelect.Value))
            {
                foreach (GenderItem item in this._GenderList)
                {
                    // Uses IsSelect.Value, so each option's IsSelect must hold a value when this
                    // runs.
                    if (item.IsSelect.Value)
                    {
                        // Adds one entry per selected option in list order; with both selected,
                        // male's entry comes before female's.
                        this.FilterDataItemList.Add(new FilterDataItem
                        {
                            DisplayText = item.DisplayStr,
                            ValueText = item.ValueRequest,
                            Category = Constants.FeatureCategory.Gender,
                        });
                    }
                }
            }

            // With no option selected, one Gender entry with an empty ValueText and no DisplayText
            // is sent instead of an empty list.
            if (this.FilterDataItemList.Count == 0)
            {
                this.FilterDataItemList.Add(new FilterDataItem
                {
                    ValueText = string.Empty,
                    Category = Constants.FeatureCategory.Gender,
                });
            }

            base.DataItemSelectionChanged(this.FilterDataItemList);
        }

        /// <summary>
        /// 處理項目被選取/取消後，組合項目為 PeopleWatchlist 字串
        /// </summary>
        public override void PeopleWatchlistItemSelectionChanged()
        {
            // Cleared first so that an empty selection yields an empty string.
            this.ItemChanged = string.Empty;

            // Takes the first selected option only; if both are selected, the male value is used.
            GenderItem temp = this.GenderList.FirstOrDefault(a => a.IsSelect.Value);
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
            // Only PeopleWatchlist mode keeps the choice to one option; in other modes this does
            // nothing.
            if (this.ItemControlType == Constants.ControlParmeterType.PeopleWatchlist)
            {
                GenderItem temp = this.GenderList.FirstOrDefault(a => a.IsSelect.Value);
                if (temp != null)
                {
                    // The first option still selected is switched off; IsFlagNotRaiseChange is
                    // true only for that assignment and is reset to false afterwards.
                    temp.IsFlagNotRaiseChange = true;
                    temp.IsSelect = !temp.IsSelect;
                    temp.IsFlagNotRaiseChange = false;
                }
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Detaches and disposes the options, then defers to the base class.
            this.RemoveHandlerGenderParam();
            base.Dispose(disposing);
        }

    }
}
