/*
 * Loads a picture twice, once resized to a canvas for display and once at full size, fetches
 * detections for the file, and lists a padded crop of each detection that passes per-type score
 * and size filters. Detection boxes are full-size pixel coordinates; selecting an item converts
 * its box to canvas coordinates through shared state: the display scale, the canvas centring
 * offset and any drag offset. Zoom, drag and rotate each update that state so the highlight
 * rectangle stays on the item. Search and register actions ask a server for attributes of the
 * selected crop, keep only the checked attribute settings, and pass the results on through events.
 * AnalyticImage has to run first, because the other members read the canvas, images and scales it
 * stores.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.ThumbnailRequest;
using DraroDex.Plugins.OSS.Domain.Response.MatchingResponse;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.Views.UserControls;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
    /// <summary>
    /// Gets property-change notification from ViewModelBase; every property setter here raises
    /// OnPropertyChanged with its own name, except ImageUrl and AIServerBySystemType.
    /// </summary>
    public class ImageAnalyticViewModel : ViewModelBase
    {
        /// <summary>
        /// Lists candidate server names per detection type. Attribute lookups use only the first
        /// entry, and a missing or empty list sends the request with a null server name.
        /// </summary>
        public Dictionary<Constants.SystemType, List<string>> AIServerBySystemType { get; set; } = new Dictionary<Constants.SystemType, List<string>>();
        /// <summary>
        /// Full-size pixel dimensions. ZoomImage divides the displayed size by these to rebuild the
        /// scale.
        /// </summary>
        private double _ImageWidth;
        private double _ImageHeight;
        /// <summary>
        /// Displayed pixels per full-size pixel on each axis, 1 until an image is loaded. Example:
        /// a 1920-wide original shown 800 wide gives 0.4167.
        /// </summary>
        private double _ScaleX = 1;
        private double _ScaleY = 1;
        /// <summary>
        /// Full-resolution image that thumbnails are cropped from; detection boxes are measured in
        /// its pixel space.
        /// </summary>
        private BitmapSource _ImageOriginal;
        private double _ImageOriginalWidth;
        private double _ImageOriginalHeight;
        /// <summary>
        /// Rotation of the loaded picture relative to the file at _ImageUrl. SetupMetadataOnImage
        /// advances it by one quarter turn each time.
        /// </summary>
        private Rotation _CurrenRotation;
        /// <summary>
        /// Canvas handed to AnalyticImage. Its Width and Height bound the resized image and are
        /// used to centre it.
        /// </summary>
        private Canvas _ImageCanvas;
        /// <summary>
        /// Drag offset summed by DragMoveImage since the last zoom or rotate. It is added when a
        /// newly selected item's rectangle is placed, so the rectangle lands on the moved image.
        /// </summary>
        private double _DifferX;
        private double _DifferY;

        /// <summary>
        /// Zoom table keyed 1 to 10 and looked up with ImageZoomValue minus 2, so zoom values 3 to
        /// 12 are the ones that match. The default 7 reads key 5, which is 1.0 (no zoom). Any other
        /// value finds no entry, so TryGetValue leaves the factor at 0.
        /// </summary>
        private readonly Dictionary<int, double> _ScalePercent = new Dictionary<int, double>
        {
            {1, 0.2},
            {2, 0.4},
            {3, 0.6},
            {4, 0.8},
            {5, 1},
            {6, 1.5},
            {7, 3},
            {8, 4.5},
            {9, 6},
            {10, 8}
        };

        /// <summary>
        /// Minimum detection score and padding fraction per type. A crop grows by fraction times
        /// box size on each side of an axis, so an 80×100 face box becomes 160×200, a 100×200
        /// person 140×220 and a 100×100 vehicle 120×120, before edge clamping.
        /// </summary>
        private const double _FaceMinScore = 0.2;
        private const double _FaceDifferX = 0.5;
        private const double _FaceDifferY = 0.5;
        private const double _PeopleMinScore = 0.2;
        private const double _PeopleDifferX = 0.2;
        private const double _PeopleDifferY = 0.05;
        private const double _VehicleMinScore = 0.5;
        private const double _VehicleDifferX = 0.1;
        private const double _VehicleDifferY = 0.1;
        private string _ImageUrl;
        private ImageSource _ImageSource;
        /// <summary>
        /// Size the image is drawn at on screen; it changes with zoom.
        /// </summary>
        private double _ImageDisplayedWidth;
        private double _ImageDisplayedHeight;
        private Thickness _ImageMargin;
        /// <summary>
        /// Items offered for selection. Each detection run replaces this with a new collection
        /// instead of clearing it.
        /// </summary>
        private ObservableCollection<DetectedImage> _DetectedImageData;
        private bool _IsShowDetectedImage;
        private DetectedImage _SelectedItem;
        private short _TotalDetectedImage;
        private string _WarningMessage;
        /// <summary>
        /// Highlight rectangle position and size, in canvas coordinates.
        /// </summary>
        private double _RectangleLeft;
        private double _RectangleTop;
        private double _RectangleWidth;
        private double _RectangleHeight;
        private bool _IsShowRectangle;
        private bool _IsOpenResearchPopup;
        /// <summary>
        /// Top-left of the image inside the canvas. It is negative once the zoomed image is larger
        /// than the canvas.
        /// </summary>
        private double _CanvasTop;
        private double _CanvasLeft;
        /// <summary>
        /// Set true by AnalyticImage and false as soon as an item is selected.
        /// </summary>
        private bool _CanRotateImage;
        private WatchlistSetupViewModel _WatchlistModel;
        /// <summary>
        /// Only ever set to true in this class.
        /// </summary>
        private bool _IsAllowResearchPeopleOption2;

        /// <summary>
        /// Path of the latest rotated copy, written by SetupMetadataOnImage and loaded by
        /// RotateImage.
        /// </summary>
        private string _RotationFileName = string.Empty;

        /// <summary>
        /// The setter raises no change notification. AnalyticImage writes the backing field, and
        /// every rotation reads it as its source file.
        /// </summary>
        public string ImageUrl
        {
            get => _ImageUrl;
            set => _ImageUrl = value;
        }

        public ImageSource ImageSource
        {
            get => _ImageSource;
            set
            {
                _ImageSource = value;
                OnPropertyChanged("ImageSource");
            }
        }

        public double ImageDisplayedWidth
        {
            get => _ImageDisplayedWidth;
            set
            {
                _ImageDisplayedWidth = value;
                OnPropertyChanged("ImageDisplayedWidth");
            }
        }

        public double ImageDisplayedHeight
        {
            get => _ImageDisplayedHeight;
            set
            {
                _ImageDisplayedHeight = value;
                OnPropertyChanged("ImageDisplayedHeight");
            }
        }

        public Thickness ImageMargin
        {
            get => _ImageMargin;
            set
            {
                _ImageMargin = value;
                OnPropertyChanged("ImageMargin");
            }
        }

        private int _ImageZoomValue = 7;
        /// <summary>
        /// Every set reruns ZoomImage, even with an unchanged value. That recentres the image and
        /// drops any drag offset.
        /// </summary>
        public int ImageZoomValue
        {
            get => _ImageZoomValue;
            set
            {
                _ImageZoomValue = value;
                OnPropertyChanged("ImageZoomValue");
                ZoomImage();
            }
        }

        public ObservableCollection<DetectedImage> DetectedImageData
        {
            get => _DetectedImageData;
            set
            {
                _DetectedImageData = value;
                OnPropertyChanged("DetectedImageData");
            }
        }

        public bool IsShowDetectedImage
        {
            get => _IsShowDetectedImage;
            set
            {
                _IsShowDetectedImage = value;
                OnPropertyChanged("IsShowDetectedImage");
            }
        }

        /// <summary>
        /// Setting an item places the highlight rectangle. Setting null leaves the rectangle where
        /// it is, because DetectedImageSelectionChanged does nothing for null.
        /// </summary>
        public DetectedImage SelectedItem
        {
            get => _SelectedItem;
            set
            {
                _SelectedItem = value;
                OnPropertyChanged("SelectedItem");
                DetectedImageSelectionChanged();
            }
        }

        public short TotalDetectedImage
        {
            get => _TotalDetectedImage;
            set
            {
                _TotalDetectedImage = value;
                OnPropertyChanged("TotalDetectedImage");
            }
        }

        public string WarningMessage
        {
            get => _WarningMessage;
            set
            {
                _WarningMessage = value;
                OnPropertyChanged("WarningMessage");
            }
        }

        public double RectangleLeft
        {
            get => _RectangleLeft;
            set
            {
                _RectangleLeft = value;
                OnPropertyChanged("RectangleLeft");
            }
        }

        public double RectangleTop
        {
            get => _RectangleTop;
            set
            {
                _RectangleTop = value;
                OnPropertyChanged("RectangleTop");
            }
        }

        public double RectangleWidth
        {
            get => _RectangleWidth;
            set
            {
                _RectangleWidth = value;
                OnPropertyChanged("RectangleWidth");
            }
        }

        public double RectangleHeight
        {
            get => _RectangleHeight;
            set
            {
                _RectangleHeight = value;
                OnPropertyChanged("RectangleHeight");
            }
        }

        public bool IsShowRectangle
        {
            get => _IsShowRectangle;
            set
            {
                _IsShowRectangle = value;
                OnPropertyChanged("IsShowRectangle");
            }
        }

        public bool IsOpenResearchPopup
        {
            get => _IsOpenResearchPopup;
            set
            {
                _IsOpenResearchPopup = value;
                OnPropertyChanged("IsOpenResearchPopup");
            }
        }

        public double CanvasTop
        {
            get => _CanvasTop;
            set
            {
                _CanvasTop = value;
                OnPropertyChanged("CanvasTop");
            }
        }

        public double CanvasLeft
        {
            get => _CanvasLeft;
            set
            {
                _CanvasLeft = value;
                OnPropertyChanged("CanvasLeft");
            }
        }

        public bool CanRotateImage
        {
            get => _CanRotateImage;
            set
            {
                _CanRotateImage = value;
                OnPropertyChanged("CanRotateImage");
            }
        }

        public WatchlistSetupViewModel WatchlistModel
        {
            get => _WatchlistModel;
            set
            {
                _WatchlistModel = value;
                OnPropertyChanged("WatchlistModel");
            }
        }

        public bool IsAllowResearchPeopleOption2
        {
            get => _IsAllowResearchPeopleOption2;
            set
            {
                _IsAllowResearchPeopleOption2 = value;
                OnPropertyChanged("IsAllowResearchPeopleOption2");
            }
        }

        /// <summary>
        /// Results of search and register actions reach listeners only through these events. Each
        /// is raised with ?.Invoke, so with no subscriber the work is done and the result is
        /// dropped.
        /// </summary>
        public event OnSearchByFaceImageEventHandler OnSearchByFaceImage;
        public delegate void OnSearchByFaceImageEventHandler(FaceThumbnail faceThumbnail);

        public event OnRegisterSelectedFaceImageEventHandler OnRegisterSelectedFaceImage;
        public delegate void OnRegisterSelectedFaceImageEventHandler(string base64ThumbnailSelected, string faceWidth, string faceHeight);

        public event OnResearchPeopleLessFalseResultEventHandler OnResearchPeopleLessFalseResult;
        public delegate void OnResearchPeopleLessFalseResultEventHandler(DetectedImage detectedItem, List<HighScoreAttribute> attributes);

        public event OnResearchPeopleLessMissingResultEventHandler OnResearchPeopleLessMissingResult;
        public delegate void OnResearchPeopleLessMissingResultEventHandler(DetectedImage detectedItem, List<HighScoreAttribute> attributes);

        public event OnResearchVehicleEventHandler OnResearchVehicle;
        public delegate void OnResearchVehicleEventHandler(List<HighScoreAttribute> attributes, VehicleAttributeResponseItem vehicleAttribute, ImageSource imageSearch, DetectedImage detectedItem);

        public event OnOpenPeopleRegistrationWindowEventHandler OnOpenPeopleRegistrationWindow;
        public delegate void OnOpenPeopleRegistrationWindowEventHandler(string base64ThumbnailSelected, List<HighScoreAttribute> attributes);

        public event OnOpenVehicleRegistrationWindowEventHandler OnOpenVehicleRegistrationWindow;
        public delegate void OnOpenVehicleRegistrationWindowEventHandler(string base64ThumbnailSelected, List<HighScoreAttribute> attributes);

        /// <summary>
        /// Starts unrotated, so the first load takes the file's pixels as stored.
        /// </summary>
        public ImageAnalyticViewModel()
        {
            _CurrenRotation = Rotation.Rotate0;
        }

        /// <summary>
        /// Entry point for a new picture. Zoom, drag, selection and rotate read the canvas, images
        /// and scales set here. It is async void, so callers cannot await the detection step.
        /// </summary>
        public async void AnalyticImage(string imageUrl, Canvas imageCanvas, WatchlistSetupViewModel watchlistModel)
        {
            // The display copy is resized to the canvas; the full-size copy keeps the file's
            // resolution and holds the coordinate space for detections and crops.
            ImageSource = LoadImageFileResize(imageUrl, _CurrenRotation, imageCanvas);
            _ImageOriginal = LoadImageFile(imageUrl, _CurrenRotation);

            // Image fit whole space of reference image canvas
            ImageDisplayedWidth = ImageSource.Width > imageCanvas.Width ? imageCanvas.Width : ImageSource.Width;
            ImageDisplayedHeight = ImageSource.Height > imageCanvas.Height ? imageCanvas.Height : ImageSource.Height;
            _ImageCanvas = imageCanvas;
            _ImageUrl = imageUrl;

            _ImageOriginalWidth = _ImageOriginal.Width;
            _ImageOriginalHeight = _ImageOriginal.Height;
            // The scale between displayed image and original image
            _ImageWidth = _ImageOriginal.Width;
            _ImageHeight = _ImageOriginal.Height;
            // Maps full-size pixels to displayed pixels. Example: a 1920×1080 original resized to
            // 800×450 gives 0.4167 on both axes.
            _ScaleX = _ImageSource.Width / _ImageOriginalWidth;
            _ScaleY = _ImageSource.Height / _ImageOriginalHeight;

            // Centres the image by putting half the leftover space on each side. An 800-wide
            // canvas with a 600-wide image gives CanvasLeft 100; the value goes negative when the
            // image is wider.
            var rightSpace = _ImageCanvas.Width - _ImageSource.Width;
            var bottomSpace = _ImageCanvas.Height - _ImageSource.Height;
            CanvasLeft = rightSpace / 2;
            CanvasTop = bottomSpace / 2;

            WatchlistModel = watchlistModel;
            CanRotateImage = true;
            // Type 0 settings named top or bottom, when checked, enable the second people research
            // option.
            if (AIPluginViewModel.AttributeSettings.Any(x => x.Type == 0 && "top".Equals(x.Name) && x.IsChecked) ||
                AIPluginViewModel.AttributeSettings.Any(x => x.Type == 0 && "bottom".Equals(x.Name) && x.IsChecked))
            {
                IsAllowResearchPeopleOption2 = true;
            }
            // The boxes that come back are treated as full-size coordinates: they are cropped from
            // _ImageOriginal and scaled by _ScaleX for display.
            await GetDetectData(imageUrl);
        }

        /// <summary>
        /// This runs synchronously and returns an already-completed task, so awaiting it gives no
        /// asynchrony. DetectedImageData is filled when the response has thumbnails.
        /// Otherwise the list is emptied and the count is reset.
        /// </summary>
        private Task GetDetectData(string imageUrl)
        {
            var result = CODHelper.GetDetectData(imageUrl);
            if (!string.IsNullOrEmpty(result))
            {
                var analyticImageResponse = JsonConvert.DeserializeObject<AnalyticImageResponse>(result);
                if (analyticImageResponse != null && analyticImageResponse.AnalyticThumbnails != null && analyticImageResponse.AnalyticThumbnails.Count > 0)
                {
                    // A new collection is bound, so items from any earlier run disappear at once;
                    // the count is reset before filling.
                    DetectedImageData = new ObservableCollection<DetectedImage>();
                    TotalDetectedImage = 0;
                    foreach (var analyticImage in analyticImageResponse.AnalyticThumbnails)
                    {
                        var detectedImage = CreateDetectedImage(analyticImage);
                        if (detectedImage != null)
                        {
                            DetectedImageData.Add(detectedImage);
                        }
                    }

                    // This only turns the list on. An empty result keeps whatever value it had
                    // before.
                    if (DetectedImageData.Count > 0)
                    {
                        IsShowDetectedImage = true;
                    }
                    // The count is stored as a short.
                    TotalDetectedImage = (short)DetectedImageData.Count();
                }
                else
                {
                    DetectedImageData = new ObservableCollection<DetectedImage>();
                    TotalDetectedImage = 0;
                }
            }
            else
            {
                DetectedImageData = new ObservableCollection<DetectedImage>();
                TotalDetectedImage = 0;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns null to drop a detection: the app for that type is not supported, the score is
        /// too low, the box size is out of range, the label is unknown, or the crop came back
        /// empty. The Coordinate fields keep the raw box, while XMin, YMin, Width and Height hold
        /// the padded crop area.
        /// </summary>
        private DetectedImage CreateDetectedImage(AnalyticImageItemResponse analyticImage)
        {
            var detectedImage = new DetectedImage
            {
                CoordinateX = analyticImage.XMin,
                CoordinateY = analyticImage.YMin,
                CoordinateWidth = analyticImage.XMax - analyticImage.XMin,
                CoordinateHeight = analyticImage.YMax - analyticImage.YMin
            };

            // The label is turned into an int so it can be compared with the DetectedLabel values.
            switch (System.Convert.ToInt32(analyticImage.Lable))
            {
                case (int)Constants.DetectedLabel.Face:
                    // Faces have only a score floor of 0.2; there is no size limit.
                    if (!AIPluginViewModel.IsFaceAppSupported || analyticImage.Score < _FaceMinScore)
                    {
                        return null;
                    }
                    else
                    {
                        detectedImage.ImageType = Constants.SystemType.Face;
                        var differX = detectedImage.CoordinateWidth * _FaceDifferX;
                        var differY = detectedImage.CoordinateHeight * _FaceDifferY;
                        PopulateImageSize(detectedImage, differX, differY);
                    }
                    break;

                case (int)Constants.DetectedLabel.People:
                    // People must be 60 to 300 wide and 60 to 800 tall. Example: a 100×200 box
                    // scoring 0.3 is kept; a 40-wide box or a 0.1 score is dropped.
                    var width = analyticImage.XMax - analyticImage.XMin;
                    var height = analyticImage.YMax - analyticImage.YMin;
                    // NOTE: If the detected person image size is not compliant with the valid range, we will ignore the detected item
                    if (!(AIPluginViewModel.IsPeopleAppSupported && analyticImage.Score >= _PeopleMinScore && (height >= 60) 
                        && (height <= 800) && (width >= 60) && (width <= 300)))
                    {
                        return null;
                    }
                    else
                    {
                        detectedImage.ImageType = Constants.SystemType.People;
                        var differX = detectedImage.CoordinateWidth * _PeopleDifferX;
                        var differY = detectedImage.CoordinateHeight * _PeopleDifferY;
                        PopulateImageSize(detectedImage, differX, differY);
                    }
                    break;

                // Both wheel labels become one Vehicle type, with the same filter and padding.
                case (int)Constants.DetectedLabel.TwoWheel:
                case (int)Constants.DetectedLabel.FourWheel:
                    // These reuse the width and height variables declared in the People case,
                    // because all switch cases share one scope. Vehicles must be 32 to 512 on both
                    // axes and score at least 0.5.
                    width = analyticImage.XMax - analyticImage.XMin;
                    height = analyticImage.YMax - analyticImage.YMin;
                    // NOTE: If the detected vehicle image size is not compliant with the valid range, we will ignore the detected item
                    if (!(AIPluginViewModel.IsVehicleAppSupported && analyticImage.Score >= _VehicleMinScore && (height >= 32) 
                        && (height <= 512) && (width >= 32) && (width <= 512)))
                    {
                        return null;
                    }
                    else
                    {
                        detectedImage.ImageType = Constants.SystemType.Vehicle;
                        var differX = detectedImage.CoordinateWidth * _VehicleDifferX;
                        var differY = detectedImage.CoordinateHeight * _VehicleDifferY;
                        PopulateImageSize(detectedImage, differX, differY);
                    }
                    break;

                default:
                    return null;
            }

            // The padded area is cut to whole pixels, so the thumbnail includes the context around
            // the box.
            var croppedImage = Utilities.CropAnalyticImage(_ImageOriginal, (int)detectedImage.XMin, (int)detectedImage.YMin, (int)detectedImage.Width, (int)detectedImage.Height);

            if (!string.IsNullOrEmpty(croppedImage))
            {
                detectedImage.Base64Image = croppedImage;
                // The same base64 text is kept for server requests and turned into the image shown
                // in the list.
                detectedImage.DetectedImageSource = BaseViewModel.Base64ToImage(detectedImage.Base64Image);

                return detectedImage;
            }

            return null;
        }

        /// <summary>
        /// Grows the raw box by the padding on both sides and clamps the left and top edges at
        /// zero. Example: CoordinateX 10, width 80, differX 40 gives tmpXMin −30, so Width = 80 +
        /// 80 − 30 = 130 and XMin = 0. The right edge stays at 130, as without clamping. Only the
        /// left and top sides are clamped in this method.
        /// </summary>
        private void PopulateImageSize(DetectedImage detectedImage, double differX, double differY)
        {
            var tmpXMin = detectedImage.CoordinateX - differX;
            // A negative start means the padding runs past the left edge; the overshoot is taken
            // off the width so the right side does not move.
            if (tmpXMin < 0)
            {
                detectedImage.Width = detectedImage.CoordinateWidth + (differX * 2) + tmpXMin;
                tmpXMin = 0;
            }
            else
            {
                detectedImage.Width = detectedImage.CoordinateWidth + (differX * 2);
            }

            // Same clamping on the vertical axis.
            var tmpYMin = detectedImage.CoordinateY - differY;
            if (tmpYMin < 0)
            {
                detectedImage.Height = detectedImage.CoordinateHeight + (differY * 2) + tmpYMin;
                tmpYMin = 0;
            }
            else
            {
                detectedImage.Height = detectedImage.CoordinateHeight + (differY * 2);
            }

            detectedImage.XMin = tmpXMin;
            detectedImage.YMin = tmpYMin;
        }

        /// <summary>
        /// Places the rectangle for the selected item. Its padded box is scaled to display pixels,
        /// then offset by half the space left around the zoomed image and by the drag offset.
        /// Example: canvas 800 wide, image 600 wide, zoom 1.0, XMin 100, _ScaleX 0.75 gives 75 +
        /// 100 + 0 = 175.
        /// </summary>
        private void DetectedImageSelectionChanged()
        {
            try
            {
                if (_SelectedItem != null)
                {
                    // Rotation stays off while an item is selected.
                    CanRotateImage = false;
                    // An ImageZoomValue with no entry leaves the factor at 0.
                    _ScalePercent.TryGetValue(ImageZoomValue - 2, out var imageZoomScale);
                    var tmpImageX = _SelectedItem.XMin * _ScaleX;
                    var tmpImageY = _SelectedItem.YMin * _ScaleY;
                    var tmpImageWidth = _SelectedItem.Width * _ScaleX;
                    var tmpImageHeight = _SelectedItem.Height * _ScaleY;

                    // Image is located on canvas, so that need to calculate the space of image and left, top in canvas
                    var rightSpace = _ImageCanvas.Width - _ImageSource.Width * imageZoomScale;
                    var bottomSpace = _ImageCanvas.Height - _ImageSource.Height * imageZoomScale;
                    WarningMessage = string.Empty;
                    IsShowRectangle = true;
                    RectangleLeft = tmpImageX + rightSpace / 2 + _DifferX;
                    RectangleTop = tmpImageY + bottomSpace / 2 + _DifferY;
                    RectangleWidth = tmpImageWidth;
                    RectangleHeight = tmpImageHeight;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Starts a search based on the selected item's type. Face builds a thumbnail and raises
        /// OnSearchByFaceImage. People only opens the research popup here; the attribute request is
        /// made by SearchBySelectedPeopleImage. Vehicle asks the server for attributes first.
        /// Nothing happens with no selection.
        /// </summary>
        public void SearchBySelectedImage()
        {
            if (_SelectedItem != null)
            {
                switch (_SelectedItem.ImageType)
                {
                    case Constants.SystemType.Face:
                        // The face box is given relative to the padded crop. Example: CoordinateX
                        // 100 and XMin 60 give FaceCoordinateXStr "40". Width and height are the
                        // unpadded box.
                        var selectedFaceThumbnail = new FaceThumbnail
                        {
                            ThumbnailBase64 = _SelectedItem.Base64Image,
                            FaceWidthStr = _SelectedItem.CoordinateWidth.ToString(),
                            FaceHeightStr = _SelectedItem.CoordinateHeight.ToString(),
                            FaceCoordinateXStr = (_SelectedItem.CoordinateX - _SelectedItem.XMin).ToString(),
                            FaceCoordinateYStr = (_SelectedItem.CoordinateY - _SelectedItem.YMin).ToString(),
                        };
                        OnSearchByFaceImage?.Invoke(selectedFaceThumbnail);
                        break;
                    case Constants.SystemType.People:
                        IsOpenResearchPopup = true;
                        break;
                    case Constants.SystemType.Vehicle:
                        // No server reply means no event, so the search ends without a message.
                        var vehicleAttribute = GetVehicleAttribute();
                        if (vehicleAttribute == null)
                        {
                            break;
                        }
                        var vehicleAttributeResult = GetVehicleAttributeResult(vehicleAttribute.ResultBody);
                        OnResearchVehicle?.Invoke(vehicleAttributeResult, vehicleAttribute.ResultBody, _SelectedItem.DetectedImageSource, _SelectedItem);
                        break;
                }
            }
        }

        /// <summary>
        /// Runs the people search chosen in the popup. Exact uses the longer attribute list (top,
        /// bottom and the extra traits); otherwise only top and bottom are used. Returns quietly
        /// when no reply arrives.
        /// </summary>
        public void SearchBySelectedPeopleImage(bool isSearchExact)
        {
            var peopleAttribute = GetPeopleAttribute();
            if (peopleAttribute == null)
            {
                return;
            }
            if (isSearchExact)
            {
                var peopleAttributeResult = GetPeopleAttributeLessFalseResult(peopleAttribute.ResultBody);
                OnResearchPeopleLessFalseResult?.Invoke(_SelectedItem, peopleAttributeResult);
            }
            else
            {
                var peopleAttributeResult = GetPeopleAttributeLessMissingResult(peopleAttribute.ResultBody);
                OnResearchPeopleLessMissingResult?.Invoke(_SelectedItem, peopleAttributeResult);
            }
        }

        /// <summary>
        /// Opens the registration for the selected item once the watchlist permission for its type
        /// is checked. A missing permission shows a modal MessageBoxV2 and stops. Face sends the
        /// crop straight on; People and Vehicle first need a server reply.
        /// </summary>
        public void RegisterBySelectedImage()
        {
            if (_SelectedItem != null)
            {
                switch (_SelectedItem.ImageType)
                {
                    case Constants.SystemType.Face:
                        if (!WatchlistModel.HasFaceWatchlistPermission)
                        {
                            var messageBox = new MessageBoxV2(string.Empty, string.Empty, Constants.MessageLayoutType.OKLayout, true, true, Constants.SystemType.Face);
                            messageBox.ShowDialog();
                            return;
                        }

                        // Face registration needs no server call: only the crop and the unpadded
                        // box size are passed, as strings.
                        OnRegisterSelectedFaceImage?.Invoke(_SelectedItem.Base64Image, _SelectedItem.CoordinateWidth.ToString(), _SelectedItem.CoordinateHeight.ToString());
                        break;
                    case Constants.SystemType.People:
                        if (!WatchlistModel.HasPeoplewatchlistPermission)
                        {
                            var messageBox = new MessageBoxV2(string.Empty, string.Empty, Constants.MessageLayoutType.OKLayout, true, true, Constants.SystemType.People);
                            messageBox.ShowDialog();
                            return;
                        }

                        var peopleAttribute = GetPeopleAttribute();
                        // Without a reply the registration window is not opened.
                        if (peopleAttribute != null)
                        {
                            var peopleAttributeResult = GetPeopleAttributeLessFalseResult(peopleAttribute.ResultBody);
                            OnOpenPeopleRegistrationWindow?.Invoke(_SelectedItem.Base64Image, peopleAttributeResult);
                        }
                        break;
                    case Constants.SystemType.Vehicle:
                        if (!WatchlistModel.HasVehiclewatchlistPermission)
                        {
                            var messageBox = new MessageBoxV2(string.Empty, string.Empty, Constants.MessageLayoutType.OKLayout, true, true, Constants.SystemType.Vehicle);
                            messageBox.ShowDialog();
                            return;
                        }

                        var vehicleAttribute = GetVehicleAttribute();
                        if (vehicleAttribute != null)
                        {
                            var vehicleAttributeResult = GetVehicleAttributeResult(vehicleAttribute.ResultBody);
                            OnOpenVehicleRegistrationWindow?.Invoke(_SelectedItem.Base64Image, vehicleAttributeResult);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Asks a server for people attributes of the selected crop and blocks the calling thread
        /// until the answer comes or the wait ends. Returns null when no response was received.
        /// </summary>
        private PeopleAttributeFromResponse GetPeopleAttribute()
        {
            var thumbnailAttributeRequest = new ThumbnailAttributeRequest();
            thumbnailAttributeRequest.RequestType = "people";
            thumbnailAttributeRequest.Base64Image = _SelectedItem.Base64Image;

            // The size sent is the unpadded detection box, with its origin at 0,0 of the crop.
            var width = _SelectedItem.CoordinateWidth;
            var height = _SelectedItem.CoordinateHeight;

            // NOTE: get the coordinate is changed to 0 as of the view show from (0,0) 
            thumbnailAttributeRequest.CoordinateX = "0";
            thumbnailAttributeRequest.CoordinateY = "0";
            thumbnailAttributeRequest.Width = width.ToString();
            thumbnailAttributeRequest.Height = height.ToString();

            AIServerBySystemType.TryGetValue(Constants.SystemType.People, out var AIServers);
            // Only the first configured People server is used; with none, the request carries a
            // null server name.
            var AIServer = AIServers != null && AIServers.Count > 0 ? AIServers.FirstOrDefault() : null;
            PeopleAttributeFromResponse peopleAttribute = null;
            // Two transports: direct mode goes through the shared message list and a callback; any
            // other mode calls RequestApi at once.
            if (Utilities.GetNetworkCommunicationMode() == (int)Constants.NetworkCommunicationMode.DirectCommunication)
            {
                var requestID = Guid.NewGuid();

                var messageObj = new iAGMessage
                {
                    MessageId = requestID,
                    Request = thumbnailAttributeRequest,
                    ServerName = AIServer,
                    ApiName = "GetPeopleAttributeThumbnail",
                };
                // The message goes into DraroDexFactory.DraroDexMessage before it is sent, and
                // GetProgressingMessage then finds it by requestID.
                DraroDexFactory.DraroDexMessage.Add(messageObj);
                DraroDexFactory.SendRequestTo3rdServerCB(messageObj);

                // The caller waits inside WaitForReceiveRespone, with 30 as its limit argument,
                // before the reply is read.
                Utilities.WaitForReceiveRespone(messageObj, 30);

                var iAGMsg = Utilities.GetProgressingMessage(requestID);
                if (iAGMsg != null && iAGMsg.Response != null)
                {
                    // The reply object is turned into text and parsed as JSON into the response
                    // type.
                    peopleAttribute = JsonConvert.DeserializeObject<PeopleAttributeFromResponse>(iAGMsg.Response.ToString());
                    // The message is removed only when a response arrived. A request that times
                    // out stays in DraroDexMessage.
                    DraroDexFactory.DraroDexMessage.Remove(messageObj);
                }
            }
            else
            {
                // Other modes call the singleton RequestApi directly and return its result.
                peopleAttribute = RequestApi.GetInstance().GetPeopleAttributeThumbnail(thumbnailAttributeRequest, AIServer);
            }
            return peopleAttribute;
        }

        /// <summary>
        /// Works like GetPeopleAttribute, but with the request type "vehicle", the Vehicle server
        /// list and the GetVehicleAttributeThumbnail API.
        /// </summary>
        private VehicleAttributeFromResponse GetVehicleAttribute()
        {
            var thumbnailAttributeRequest = new ThumbnailAttributeRequest();
            thumbnailAttributeRequest.RequestType = "vehicle";
            thumbnailAttributeRequest.Base64Image = _SelectedItem.Base64Image;

            var width = _SelectedItem.CoordinateWidth;
            var height = _SelectedItem.CoordinateHeight;

            // NOTE: get the coordinate is changed to 0 as of the view show from (0,0)
            thumbnailAttributeRequest.CoordinateX = "0";
            thumbnailAttributeRequest.CoordinateY = "0";
            thumbnailAttributeRequest.Width = width.ToString();
            thumbnailAttributeRequest.Height = height.ToString();

            AIServerBySystemType.TryGetValue(Constants.SystemType.Vehicle, out var AIServers);
            var AIServer = AIServers != null && AIServers.Count > 0 ? AIServers.FirstOrDefault() : null;
            VehicleAttributeFromResponse vehicleAttribute = null;
            if (Utilities.GetNetworkCommunicationMode() == (int)Constants.NetworkCommunicationMode.DirectCommunication)
            {
                var requestID = Guid.NewGuid();
                var messageObj = new iAGMessage
                {
                    MessageId = requestID,
                    Request = thumbnailAttributeRequest,
                    ServerName = AIServer,
                    ApiName = "GetVehicleAttributeThumbnail",
                };
                DraroDexFactory.DraroDexMessage.Add(messageObj);
                DraroDexFactory.SendRequestTo3rdServerCB(messageObj);

                Utilities.WaitForReceiveRespone(messageObj, 30);

                var iAGMsg = Utilities.GetProgressingMessage(requestID);
                if (iAGMsg != null && iAGMsg.Response != null)
                {
                    vehicleAttribute = JsonConvert.DeserializeObject<VehicleAttributeFromResponse>(iAGMsg.Response.ToString());
                    // As in GetPeopleAttribute, the message is removed only when a response came
                    // back.
                    DraroDexFactory.DraroDexMessage.Remove(messageObj);
                }
            }
            else
            {
                vehicleAttribute = RequestApi.GetInstance().GetVehicleAttributeThumbnail(thumbnailAttributeRequest, AIServer);
            }
            return vehicleAttribute;
        }

        // NOTE: Missing Result = less facts + missing items
        private List<HighScoreAttribute> GetPeopleAttributeLessMissingResult(PeopleAttributeResponseItem peopleAttribute)
        {
            // Null input gives an empty list, not null, so callers can always pass the result on.
            var attributes = new List<HighScoreAttribute>();

            if (peopleAttribute == null)
            {
                return attributes;
            }

            var peopleSettingItems = AIPluginViewModel.AttributeSettings;

            // A checked top setting of the People type adds the upper garment and color; values
            // that are null are skipped one by one.
            if (peopleSettingItems.Any(x => x.Type == (int)Constants.AttributeSetting.People && x.IsChecked && x.Name.Equals("top")))
            {
                if (peopleAttribute.UpperGarment != null)
                {
                    attributes.Add(new HighScoreAttribute
                    {
                        AttributeItem = "upper_garment",
                        AttributeValue = peopleAttribute.UpperGarment
                    });
                }

                if (peopleAttribute.UpperColor != null)
                {
                    attributes.Add(new HighScoreAttribute
                    {
                        AttributeItem = "upper_color",
                        AttributeValue = peopleAttribute.UpperColor
                    });
                }
            }

            // A checked bottom setting adds the lower garment and color in the same way.
            if (peopleSettingItems.Any(x => x.Type == (int)Constants.AttributeSetting.People && x.IsChecked && x.Name.Equals("bottom")))
            {
                if (peopleAttribute.LowerGarment != null)
                {
                    attributes.Add(new HighScoreAttribute
                    {
                        AttributeItem = "lower_garment",
                        AttributeValue = peopleAttribute.LowerGarment
                    });
                }

                if (peopleAttribute.LowerColor != null)
                {
                    attributes.Add(new HighScoreAttribute
                    {
                        AttributeItem = "lower_color",
                        AttributeValue = peopleAttribute.LowerColor
                    });
                }
            }

            return attributes;
        }

        // NOTE: False Result = Result after the "Search Less False Result" button is pressed
        private List<HighScoreAttribute> GetPeopleAttributeLessFalseResult(PeopleAttributeResponseItem peopleAttribute)
        {
            // Starts from the less-missing list, so the result begins with the top and bottom
            // entries and then adds the others in this method's order.
            var attributes = GetPeopleAttributeLessMissingResult(peopleAttribute);

            if (peopleAttribute == null)
            {
                return attributes;
            }

            var peopleSettingItems = AIPluginViewModel.AttributeSettings;

            // Setting names and output keys differ in places. For example, mask gives face_mask,
            // and hair gives both hair_style and hair_color.
            if (peopleSettingItems.Any(x => x.Type == (int)Constants.AttributeSetting.People && x.IsChecked && x.Name.Equals("gender")))
            {
                if (peopleAttribute.Gender != null)
                {
                    attributes.Add(new HighScoreAttribute
                    {
                        AttributeItem = "gender",
                        AttributeValue = peopleAttribute.Gender
                    });
                }
            }

            if (peopleSettingItems.Any(x => x.Type == (int)Constants.AttributeSetting.People && x.IsChecked && x.Name.Equals("age")))
            {
                if (peopleAttribute.Age != null)
                {
                    attributes.Add(new HighScoreAttribute
                    {
                        AttributeItem = "age",
                        AttributeValue = peopleAttribute.Age
                    });
                }
            }

            if (peopleSettingItems.Any(x => x.Type == (int)Constants.AttributeSetting.People && x.IsChecked && x.Name.Equals("hair")))
            {
                if (peopleAttribute.HairStyle != null)
                {
                    attributes.Add(new HighScoreAttribute
                    {
                        AttributeItem = "hair_style",
                        AttributeValue = peopleAttribute.HairStyle
                    });
                }

                if (peopleAttribute.HairColor != null)
                {
                    attributes.Add(new HighScoreAttribute
                    {
                        AttributeItem = "hair_color",
                        AttributeValue = peopleAttribute.HairColor
                    });
                }
            }

            if (peopleSettingItems.Any(x => x.Type == (int)Constants.AttributeSetting.People && x.IsChecked && x.Name.Equals("bag")))
            {
                if (peopleAttribute.Bag != null)
                {
                    attributes.Add(new HighScoreAttribute
                    {
                        AttributeItem = "bag",
                        AttributeValue = peopleAttribute.Bag
                    });
                }

                if (peopleAttribute.BagColor != null)
                {
                    attributes.Add(new HighScoreAttribute
                    {
                        AttributeItem = "bag_color",
                        AttributeValue = peopleAttribute.BagColor
                    });
                }
            }

            if (peopleSettingItems.Any(x => x.Type == (int)Constants.AttributeSetting.People && x.IsChecked && x.Name.Equals("shoes")))
            {
                if (peopleAttribute.ShoesColor != null)
                {
                    attributes.Add(new HighScoreAttribute
                    {
                        AttributeItem = "shoes_color",
                        AttributeValue = peopleAttribute.ShoesColor
                    });
                }
            }

            if (peopleSettingItems.Any(x => x.Type == (int)Constants.AttributeSetting.People && x.IsChecked && x.Name.Equals("sunglasses")))
            {
                if (peopleAttribute.Sunglasses != null)
                {
                    attributes.Add(new HighScoreAttribute
                    {
                        AttributeItem = "sunglasses",
                        AttributeValue = peopleAttribute.Sunglasses
                    });
                }
            }

            if (peopleSettingItems.Any(x => x.Type == (int)Constants.AttributeSetting.People && x.IsChecked && x.Name.Equals("mask")))
            {
                if (peopleAttribute.FaceMask != null)
                {
                    attributes.Add(new HighScoreAttribute
                    {
                        AttributeItem = "face_mask",
                        AttributeValue = peopleAttribute.FaceMask
                    });
                }
            }

            if (peopleSettingItems.Any(x => x.Type == (int)Constants.AttributeSetting.People && x.IsChecked && x.Name.Equals("beard")))
            {
                if (peopleAttribute.Beard != null)
                {
                    attributes.Add(new HighScoreAttribute
                    {
                        AttributeItem = "beard",
                        AttributeValue = peopleAttribute.Beard
                    });
                }
            }

            return attributes;
        }

        /// <summary>
        /// Builds the vehicle attribute list from the checked Vehicle settings type and color. Null
        /// input or null values add nothing.
        /// </summary>
        private List<HighScoreAttribute> GetVehicleAttributeResult(VehicleAttributeResponseItem vehicleAttribute)
        {
            var attributes = new List<HighScoreAttribute>();

            if (vehicleAttribute == null)
            {
                return attributes;
            }

            var vehicleSettingItems = AIPluginViewModel.AttributeSettings;

            if (vehicleSettingItems.Any(x => x.Type == (int)Constants.AttributeSetting.Vehicle && x.IsChecked && x.Name.Equals("type")))
            {
                if (vehicleAttribute.VehicleType != null)
                {
                    attributes.Add(new HighScoreAttribute
                    {
                        AttributeItem = "vehicle_type",
                        AttributeValue = vehicleAttribute.VehicleType
                    });
                }
            }
            if (vehicleSettingItems.Any(x => x.Type == (int)Constants.AttributeSetting.Vehicle && x.IsChecked && x.Name.Equals("color")))
            {
                if (vehicleAttribute.VehicleColor != null)
                {
                    attributes.Add(new HighScoreAttribute
                    {
                        AttributeItem = "vehicle_color",
                        AttributeValue = vehicleAttribute.VehicleColor
                    });
                }
            }

            return attributes;
        }

        /// <summary>
        /// Use zoom level (item in combobox) to zoom the image
        /// </summary>
        private void ZoomImage()
        {
            try
            {
                // Zoom 3 to 12 reads keys 1 to 10; other values give a factor of 0.
                _ScalePercent.TryGetValue(ImageZoomValue - 2, out var zoomPercent);
                // The displayed size is the canvas-fitted image times the factor. Example: zoom 9
                // reads key 7, factor 3, so an 800×450 image is drawn 2400×1350.
                ImageDisplayedWidth = _ImageSource.Width * zoomPercent;
                ImageDisplayedHeight = _ImageSource.Height * zoomPercent;

                // This code is used to calculate the margin for ImageBaseContainer.
                var hightMargin = (zoomPercent * _ImageSource.Width) / 2;
                var widthMargin = (zoomPercent * ImageSource.Height) / 2;

                // The image is placed in the center of the canvas
                var left = (_ImageCanvas.Width / 2) - hightMargin;
                var top = (_ImageCanvas.Height / 2) - widthMargin;
                CanvasLeft = left;
                CanvasTop = top;

                // Recentring drops the earlier drag, so the stored offset goes back to zero.
                _DifferX = 0;
                _DifferY = 0;

                // The new scale between displayed image and original image                              
                _ScaleX = _ImageDisplayedWidth / _ImageWidth;
                _ScaleY = _ImageDisplayedHeight / _ImageHeight;

                // recall the rectangle
                // To placed reactangle area on the displayed image correctly, we need calculate the left and top position of the image container first
                if (_SelectedItem != null)
                {
                    // The rectangle is rebuilt from the image's new top-left with no drag offset,
                    // which was just cleared.
                    RectangleLeft = _SelectedItem.XMin * _ScaleX + left;
                    RectangleTop = _SelectedItem.YMin * _ScaleY + top;

                    RectangleWidth = _SelectedItem.Width * _ScaleX;
                    RectangleHeight = _SelectedItem.Height * _ScaleY;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Pans the image and the rectangle together. The move is divided by the zoom factor, so at
        /// zoom 3 a 30-pixel move shifts both by 10 and adds 10 to the stored offset. A newly
        /// selected item then uses that offset to stay on the moved image.
        /// </summary>
        public void DragMoveImage(double moveX, double moveY)
        {
            try
            {
                _ScalePercent.TryGetValue(ImageZoomValue - 2, out var zoomPercent);
                _DifferX += (moveX / zoomPercent);
                _DifferY += (moveY / zoomPercent);
                RectangleLeft += (moveX / zoomPercent);
                RectangleTop += (moveY / zoomPercent);
                CanvasLeft += (moveX / zoomPercent);
                CanvasTop += (moveY / zoomPercent);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Turns the picture a quarter turn from its current rotation, reloads it and runs
        /// detection again. Selection, drag offset and zoom are reset first, because the old boxes
        /// and offsets do not fit the rotated image.
        /// </summary>
        public async void RotateImage()
        {
            try
            {
                // Clearing the backing field skips both the change notification and
                // DetectedImageSelectionChanged.
                _SelectedItem = null;
                _DifferX = 0;
                _DifferY = 0;
                IsShowRectangle = false;
                // This setter runs ZoomImage at once, still on the unrotated image; the values it
                // sets are overwritten below.
                ImageZoomValue = 7;
                // Writes the rotated copy and advances _CurrenRotation; when it returns early, the
                // rotation and file name stay as they were.
                SetupMetadataOnImage();
                ImageSource = LoadImageFileResize(_RotationFileName, _CurrenRotation, _ImageCanvas);
                _ImageOriginal = LoadImageFile(_RotationFileName, _CurrenRotation);

                // The resized size is used directly here, without the canvas cap that
                // AnalyticImage applies.
                ImageDisplayedWidth = ImageSource.Width;
                ImageDisplayedHeight = ImageSource.Height;
                _ImageOriginalWidth = _ImageOriginal.Width;
                _ImageOriginalHeight = _ImageOriginal.Height;
                // The scale between displayed image and original image
                _ImageWidth = _ImageOriginal.Width;
                _ImageHeight = _ImageOriginal.Height;
                _ScaleX = _ImageSource.Width / _ImageOriginal.Width;
                _ScaleY = _ImageSource.Height / _ImageOriginal.Height;
                var rightSpace = _ImageCanvas.Width - _ImageSource.Width;
                var bottomSpace = _ImageCanvas.Height - _ImageSource.Height;
                CanvasLeft = rightSpace / 2;
                CanvasTop = bottomSpace / 2;

                // Detection runs on the rotated copy, so the new boxes match the turned pixels.
                await GetDetectData(_RotationFileName);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Decodes the file, resizes it to the canvas size and redraws it onto a new Bitmap with
        /// bicubic interpolation at the same size, then converts it back to a WPF source. The
        /// rotation argument is only recorded in _CurrenRotation; the pixels are used as the file
        /// holds them.
        /// </summary>
        public BitmapSource LoadImageFileResize(string path, Rotation rotation, Canvas imageCanvas)
        {
            var image = new BitmapImage();
            image.BeginInit();
            image.UriSource = new Uri(path);
            image.EndInit();
            // A frozen bitmap cannot be changed and can be read from other threads.
            image.Freeze();
            _CurrenRotation = rotation;

            // Calculate the size of the displayed image.
            var newImage = BaseViewModel.ResizeImage(BaseViewModel.ConvertBitmapFromSource(image), new System.Drawing.Size((int)imageCanvas.Width, (int)imageCanvas.Height));

            // The new image will be shown in reference image canvas
            var bitmap = new Bitmap(newImage.Width, newImage.Height);
            // The graphics context is disposed right after drawing, so only the bitmap is kept.
            var graphics = Graphics.FromImage(bitmap);
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            graphics.DrawImage(newImage, 0, 0, newImage.Width, newImage.Height);
            graphics.Dispose();

            return BaseViewModel.BitmapToImageSource(bitmap);
        }

        /// <summary>
        /// Decodes the file at full resolution for cropping and scale calculations.
        /// </summary>
        public BitmapSource LoadImageFile(string path, Rotation rotation)
        {
            var image = new BitmapImage();
            image.BeginInit();
            //https://stackoverflow.com/questions/15327963/wpf-bitmapsource-bitmapframe-resource-lock
            image.CacheOption = BitmapCacheOption.OnLoad;
            // OnLoad reads the whole file during EndInit, so the file is not held open afterwards.
            // IgnoreImageCache forces a fresh decode, so a path loaded before is read again
            // instead of served from cache.
            image.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            image.UriSource = new Uri(path);
            image.EndInit();
            image.Freeze();
            return image;

        }

        /// <summary>
        /// Writes a copy of the original file turned one quarter further than _CurrenRotation, with
        /// many metadata entries blanked, and records that copy for RotateImage. Errors are logged
        /// and leave the rotation state unchanged.
        /// </summary>
        private void SetupMetadataOnImage()
        {
            try
            {
                // With no path or no file, nothing is written and RotateImage reloads the previous
                // rotated copy.
                if (string.IsNullOrEmpty(_ImageUrl) || !File.Exists(_ImageUrl))
                {
                    return;
                }

                // Each call makes a new file in the source folder, named from the current tick
                // count.
                string newFileName = Path.Combine(Path.GetDirectoryName(_ImageUrl), string.Format("{0}.bmp", DateTime.Now.Ticks));

                Rotation rotation = Rotation.Rotate0;
                // The rotation cycles 0, 90, 180, 270 and back to 0.
                switch (_CurrenRotation)
                {
                    case Rotation.Rotate0:
                        rotation = Rotation.Rotate90;
                        break;
                    case Rotation.Rotate90:
                        rotation = Rotation.Rotate180;
                        break;
                    case Rotation.Rotate180:
                        rotation = Rotation.Rotate270;
                        break;
                    case Rotation.Rotate270:
                        rotation = Rotation.Rotate0;
                        break;
                    default:
                        break;
                }

                // The source is always the file at _ImageUrl, never an earlier rotated copy, so
                // the encoder applies the full angle. Example: after three rotates the new file is
                // the original turned 270 degrees.
                using (Stream originalFileStream = File.Open(_ImageUrl, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    // OnLoad decodes everything now, so the stream can close when the using block
                    // ends.
                    var decoder = BitmapDecoder.Create(originalFileStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                    BitmapEncoder encoder = new JpegBitmapEncoder();
                    // When the frame has no metadata, the decoded frame is added to the encoder
                    // as it is.
                    if (decoder.Frames[0] != null && decoder.Frames[0].Metadata != null)
                    {
                        // Frame and metadata are cloned to get copies that can be changed; only
                        // these copies are edited and saved.
                        BitmapFrame bitmapFrame = (BitmapFrame)decoder.Frames[0].Clone();
                        BitmapMetadata frameMetadata = (BitmapMetadata)decoder.Frames[0].Metadata.Clone();
                        SkipMetadataImage(frameMetadata);
                        ((JpegBitmapEncoder)encoder).Rotation = rotation;
                        // Only the first frame is written, with its thumbnail, edited metadata and
                        // color contexts.
                        encoder.Frames.Add(BitmapFrame.Create(bitmapFrame, bitmapFrame.Thumbnail, frameMetadata, bitmapFrame.ColorContexts));
                    }
                    else
                    {
                        ((JpegBitmapEncoder)encoder).Rotation = rotation;
                        encoder.Frames.Add(decoder.Frames[0]);
                    }

                    // Create overwrites a file of the same name.
                    using (Stream newFileStream = File.Open(newFileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                    {
                        encoder.Save(newFileStream);
                    }
                }
               
                // Reached only after a successful save, so a failure leaves the old rotation and
                // file name.
                _CurrenRotation = rotation;
                _RotationFileName = newFileName;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Blanks metadata entries by tag id over 0x10e to 0xa420, leaving out eight listed ids.
        /// Each remaining id is tried under four paths, which is 41,739 ids × 4 = 166,956 queries,
        /// followed by 10 GPS queries.
        /// </summary>
        private void SkipMetadataImage(BitmapMetadata metadata)
        {
            try
            {
                for (int id = 0x10e; id <= 0xa420; id++)
                {
                    // The listed ids are kept as they are.
                    if (id == 0x112 || id == 0x115 || id == 0x11c || id == 0x212 || id == 0x213 || id == 0x11a || id == 0x11b || id == 0x128)
                    {
                        continue;
                    }

                    // The same tag is tried under the app1 root and the plain ifd root, each in
                    // the main and the sub directory.
                    string query = "/app1/ifd/exif:{uint=" + id.ToString() + "}";
                    ClearMetadataInfo(query, metadata);

                    query = "/app1/ifd/exif/subifd:{uint=" + id.ToString() + "}";
                    ClearMetadataInfo(query, metadata);

                    query = "/ifd/exif:{uint=" + id.ToString() + "}";
                    ClearMetadataInfo(query, metadata);

                    query = "/ifd/exif/subifd:{uint=" + id.ToString() + "}";
                    ClearMetadataInfo(query, metadata);
                }

                // GPS entries 0 to 4 are cleared under both roots.
                for (int gpsIndex = 0; gpsIndex <= 4; gpsIndex++)
                {
                    string query = "/app1/ifd/gps/{ulong=" + gpsIndex.ToString() + "}";
                    ClearMetadataInfo(query, metadata);

                    query = "/ifd/gps/{ulong=" + gpsIndex.ToString() + "}";
                    ClearMetadataInfo(query, metadata);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Clears one metadata value: text becomes an empty string, and values whose text parses as
        /// an unsigned number become 0. Other kinds are left alone. Any failure on this query is
        /// logged, and the caller moves on to the next one.
        /// </summary>
        private void ClearMetadataInfo(string query, BitmapMetadata metadata)
        {
            try
            {
                var data = metadata.GetQuery(query);
                if (data != null)
                {
                    // A null result means the path has no value, so nothing is set.
                    if (data is string)
                    {
                        metadata.SetQuery(query, string.Empty);
                    }
                    else
                    {
                        ulong ulongValue = 0;
                        // Only the parse result matters here; the parsed number is not used.
                        if (ulong.TryParse(data.ToString(), out ulongValue))
                        {
                            metadata.SetQuery(query, 0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
