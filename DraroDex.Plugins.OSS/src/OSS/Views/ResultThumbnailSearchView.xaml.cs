using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DraroDex.Plugins.OSS.Views
{
    /// <summary>
    /// The result area of the forensic search (bound to the search model): count, sort, display
    /// mode, zoom and export; the hits grouped by time; more hits when scrolled to the end; a
    /// double click opens a hit with its playback.
    /// </summary>
    public partial class ResultThumbnailSearchView : UserControl
    {
        public ResultThumbnailSearchView()
        {
            InitializeComponent();
        }

        private ThumbnailSearchViewModel Model => DataContext as ThumbnailSearchViewModel;

        /// <summary>Reaching the end of the list reads the next hits.</summary>
        private void ScrollResult_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (Model != null && e.VerticalChange > 0 && ScrollResult.VerticalOffset >= ScrollResult.ScrollableHeight)
            {
                Model.LoadMoreThumbnail();
            }
        }

        private void ZoomSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Model?.AutoResponsiveListView();
        }

        /// <summary>A new sort re-reads the shown search in that order.</summary>
        private void SortComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Model != null && e.RemovedItems.Count > 0 && Model.IsChangeSort && Model.ResultSearch.ResultCount > 0)
            {
                Model.SearchRecording(true);
            }
        }

        /// <summary>A double click opens the hit: the host starts its playback and the detail window shows it.</summary>
        private void Thumbnail_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount != 2 || Model == null || !(((FrameworkElement)sender).DataContext is BaseThumbnail thumbnail))
            {
                return;
            }
            Model.ResultSearch.DetailThumbnailSelectedItem?.ClosePlaybackDetailThumbnailItem();
            thumbnail.IsSelected = true;
            Model.ResultSearch.DetailThumbnailSelectedItem = thumbnail;
            DraroDexFactory.CurrentThumb = thumbnail;
            DraroDexFactory.MediaInfo = new MediaInfo
            {
                CameraID = thumbnail.CameraInfo?.CameraID?.PadLeft(32, '0'),
                CameraIP = thumbnail.CameraInfo?.CameraIP,
                PlayDate = Utilities.ConvertServerTimeToUTCTime(thumbnail.DateThumbnailItem.AddSeconds(-thumbnail.PlaybackStartTime)),
                ItemDate = Utilities.ConvertServerTimeToUTCTime(thumbnail.DateThumbnailItem),
                ThumbnailImage = thumbnail.ThumbnailImage
            };
            DraroDexFactory.OpenPlaybackCB();
            new ThumbnailDetailView(thumbnail, Model) { Owner = Window.GetWindow(this) }.Show();
        }
    }
}
