/*
 * A window that passes a picture and imageCanvas to ImageAnalyticViewModel.AnalyticImage. It then
 * relays the view model's search, registration and research notifications through its own events,
 * which have the same signatures, to whoever created it. The register and search buttons copy
 * AIServerBySystemType into the view model just before calling it, so that map must be filled
 * before those clicks. Mouse handlers pan the image by dragging, rotate it, and move or close the
 * window. A static factory builds the window from a file the user picks.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Common.Logs;
using DraroDex.Plugins.OSS.Domain;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.Views;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Forms;
using System.Windows.Input;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.Views.Controls
{
    /// <summary>
    /// Interaction logic for ImageAnalyticControl.xaml
    /// </summary>
    public partial class ImageAnalyticControl : Window
    {
        #region Properties

        /// <summary>
        /// The public events mirror the view model's events one for one; each is raised only by the
        /// matching relay handler below.
        /// </summary>
        public delegate void OnSearchByFaceImageEventHandler(FaceThumbnail faceThumbnail);
        public event OnSearchByFaceImageEventHandler OnSearchByFaceImage;

        public delegate void OnRegisterSelectedFaceImageEventHandler(string base64ThumbnailSelected, string faceWidth, string faceHeight);
        public event OnRegisterSelectedFaceImageEventHandler OnRegisterSelectedFaceImage;

        public delegate void OnResearchPeopleLessFalseResultEventHandler(DetectedImage detectedItem, List<HighScoreAttribute> attributes);
        public event OnResearchPeopleLessFalseResultEventHandler OnResearchPeopleLessFalseResult;
        public delegate void OnResearchPeopleLessMissingResultEventHandler(DetectedImage detectedItem, List<HighScoreAttribute> attributes);
        public event OnResearchPeopleLessMissingResultEventHandler OnResearchPeopleLessMissingResult;

        public delegate void OnResearchVehicleEventHandler(List<HighScoreAttribute> attributes, VehicleAttributeResponseItem vehicleAttribute, ImageSource imageSearch, DetectedImage detectedItem);
        public event OnResearchVehicleEventHandler OnResearchVehicle;

        public delegate void OnOpenPeopleRegistrationWindowEventHandler(string base64ThumbnailSelected, List<HighScoreAttribute> attributes);
        public event OnOpenPeopleRegistrationWindowEventHandler OnOpenPeopleRegistrationWindow;

        public delegate void OnOpenVehicleRegistrationWindowEventHandler(string base64ThumbnailSelected, List<HighScoreAttribute> attributes);
        public event OnOpenVehicleRegistrationWindowEventHandler OnOpenVehicleRegistrationWindow;

        /// <summary>
        /// The same instance becomes the DataContext, which the rotate handler reads back.
        /// </summary>
        ImageAnalyticViewModel _ViewModel = new ImageAnalyticViewModel();

        /// <summary>
        /// Start point of a drag in imageCanvas coordinates, set on button down and advanced after
        /// each applied move.
        /// </summary>
        Point _PreviousMouseLocation;

        // Kept between moves of a drag: every second move moves the image.
        bool _IsMouseActive;

        /// <summary>
        /// Server lists keyed by system type; it starts empty, is set by the factory or the caller,
        /// and is only read when the register or search button is clicked.
        /// </summary>
        public Dictionary<Constants.SystemType, List<string>> AIServerBySystemType { get; set; } = new Dictionary<Constants.SystemType, List<string>>();

        #endregion

        #region Init

        /// <summary>
        /// The view model gets the picture and the canvas first; only after that does the window
        /// bind to it and attach the relay handlers.
        /// </summary>
        public ImageAnalyticControl(string imageUrl, WatchlistSetupViewModel watchlistModel)
        {
            InitializeComponent();
            _ViewModel.AnalyticImage(imageUrl, imageCanvas, watchlistModel);

            this.DataContext = _ViewModel;

            _ViewModel.OnSearchByFaceImage += SearchByFaceImage;
            _ViewModel.OnRegisterSelectedFaceImage += RegisterSelectedFaceImage;
            _ViewModel.OnResearchPeopleLessFalseResult += ResearchPeopleLessFalseResult;
            _ViewModel.OnResearchPeopleLessMissingResult += ResearchPeopleLessMissingResult;
            _ViewModel.OnResearchVehicle += ResearchVehicle;
            _ViewModel.OnOpenPeopleRegistrationWindow += OpenPeopleRegistrationWindow;
            _ViewModel.OnOpenVehicleRegistrationWindow += OpenVehicleRegistrationWindow;
            this.Title = Properties.Resources.DetectObjectTitle;
        }

        /// <summary>
        /// Asks for a picture and builds the window that analyses it. A face chosen there for
        /// registration goes through the face registration on the face servers of the map; the
        /// caller adds its search handlers and shows the window. Null when no picture is chosen.
        /// </summary>
        public static ImageAnalyticControl CreateForUploadedImage(WatchlistSetupViewModel watchlistModel, Dictionary<Constants.SystemType, List<string>> aiServerBySystemType)
        {
            var openFileDialog = new OpenFileDialog
            {
                RestoreDirectory = true,
                Filter = @"Image Files (*.bmp;*.jpg;*.jpeg,*.png)|*.BMP;*.JPG;*.JPEG;*.PNG"
            };
            // Cancel or closing the dialog returns null, and no window is built.
            if (openFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return null;
            }
            var control = new ImageAnalyticControl(openFileDialog.FileName, watchlistModel)
            {
                ShowInTaskbar = false,
                AIServerBySystemType = aiServerBySystemType
            };
            // A missing Face entry yields an empty list rather than null. faceWidth and faceHeight
            // are ignored by this handler.
            control.OnRegisterSelectedFaceImage += (base64Image, faceWidth, faceHeight) =>
                NewRegistrationControl.RegisterFace(base64Image, aiServerBySystemType.TryGetValue(Constants.SystemType.Face, out var servers) ? servers : new List<string>());
            return control;
        }

        #endregion

        #region Action

        #region Handle Events From ViewModel

        /// <summary>
        /// Each relay checks for subscribers before invoking, so a notification with no listener is
        /// dropped without error.
        /// </summary>
        void SearchByFaceImage(FaceThumbnail faceThumbnail)
        {
            if (OnSearchByFaceImage != null)
                OnSearchByFaceImage(faceThumbnail);
        }

        void RegisterSelectedFaceImage(string base64ThumbnailSelected, string faceWidth, string faceHeight)
        {
            if (OnRegisterSelectedFaceImage != null)
                OnRegisterSelectedFaceImage(base64ThumbnailSelected, faceWidth, faceHeight);
        }

        void ResearchPeopleLessFalseResult(DetectedImage detectedItem, List<HighScoreAttribute> attributes)
        {
            if (OnResearchPeopleLessFalseResult != null)
                OnResearchPeopleLessFalseResult(detectedItem, attributes);
        }
        void ResearchPeopleLessMissingResult(DetectedImage detectedItem, List<HighScoreAttribute> attributes)
        {
            if (OnResearchPeopleLessMissingResult != null)
                OnResearchPeopleLessMissingResult(detectedItem, attributes);
        }

        /// <summary>
        /// The default for detectedItem only matters for direct calls; the view model's event
        /// always supplies all four arguments.
        /// </summary>
        void ResearchVehicle(List<HighScoreAttribute> attributes, VehicleAttributeResponseItem vehicleAttribute, ImageSource imageSearch, DetectedImage detectedItem = null)
        {
            if (OnResearchVehicle != null)
                OnResearchVehicle(attributes, vehicleAttribute, imageSearch, detectedItem);
        }

        void OpenPeopleRegistrationWindow(string base64ThumbnailSelected, List<HighScoreAttribute> attributes)
        {
            if (OnOpenPeopleRegistrationWindow != null)
                OnOpenPeopleRegistrationWindow(base64ThumbnailSelected, attributes);
        }

        void OpenVehicleRegistrationWindow(string base64ThumbnailSelected, List<HighScoreAttribute> attributes)
        {
            if (OnOpenVehicleRegistrationWindow != null)
                OnOpenVehicleRegistrationWindow(base64ThumbnailSelected, attributes);
        }

        #endregion

        #region Handle Button Click
        
        private void RegisterButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {

            // The reference is copied on each click, so a map assigned after construction still
            // reaches the view model.
            _ViewModel.AIServerBySystemType = AIServerBySystemType;
            _ViewModel.RegisterBySelectedImage();
        }

        private void SearchButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _ViewModel.AIServerBySystemType = AIServerBySystemType;
            _ViewModel.SearchBySelectedImage();
        }


        #endregion


        private void ResearchPeopleOption1_Click(object sender, RoutedEventArgs e)
        {
            // Both research options call the same search, option 1 with true and option 2 with
            // false.
            _ViewModel.SearchBySelectedPeopleImage(true);
        }

        private void ResearchPeopleOption2_Click(object sender, RoutedEventArgs e)
        {
            _ViewModel.SearchBySelectedPeopleImage(false);
        }

        private void MediaPlayer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _PreviousMouseLocation = e.GetPosition(imageCanvas);
        }

        private void MediaPlayer_MouseDrag(object sender, System.Windows.Input.MouseEventArgs e)
        {

            // The cursor is set on every move: a hand while the left button is held, an arrow
            // otherwise.
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                this.Cursor = System.Windows.Input.Cursors.Hand;
            }
            else
            {
                this.Cursor = System.Windows.Input.Cursors.Arrow;
            }

            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                // Only every second move is applied. For example, with button down at x=10, a move
                // to 12 only sets the flag; a move to 15 pans by 5 from 10, clears the flag and
                // records 15. The deltas are truncated to whole pixels, and the fraction is
                // dropped for good because the exact position is stored.
                if (_IsMouseActive == true)
                {
                    try
                    {
                        Point mousePosition = e.GetPosition(imageCanvas);

                        // Find the difference between the last, and the current mouse location
                        Int32 deltaX = (Int32)(mousePosition.X - _PreviousMouseLocation.X);
                        Int32 deltaY = (Int32)(mousePosition.Y - _PreviousMouseLocation.Y);
                        _ViewModel.DragMoveImage(deltaX, deltaY);
                        _IsMouseActive = false;
                        // Update the previous mouse location
                        _PreviousMouseLocation = mousePosition;

                    }
                    catch (Exception ex)
                    {
                        // A failing move is logged and the drag carries on with the next move.
                        WriteLogFile.LogError(ex.ToString());
                    }
                }
                else
                {
                    _IsMouseActive = true;
                    return;
                }

            }
        }
     
        private void RotateImage_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The exact-type check skips rotation if DataContext was replaced by any other object,
            // including a subclass.
            if (this.DataContext != null && this.DataContext.GetType() == typeof(ImageAnalyticViewModel))
            {
                ImageAnalyticViewModel dataContext = (ImageAnalyticViewModel)this.DataContext;
                lbDetectObject.InvalidateMeasure();
                lbDetectObject.InvalidateArrange();
                lbDetectObject.InvalidateVisual();
                lbDetectObject.UpdateLayout();
                // The detected count is zeroed before RotateImage runs, so any count shown
                // afterwards is whatever the rotation path sets.
                dataContext.TotalDetectedImage = 0;
                dataContext.RotateImage();
            }
        }

        private void ClosePopupButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void WindowHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a single click drags the window, so a double click on the header does not start
            // DragMove.
            if (e.ClickCount == 1)
                DragMove();
        }
        #endregion
    }
}
