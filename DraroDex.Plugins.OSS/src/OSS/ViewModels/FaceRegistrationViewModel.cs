/*
 * Backs a face-registration window that shows one detected face, taken from a thumbnail, and lets
 * the user register it as a new entry or add it to an existing registered entry. Construction
 * turns the thumbnail into a face list of zero or one item, wires the search view model's button
 * events, and starts a dispatcher timer. For about five seconds the timer keeps showing the first
 * detected face as the pause image, then reveals the face list. Selecting a face marks it, shows a
 * warning when it is narrow, and recomputes which registration buttons are enabled. The
 * registration commands open a dialog whose data-change events are relayed outward while it is
 * shown, and Dispose stops the timer before releasing images, the list and the search model.
 */
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Parameter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Linq;
using DraroDex.Plugins.OSS.Views.UserControls;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// The tracking timer is created through Application.Current.Dispatcher in the constructor, so
    /// its ticks and the properties they set run on the application's UI dispatcher.
    /// </summary>
    public class FaceRegistrationViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Set once in the constructor and fixed for the view model's lifetime.
        /// </summary>
        private readonly string _CameraId;
        /// <summary>
        /// Created by StartFaceTracking and set to null by StopFaceTracking. A null value means
        /// tracking is stopped, and StartFaceTracking creates and starts a timer only when this is
        /// null.
        /// </summary>
        private DispatcherTimer _FaceTrackingTimer;
        /// <summary>
        /// Measures time since StartFaceTracking. Its reading decides when tracking ends
        /// (FaceTrackingSpan) and how long the current tick took. StopFaceTracking sets it to null.
        /// </summary>
        private Stopwatch _StopWatchTraking = new Stopwatch();
        /// <summary>
        /// Stopwatch reading taken at the start of the latest tick; the tick subtracts it from the
        /// current reading to find its own run time.
        /// </summary>
        private long _StopWatchTrakingLastElapsed;

        /// <summary>
        /// Floor in milliseconds for the rescheduled tick interval, so a slow tick never yields a
        /// zero or negative interval.
        /// </summary>
        private const int MinTimerInterval = 10;
        /// <summary>
        /// Target spacing between ticks in milliseconds, also used as the first interval.
        /// </summary>
        private const double FaceTrackInterval = 500;
        /// <summary>
        /// Total tracking time in milliseconds. Ticks repeat while the stopwatch reads at most
        /// 5000, so about ten ticks at 500 ms run before the face list is shown.
        /// </summary>
        private const double FaceTrackingSpan = 5000;

        private bool _IsVisibleMaximize = true;
        private Image _PauseImage;
        private string _Base64DetectedFaceImage;
        private bool _IsEnableNewRegistrationButton;
        private bool _IsEnableAddRegistration;
        private ConditionSearchViewModel _ConditionSearchModel;
        private ObservableCollection<DetectObject> _DetectFaceImageList;
        private DetectObject _FaceImageSelected;
        private bool _IsShowDetectFaceList;
        private bool _IsVisibleRestore;
        private bool _IsVisibleFaceNotMeetRecommendedPixelMessages;
        private string _FaceNotMeetRecommendedPixelMessages;

        /// <summary>
        /// Each command is built in the constructor with a CanExecute that returns true. The window
        /// commands cast their parameter straight to Window.
        /// </summary>
        public ICommand NewRegistrationCommand { get; set; }
        public ICommand AddRegistrationCommand { get; set; }
        public ICommand CloseCommand { get; set; }
        public ICommand MaximizeCommand { get; set; }
        public ICommand MinimizeCommand { get; set; }
        public ICommand RestoreCommand { get; set; }
        public ICommand MouseLeftButtonDownCommand { get; set; }

        /// <summary>
        /// Raised when a selected face has a width of at most 75, after the warning text has been
        /// set.
        /// </summary>
        public delegate void OnDisplayWarningMessageEventHandler();
        public event OnDisplayWarningMessageEventHandler OnDisplayWarningMessage;

        /// <summary>
        /// Relays the same event raised by the information-registration dialog, passing its
        /// matching list id and server name unchanged.
        /// </summary>
        public delegate void OnFaceWatchlistDataChangedEventHandler(string matchingListId, string serverName);
        public event OnFaceWatchlistDataChangedEventHandler OnFaceWatchlistDataChanged;

        /// <summary>
        /// Plain field wrapper with no change notification; in the code here it is only cleared in
        /// Dispose.
        /// </summary>
        public string Base64DetectedFaceImage
        {
            get { return _Base64DetectedFaceImage; }
            set { _Base64DetectedFaceImage = value; }
        }

        /// <summary>
        /// Replaced with a newly decoded bitmap of the first detected face on each tracking tick.
        /// </summary>
        public Image PauseImage
        {
            get { return _PauseImage; }
            set { _PauseImage = value; OnPropertyChanged("PauseImage"); }
        }

        public bool IsEnableNewRegistrationButton
        {
            get { return _IsEnableNewRegistrationButton; }
            set { _IsEnableNewRegistrationButton = value; OnPropertyChanged("IsEnableNewRegistrationButton"); }
        }

        public bool IsEnableAddRegistration
        {
            get { return _IsEnableAddRegistration; }
            set { _IsEnableAddRegistration = value; OnPropertyChanged("IsEnableAddRegistration"); }
        }

        public ConditionSearchViewModel ConditionSearchModel
        {
            get => _ConditionSearchModel;
            set
            {
                _ConditionSearchModel = value;
                OnPropertyChanged(nameof(ConditionSearchModel));
            }
        }

        public ObservableCollection<DetectObject> DetectFaceImageList
        {
            get => _DetectFaceImageList;
            set
            {
                _DetectFaceImageList = value;
                OnPropertyChanged(nameof(DetectFaceImageList));
            }
        }

        /// <summary>
        /// Setting this, including from a binding, runs FaceRegisteredItemSelectionChanged, which
        /// updates selection flags, the pixel warning and button states. Setting null skips that
        /// work.
        /// </summary>
        public DetectObject FaceImageSelected
        {
            get => _FaceImageSelected;
            set
            {
                _FaceImageSelected = value;
                OnPropertyChanged(nameof(FaceImageSelected));
                FaceRegisteredItemSelectionChanged();
            }
        }

        public bool IsShowDetectFaceList
        {
            get { return _IsShowDetectFaceList; }
            set { _IsShowDetectFaceList = value; OnPropertyChanged("IsShowDetectFaceList"); }
        }

        public bool IsVideoPaused { get; set; }

        /// <summary>
        /// IsVisibleRestore and IsVisibleMaximize start as false and true and are set as opposites
        /// by every window command, so only one of the two caption buttons shows.
        /// </summary>
        public bool IsVisibleRestore
        {
            get { return _IsVisibleRestore; }
            set { _IsVisibleRestore = value; OnPropertyChanged("IsVisibleRestore"); }
        }

        public bool IsVisibleMaximize
        {
            get { return _IsVisibleMaximize; }
            set { _IsVisibleMaximize = value; OnPropertyChanged("IsVisibleMaximize"); }
        }

        public bool IsVisibleFaceNotMeetRecommendedPixelMessages
        {
            get { return _IsVisibleFaceNotMeetRecommendedPixelMessages; }
            set
            {
                _IsVisibleFaceNotMeetRecommendedPixelMessages = value;
                OnPropertyChanged(nameof(IsVisibleFaceNotMeetRecommendedPixelMessages));
            }
        }

        public string FaceNotMeetRecommendedPixelMessages
        {
            get { return _FaceNotMeetRecommendedPixelMessages; }
            set
            {
                _FaceNotMeetRecommendedPixelMessages = value;
                OnPropertyChanged(nameof(FaceNotMeetRecommendedPixelMessages));
            }
        }

        /// <summary>
        /// Order matters: the face list is built before the timer starts, because each tick reads
        /// the first item of DetectFaceImageList. Dispatcher.Invoke creates the DispatcherTimer on
        /// the UI dispatcher even when construction runs elsewhere, and blocks until
        /// StartFaceTracking returns.
        /// </summary>
        public FaceRegistrationViewModel(string cameraId, DetectFaceThumbnailItem detectFaceThumbnailItem)
        {
            CreateDetectFaceItemFromThumbnail(detectFaceThumbnailItem);
            // Set through the field, so no change notification is raised while the list stays
            // hidden during tracking; FaceTracking_Tick later sets the property to true.
            _IsShowDetectFaceList = false;
            _CameraId = cameraId;

            _ConditionSearchModel = new ConditionSearchViewModel();
            // These handlers are removed in Dispose before the search view model is disposed.
            _ConditionSearchModel.OnHandleDisableButton += DisableButton;
            _ConditionSearchModel.OnHandleUpdateStatusButton += UpdateButtonStatus;

            Application.Current.Dispatcher.Invoke(() =>
            {
                StartFaceTracking();
            });

            NewRegistrationCommand = new RelayCommand<object>(param => true, param => OpenInformationRegistrationWindow(true));
            AddRegistrationCommand = new RelayCommand<object>(param => true, param => OpenInformationRegistrationWindow(false));
            CloseCommand = new RelayCommand<object>(param => true, param => CloseWindow(param));
            MaximizeCommand = new RelayCommand<object>(param => true, param => MaximizeWindow(param));
            MinimizeCommand = new RelayCommand<object>(param => true, param => MinimizeWindow(param));
            RestoreCommand = new RelayCommand<object>(param => true, param => RestoreWindow(param));
            MouseLeftButtonDownCommand = new RelayCommand<object>(param => true, param => OnMouseLeftButtonDown(param));
        }

        /// <summary>
        /// Builds a list of zero or one DetectObject and assigns it to DetectFaceImageList,
        /// replacing any earlier list. A null item, a blank thumbnail, a SourceType other than Face
        /// or People, or a caught exception (logged by message) leaves the list empty.
        /// </summary>
        public void CreateDetectFaceItemFromThumbnail(DetectFaceThumbnailItem detectFaceThumbnailItem)
        {
            List<DetectObject> detectFaceList = new List<DetectObject>();
            try
            {
                if (detectFaceThumbnailItem != null && !string.IsNullOrWhiteSpace(detectFaceThumbnailItem.Base64Thumbnail))
                {
                    string faceBase64 = detectFaceThumbnailItem.Base64Thumbnail;
                    DetectObject detectObject = null;
                    switch (detectFaceThumbnailItem.SourceType)
                    {
                        case Constants.SystemType.Face:
                            {
                                // A size string that fails to parse leaves the out value 0, so the
                                // object carries "0"; a value such as " 120" is stored as "120".
                                _ = int.TryParse(detectFaceThumbnailItem.FaceWidthStr, out int facceWidth);
                                _ = int.TryParse(detectFaceThumbnailItem.FaceHeightStr, out int faceHeight);
                                detectObject = new DetectObject
                                {
                                    FaceImage = BaseViewModel.Base64ToImage(faceBase64),
                                    Base64DetectFaceItem = faceBase64,
                                    FaceWidth = facceWidth.ToString(),
                                    FaceHeight = faceHeight.ToString()
                                };
                            }
                            break;

                        case Constants.SystemType.People:
                            {
                                // Each upper-body value is turned into a string and parsed back as
                                // int, and cropping is considered only when all four parse.
                                if (int.TryParse(detectFaceThumbnailItem.UpperBodyCoordinateX.ToString(), out int x)
                                    && int.TryParse(detectFaceThumbnailItem.UpperBodyCoordinateY.ToString(), out int y)
                                    && int.TryParse(detectFaceThumbnailItem.UpperBodyWidth.ToString(), out int w)
                                    && int.TryParse(detectFaceThumbnailItem.UpperBodyHeight.ToString(), out int h))
                                {
                                    // Cropping requires every value to be strictly positive. For
                                    // example, a box at x = 0 or with width 0 keeps the whole
                                    // thumbnail as the face image.
                                    bool areAllPositive = x > 0 && y > 0 && w > 0 && h > 0;
                                    if (areAllPositive)
                                    {
                                        Bitmap faceImage = Utilities.Base64StringToBitmap(detectFaceThumbnailItem.Base64Thumbnail);
                                        // faceBase64 is replaced by the cropped result, so
                                        // FaceImage and Base64DetectFaceItem below both hold the
                                        // cropped upper body rather than the full thumbnail.
                                        faceBase64 = BaseViewModel.CropImage(faceImage,
                                            x,
                                            y,
                                            w,
                                            h);
                                    }
                                }
                                // As in the Face case, unparsable sizes become "0". These come
                                // from the face size fields, not from the upper-body box used for
                                // cropping.
                                _ = int.TryParse(detectFaceThumbnailItem.FaceWidthStr, out int width);
                                _ = int.TryParse(detectFaceThumbnailItem.FaceHeightStr, out int height);

                                detectObject = new DetectObject
                                {
                                    FaceImage = BaseViewModel.Base64ToImage(faceBase64),
                                    Base64DetectFaceItem = faceBase64,
                                    FaceWidth = width.ToString(),
                                    FaceHeight = height.ToString()
                                };
                            }
                            break;
                    }
                    if (detectObject != null)
                    {
                        detectFaceList.Add(detectObject);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
            // Assigned through the property so bindings are notified; this also runs after a
            // caught exception.
            DetectFaceImageList = new ObservableCollection<DetectObject>(detectFaceList);
        }

        private void DisableButton()
        {
            IsEnableNewRegistrationButton = false;
            IsEnableAddRegistration = false;
        }

        /// <summary>
        /// Add needs exactly one selected registered item and exactly one selected detected face;
        /// New needs only the latter. For example, one face and two registered items selected
        /// enables New but not Add. With no face selected, both are disabled.
        /// </summary>
        private void UpdateButtonStatus()
        {
            bool isEnableAddRegistration = false;
            bool isEnableNewRegistration = false;

            if (ConditionSearchModel != null && ConditionSearchModel.FaceRegisteredList != null)
            {
                int countFaceRegisteredSelected = ConditionSearchModel.FaceRegisteredList.Count(a => a.IsSelected);
                if (countFaceRegisteredSelected == 1)
                {
                    isEnableAddRegistration = true;
                }
            }

            if (DetectFaceImageList != null)
            {
                int countDetectFaceSelected = DetectFaceImageList.Count(a => a.IsSelected);
                if (countDetectFaceSelected == 1)
                {
                    isEnableNewRegistration = true;
                }
            }
            IsEnableNewRegistrationButton = isEnableNewRegistration;
            IsEnableAddRegistration = isEnableNewRegistration && isEnableAddRegistration;
        }

        /// <summary>
        /// Resets and restarts the stopwatch on every call but creates a timer only when none
        /// exists, so a repeat call restarts the five-second window without adding a second Tick
        /// handler. A timer that exists but stopped itself after the span is not restarted here.
        /// </summary>
        public void StartFaceTracking()
        {
            _StopWatchTraking.Reset();
            if (_FaceTrackingTimer == null)
            {
                _FaceTrackingTimer = new DispatcherTimer();
                _FaceTrackingTimer.Tick += FaceTracking_Tick;
                _FaceTrackingTimer.Interval = TimeSpan.FromMilliseconds(FaceTrackInterval);
                _FaceTrackingTimer.Start();
            }
            _StopWatchTraking.Start();
            _StopWatchTrakingLastElapsed = 0;
        }

        /// <summary>
        /// Unhooks and stops the timer, then drops both the timer and the stopwatch. With no timer,
        /// it returns without effect, so a second call does nothing.
        /// </summary>
        public void StopFaceTracking()
        {
            if (_FaceTrackingTimer != null)
            {
                _FaceTrackingTimer.Tick -= FaceTracking_Tick;
                _FaceTrackingTimer.Stop();
                _FaceTrackingTimer = null;
                _StopWatchTraking = null;
            }
        }

        /// <summary>
        /// Stopping first lets the tick set a new interval and restart the timer only on the branch
        /// that stays within FaceTrackingSpan.
        /// </summary>
        private void FaceTracking_Tick(object sender, EventArgs e)
        {
            try
            {
                DispatcherTimer t = (DispatcherTimer)sender;
                if (t != null)
                {
                    t.Stop();
                }
                if (_StopWatchTraking.ElapsedMilliseconds <= FaceTrackingSpan)
                {
                    _StopWatchTrakingLastElapsed = _StopWatchTraking.ElapsedMilliseconds;
                    // Uses the first detected face. An empty list makes the member access below
                    // throw, which is caught and ends tracking.
                    DetectObject firstDetectObject = DetectFaceImageList.FirstOrDefault();
                    Image img = Utilities.Base64StringToBitmap(firstDetectObject.Base64DetectFaceItem);
                    PauseImage = img;
                    // Elapsed time since the last recorded mark is subtracted from the 500 ms
                    // interval so ticks stay near a fixed cadence. For example, with 120 ms
                    // measured the next tick is scheduled in 380 ms; _StopWatchTrakingLastElapsed
                    // is marked at the start of this tick, so ms is the time spent in this tick.
                    long ms = _StopWatchTraking.ElapsedMilliseconds - _StopWatchTrakingLastElapsed;
                    double intervalNext = FaceTrackInterval - ms;
                    // For example, a tick that took 495 ms gives 5 ms, which is raised to 10 ms.
                    if (intervalNext < MinTimerInterval)
                    {
                        intervalNext = MinTimerInterval;
                    }
                    if (t != null)
                    {
                        t.Interval = TimeSpan.FromMilliseconds(intervalNext);
                        t.Start();
                    }
                }
                else
                {
                    // Past 5000 ms the timer stays stopped, since it was stopped at the top of the
                    // tick and not restarted, and the face list is revealed.
                    _StopWatchTraking.Stop();
                    IsShowDetectFaceList = true;
                }
            }
            catch (Exception ex)
            {
                // A failure in any tick is logged and ends tracking by stopping and discarding the
                // timer.
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                StopFaceTracking();
            }
        }

        /// <summary>
        /// Returns the first registered item flagged IsSelected, or null when none is selected or
        /// the search model or its list is missing.
        /// </summary>
        public FaceRegisteredItem GetFaceRegisteredItemSelected()
        {
            if (ConditionSearchModel != null && ConditionSearchModel.FaceRegisteredList != null)
            {
                FaceRegisteredItem item = ConditionSearchModel.FaceRegisteredList.FirstOrDefault(a => a.IsSelected);
                if (item != null)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds an InformationRegistrationViewModel for the selected detected face. A new
        /// registration, or an add with no registered item selected, uses the single-argument
        /// constructor; an add with a selection also passes that registered item. The three
        /// handlers are attached only for the span of Utilities.ShowDialog and removed once it
        /// returns.
        /// </summary>
        public void OpenInformationRegistrationWindow(bool isNewRegistration)
        {
            List<string> categoryList = new List<string>();
            if (ConditionSearchModel != null)
            {
                // ToList gives the dialog its own list rather than the live CategoryList
                // collection.
                categoryList = ConditionSearchModel.CategoryList.ToList();
            }

            InformationRegistrationViewModel registration = null;
            if (!isNewRegistration)
            {
                FaceRegisteredItem faceRegisteredItemSelected = GetFaceRegisteredItemSelected();
                registration = faceRegisteredItemSelected != null ? new InformationRegistrationViewModel(FaceImageSelected, faceRegisteredItemSelected) : new InformationRegistrationViewModel(FaceImageSelected);
            }
            else
            {
                registration = new InformationRegistrationViewModel(FaceImageSelected);
            }

            registration.CreateCategoryList(categoryList);
            registration.OnFaceWatchlistDataChanged += FaceWatchlistDataChanged;
            registration.OnHandleUpdateFaceRegisteredItem += UpdateRegisteredItemByMatchingListID;
            registration.OnHandleUpdateCategoryList += UpdateCageoryList;
            // The server list comes from the search model and is passed along with the new-or-add
            // flag.
            List<string> aiReadyServers = ConditionSearchModel.GetMultiAIServerForInformationWindow();
            registration.InitializeMultiAIServers(isNewRegistration, aiReadyServers);

            InformationRegistrationControl informationRegistration = new InformationRegistrationControl
            {
                ShowInTaskbar = false,
                DataContext = registration
            };
            Utilities.ShowDialog(informationRegistration);

            registration.OnFaceWatchlistDataChanged -= FaceWatchlistDataChanged;
            registration.OnHandleUpdateFaceRegisteredItem -= UpdateRegisteredItemByMatchingListID;
            registration.OnHandleUpdateCategoryList -= UpdateCageoryList;
        }

        /// <summary>
        /// Refreshes categories for the currently selected AI server and replaces CategoryList with
        /// a new collection built from AIPluginViewModel.FaceCategories, rather than appending
        /// newCategory.
        /// </summary>
        private void UpdateCageoryList(string newCategory)
        {
            if (ConditionSearchModel != null)
            {
                AIPluginViewModel.RefreshFaceCategories(ConditionSearchModel.AIServerSelectedItem);

                ObservableCollection<string> categoryList = new ObservableCollection<string>(AIPluginViewModel.FaceCategories);
                if (ConditionSearchModel != null)
                {
                    ConditionSearchModel.CategoryList = categoryList;
                }
            }
        }

        /// <summary>
        /// Asks the search model to reload the registered entry for the given matching list id
        /// after the dialog reports an update.
        /// </summary>
        private void UpdateRegisteredItemByMatchingListID(string matchingListId)
        {
            if (ConditionSearchModel != null)
            {
                ConditionSearchModel.GetFaceRegisteredByMatchingId(matchingListId);
            }
        }

        /// <summary>
        /// For example, a selected face with FaceWidth "64" fills the resource message with a line
        /// break and "64", shows it and raises OnDisplayWarningMessage, while "120" hides it. Faces
        /// built from an unparsable width carry "0" and so trigger the warning.
        /// </summary>
        private void FaceRegisteredItemSelectionChanged()
        {
            if (DetectFaceImageList != null && FaceImageSelected != null)
            {
                if (FaceImageSelected.FaceWidth != null && int.Parse(FaceImageSelected.FaceWidth) <= 75)
                {
                    IsVisibleFaceNotMeetRecommendedPixelMessages = true;
                    FaceNotMeetRecommendedPixelMessages = string.Format(Resources.FaceNotMeetRecommendedPixelMessages,
                        "\r\n",
                        FaceImageSelected.FaceWidth);
                    OnDisplayWarningMessage?.Invoke();
                }
                else
                {
                    IsVisibleFaceNotMeetRecommendedPixelMessages = false;
                }
                foreach (DetectObject item in DetectFaceImageList)
                {
                    // Selection is made exclusive by comparing each item with FaceImageSelected
                    // before the button states are recomputed.
                    item.IsSelected = item.Equals(FaceImageSelected);
                }
                UpdateButtonStatus();
            }
        }

        /// <summary>
        /// Public so it can be attached to the dialog's event; it forwards both arguments to this
        /// view model's subscribers.
        /// </summary>
        public void FaceWatchlistDataChanged(string matchingListId, string serverName)
        {
            OnFaceWatchlistDataChanged?.Invoke(matchingListId, serverName);
        }

        /// <summary>
        /// The parameter must be the Window; any other value fails the cast.
        /// </summary>
        private void CloseWindow(object param)
        {
            Window window = (Window)param;
            window.Close();
        }

        private void MaximizeWindow(object param)
        {
            Window window = (Window)param;
            window.WindowState = WindowState.Maximized;
            IsVisibleRestore = true;
            IsVisibleMaximize = false;
        }

        private void MinimizeWindow(object param)
        {
            Window window = (Window)param;
            window.WindowState = WindowState.Minimized;
        }

        private void RestoreWindow(object param)
        {
            Window window = (Window)param;
            window.WindowState = WindowState.Normal;
            IsVisibleRestore = false;
            IsVisibleMaximize = true;
        }

        /// <summary>
        /// Expects an ObjectEventParameter whose EventArgs are MouseButtonEventArgs and whose Param
        /// is the Window. A single click drags the window, and a double click toggles between
        /// maximized and normal, keeping the two caption flags in step. Other click counts do
        /// nothing.
        /// </summary>
        private void OnMouseLeftButtonDown(object param)
        {
            ObjectEventParameter parameter = (ObjectEventParameter)param;
            MouseButtonEventArgs mouseButtonEventArgs = (MouseButtonEventArgs)parameter.EventArgs;
            Window window = (Window)parameter.Param;
            if (mouseButtonEventArgs.ClickCount == 1)
            {
                window.DragMove();
            }
            else if (mouseButtonEventArgs.ClickCount == 2)
            {
                if (window.WindowState == WindowState.Maximized)
                {
                    window.WindowState = WindowState.Normal;
                    IsVisibleRestore = false;
                    IsVisibleMaximize = true;
                }
                else
                {
                    window.WindowState = WindowState.Maximized;
                    IsVisibleRestore = true;
                    IsVisibleMaximize = false;
                }
            }
        }

        #region IDisposable Support
        /// <summary>
        /// Guards Dispose(bool) so cleanup runs once; later calls do nothing.
        /// </summary>
        private bool _DisposedValue = false;

        /// <summary>
        /// Tracking is stopped first so no tick reads DetectFaceImageList after it is cleared.
        /// Setting FaceImageSelected to null goes through the setter, whose selection logic returns
        /// early on null.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    StopFaceTracking();
                    PauseImage = null;
                    Base64DetectedFaceImage = null;
                    if (FaceImageSelected != null)
                    {
                        FaceImageSelected.Dispose();
                        FaceImageSelected = null;
                    }
                    if (DetectFaceImageList != null)
                    {
                        foreach (DetectObject item in DetectFaceImageList)
                        {
                            item.Dispose();
                        }
                        DetectFaceImageList.Clear();
                        DetectFaceImageList = null;
                    }
                    if (ConditionSearchModel != null)
                    {
                        // Handlers are removed via the field before the model is disposed and the
                        // property cleared.
                        _ConditionSearchModel.OnHandleDisableButton -= DisableButton;
                        _ConditionSearchModel.OnHandleUpdateStatusButton -= UpdateButtonStatus;

                        ConditionSearchModel.Dispose();
                        ConditionSearchModel = null;
                    }
                }
            }
            // Marked disposed whether or not disposing is true.
            _DisposedValue = true;
        }

        /// <summary>
        /// Runs the managed cleanup path through Dispose(true); this class declares no finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
