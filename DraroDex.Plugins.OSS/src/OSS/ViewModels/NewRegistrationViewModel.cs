/*
 * WPF view model for a registration dialog that loads a photo, runs object tracking on it for
 * faces, people or vehicles depending on the system type given at construction, lists the
 * detections and boxes the one selected. Images arrive through TrackingImage, the file
 * constructors or UploadFile's OnSelectPhoto event. GetTracking fills DetectImageData, and setting
 * DetectFaceItemSelected runs SelectionChangePreviewImage, which routes to a CheckArea method that
 * fills Eye and then to a SetEyeMask method that scales that box onto the canvas. Rotation
 * advances _CurrenRotation by a quarter turn per call and writes a rotated, metadata-scrubbed copy
 * to a temporary file whose path reaches the other steps through _RotationFileName; that file is
 * deleted and the name emptied once tracking finishes. The face path sizes the shared Rectangle
 * directly, while the people and vehicle paths store the box in the Rectangle fields and raise
 * OnHandleDrawRectangle for the view to draw.
 */
#region Namespace

using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Models.Parameter;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.Views.UserControls;
using Logger = DraroDex.Plugins.OSS.Common.Logs.Logger;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Collections.ObjectModel;
using System.Windows.Shapes;
using Rectangle = System.Windows.Shapes.Rectangle;
using Brushes = System.Windows.Media.Brushes;
using Path = System.IO.Path;
using DraroDex.Plugins.OSS.Common;

