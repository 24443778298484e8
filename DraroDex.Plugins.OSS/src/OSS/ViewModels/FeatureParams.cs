using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Models;
using System.Collections.Generic;
using System.Linq;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// Base of one people/vehicle attribute filter (age, gender, hair, bag ...): the chosen
    /// values, the colour options (excluded colours, similar colours) and the notifications
    /// that the filter's summary or its watchlist value changed.
    /// </summary>
    public class FeatureParams : ViewModelBase
    {
        /// <summary>Colours counted as similar to each colour (ColorValue names).</summary>
        protected readonly Dictionary<string, List<string>> similarColor = new Dictionary<string, List<string>>
        {
            { "black", new List<string> { "gray", "navy" } },
            { "white", new List<string> { "beige", "gray" } },
            { "gray", new List<string> { "black", "white" } },
            { "red", new List<string> { "orange", "pink", "brown" } },
            { "orange", new List<string> { "red", "yellow", "brown" } },
            { "yellow", new List<string> { "orange", "gold", "beige" } },
            { "green", new List<string> { "aqua" } },
            { "blue", new List<string> { "navy", "aqua", "purple" } },
            { "navy", new List<string> { "blue", "black" } },
            { "purple", new List<string> { "violet", "pink", "blue" } },
            { "violet", new List<string> { "purple", "pink" } },
            { "pink", new List<string> { "red", "violet" } },
            { "brown", new List<string> { "beige", "orange" } },
            { "beige", new List<string> { "brown", "white" } },
            { "gold", new List<string> { "yellow", "golden" } },
            { "golden", new List<string> { "gold", "yellow" } },
            { "aqua", new List<string> { "blue", "green" } },
        };

        /// <summary>Vehicle colours counted as similar to each vehicle colour.</summary>
        protected readonly Dictionary<string, List<string>> similarColorVehicle = new Dictionary<string, List<string>>
        {
            { "black", new List<string> { "gray" } },
            { "gray", new List<string> { "black", "white" } },
            { "white", new List<string> { "gray", "beige" } },
            { "beige", new List<string> { "white", "brown", "golden" } },
            { "brown", new List<string> { "beige", "red" } },
            { "red", new List<string> { "brown", "orange", "pink" } },
            { "orange", new List<string> { "red", "yellow" } },
            { "yellow", new List<string> { "orange", "golden" } },
            { "golden", new List<string> { "yellow", "beige" } },
            { "green", new List<string> { "blue" } },
            { "blue", new List<string> { "navy", "green" } },
            { "navy", new List<string> { "blue" } },
            { "purple", new List<string> { "violet", "pink" } },
            { "violet", new List<string> { "purple" } },
            { "pink", new List<string> { "red", "purple" } },
        };

        protected bool _DisposedValue;

        private double _Similarity;
        private bool _IsExcluded;
        private bool _IsIncludedSimilar;
        private bool _IsEnabledSimilar;
        private bool _IsEnabledExcluded = true;

        public delegate void OnHandleDataItemChangedEventHandler(List<FilterDataItem> listItemChanged);
        public delegate void OnHandlePeopleWatchlistItemChangedEventHandler(FeatureParams featureParams);

        /// <summary>Raised with the filter's chosen values whenever they change.</summary>
        public event OnHandleDataItemChangedEventHandler OnHandleDataItemChanged;

        /// <summary>Raised in watchlist mode when the single chosen value (ItemChanged/ItemColorChanged) changes.</summary>
        public event OnHandlePeopleWatchlistItemChangedEventHandler OnHandlePeopleWatchlistItemChanged;

        /// <summary>Search filter or watchlist registration (one value per attribute).</summary>
        public Constants.ControlParmeterType ItemControlType { get; set; }

        /// <summary>The value chosen in watchlist mode, and its colour.</summary>
        public string ItemChanged { get; set; }
        public string ItemColorChanged { get; set; }

        /// <summary>"yes" when the chosen colours are excluded, else "no".</summary>
        public string ColorExcludedValue { get; set; }

        /// <summary>The colour whose similar colours are included.</summary>
        public string ColorIncludedValue { get; set; }

        /// <summary>Set while the code changes IsExcluded itself.</summary>
        public bool IsFlagNotChangeExcluded { get; set; }

        public double Similarity
        {
            get => _Similarity;
            set { _Similarity = value; OnPropertyChanged(); }
        }

        public bool IsExcluded
        {
            get => _IsExcluded;
            set { _IsExcluded = value; OnPropertyChanged(); ItemSummarySelectionChanged(); }
        }

        public bool IsIncludedSimilar
        {
            get => _IsIncludedSimilar;
            set { _IsIncludedSimilar = value; OnPropertyChanged(); ItemSummarySelectionChanged(); }
        }

        public bool IsEnabledSimilar
        {
            get => _IsEnabledSimilar;
            set { _IsEnabledSimilar = value; OnPropertyChanged(); }
        }

        public bool IsEnabledExcluded
        {
            get => _IsEnabledExcluded;
            set { _IsEnabledExcluded = value; OnPropertyChanged(); }
        }

        /// <summary>Rebuilds the filter's summary; each attribute filter overrides it.</summary>
        public virtual void ItemSummarySelectionChanged()
        {
            OnPropertyChanged(nameof(ItemChanged));
        }

        /// <summary>Announces the watchlist value; attribute filters set ItemChanged first.</summary>
        public virtual void PeopleWatchlistItemSelectionChanged()
        {
            OnHandlePeopleWatchlistItemChanged?.Invoke(this);
        }

        /// <summary>
        /// Adds the filter entries of a colour list (the same rules the bottoms colours follow):
        /// chosen colours (IsSelect true) and colours marked similar (IsSelect null); with
        /// "include similar" on, only the colour named by currentTag stays chosen and its similar
        /// colours are marked; with it off, the similar marks are cleared. The similar option is
        /// offered only for exactly one chosen colour, exclusion only while not all are chosen.
        /// </summary>
        protected void AddColorFilterItems<T>(IList<T> colors, string currentTag, Constants.FeatureCategory category, List<FilterDataItem> items)
            where T : FeatureItem.FeatureItem
        {
            if (colors == null)
            {
                return;
            }
            void Add(T item, bool similar)
            {
                if (!items.Any(a => a.ValueText == item.ValueRequest))
                {
                    items.Add(new FilterDataItem { DisplayText = item.DisplayStr, ValueText = item.ValueRequest, Category = category, IncludeSimilarColor = similar });
                }
            }
            void Reset(T item)
            {
                item.IsSelect = false;
                item.IsSelectSimilarColor = false;
                items.RemoveAll(a => a.ValueText == item.ValueRequest);
            }
            foreach (T item in colors.Where(a => a.IsSelect != false))
            {
                Add(item, item.IsSelect == null);
            }
            Utilities.IsResetColor = true;
            if (IsIncludedSimilar && colors.Any(a => a.IsSelect == true))
            {
                T baseColor = null;
                foreach (T item in colors)
                {
                    if (item.ValueRequest.Equals(currentTag))
                    {
                        ColorIncludedValue = item.ValueRequest;
                        baseColor = item;
                    }
                    else
                    {
                        Reset(item);
                    }
                }
                if (baseColor != null && similarColor.TryGetValue(baseColor.ValueRequest.ToLower(), out List<string> similarNames))
                {
                    foreach (T item in colors.Where(a => similarNames.Any(n => n.ToLower() == a.ValueRequest) && a != baseColor))
                    {
                        item.IsSelect = null;
                        item.IsSelectSimilarColor = true;
                        Add(item, true);
                    }
                }
            }
            else
            {
                // Without "include similar" (or with nothing chosen) the similar marks go.
                foreach (T item in colors.Where(a => a.IsSelect == null || (IsIncludedSimilar && a.IsSelect == true)).ToList())
                {
                    Reset(item);
                }
            }
            Utilities.IsResetColor = false;
            int countSelected = colors.Count(a => a.IsSelect == true);
            IsEnabledSimilar = countSelected == 1;
            if (countSelected == colors.Count && IsExcluded && IsFlagNotChangeExcluded)
            {
                IsExcluded = false;
            }
            IsEnabledExcluded = countSelected != colors.Count;
            if (IsExcluded)
            {
                items.Add(new FilterDataItem { DisplayText = Properties.Resources.ExcludeSelectedColor, ValueText = "yes", Category = category });
            }
        }

        protected void DataItemSelectionChanged(List<FilterDataItem> listItemChanged)
        {
            OnHandleDataItemChanged?.Invoke(listItemChanged);
        }

        /// <summary>
        /// Hands on the filter's entries; with none chosen, an empty entry of the category tells the
        /// people filter that nothing is chosen here.
        /// </summary>
        protected void PublishFilterItems(List<FilterDataItem> items, Constants.FeatureCategory category)
        {
            if (!items.Any())
            {
                items.Add(new FilterDataItem { ValueText = string.Empty, Category = category });
            }
            DataItemSelectionChanged(items);
        }

        /// <summary>Unticks the item (when there is one) without raising its selection events.</summary>
        protected static void DeselectQuietly(FeatureItem.FeatureItem selected)
        {
            if (selected != null)
            {
                selected.IsFlagNotRaiseChange = true;
                selected.IsSelect = false;
                selected.IsFlagNotRaiseChange = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                OnHandleDataItemChanged = null;
                OnHandlePeopleWatchlistItemChanged = null;
            }
            base.Dispose(disposing);
        }
    }
}
