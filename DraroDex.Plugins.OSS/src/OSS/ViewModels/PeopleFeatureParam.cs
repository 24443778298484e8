/*
 * Holds two people-filter flags and turns them into display items for the filter summary. Setting
 * either flag raises its change notification and then rebuilds the item list, which is passed to
 * the base class through DataItemSelectionChanged. Similarity starts at 1.0.
 */
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.ViewModels
{
    public class PeopleFeatureParam : FeatureParams
    {
        public bool IsWithRecognizableFace
        {
            get { return _IsWithRecognizableFace; }
            set
            {
                _IsWithRecognizableFace = value;
                OnPropertyChanged("IsWithRecognizableFace");
                // The rebuild reads the backing fields, so it must run after the field is
                // assigned.
                ItemSummarySelectionChanged();
            }
        }

        public bool IsColorImageOnly
        {
            get { return _IsColorImageOnly; }
            set
            {
                _IsColorImageOnly = value;
                OnPropertyChanged("IsColorImageOnly");
                ItemSummarySelectionChanged();
            }
        }

        private bool _IsWithRecognizableFace;
        private bool _IsColorImageOnly;

        public List<FilterDataItem> FilterDataItemList { get; set; }

        public PeopleFeatureParam()
        {
            Similarity = 1.0;
            if (FilterDataItemList == null)
            {
                // The list is created once here; ItemSummarySelectionChanged clears and refills
                // this same instance.
                FilterDataItemList = new List<FilterDataItem>();
            }
        }

        public void Reset()
        {
            // Only Similarity is restored; both flags and the item list keep their current values.
            Similarity = 1.0;
        }

        public override void ItemSummarySelectionChanged()
        {
            // Clearing first stops items from the previous flag state from staying in the list.
            FilterDataItemList.Clear();

            if (_IsWithRecognizableFace)
            {
                FilterDataItemList.Add(new FilterDataItem()
                {
                    ValueText = Resources.DisplayTextRecognizableFaceOnly,
                    Category = Constants.FeatureCategory.PeopleFeature
                });
            }

            if (_IsColorImageOnly)
            {
                FilterDataItemList.Add(new FilterDataItem()
                {
                    ValueText = Resources.DisplayTextWithColorImageOnly,
                    Category = Constants.FeatureCategory.PeopleFeature
                });
            }

            // With both flags false, one empty-text item is added, so the base always gets at
            // least one item. With both flags true, it gets two items: face first, then color.
            if (FilterDataItemList.Count == 0)
            {
                FilterDataItemList.Add(new FilterDataItem()
                {
                    ValueText = string.Empty,
                    Category = Constants.FeatureCategory.PeopleFeature
                });
            }

            base.DataItemSelectionChanged(FilterDataItemList);
        }
    }
}