#endregion

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// Holds the state for one image at a time; the canvas and rectangle it draws on are handed in
    /// through SetImageControl and released in Dispose.
    /// </summary>
    public class NewRegistrationViewModel : ViewModelBase, IDisposable
    {
        #region Properties

        #region Event Declaration

        /// <summary>
        /// Raised by the people and vehicle mask methods with the clamped box in canvas units, so
        /// the view can place its own rectangle.
        /// </summary>
        public delegate void OnHandleDrawRectangleEventHandler(double rectWidth, double rectHeight, double rectLeft,
            double rectTop);
        /// <summary>
        /// Raised by OnOk with the current selection just before the dialog closes; the argument is
        /// null if nothing was selected.
        /// </summary>
        public delegate void OnHandleInsertDetectImageEventHandler(DetectObject itemDetectFace);
        public delegate void OnHandleVisibleWarningMessageEventHandler();
        /// <summary>
        /// Receives the size warning from the people and vehicle checks, or an empty string when
        /// the selected box is wide enough.
        /// </summary>
        public delegate void OnHandleVisibleWarningMessageV2EventHandler(string message);
        public delegate void OnPhotoSimilarityValueChangedEventHandler(int value);
        public delegate void OnSelectImageEventHandler(DetectObject detectVehicleItem);
        /// <summary>
        /// Raised by UploadFile with the chosen path plus the canvas and rectangle from the command
        /// argument; the subscriber decides what to load.
        /// </summary>
        public delegate void OnSelectPhotoEventHandler(string fileName, Canvas imageCanvas, Rectangle faceRectangle);
        public delegate void OnSuitableExampleClosingEventHandler();

        #endregion
        

        #region Command declaration

        public ICommand ImageGuidelinesPreviewMouseDownCommand { get; set; }
        public ICommand UploadFileCommand { get; set; }
        public ICommand ClearCommand { get; set; }
        public ICommand PreviewMouseLeftButtonDownCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand OkCommand { get; set; }
        public ICommand OpenSuitableExampleCommand { get; set; }
        public ICommand RotateCommand { get; set; }
        public ICommand MaximizeCommand { get; set; }
        public ICommand MinimizeCommand { get; set; }
        public ICommand RestoreCommand { get; set; }
        public ICommand WindowHeaderMouseLeftButtonDownCommand { get; set; }

        #endregion

        #region Canvas & Rectangle

        /// <summary>
        /// Pixel size that CheckAreaFaceImage resizes its preview to.
        /// </summary>
        public const int ImageMaxWidth = 380;
        public const int ImageMaxHeight = 288;
        private Canvas _ImageCanvas;
        private Rectangle _FaceRectangle;

        /// <summary>
        /// Last box computed by the people and vehicle mask methods; width and height are rounded
        /// to whole numbers while left and top keep fractions. The face mask path does not update
        /// these.
        /// </summary>
        public double RectangleWidth;
        public double RectangleHeight;
        public double RectangleLeft;
        public double RectangleTop;

        #endregion

        #region String private properties

        private string _OriginalFileName = string.Empty;
        private string _RotationFileName = string.Empty;

        #endregion

        #region Local variable

        /// <summary>
        /// Set by the people and vehicle checks just before they raise
        /// OnHandleVisibleWarningMessageV2, so it holds the latest message or an empty string.
        /// </summary>
        public string DetectImageWarningMessage;
        /// <summary>
        /// When true, a people selection also queues OnSelectImage on the dispatcher.
        /// </summary>
        public bool IsOnSelectImage;
        private bool _DisposedValue;
        /// <summary>
        /// Rotation currently applied to the preview; LoadImageFile and SetupMetadataOnImage write
        /// it, and each rotate step advances from this value.
        /// </summary>
        private Rotation _CurrenRotation;

        #endregion

        #region Property public

        public event OnSuitableExampleClosingEventHandler OnSuitableExampleClosing;
        public event OnSelectPhotoEventHandler OnSelectPhoto;
        public event OnHandleInsertDetectImageEventHandler OnHandleInsertDetectImage;
        public event OnPhotoSimilarityValueChangedEventHandler OnPhotoSimilarityValueChanged;
        public event OnHandleVisibleWarningMessageV2EventHandler OnHandleVisibleWarningMessageV2;



        public event OnSelectImageEventHandler OnSelectImage;
        /// <summary>
        /// IsSliderValueChanged is true only while ZoomValue raises its change notification;
        /// IsUploadPhotoControl enables the synchronous OnSelectImage call for face selections.
        /// </summary>
        public bool IsSliderValueChanged { get; set; }
        public bool IsUploadPhotoControl { get; set; }

        public event OnHandleVisibleWarningMessageEventHandler OnHandleVisibleWarningMessage;

        public event OnHandleDrawRectangleEventHandler OnHandleDrawRectangle;

        private int _PhotoSimilarity;

        private ObservableCollection<DetectObject> _DetectImageData;

        private ImageSource _ImageSource;
        /// <summary>
        /// Box of the current selection in source-image pixels, filled by a CheckArea method just
        /// before the matching SetEyeMask method reads it.
        /// </summary>
        private RegEye Eye;

        private System.Windows.Media.ImageSource _PreviewImage;

        private ObservableCollection<DetectObject> _DetectFaceImageList;
        private short _TotalDetectedFace;
        private DetectObject _DetectFaceItemSelected;

        private bool _IsShowFaceImageList;
        private bool _IsLoadingDetectFace;
        private bool _IsCheckArea;
        private bool _IsNoSuitableFaceWasDetected;
        private bool _IsGettingFaceDetect;
        private bool _IsVisibleRestore;
        private bool _IsVisibleMaximize = true;
        private bool _CanRotateImage;
        private bool _IsVisibleFaceNotMeetRecommendedPixelMessages;
        private string _FaceNotMeetRecommendedPixelMessages;

        /// <summary>
        /// Starting zoom step; Clear puts the slider back to this same value.
        /// </summary>
        private int _ZoomValue = 7;
        private bool _IsImageDragVisibility;
        private bool _IsTextDragVisibility;
        private bool _IsTextOrVisibility;
        private bool _IsUploadFileBtnVisibility;

        #endregion

        /// <summary>
        /// The setter raises OnPhotoSimilarityValueChanged before the property notification, so
        /// event subscribers see the new value first.
        /// </summary>
        public int PhotoSimilarity
        {
            get { return _PhotoSimilarity; }
            set
            {
                _PhotoSimilarity = value;
                OnPhotoSimilarityValueChanged?.Invoke(value);
                OnPropertyChanged("PhotoSimilarity");
            }
        }

        /// <summary>
        /// Chosen only by the three-argument file constructor; it selects the tracking type and the
        /// CheckArea branch.
        /// </summary>
        private readonly Constants.SystemType _SystemType;

        /// <summary>
        /// Detections from the latest GetTracking run; the people and vehicle checks draw nothing
        /// while it is null or empty.
        /// </summary>
        public ObservableCollection<DetectObject> DetectImageData
        {
            get { return _DetectImageData; }
            set
            {
                _DetectImageData = value;
                OnPropertyChanged("DetectImageData");
            }
        }

        /// <summary>
        /// Assigning null marks the dialog as back in its initial state through
        /// IsInitializeDefault; any image clears that flag.
        /// </summary>
        public ImageSource PreviewImage
        {
            get => _PreviewImage;
            set
            {
                _PreviewImage = value;
                OnPropertyChanged("PreviewImage");
                IsInitializeDefault = _PreviewImage == null;
            }
        }

        /// <summary>
        /// Created by the in-memory image and two-argument file constructors and reset by Clear;
        /// tracking results go to DetectImageData instead.
        /// </summary>
        public ObservableCollection<DetectObject> DetectFaceImageList
        {
            get => _DetectFaceImageList;
            set
            {
                _DetectFaceImageList = value;
                OnPropertyChanged("DetectFaceImageList");
            }
        }

        /// <summary>
        /// Set from DetectImageData.Count after each tracking run; Clear and the rotate mouse
        /// handler reset it to 0.
        /// </summary>
        public short TotalDetectedFace
        {
            get => _TotalDetectedFace;
            set
            {
                _TotalDetectedFace = value;
                OnPropertyChanged("TotalDetectedFace");
            }
        }

        /// <summary>
        /// Every assignment, from a list binding or from code, immediately runs
        /// SelectionChangePreviewImage; code that must store a selection without redrawing writes
        /// the backing field, as CheckAreaFaceImage does.
        /// </summary>
        public DetectObject DetectFaceItemSelected
        {
            get => _DetectFaceItemSelected;
            set
            {
                _DetectFaceItemSelected = value;
                OnPropertyChanged("DetectFaceItemSelected");
                this.SelectionChangePreviewImage();
            }
        }

        public bool IsShowFaceImageList
        {
            get => _IsShowFaceImageList;
            set
            {
                _IsShowFaceImageList = value;
                OnPropertyChanged("IsShowFaceImageList");
            }
        }

        public bool IsLoadingDetectFace
        {
            get => _IsLoadingDetectFace;
            set
            {
                _IsLoadingDetectFace = value;
                OnPropertyChanged("IsLoadingDetectFace");
            }
        }

        public bool IsCheckArea
        {
            get => _IsCheckArea;
            set
            {
                _IsCheckArea = value;
                OnPropertyChanged("IsCheckArea");
            }
        }

        public bool IsNoSuitableFaceWasDetected
        {
            get => _IsNoSuitableFaceWasDetected;
            set
            {
                _IsNoSuitableFaceWasDetected = value;
                OnPropertyChanged("IsNoSuitableFaceWasDetected");
            }
        }

        public bool IsGettingFaceDetect
        {
            get => _IsGettingFaceDetect;
            set
            {
                _IsGettingFaceDetect = value;
                OnPropertyChanged("IsGettingFaceDetect");
            }
        }

        public bool IsVisibleRestore
        {
            get => _IsVisibleRestore;
            set
            {
                _IsVisibleRestore = value;
                OnPropertyChanged("IsVisibleRestore");
            }
        }

        public bool IsVisibleMaximize
        {
            get => _IsVisibleMaximize;
            set
            {
                _IsVisibleMaximize = value;
                OnPropertyChanged("IsVisibleMaximize");
            }
        }

        /// <summary>
        /// IsSliderValueChanged is true only around OnPropertyChanged, so anything that runs
        /// synchronously during the notification can tell the change came from this setter;
        /// afterwards it reads false again.
        /// </summary>
        public int ZoomValue
        {
            get => _ZoomValue;
            set
            {
                _ZoomValue = value;
                IsSliderValueChanged = true;
                OnPropertyChanged("ZoomValue");
                IsSliderValueChanged = false;
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification, so bindings don't see values that code
        /// assigns later.
        /// </summary>
        public double ZoomImage { get; set; }

        public bool CanRotateImage
        {
            get => _CanRotateImage;
            set
            {
                _CanRotateImage = value;
                OnPropertyChanged("CanRotateImage");
            }
        }

        public bool IsVisibleFaceNotMeetRecommendedPixelMessages
        {
            get => _IsVisibleFaceNotMeetRecommendedPixelMessages;
            set
            {
                _IsVisibleFaceNotMeetRecommendedPixelMessages = value;
                OnPropertyChanged("IsVisibleFaceNotMeetRecommendedPixelMessages");
            }
        }

        public string FaceNotMeetRecommendedPixelMessages
        {
            get => _FaceNotMeetRecommendedPixelMessages;
            set
            {
                _FaceNotMeetRecommendedPixelMessages = value;
                OnPropertyChanged("FaceNotMeetRecommendedPixelMessages");
            }
        }

        public bool IsImageDragVisibility
        {
            get => _IsImageDragVisibility;
            set
            {
                _IsImageDragVisibility = value;
                OnPropertyChanged("IsImageDragVisibility");
            }
        }

        public bool IsTextDragVisibility
        {
            get => _IsTextDragVisibility;
            set
            {
                _IsTextDragVisibility = value;
                OnPropertyChanged("IsTextDragVisibility");
            }
        }

        public bool IsTextOrVisibility
        {
            get => _IsTextOrVisibility;
            set
            {
                _IsTextOrVisibility = value;
                OnPropertyChanged("IsTextOrVisibility");
            }
        }

        public bool IsUploadFileBtnVisibility
        {
            get => _IsUploadFileBtnVisibility;
            set
            {
                _IsUploadFileBtnVisibility = value;
                OnPropertyChanged("IsUploadFileBtnVisibility");
            }
        }

        /// <summary>
        /// Starts true because no preview exists yet; the PreviewImage setter keeps it in step
        /// afterwards.
        /// </summary>
        private bool _IsInitializeDefault = true;

        public bool IsInitializeDefault
        {
            get => _IsInitializeDefault;
            set
            {
                _IsInitializeDefault = value;
                OnPropertyChanged("IsInitializeDefault");
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Empty-dialog constructor: shows the drag-and-drop and upload prompts and wires every
        /// command. It sets no image, canvas or system type, so _SystemType keeps the enum's
        /// default value.
        /// </summary>
        public NewRegistrationViewModel()
        {
            this._IsImageDragVisibility = true;
            this._IsTextDragVisibility = true;
            this._IsTextOrVisibility = true;
            this._IsUploadFileBtnVisibility = true;
            this.ImageGuidelinesPreviewMouseDownCommand = new RelayCommand<object>(_ => true, _ => this.ImageGuidelines_PreviewMouseDown());
            this.UploadFileCommand = new RelayCommand<object>(_ => true, this.UploadFile);
            this.ClearCommand = new RelayCommand<object>(_ => true, this.Clear);
            this.PreviewMouseLeftButtonDownCommand = new RelayCommand<object>(_ => true, _ => this.RotateImage_PreviewMouseLeftButtonDown());
            this.CancelCommand = new RelayCommand<object>(_ => true, this.OnCancel);
            this.OkCommand = new RelayCommand<object>(_ => true, this.OnOk);
            this.OpenSuitableExampleCommand = new RelayCommand<object>(_ => true, this.OpenSuitableExample);
            this.RotateCommand = new RelayCommand<object>(_ => true, _ => this.RotateImage());
            this.MaximizeCommand = new RelayCommand<object>(_ => true, this.MaximizeWindow);
            this.MinimizeCommand = new RelayCommand<object>(_ => true, this.MinimizeWindow);
            this.RestoreCommand = new RelayCommand<object>(_ => true, this.RestoreWindow);
            this.WindowHeaderMouseLeftButtonDownCommand = new RelayCommand<object>(_ => true, this.WindowHeaderMouseLeftButtonDown);
        }

        /// <summary>
        /// Constructor for an image already in memory: with _IsCheckArea true, TrackingImage checks
        /// this image before tracking, and the loading and busy flags start set until that
        /// finishes.
        /// </summary>
        public NewRegistrationViewModel(ImageSource bmpSource)
        {
            this._IsCheckArea = true;
            this._IsLoadingDetectFace = true;
            this._IsGettingFaceDetect = true;
            this._ImageSource = bmpSource;
            if (this._DetectFaceImageList == null) this._DetectFaceImageList = new ObservableCollection<DetectObject>();

            this.ImageGuidelinesPreviewMouseDownCommand = new RelayCommand<object>(_ => true, _ => this.ImageGuidelines_PreviewMouseDown());
            this.UploadFileCommand = new RelayCommand<object>(_ => true, this.UploadFile);
            this.ClearCommand = new RelayCommand<object>(_ => true, this.Clear);
            this.PreviewMouseLeftButtonDownCommand = new RelayCommand<object>(_ => true, _ => this.RotateImage_PreviewMouseLeftButtonDown());
            this.CancelCommand = new RelayCommand<object>(_ => true, this.OnCancel);
            this.OkCommand = new RelayCommand<object>(_ => true, this.OnOk);
            this.OpenSuitableExampleCommand = new RelayCommand<object>(_ => true, this.OpenSuitableExample);
            this.RotateCommand = new RelayCommand<object>(_ => true, _ => this.RotateImage());
            this.MaximizeCommand = new RelayCommand<object>(_ => true, this.MaximizeWindow);
            this.MinimizeCommand = new RelayCommand<object>(_ => true, this.MinimizeWindow);
            this.RestoreCommand = new RelayCommand<object>(_ => true, this.RestoreWindow);
            this.WindowHeaderMouseLeftButtonDownCommand = new RelayCommand<object>(_ => true, this.WindowHeaderMouseLeftButtonDown);
        }

        /// <summary>
        /// File constructor: loads the file unrotated and scaled to the canvas as the preview and
        /// allows rotation. A call with just a file name and a canvas binds here rather than to the
        /// overload below, because C# prefers the candidate that needs no default argument.
        /// </summary>
        public NewRegistrationViewModel(string filename, Canvas imageCanvas)
        {
            this._IsCheckArea = false;
            this._OriginalFileName = filename;
            this.PreviewImage = this.LoadImageFile(filename, Rotation.Rotate0, imageCanvas);
            if (this._DetectFaceImageList == null) this._DetectFaceImageList = new ObservableCollection<DetectObject>();

            this.CanRotateImage = true;


            this.ImageGuidelinesPreviewMouseDownCommand = new RelayCommand<object>(_ => true, _ => this.ImageGuidelines_PreviewMouseDown());
            this.UploadFileCommand = new RelayCommand<object>(_ => true, this.UploadFile);
            this.ClearCommand = new RelayCommand<object>(_ => true, this.Clear);
            this.PreviewMouseLeftButtonDownCommand = new RelayCommand<object>(_ => true, _ => this.RotateImage_PreviewMouseLeftButtonDown());
            this.CancelCommand = new RelayCommand<object>(_ => true, this.OnCancel);
            this.OkCommand = new RelayCommand<object>(_ => true, this.OnOk);
            this.OpenSuitableExampleCommand = new RelayCommand<object>(_ => true, this.OpenSuitableExample);
            this.RotateCommand = new RelayCommand<object>(_ => true, _ => this.RotateImage());
            this.MaximizeCommand = new RelayCommand<object>(_ => true, this.MaximizeWindow);
            this.MinimizeCommand = new RelayCommand<object>(_ => true, this.MinimizeWindow);
            this.RestoreCommand = new RelayCommand<object>(_ => true, this.RestoreWindow);
            this.WindowHeaderMouseLeftButtonDownCommand = new RelayCommand<object>(_ => true, this.WindowHeaderMouseLeftButtonDown);
        }

        /// <summary>
        /// File constructor that also fixes the detection kind; _SystemType is readonly and this is
        /// the only constructor that sets it. Unlike the two-argument form, it prepares
        /// DetectImageData instead of DetectFaceImageList.
        /// </summary>
        public NewRegistrationViewModel(string filename, Canvas imageCanvas,
            Constants.SystemType detectType = Constants.SystemType.Face)
        {
            _IsCheckArea = false;
            this._OriginalFileName = filename;
            this.PreviewImage = LoadImageFile(filename, Rotation.Rotate0, imageCanvas);
            if (this._DetectImageData == null) _DetectImageData = new ObservableCollection<DetectObject>();

            CanRotateImage = true;

            this._SystemType = detectType;



            ImageGuidelinesPreviewMouseDownCommand = new RelayCommand<object>(_ => true, _ => this.ImageGuidelines_PreviewMouseDown());
            UploadFileCommand = new RelayCommand<object>(_ => true, this.UploadFile);
            ClearCommand = new RelayCommand<object>(_ => true, this.Clear);
            PreviewMouseLeftButtonDownCommand = new RelayCommand<object>(_ => true, _ => this.RotateImage_PreviewMouseLeftButtonDown());
            CancelCommand = new RelayCommand<object>(_ => true, this.OnCancel);
            OkCommand = new RelayCommand<object>(_ => true, this.OnOk);
            OpenSuitableExampleCommand = new RelayCommand<object>(_ => true, this.OpenSuitableExample);
            RotateCommand = new RelayCommand<object>(_ => true, _ => this.RotateImage());
            MaximizeCommand = new RelayCommand<object>(_ => true, this.MaximizeWindow);
            MinimizeCommand = new RelayCommand<object>(_ => true, this.MinimizeWindow);
            RestoreCommand = new RelayCommand<object>(_ => true, this.RestoreWindow);
            WindowHeaderMouseLeftButtonDownCommand = new RelayCommand<object>(_ => true, this.WindowHeaderMouseLeftButtonDown);
        }

        #endregion

        #region Implement Interface Method

        /// <summary>
        /// Re-raises OnSelectImage for the current selection on demand; it can pass null.
        /// </summary>
        public void SelectImageDetection()
        {
            OnSelectImage?.Invoke(_DetectFaceItemSelected);
        }

        /// <summary>
        /// Copies the file to temp_image with the same extension in the temporary directory,
        /// overwriting any earlier copy, and points _RotationFileName at it so the CheckArea and
        /// GetTracking steps read the copy. Being async void it cannot be awaited; callers see
        /// completion through IsGettingFaceDetect turning false.
        /// </summary>
        public async void TrackingImage(string imageFile, Canvas imageCanvas, Rectangle imageRectangle)
        {
            _OriginalFileName = imageFile;
            try
            {
                // A missing or empty path returns before IsGettingFaceDetect is raised, so the
                // busy flag is left as it was.
                if (string.IsNullOrEmpty(_OriginalFileName) || !File.Exists(_OriginalFileName)) return;
                IsGettingFaceDetect = true;
                var temporaryFileName = Path.Combine(Utilities.GetTemproraryFileDirectory(),
                    "temp_image" + Path.GetExtension(imageFile));
                File.Copy(imageFile, temporaryFileName, true);
                _RotationFileName = temporaryFileName;
                // Canvas and rectangle have to be stored before the check step, since the mask
                // methods draw on them.
                SetImageControl(imageCanvas, imageRectangle);

                // True after the in-memory image constructor or after any selection, because
                // SelectionChangePreviewImage sets IsCheckArea; the stored _ImageSource is then
                // checked against the current selection before tracking.
                if (_IsCheckArea)
                {
                    switch (_SystemType)
                    {
                        case Constants.SystemType.Face:
                            CheckAreaFaceImage(_ImageSource, DetectFaceItemSelected);
                            break;
                        case Constants.SystemType.People:
                            CheckAreaPeopleImage(_ImageSource, DetectFaceItemSelected);
                            break;
                        case Constants.SystemType.Vehicle:
                            CheckAreaVehicleImage(_ImageSource, DetectFaceItemSelected);
                            break;
                    }

                    IsShowFaceImageList = false;
                    IsLoadingDetectFace = false;
                }

                // _RotationFileName is normally the copy made above at this point, so tracking
                // runs on the copy; the original path is only the fallback for an empty name.
                var fileName = !string.IsNullOrEmpty(_RotationFileName) ? _RotationFileName : _OriginalFileName;
                await GetTracking(fileName);
                IsGettingFaceDetect = false;

                // Deleting the copy and emptying the name makes later CheckArea calls save their
                // own temporary bitmap instead of reading this file.
                if (File.Exists(_RotationFileName))
                {
                    File.Delete(_RotationFileName);
                    _RotationFileName = string.Empty;
                }
            }
            catch (Exception e)
            {
                // Any failure, including a copy error, ends the busy state and is logged rather
                // than rethrown.
                IsGettingFaceDetect = false;
                Logger.WriteException(e, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Loads the image with System.Drawing, turns it by the requested quarter turns and records
        /// that rotation in _CurrenRotation. It then round-trips through an in-memory PNG into a
        /// BitmapImage and resizes it to the canvas's Width and Height, so the canvas needs
        /// explicit sizes. Rotate0 leaves the pixels unturned.
        /// </summary>
        public BitmapSource LoadImageFile(string path, Rotation rotation, Canvas imageCanvas)
        {
            var bitmap = System.Drawing.Image.FromFile(path);
            if (rotation == Rotation.Rotate90)
                bitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
            else if (rotation == Rotation.Rotate180)
                bitmap.RotateFlip(RotateFlipType.Rotate180FlipNone);
            else if (rotation == Rotation.Rotate270) bitmap.RotateFlip(RotateFlipType.Rotate270FlipNone);

            _CurrenRotation = rotation;

            var source = new BitmapImage();
            using (var ms = new MemoryStream())
            {
                bitmap.Save(ms, ImageFormat.Png);
                ms.Position = 0;
                source.BeginInit();
                source.StreamSource = ms;
                // OnLoad makes the decoder read the whole stream during EndInit, so the
                // BitmapImage stays usable after the using block disposes the MemoryStream.
                source.CacheOption = BitmapCacheOption.OnLoad;
                source.EndInit();
            }

            source = BaseViewModel.BitmapToImageSource((Bitmap)BaseViewModel.ResizeImage(BaseViewModel.ConvertBitmapFromSource(source),
                new System.Drawing.Size((int)imageCanvas.Width, (int)imageCanvas.Height)));
            return source;
        }

        /// <summary>
        /// Stores the canvas and rectangle used by the mask methods, ResetEyeMask and the rotation
        /// reload; call it before any of them runs.
        /// </summary>
        public void SetImageControl(Canvas imageCanvas, Rectangle faceRectangle)
        {
            _ImageCanvas = imageCanvas;
            _FaceRectangle = faceRectangle;
        }

        /// <summary>
        /// Runs the tracking service on the given file and publishes the result: DetectImageData is
        /// replaced, with an empty collection when nothing was found, TotalDetectedFace takes its
        /// count, and either the list is shown or the no-suitable-match flag is set.
        /// </summary>
        private async Task GetTracking(string filename)
        {
            try
            {
                IsNoSuitableFaceWasDetected = false;
                // Any other system type skips tracking, leaving the previous DetectImageData and
                // count unchanged.
                if (_SystemType is Constants.SystemType.People or Constants.SystemType.Face or Constants.SystemType.Vehicle)
                {
                    // Tracking type passed to the helper: People maps to 0, Face to 1 and Vehicle
                    // to 2; a vehicle dialog, for example, calls GetTrackingFromFile(filename, 2).
                    int type = 0;

                    if (_SystemType == Constants.SystemType.Face) type = 1;

                    if (_SystemType == Constants.SystemType.Vehicle) type = 2;

                    var results = await CODHelper.GetTrackingFromFile(filename, type);

                    if (results != null && results.Any())
                    {
                        DetectImageData = new ObservableCollection<DetectObject>(results);
                    }
                    else
                    {
                        DetectImageData = new ObservableCollection<DetectObject>();
                    }

                    // Narrowed to short in an unchecked context, so a count above 32767 would
                    // wrap.
                    TotalDetectedFace = (short)DetectImageData.Count;
                    if (DetectImageData != null && DetectImageData.Count > 0)
                        IsShowFaceImageList = true;
                    else
                        IsNoSuitableFaceWasDetected = true;
                }
            }
            catch (Exception e)
            {
                // Errors are logged by message only; flags already set stay as they are, so
                // IsNoSuitableFaceWasDetected remains false.
                Utilities.WriteLogException(e.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Reacts to a new selection: shows a small-width warning, clears the old box, resets
        /// rotation, runs the check step for the system type and raises OnSelectImage where
        /// configured. Finally rotation is disabled.
        /// </summary>
        private void SelectionChangePreviewImage()
        {
            // A null selection, as assigned during Dispose, does nothing.
            if (DetectFaceItemSelected != null)
            {
                // A width of 75 or less shows the pixel warning; for example FaceWidth "60" fills
                // the resource text with a line break as argument 0 and "60" as argument 1. A
                // value int.Parse cannot read throws here, and this method has no handler of its
                // own.
                if (DetectFaceItemSelected.FaceWidth != null && int.Parse(DetectFaceItemSelected.FaceWidth) <= 75)
                {
                    FaceNotMeetRecommendedPixelMessages = string.Format(
                        Resources.FaceNotMeetRecommendedPixelMessages, "\r\n",
                        DetectFaceItemSelected.FaceWidth);
                    IsVisibleFaceNotMeetRecommendedPixelMessages = true;

                    OnHandleVisibleWarningMessage?.Invoke();
                }
                else
                {
                    IsVisibleFaceNotMeetRecommendedPixelMessages = false;
                }

                // IsCheckArea is set so the next TrackingImage also runs its check step;
                // _CurrenRotation goes back to Rotate0, so the next rotate step produces a
                // 90-degree turn of the original file.
                IsCheckArea = true;
                ResetEyeMask();
                _CurrenRotation = Rotation.Rotate0;

                // Only the face branch uses this decoded image; the people and vehicle branches
                // pass the item's FaceImage.
                var bitmap = BaseViewModel.Base64ToImage(DetectFaceItemSelected.Base64DetectFaceItem);

                switch (_SystemType)
                {
                    case Constants.SystemType.Face:
                        this.CheckAreaFaceImage(bitmap, DetectFaceItemSelected, true);
                        break;
                    case Constants.SystemType.People:
                        this.CheckAreaPeopleImage(DetectFaceItemSelected.FaceImage, DetectFaceItemSelected, true);
                        break;
                    case Constants.SystemType.Vehicle:
                        this.CheckAreaVehicleImage(DetectFaceItemSelected.FaceImage, DetectFaceItemSelected, true);
                        break;
                }

                // Face selections raise OnSelectImage synchronously, and only for the upload-photo
                // control; people selections queue it on the dispatcher so it runs after the
                // current work, and only when IsOnSelectImage is set. Vehicle selections don't
                // raise it here.
                if (IsUploadPhotoControl && _SystemType.Equals(Constants.SystemType.Face))
                    OnSelectImage?.Invoke(_DetectFaceItemSelected);

                if (_SystemType.Equals(Constants.SystemType.People) && IsOnSelectImage)
                    Application.Current.Dispatcher.InvokeAsync(() => { OnSelectImage?.Invoke(_DetectFaceItemSelected); });

                CanRotateImage = false;
            }
        }

        /// <summary>
        /// Checks a vehicle selection: gets a bitmap of the current image, copies the item's box
        /// and scale into Eye, draws the scaled box on the UI thread and raises a size warning.
        /// Nothing is drawn when DetectImageData is null or empty or when no backing file exists.
        /// </summary>
        public void CheckAreaVehicleImage(ImageSource image, DetectObject detectedFaceItem,
            bool isSelectFaceDetect = false)
        {
            var fileName = string.Empty;
            Bitmap bitmap = null;
            try
            {
                // With no rotated temp file, the image is written to a temporary bitmap named by
                // whether this is a list selection; the helper takes the name by reference and the
                // value it leaves is used as the path. Otherwise the rotated file itself is
                // loaded.
                if (string.IsNullOrEmpty(_RotationFileName))
                {
                    var temporaryfile = isSelectFaceDetect ? @"detect_face_select.bmp" : @"detect_face_area.bmp";
                    bitmap = Utilities.SaveDetectTempFile(image, ref temporaryfile);
                    fileName = temporaryfile;
                }
                else
                {
                    if (!string.IsNullOrEmpty(_RotationFileName))
                        bitmap = (Bitmap)System.Drawing.Image.FromFile(_RotationFileName);
                    fileName = _RotationFileName;
                }

                if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName)) //Status OK
                    if (DetectImageData != null && DetectImageData.Count > 0)
                    {
                        Eye = new RegEye();

                        // int.Parse throws on a null or non-numeric coordinate; the catch below
                        // logs it and no box is drawn.
                        Eye.FacePosX = int.Parse(detectedFaceItem.FaceCoordinateX);
                        Eye.FacePosY = int.Parse(detectedFaceItem.FaceCoordinateY);
                        Eye.FacePosW = int.Parse(detectedFaceItem.FaceWidth);
                        Eye.FacePosH = int.Parse(detectedFaceItem.FaceHeight);

                        Eye.ScaleX = detectedFaceItem.ScaleX;
                        Eye.ScaleY = detectedFaceItem.ScaleY;

                        // Dispatcher.Invoke is synchronous, so the mask is drawn before the
                        // finally block disposes the bitmap, and the drawing stays on the UI
                        // thread even if this method runs elsewhere.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            if (bitmap != null)
                                SetEyeMaskVehicle((Bitmap)bitmap);
                        });

                        // Boxes narrower than 112 pixels produce the vehicle warning: FaceWidth
                        // "90" gives the formatted message and "150" an empty string. The event is
                        // raised either way, so the view can also clear a previous warning.
                        DetectImageWarningMessage = int.Parse(detectedFaceItem.FaceWidth) < 112
                            ? string.Format(Resources.SelectedVehicleSizeWarningMessage, detectedFaceItem.FaceWidth)
                            : string.Empty;

                        OnHandleVisibleWarningMessageV2?.Invoke(DetectImageWarningMessage);
                    }
            }
            catch (Exception e)
            {
                Utilities.WriteLogException(e.Message, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                // Disposes whichever bitmap was loaded or saved, on success or failure.
                bitmap?.Dispose();
            }
        }

        /// <summary>
        /// Maps the vehicle box from source pixels to the canvas with one uniform factor, clamps it
        /// inside the canvas, stores it in the Rectangle fields and raises OnHandleDrawRectangle.
        /// </summary>
        private void SetEyeMaskVehicle(Bitmap bmp)
        {
            try
            {
                // The bitmap size is divided by the item's scale before comparing with the canvas.
                // Example: a 760x576 bitmap with scale 2 on a 380x288 canvas gives 380/380 = 1 and
                // 288/288 = 1; with scale 1 both ratios are 0.5.
                var scaleX = Convert.ToDouble(_ImageCanvas.Width) / Convert.ToDouble(bmp.Width / Eye.ScaleX);
                var scaleY = Convert.ToDouble(_ImageCanvas.Height) / Convert.ToDouble(bmp.Height / Eye.ScaleY);

                // The smaller ratio keeps the aspect ratio, matching an image fitted inside the
                // canvas; a box at (100, 50) sized 200x100 with factor 0.5 becomes (50, 25) sized
                // 100x50.
                var scaleFactor = Math.Min(scaleX, scaleY);

                var posX = Eye.FacePosX * scaleFactor;
                var posY = Eye.FacePosY * scaleFactor;
                var width = Eye.FacePosW * scaleFactor;
                var height = Eye.FacePosH * scaleFactor;

                // Position is clamped to the range 0 to the canvas size first, then width and
                // height are cut so the box ends at the edge; posX 300 with width 120 on a
                // 380-wide canvas leaves width 80.
                if (posX < 0)
                    posX = 0;
                else if (posX > _ImageCanvas.Width)
                    posX = _ImageCanvas.Width;

                if (posY < 0)
                    posY = 0;
                else if (posY > _ImageCanvas.Height)
                    posY = _ImageCanvas.Height;

                if (width < 0)
                    width = 0;
                else if (posX + width > _ImageCanvas.Width)
                    width = _ImageCanvas.Width - posX;

                if (height < 0)
                    height = 0;
                else if (posY + height > _ImageCanvas.Height)
                    height = _ImageCanvas.Height - posY;

                // Convert.ToInt32 rounds half to even, so a width of 80.5 is stored as 80, while
                // the event below gets the unrounded values.
                RectangleWidth = Convert.ToInt32(width);
                RectangleHeight = Convert.ToInt32(height);
                RectangleLeft = posX;
                RectangleTop = posY;

                OnHandleDrawRectangle?.Invoke(width, height, posX, posY);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// People counterpart of the vehicle check, with the same source choice, box copy and
        /// UI-thread drawing, but a 100-pixel warning threshold.
        /// </summary>
        public void CheckAreaPeopleImage(ImageSource image, DetectObject detectedFaceItem,
            bool isSelectFaceDetect = false)
        {
            var fileName = string.Empty;
            Bitmap bitmap = null;
            try
            {
                // Same choice as in the vehicle check: save the passed image to a temporary
                // bitmap, or load the rotated temp file when one exists.
                if (string.IsNullOrEmpty(_RotationFileName))
                {
                    var temporaryfile = isSelectFaceDetect ? @"detect_face_select.bmp" : @"detect_face_area.bmp";
                    bitmap = Utilities.SaveDetectTempFile(image, ref temporaryfile);
                    fileName = temporaryfile;
                }
                else
                {
                    if (!string.IsNullOrEmpty(_RotationFileName))
                        bitmap = (Bitmap)System.Drawing.Image.FromFile(_RotationFileName);
                    fileName = _RotationFileName;
                }

                if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName)) //Status OK
                    if (DetectImageData != null && DetectImageData.Count > 0)
                    {
                        Eye = new RegEye();

                        Eye.FacePosX = int.Parse(detectedFaceItem.FaceCoordinateX);
                        Eye.FacePosY = int.Parse(detectedFaceItem.FaceCoordinateY);
                        Eye.FacePosW = int.Parse(detectedFaceItem.FaceWidth);
                        Eye.FacePosH = int.Parse(detectedFaceItem.FaceHeight);

                        Eye.ScaleX = detectedFaceItem.ScaleX;
                        Eye.ScaleY = detectedFaceItem.ScaleY;

                        // Synchronous, so the bitmap is still alive when SetEyeMaskPeople reads
                        // its size.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            if (bitmap != null)
                                SetEyeMaskPeople((Bitmap)bitmap);
                        });

                        // Boxes narrower than 100 pixels produce the person warning; "99" warns
                        // and "100" does not.
                        DetectImageWarningMessage = int.Parse(detectedFaceItem.FaceWidth) < 100
                            ? string.Format(Resources.SelectedPersonSizeWarningMessage, detectedFaceItem.FaceWidth)
                            : string.Empty;

                        OnHandleVisibleWarningMessageV2?.Invoke(DetectImageWarningMessage);
                    }
            }
            catch (Exception e)
            {
                Utilities.WriteLogException(e.Message, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                bitmap?.Dispose();
            }
        }

        /// <summary>
        /// Checks a face: gets a bitmap the same way as the other checks, runs the face tracker on
        /// that file and boxes the first face found, or builds a zero-sized placeholder from the
        /// image when none is found. The result becomes the selection through the backing field,
        /// and a 380x288 preview of the bitmap is shown.
        /// </summary>
        public void CheckAreaFaceImage(ImageSource image, DetectObject detectedFaceItem,
            bool isSelectFaceDetect = false)
        {
            var fileName = string.Empty;
            Bitmap bitmap = null;
            DetectObject item = null;
            try
            {
                if (string.IsNullOrEmpty(_RotationFileName))
                {
                    var temporaryfile = isSelectFaceDetect ? @"detect_face_select.bmp" : @"detect_face_area.bmp";
                    bitmap = Utilities.SaveDetectTempFile(image, ref temporaryfile);
                    fileName = temporaryfile;
                }
                else
                {
                    if (!string.IsNullOrEmpty(_RotationFileName))
                        bitmap = (Bitmap)System.Drawing.Image.FromFile(_RotationFileName);
                    fileName = _RotationFileName;
                }

                if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName)) //Status OK
                {
                    // The box comes from re-detecting on the saved file rather than from the
                    // passed item's coordinates.
                    var results = CODHelper.GetFaceTrackingData(fileName);
                    // Only the first result is used when several faces are found.
                    if (results is { Count: > 0 }) item = results.FirstOrDefault();
                    if (item != null)
                    {
                        Eye = new RegEye();

                        Eye.FacePosX = int.Parse(item.FaceCoordinateX);
                        Eye.FacePosY = int.Parse(item.FaceCoordinateY);
                        Eye.FacePosW = int.Parse(item.FaceWidth);
                        Eye.FacePosH = int.Parse(item.FaceHeight);

                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            if (bitmap != null)
                                SetEyeMaskFace((Bitmap)bitmap);
                        });
                    }
                    else
                    {
                        // Placeholder selection covering no area, with the image encoded as JPEG
                        // base64 so later steps still have image data.
                        item = new DetectObject
                        {
                            FaceImage = image,
                            Base64DetectFaceItem = BaseViewModel.ToBase64String((BitmapImage)image, ImageFormat.Jpeg),
                            FaceCoordinateX = "0",
                            FaceCoordinateY = "0",
                            FaceWidth = "0",
                            FaceHeight = "0",
                        };
                    }

                    // Writes the field, not the property, because the property setter would run
                    // SelectionChangePreviewImage again and that calls back into this method.
                    _DetectFaceItemSelected = item;
                }

                //Show Preview Image
                if (bitmap != null)
                {
                    // The preview is built whenever a bitmap was obtained, even if the file check
                    // above failed.
                    var previewImage = BaseViewModel.BitmapToImageSource((Bitmap)BaseViewModel
                        .ResizeImage(BaseViewModel.ConvertBitmapFromSource(
                            BaseViewModel.CreateBitmapSourceFromBitmap(bitmap)),
                            new System.Drawing.Size(ImageMaxWidth, ImageMaxHeight)));
                    PreviewImage = previewImage;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                bitmap?.Dispose();
            }
        }

        /// <summary>
        /// Same mapping as SetEyeMaskVehicle: a uniform minimum factor from the scaled bitmap size,
        /// clamping to the canvas, storing in the Rectangle fields and raising
        /// OnHandleDrawRectangle.
        /// </summary>
        private void SetEyeMaskPeople(Bitmap bmp)
        {
            try
            {
                var scaleX = Convert.ToDouble(_ImageCanvas.Width) / Convert.ToDouble(bmp.Width / Eye.ScaleX);
                var scaleY = Convert.ToDouble(_ImageCanvas.Height) / Convert.ToDouble(bmp.Height / Eye.ScaleY);

                var scaleFactor = Math.Min(scaleX, scaleY);

                var posX = Eye.FacePosX * scaleFactor;
                var posY = Eye.FacePosY * scaleFactor;
                var width = Eye.FacePosW * scaleFactor;
                var height = Eye.FacePosH * scaleFactor;

                if (posX < 0)
                    posX = 0;
                else if (posX > _ImageCanvas.Width)
                    posX = _ImageCanvas.Width;

                if (posY < 0)
                    posY = 0;
                else if (posY > _ImageCanvas.Height)
                    posY = _ImageCanvas.Height;

                if (width < 0)
                    width = 0;
                else if (posX + width > _ImageCanvas.Width)
                    width = _ImageCanvas.Width - posX;

                if (height < 0)
                    height = 0;
                else if (posY + height > _ImageCanvas.Height)
                    height = _ImageCanvas.Height - posY;

                RectangleWidth = Convert.ToInt32(width);
                RectangleHeight = Convert.ToInt32(height);
                RectangleLeft = posX;
                RectangleTop = posY;

                OnHandleDrawRectangle?.Invoke(width, height, posX, posY);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Scales X and Y separately with no item scale, so the box follows a preview stretched
        /// over the whole canvas; a 760x576 bitmap on a 380x288 canvas halves every value. It then
        /// sizes and places the shared rectangle directly with a 1-pixel white outline instead of
        /// raising an event.
        /// </summary>
        private void SetEyeMaskFace(Bitmap bmp)
        {
            try
            {
                var scaleX = Convert.ToDouble(_ImageCanvas.Width) / Convert.ToDouble(bmp.Width);
                var scaleY = Convert.ToDouble(_ImageCanvas.Height) / Convert.ToDouble(bmp.Height);

                double posX = Convert.ToDouble(Eye.FacePosX) * scaleX,
                    posY = Convert.ToDouble(Eye.FacePosY) * scaleY,
                    width = Convert.ToDouble(Eye.FacePosW) * scaleX,
                    height = Convert.ToDouble(Eye.FacePosH) * scaleY;

                if (posX < 0)
                    posX = 0;
                else if (posX > _ImageCanvas.Width)
                    posX = _ImageCanvas.Width;

                if (posY < 0)
                    posY = 0;
                else if (posY > _ImageCanvas.Height)
                    posY = _ImageCanvas.Height;

                if (width < 0)
                    width = 0;
                else if (posX + width > _ImageCanvas.Width)
                    width = _ImageCanvas.Width - posX;

                if (height < 0)
                    height = 0;
                else if (posY + height > _ImageCanvas.Height)
                    height = _ImageCanvas.Height - posY;

                // Needs SetImageControl to have supplied a rectangle; if it is null the exception
                // is logged and no box appears.
                _FaceRectangle.Height = height;
                _FaceRectangle.Width = width;
                _FaceRectangle.Stroke = Brushes.White;
                _FaceRectangle.StrokeThickness = 1;
                Canvas.SetLeft(_FaceRectangle, posX);
                Canvas.SetTop(_FaceRectangle, posY);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Collapses the shared rectangle to zero size at the canvas origin; does nothing before
        /// SetImageControl has run.
        /// </summary>
        public void ResetEyeMask()
        {
            if (_FaceRectangle != null)
            {
                _FaceRectangle.Width = 0;
                _FaceRectangle.Height = 0;
                Canvas.SetLeft(_FaceRectangle, 0);
                Canvas.SetTop(_FaceRectangle, 0);
            }
        }

        /// <summary>
        /// Turns the image a further 90 degrees: SetupMetadataOnImage writes the rotated temp file,
        /// then the old box is cleared or the preview reloaded, tracking runs on the rotated file
        /// and the temp file is deleted. IsGettingFaceDetect is true meanwhile, which makes Clear
        /// ignore clicks.
        /// </summary>
        public async void RotateImage()
        {
            try
            {
                SetupMetadataOnImage();

                IsGettingFaceDetect = true;
                // In check-area mode the preview isn't reloaded from the original file; only the
                // old box is cleared.
                if (_IsCheckArea)
                {
                    ResetEyeMask();
                }
                else
                {
                    // _CurrenRotation was already advanced by SetupMetadataOnImage, so this shows
                    // the new angle; the first click after loading shows Rotate90.
                    if (!string.IsNullOrEmpty(_OriginalFileName) && File.Exists(_OriginalFileName))
                        PreviewImage = LoadImageFile(_OriginalFileName, _CurrenRotation, _ImageCanvas);
                }

                // If SetupMetadataOnImage failed or returned early, no temp name was set and
                // tracking falls back to the original file.
                var fileName = !string.IsNullOrEmpty(_RotationFileName) ? _RotationFileName : _OriginalFileName;

                await GetTracking(fileName);
                IsGettingFaceDetect = false;

                if (File.Exists(_RotationFileName))
                {
                    File.Delete(_RotationFileName);
                    _RotationFileName = string.Empty;
                }
            }
            catch (Exception e)
            {
                Utilities.WriteLogException(e.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Writes the original file, turned one step further than _CurrenRotation, to temp_image
        /// plus the original extension, and records the new rotation and temp path only after the
        /// write succeeds.
        /// </summary>
        private void SetupMetadataOnImage()
        {
            try
            {
                if (string.IsNullOrEmpty(_OriginalFileName) || !File.Exists(_OriginalFileName)) return;

                var temporaryFileName =
                    Path.Combine(Utilities.GetTemproraryFileDirectory(),
                        @"temp_image" + Path.GetExtension(_OriginalFileName));
                /* Start rotation image */
                var rotation = Rotation.Rotate0;
                // Cycle of quarter turns from 0 to 90 to 180 to 270 and back to 0, so four calls
                // return to the start.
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
                }

                // At Rotate0 the original bytes are copied unchanged, without overwriting an
                // existing file.
                if (rotation == Rotation.Rotate0)
                {
                    File.Copy(_OriginalFileName, temporaryFileName);
                }
                else
                {
                    // Other angles re-encode the first frame as JPEG at quality 100 with the
                    // encoder's Rotation set, so the turn is applied when saving; the source is
                    // opened read-only with ReadWrite sharing.
                    using (Stream originalStream = File.Open(_OriginalFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        BitmapDecoder bitmapDecoder = BitmapDecoder.Create(originalStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.None);
                        BitmapEncoder bitmapEncoder = new JpegBitmapEncoder();
                        bitmapEncoder = new JpegBitmapEncoder { QualityLevel = 100 };

                        // When metadata exists, the frame and a copy of its metadata are cloned so
                        // SkipMetadataImage can scrub the copy before it is attached to the new
                        // frame; otherwise the frame is passed through as it is.
                        if (bitmapDecoder.Frames[0] != null && bitmapDecoder.Frames[0].Metadata != null)
                        {
                            var bitmapFrame = (BitmapFrame)bitmapDecoder.Frames[0].Clone();
                            var bitmapMetadata = (BitmapMetadata)bitmapDecoder.Frames[0].Metadata.Clone();
                            this.SkipMetadataImage(bitmapMetadata);
                            ((JpegBitmapEncoder)bitmapEncoder).Rotation = rotation;
                            bitmapEncoder.Frames.Add(BitmapFrame.Create(bitmapFrame, bitmapFrame.Thumbnail, bitmapMetadata,
                                bitmapFrame.ColorContexts));
                        }
                        else
                        {
                            ((JpegBitmapEncoder)bitmapEncoder).Rotation = rotation;
                            bitmapEncoder.Frames.Add(BitmapFrame.Create(bitmapDecoder.Frames[0],
                                bitmapDecoder.Frames[0].Thumbnail, (BitmapMetadata)bitmapDecoder.Frames[0].Metadata, bitmapDecoder.Frames[0].ColorContexts));
                        }

                        using (Stream temporaryStream = File.Open(temporaryFileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                        {
                            bitmapEncoder.Save(temporaryStream);
                        }
                    }
                }

                _CurrenRotation = rotation;
                _RotationFileName = temporaryFileName;
                /* End rotation image */
            }
            catch (Exception e)
            {
                Logger.WriteException(e, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Blanks EXIF values by probing every tag number from 270 to 42016, except the eight
        /// listed, under four query paths: the JPEG APP1 form and the bare IFD form, each for the
        /// main IFD and the EXIF sub-IFD. That is 41,739 tag numbers times 4, or 166,956 queries,
        /// plus 10 GPS queries.
        /// </summary>
        private void SkipMetadataImage(BitmapMetadata metadata)
        {
            try
            {
                for (var i = 270; i <= 42016; i++)
                {
                    // These tag numbers are kept as they are.
                    if (i == 274 || i == 277 || i == 284 || i == 530 || i == 531 || i == 282 || i == 283 || i == 296)
                        continue;
                    var query = "/app1/ifd/exif:{uint=" + i + "}";
                    ClearMetadataInfo(query, metadata);
                    query = "/app1/ifd/exif/subifd:{uint=" + i + "}";
                    ClearMetadataInfo(query, metadata);
                    query = "/ifd/exif:{uint=" + i + "}";
                    ClearMetadataInfo(query, metadata);
                    query = "/ifd/exif/subifd:{uint=" + i + "}";
                    ClearMetadataInfo(query, metadata);
                }

                // GPS entries 0 to 4 are probed in both the APP1 and bare forms.
                for (ulong i = 0; i <= 4; i++)
                {
                    var query = "/app1/ifd/gps/{ulong=" + i + "}";
                    ClearMetadataInfo(query, metadata);
                    query = "/ifd/gps/{ulong=" + i + "}";
                    ClearMetadataInfo(query, metadata);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Clears one entry if present: text becomes an empty string and anything whose text form
        /// parses as an unsigned integer becomes 0, so "12" becomes 0 while "-1" or a non-numeric
        /// value is left alone. An error for one query is logged and the scan goes on.
        /// </summary>
        private void ClearMetadataInfo(string query, BitmapMetadata metadata)
        {
            try
            {
                var result = metadata.GetQuery(query);
                if (result != null)
                {
                    if (result is string)
                        metadata.SetQuery(query, string.Empty);
                    else if (ulong.TryParse(result.ToString(), out _)) metadata.SetQuery(query, 0);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region Event

        /// <summary>
        /// Shows the example dialog modally and disables hit testing on the main window until the
        /// dialog's Closing handler turns it back on.
        /// </summary>
        private void ImageGuidelines_PreviewMouseDown()
        {
            var suitableExampleControl = new SuitableExampleControl();
            suitableExampleControl.Closing += SuitableExampleClosing;
            Application.Current.MainWindow.IsHitTestVisible = false;
            suitableExampleControl.Owner = Application.Current.MainWindow.Owner;
            suitableExampleControl.Focus();
            Utilities.ShowDialog(suitableExampleControl);
        }

        /// <summary>
        /// Restores input to the main window and tells subscribers the example dialog closed.
        /// </summary>
        private void SuitableExampleClosing(object sender, CancelEventArgs e)
        {
            Application.Current.MainWindow.IsHitTestVisible = true;
            OnSuitableExampleClosing?.Invoke();
        }

        /// <summary>
        /// Expects a CanvasRectangleParameters command argument; any other type throws
        /// InvalidCastException, which is logged. On OK it raises OnSelectPhoto and hides the
        /// drag-and-drop prompts and the upload button; Cancel changes nothing.
        /// </summary>
        private void UploadFile(object param)
        {
            try
            {
                var cvParam = (CanvasRectangleParameters)param;

                var openFileDialog = new System.Windows.Forms.OpenFileDialog
                {
                    RestoreDirectory = true,
                    Filter = @"Image Files (*.bmp;*.jpg;*.jpeg,*.png)|*.BMP;*.JPG;*.JPEG;*.PNG"
                };

                using (var openFileDiaglog = openFileDialog)
                {
                    // The main window's Owner is passed as the dialog owner through an object
                    // cast.
                    if (openFileDiaglog.ShowDialog((System.Windows.Forms.IWin32Window)(object)Application.Current.MainWindow.Owner) ==
                        System.Windows.Forms.DialogResult.OK)
                    {
                        OnSelectPhoto?.Invoke(openFileDiaglog.FileName, cvParam.Canvas, cvParam.Rectangle);
                        // The loading placeholder is hidden once a file has been picked.
                        IsLoadingDetectFace = false;

                        IsImageDragVisibility = false;
                        IsTextDragVisibility = false;
                        IsTextOrVisibility = false;
                        IsUploadFileBtnVisibility = false;
                    }
                }
            }
            catch (Exception e)
            {
                Utilities.WriteLogException(e.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Ignored while detection is running. Otherwise it resets the box, face list, zoom, count
        /// and prompts to the empty state, then resets the viewbox zoom and pan; the parameter has
        /// to be a Viewbox, and the cast runs after the state has already been reset.
        /// </summary>
        private void Clear(object param)
        {
            if (IsGettingFaceDetect) return;
            ResetEyeMask();

            DetectFaceImageList = new ObservableCollection<DetectObject>();
            ZoomValue = 7;
            TotalDetectedFace = 0;
            CanRotateImage = false;
            IsLoadingDetectFace = true;
            IsImageDragVisibility = true;
            IsTextDragVisibility = true;
            IsTextOrVisibility = true;
            IsUploadFileBtnVisibility = true;

            var viewbox = (Viewbox)param;
            SetDefaultOriginalImage(viewbox);
        }

        /// <summary>
        /// Sets the scale back to 1 and the offset back to 0 on whichever of the two transforms is
        /// found; a missing one is skipped.
        /// </summary>
        public void SetDefaultOriginalImage(Viewbox viewbox)
        {
            var scaleTransform = GetScaleTransform(viewbox);
            if (scaleTransform != null)
            {
                scaleTransform.ScaleX = 1;
                scaleTransform.ScaleY = 1;
            }

            var translateTransform = GetTranslateTransform(viewbox);
            if (translateTransform != null)
            {
                translateTransform.X = 0;
                translateTransform.Y = 0;
            }
        }

        /// <summary>
        /// Wraps the element's RenderTransform in a one-child group and looks for a ScaleTransform
        /// there, so it returns one only when RenderTransform itself is a ScaleTransform, and null
        /// otherwise.
        /// </summary>
        private ScaleTransform GetScaleTransform(UIElement element)
        {
            var groupTransform = new TransformGroup { Children = { element.RenderTransform } };
            return (ScaleTransform)groupTransform.Children.FirstOrDefault(tr => tr is ScaleTransform);
        }

        /// <summary>
        /// Same lookup as GetScaleTransform, for a TranslateTransform.
        /// </summary>
        private TranslateTransform GetTranslateTransform(UIElement element)
        {
            var groupTransform = new TransformGroup { Children = { element.RenderTransform } };
            return (TranslateTransform)groupTransform.Children.FirstOrDefault(tr => tr is TranslateTransform);
        }

        /// <summary>
        /// Resets the shown count to 0; RotateImage sets it again when tracking finishes.
        /// </summary>
        private void RotateImage_PreviewMouseLeftButtonDown()
        {
            TotalDetectedFace = 0;
            RotateImage();
        }

        /// <summary>
        /// Closes the window passed as the command argument without raising
        /// OnHandleInsertDetectImage.
        /// </summary>
        private void OnCancel(object param)
        {
            ((Window)param).Close();
        }

        /// <summary>
        /// Hands the current selection, possibly null, to OnHandleInsertDetectImage subscribers
        /// before closing the window.
        /// </summary>
        private void OnOk(object param)
        {

            var window = (Window)param;
            OnHandleInsertDetectImage?.Invoke(DetectFaceItemSelected);
            window.Close();
        }

        /// <summary>
        /// Shows the example dialog owned by the given window, without the hit-test blocking used
        /// by ImageGuidelines_PreviewMouseDown.
        /// </summary>
        private void OpenSuitableExample(object param)
        {
            var owner = (Window)param;

            Utilities.ShowDialog(new SuitableExampleControl { Owner = owner });
        }

        /// <summary>
        /// Changes no window state itself; it only swaps the maximize and restore buttons when the
        /// window is already maximized.
        /// </summary>
        private void MaximizeWindow(object param)
        {
            var win = (Window)param;
            if (win.WindowState == WindowState.Maximized)
            {
                IsVisibleRestore = true;
                IsVisibleMaximize = false;
            }
        }

        private void MinimizeWindow(object param)
        {
            var win = (Window)param;
            win.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Mirror of MaximizeWindow: swaps the buttons back only when the window is already in the
        /// normal state.
        /// </summary>
        private void RestoreWindow(object param)
        {
            var win = (Window)param;
            if (win.WindowState == WindowState.Normal)
            {
                IsVisibleRestore = false;
                IsVisibleMaximize = true;
            }
        }

        /// <summary>
        /// A single click starts a drag move; a double click toggles between maximized and normal
        /// and swaps the buttons to match. Other click counts are ignored.
        /// </summary>
        private void WindowHeaderMouseLeftButtonDown(object param)
        {
            var objParam = (ObjectEventParameter)param;
            var win = (Window)objParam.Param;
            var eventParam = (MouseButtonEventArgs)objParam.EventArgs;
            if (eventParam.ClickCount == 1)
            {
                win.DragMove();
            }
            else if (eventParam.ClickCount == 2)
            {
                if (win.WindowState == WindowState.Maximized)
                {
                    win.WindowState = WindowState.Normal;
                    IsVisibleRestore = false;
                    IsVisibleMaximize = true;
                }
                else
                {
                    win.WindowState = WindowState.Maximized;
                    IsVisibleRestore = true;
                    IsVisibleMaximize = false;
                }
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Releases references once; _DisposedValue makes later calls do nothing. Canvas children
        /// are removed, Eye and every listed detection are disposed, and the selection is disposed
        /// before it is cleared.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    _OriginalFileName = null;
                    if (_ImageCanvas != null)
                    {
                        _ImageCanvas.Children.Clear();
                        _ImageCanvas = null;
                    }

                    _FaceRectangle = null;
                    _ImageSource = null;
                    if (Eye != null)
                    {
                        Eye.Dispose();
                        Eye = null;
                    }

                    // Setting PreviewImage to null also sets IsInitializeDefault back to true.
                    PreviewImage = null;
                    if (DetectFaceImageList != null)
                    {
                        foreach (var item in DetectFaceImageList)
                        {
                            item.Dispose();
                        }

                        DetectFaceImageList.Clear();
                        DetectFaceImageList = null;
                    }

                    // Assigning null through the property runs SelectionChangePreviewImage, which
                    // returns at once for null.
                    if (DetectFaceItemSelected != null)
                    {
                        DetectFaceItemSelected.Dispose();
                        DetectFaceItemSelected = null;
                    }
                }

                _DisposedValue = true;
            }
        }

        /// <summary>
        /// Calls Dispose(true); the guard inside makes repeated calls harmless.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
