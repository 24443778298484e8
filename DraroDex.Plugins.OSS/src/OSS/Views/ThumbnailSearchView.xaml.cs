/*
 * Code-behind for a search view that hosts several filter controls with popups. Two child controls
 * get the on-screen area of RecordingResultConntrol from this view through a ref-rect callback.
 * Scrolling redraws the border of an open filter popup, and clearing filters or changing the data
 * context resets the uploaded face photo.
 */
using System.Windows;
using System.Windows.Controls;

namespace DraroDex.Plugins.OSS.Views
{
    /// <summary>
    /// Interaction logic for ThumbnailSearchView.xaml
    /// </summary>
    public partial class ThumbnailSearchView : UserControl
    {
        public ThumbnailSearchView()
        {
            InitializeComponent();
            // Both subscriptions share one handler, so both controls receive the same rectangle.
            SearchCameraTree.OnHandleRenderPositionLayout += GetRenderPositionScreen;
            SearchPeopleControl.OnHandleGetRenderPositionScreen += GetRenderPositionScreen;
            // Top placement against BorderTaldelio opens PopupMessage above that border.
            PopupMessage.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
            PopupMessage.PlacementTarget = BorderTaldelio;
        }

        private void GetRenderPositionScreen(ref Rect rect)
        {
            // The caller's rect is replaced outright, not adjusted.
            rect = Utilities.GetAbsolutePlacement(RecordingResultConntrol, true);
        }

        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // The popups are checked in this order and only the first open one is redrawn, so if
            // the people and vehicle popups were both open, only the people border would follow
            // the scroll.
            if (SearchPeopleControl.PeoplePopup.IsOpen)
            {
                SearchPeopleControl.DrawingRectangleBorder();
            }
            else if (SearchVehicleView.VehiclePopup.IsOpen)
            {
                SearchVehicleView.DrawingRectangleBorder();
            }
            else if (SearchLPRControl.LPRFilterPopup.IsOpen)
            {
                SearchLPRControl.DrawingRectangleBorder();
            }
            else if (SearchFaceView.FaceSearchPopup.IsOpen)
            {
                SearchFaceView.DrawingRectangleBorder();
            }
        }

        private void ClearFilter_Click(object sender, RoutedEventArgs e)
        {
            ClearFaceUploadPhoto();
        }

        private void ThumbnailSearchView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ClearFaceUploadPhoto();
        }

        private void ClearFaceUploadPhoto()
        {
            // The exact-type check skips null and also any DataContext whose type is a subclass of
            // ThumbnailSearchViewModel.
            if (DataContext != null && DataContext.GetType() == typeof(ViewModels.ThumbnailSearchViewModel))
            {
                ViewModels.ThumbnailSearchViewModel viewModel = (ViewModels.ThumbnailSearchViewModel)DataContext;
                if (viewModel.IsShowFaceSearch)
                {
                    SearchFaceView.PhotoFillterControl.ClearUploadPhoto();
                }
            }
        }
    }
}
