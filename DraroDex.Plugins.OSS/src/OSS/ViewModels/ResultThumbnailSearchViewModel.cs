using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Properties;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// The result side of the forensic search: the hits grouped for the list, the timeline (time
    /// headers and hits placed per camera row), the counts, the sort and display-mode choices, the
    /// zoom of the tiles and the hit opened in the detail window.
    /// </summary>
    public class ResultThumbnailSearchViewModel : ViewModelBase
    {
        /// <summary>Width of the timeline in pixels and the number of time headers on it.</summary>
        public const double TimelineWidth = 1200d;
        public const int TimelineHeaderCount = 6;

        private ObservableCollection<ThumbnailSearchItem> _ListThumbnailResult = new ObservableCollection<ThumbnailSearchItem>();
        private ObservableCollection<ThumbnailModel> _ListFinalThumbnailResult = new ObservableCollection<ThumbnailModel>();
        private ObservableCollection<TimeHeader> _ListTimeHeader = new ObservableCollection<TimeHeader>();
        private ObservableCollection<AICameraInfo> _ListCamera = new ObservableCollection<AICameraInfo>();
        private SortItem _SortItemSelected;
        private ModeDisplayItem _ModeDisplayItemSelected;
        private BaseThumbnail _DetailThumbnailSelectedItem;
        private int _ResultCount;
        private int _TotalDataResult;
        private int _TotalExportResult;
        private int _AIThumbnailResultCount;
        private string _ResultSearchContent;
        private bool _IsLoadingSearchData;
        private bool _IsShowSearchButtonCenter = true;
        private double _ZoomValue = 5d;
        private double _ZoomImage = 0.5d;

        public ResultThumbnailSearchViewModel()
        {
            ListSortItems = new ObservableCollection<SortItem>
            {
                new SortItem { SortText = Resources.SortNewest, SortType = Constants.SortType.Descending },
                new SortItem { SortText = Resources.SortOldest, SortType = Constants.SortType.Ascending },
                new SortItem { SortText = Resources.SortRelevance, SortType = Constants.SortType.Relevance },
                new SortItem { SortText = Resources.SortSimilarity, SortType = Constants.SortType.Similarity },
            };
            _SortItemSelected = ListSortItems[0];
            ListModeDisplayItems = new ObservableCollection<ModeDisplayItem>
            {
                new ModeDisplayItem { ModeDisplayText = Resources.DisplayItemList, ModeDisplayType = Constants.ModeDisplayType.List },
                new ModeDisplayItem { ModeDisplayText = Resources.DisplayItemTimeline, ModeDisplayType = Constants.ModeDisplayType.TimeLine },
            };
            _ModeDisplayItemSelected = ListModeDisplayItems[0];
            PluginMenuModel = new PluginMenuViewModel();
            ResetValue();
        }

        public ObservableCollection<SortItem> ListSortItems { get; }
        public ObservableCollection<ModeDisplayItem> ListModeDisplayItems { get; }
        public PluginMenuViewModel PluginMenuModel { get; }

        /// <summary>The hits grouped (by shot time) as the result list shows them.</summary>
        public ObservableCollection<ThumbnailSearchItem> ListThumbnailResult
        {
            get => _ListThumbnailResult;
            set { _ListThumbnailResult = value; OnPropertyChanged(); BuildTimeline(); }
        }

        public ObservableCollection<ThumbnailModel> ListFinalThumbnailResult
        {
            get => _ListFinalThumbnailResult;
            set { _ListFinalThumbnailResult = value; OnPropertyChanged(); }
        }

        public ObservableCollection<TimeHeader> ListTimeHeader
        {
            get => _ListTimeHeader;
            set { _ListTimeHeader = value; OnPropertyChanged(); }
        }

        /// <summary>The cameras of the search: one timeline row each.</summary>
        public ObservableCollection<AICameraInfo> ListCamera
        {
            get => _ListCamera;
            set { _ListCamera = value; OnPropertyChanged(); }
        }

        public SortItem SortItemSelected
        {
            get => _SortItemSelected;
            set { _SortItemSelected = value; OnPropertyChanged(); }
        }

        public ModeDisplayItem ModeDisplayItemSelected
        {
            get => _ModeDisplayItemSelected;
            set { _ModeDisplayItemSelected = value; OnPropertyChanged(); BuildTimeline(); }
        }

        public BaseThumbnail DetailThumbnailSelectedItem
        {
            get => _DetailThumbnailSelectedItem;
            set { _DetailThumbnailSelectedItem = value; OnPropertyChanged(); }
        }

        /// <summary>Hits shown so far, hits the servers found, and hits an export would write.</summary>
        public int ResultCount { get => _ResultCount; set { _ResultCount = value; OnPropertyChanged(); } }
        public int TotalDataResult { get => _TotalDataResult; set { _TotalDataResult = value; OnPropertyChanged(); } }
        public int TotalExportResult { get => _TotalExportResult; set { _TotalExportResult = value; OnPropertyChanged(); } }
        public int AIThumbnailResultCount { get => _AIThumbnailResultCount; set { _AIThumbnailResultCount = value; OnPropertyChanged(); } }

        /// <summary>The count text over the list ("200 of 500 results").</summary>
        public string ResultSearchContent { get => _ResultSearchContent; set { _ResultSearchContent = value; OnPropertyChanged(); } }

        public bool IsLoadingSearchData { get => _IsLoadingSearchData; set { _IsLoadingSearchData = value; OnPropertyChanged(); } }

        /// <summary>The search button shown in the middle of the empty result area.</summary>
        public bool IsShowSearchButtonCenter { get => _IsShowSearchButtonCenter; set { _IsShowSearchButtonCenter = value; OnPropertyChanged(); } }

        /// <summary>Zoom slider (0 to 10) and the tile scale derived from it (slider / 10).</summary>
        public double ZoomValue { get => _ZoomValue; set { _ZoomValue = value; OnPropertyChanged(); } }
        public double ZoomImage { get => _ZoomImage; set { _ZoomImage = value; OnPropertyChanged(); } }

        /// <summary>
        /// Keeps the chosen sort only while the filters allow it: relevance and similarity fall
        /// back to newest when the filter they need is gone.
        /// </summary>
        public void SetAvailableSorts(bool isRelevanceAllowed, bool isSimilarityAllowed)
        {
            var selectedType = SortItemSelected?.SortType;
            if (selectedType == null
                || (selectedType == Constants.SortType.Relevance && !isRelevanceAllowed)
                || (selectedType == Constants.SortType.Similarity && !isSimilarityAllowed))
            {
                SortItemSelected = ListSortItems[0];
            }
        }

        /// <summary>Empties the results before a new search; sort, mode and zoom stay as chosen.</summary>
        public void ResetValue()
        {
            ListThumbnailResult = new ObservableCollection<ThumbnailSearchItem>();
            ListFinalThumbnailResult = new ObservableCollection<ThumbnailModel>();
            ListTimeHeader = new ObservableCollection<TimeHeader>();
            DetailThumbnailSelectedItem = null;
            ResultCount = 0;
            TotalDataResult = 0;
            TotalExportResult = 0;
            AIThumbnailResultCount = 0;
            ResultSearchContent = string.Empty;
        }

        /// <summary>
        /// Places the shown hits on the timeline: the period from the first to the last hit is
        /// split into equal header steps, each hit goes on the row of its camera at the offset of
        /// its shot time. Nothing is built in list mode.
        /// </summary>
        public void BuildTimeline()
        {
            if (ModeDisplayItemSelected == null || ModeDisplayItemSelected.ModeDisplayType != Constants.ModeDisplayType.TimeLine)
            {
                return;
            }
            var hits = (ListThumbnailResult ?? new ObservableCollection<ThumbnailSearchItem>()).SelectMany(g => g.ListThumbnail).ToList();
            var headers = new ObservableCollection<TimeHeader>();
            var placed = new ObservableCollection<ThumbnailModel>();
            if (hits.Count > 0)
            {
                DateTime start = hits.Min(h => h.DateThumbnailItem);
                DateTime end = hits.Max(h => h.DateThumbnailItem);
                double span = Math.Max((end - start).TotalSeconds, 1d);
                double step = TimelineWidth / TimelineHeaderCount;
                for (int i = 0; i <= TimelineHeaderCount; i++)
                {
                    var date = start.AddSeconds(span * i / TimelineHeaderCount);
                    headers.Add(new TimeHeader { Id = i, DateItem = date, Header = date.ToString("HH:mm:ss"), ItemMargin = new Thickness(step * i, 0, 0, 0), ItemWidth = step });
                }
                var cameraIds = (ListCamera ?? new ObservableCollection<AICameraInfo>()).Select(c => c.CameraID).ToList();
                foreach (var hit in hits)
                {
                    int row = hit.CameraInfo == null ? -1 : cameraIds.IndexOf(hit.CameraInfo.CameraID);
                    if (row < 0)
                    {
                        cameraIds.Add(hit.CameraInfo?.CameraID);
                        row = cameraIds.Count - 1;
                    }
                    double left = TimelineWidth * (hit.DateThumbnailItem - start).TotalSeconds / span;
                    placed.Add(new ThumbnailModel { Thumbnail = hit, RowIndex = row, ItemMargin = new Thickness(left, 0, 0, 0) });
                }
            }
            ListTimeHeader = headers;
            ListFinalThumbnailResult = placed;
        }
    }
}
