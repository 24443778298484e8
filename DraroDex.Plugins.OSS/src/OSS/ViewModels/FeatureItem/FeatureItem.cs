using DraroDex.Plugins.OSS.Common;
using System.Windows.Media;

namespace DraroDex.Plugins.OSS.ViewModels.FeatureItem
{
    /// <summary>
    /// One choosable value of an attribute filter (a hair type, a colour ...): its caption,
    /// icon, the value sent to the AI server, and the selection with its notifications.
    /// </summary>
    public class FeatureItem : ViewModelBase
    {
        private bool? _IsSelect = false;
        private bool _IsSelectSimilarColor;
        private ImageSource _DisplayIcon;

        public delegate void OnHandleItemSelectionChangedEventHandler();
        public delegate void OnHandleOtherItemSelectionChangedEventHandler(Constants.FeatureItemType featureItemType);
        public delegate void OnHandlePeoplewatchlistItemSelectionChangedEventHandler();

        /// <summary>Raised after the selection changed, to rebuild the filter summary.</summary>
        public event OnHandleItemSelectionChangedEventHandler OnHandleItemSelectionChanged;

        /// <summary>Raised before an item is selected, so a single-choice filter can unselect the previous one.</summary>
        public event OnHandleOtherItemSelectionChangedEventHandler OnHandleOtherItemSelectionChanged;

        /// <summary>Raised after the selection changed, for the watchlist value.</summary>
        public event OnHandlePeoplewatchlistItemSelectionChangedEventHandler OnHandlePeoplewatchlistItemSelectionChanged;

        public string DisplayStr { get; set; }
        public string ToolTipText { get; set; }
        public string ValueRequest { get; set; }
        public string PathData { get; set; }
        public Constants.FeatureItemType ItemType { get; set; }

        /// <summary>Set while the code changes IsSelect without notifying.</summary>
        public bool IsFlagNotRaiseChange { get; set; }

        public ImageSource DisplayIcon
        {
            get => _DisplayIcon;
            set { _DisplayIcon = value; OnPropertyChanged(); }
        }

        public bool? IsSelect
        {
            get => _IsSelect;
            set
            {
                if (!IsFlagNotRaiseChange && value == true && _IsSelect != true)
                {
                    OnHandleOtherItemSelectionChanged?.Invoke(ItemType);
                }
                _IsSelect = value;
                OnPropertyChanged();
                if (!IsFlagNotRaiseChange)
                {
                    OnHandleItemSelectionChanged?.Invoke();
                    OnHandlePeoplewatchlistItemSelectionChanged?.Invoke();
                }
            }
        }

        /// <summary>True when the colour is shown as similar to the chosen one.</summary>
        public bool IsSelectSimilarColor
        {
            get => _IsSelectSimilarColor;
            set { _IsSelectSimilarColor = value; OnPropertyChanged(); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                OnHandleItemSelectionChanged = null;
                OnHandleOtherItemSelectionChanged = null;
                OnHandlePeoplewatchlistItemSelectionChanged = null;
                _DisplayIcon = null;
            }
            base.Dispose(disposing);
        }
    }
}
