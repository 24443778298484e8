/*
 * User control for the LPR watchlist, built around a CameraSearchViewModel supplied by its
 * creator. On the first Loaded event it dims its body. A background task then collects the names
 * of servers with LPR-capable cameras, creates an LPRWatchlistViewModel from them, wires two
 * callbacks and loads matching data, the default AI server and groups. A continuation restores the
 * body and sets the data contexts of this control and its embedded camera search view. Callbacks
 * from that view set border style, popup placement and scroll flags, and the mouse wheel handler
 * uses those flags to route scrolling to inner lists. Server changes are blocked while the
 * watchlist has unsaved changes.
 */
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.ViewModels.CameraSearch;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.Views
{
#pragma warning disable 67
    /// <summary>
    /// Interaction logic for LPRWatchlistControl.xaml
    /// </summary>
    public partial class LPRWatchlistControl : UserControl
    {
        /// <summary>
        /// Created on the background task in InitializeScreen and null until then, which is why the
        /// callbacks check it.
        /// </summary>
        private LPRWatchlistViewModel _ViewModel;
        /// <summary>
        /// Shared model from the caller; handed back to the view model through
        /// GetCameraSearchViewModel and passed on to LicensePlateListControl.
        /// </summary>
        private CameraSearchViewModel _CameraVehicleWatchlist;


        public LPRWatchlistControl(CameraSearchViewModel cameraSearchViewModel)
        {
            InitializeComponent();
            this._CameraVehicleWatchlist = cameraSearchViewModel;
            this.Loaded += Window_Loaded;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action(() =>
            {
                InitializeScreen();
            }));
            // The handler detaches itself on first run, so a UserControl that is loaded again does
            // not build a second view model.
            this.Loaded -= Window_Loaded;
        }

        private void InitializeScreen()
        {
            CancellationTokenSource cts = new CancellationTokenSource();
            // Called from a dispatcher callback outside any task, so TaskScheduler.Current is the
            // default scheduler and this body runs on a pool thread; UI changes therefore go
            // through Dispatcher.Invoke.
            Task.Factory.StartNew(delegate
            {
                this.Dispatcher.Invoke(new System.Action(() =>
                {
                    this.gridBody.Opacity = 0.5;
                    this.gridBody.IsEnabled = false;
                    this.SpWaitLoadingBody.Visibility = Visibility.Visible;
                }));
                
                // Computed first because the view model constructor takes the server list.
                List<string> aiServerList = this.GetMultiAIServerForVehicle();
                this._ViewModel = new LPRWatchlistViewModel(aiServerList);
                this._ViewModel.IsDetectVehicleAppearance = true;
                // Subscribed before the loading calls below, so any of those calls that raise
                // these events reach this control.
                this._ViewModel.OnHandleGetCameraSearchViewModel += GetCameraSearchViewModel;
                this._ViewModel.OnHandleUpdateCameraSearchDataContext += AddHandlerForCameraLayout;
                this._ViewModel.GetLPRMatchingFromServer();
                this._ViewModel.OpenDefaultAIServerSelected();
                this._ViewModel.GetGroups();
            }, cts.Token, TaskCreationOptions.None, TaskScheduler.Current)
            .ContinueWith(delegate
            {
                this.Dispatcher.Invoke(new System.Action(() =>
                {
                    this.gridBody.Opacity = 1;
                    this.gridBody.IsEnabled = true;
                    this.SpWaitLoadingBody.Visibility = Visibility.Collapsed;
                    // If the task faulted before the view model was assigned, no data context is
                    // set, although the body is still re-enabled.
                    if (this._ViewModel != null)
                    {
                        this.DataContext = this._ViewModel;
                        this.CameraSearchLPRWatchlist.DataContext = this._ViewModel.CameraLPRWatchlistModel;
                    }
                }));
            });
        }

        #region Init CameraView

        /// <summary>
        /// Replaces the caller's reference with the shared model passed to the constructor.
        /// </summary>
        private void GetCameraSearchViewModel(ref CameraSearchViewModel cameraSearchModel)
        {
            cameraSearchModel = _CameraVehicleWatchlist;
        }

        private List<string> GetMultiAIServerForVehicle()
        {
            List<string> serverNames = new List<string>();
            try
            {
                if(_CameraVehicleWatchlist != null && _CameraVehicleWatchlist.Servers != null)
                {
                    foreach (ServerViewModel item in _CameraVehicleWatchlist.Servers)
                    {
                        // A server is added once if any of its cameras has a Capability containing
                        // the lowercase name of SystemType.LPR; for example, a server with three
                        // such cameras is listed once and a server with none is left out.
                        if (item.CameraInfo.Where(a => a.Capability.Contains(DraroDex.Plugins.OSS.Common.Constants.SystemType.LPR.ToString().ToLower())).Any())
                        {
                            serverNames.Add(item.ServerName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
                // Any exception discards a partly built list, so the caller gets an empty list
                // rather than some of the servers.
                if (serverNames.Count > 0)
                    serverNames.Clear();
            }
            return serverNames;
        }

        private void AddHandlerForCameraLayout()
        {
            // Marshalled to the UI thread because the view model can raise this callback from the
            // background task.
            this.Dispatcher.Invoke(new System.Action(() =>
            {
                if (this._ViewModel != null)
                {
                    this.CameraSearchLPRWatchlist.DataContext = this._ViewModel.CameraLPRWatchlistModel;
                    this.CameraSearchLPRWatchlist.OnHandleRenderPositionLayout += new CameraSearchView.OnHandleRenderPositionLayoutEventHandler(GetRenderPositionScreen);
                    this.CameraSearchLPRWatchlist.OnHandleUpdateBorderBrushColor += new CameraSearchView.OnHandleUpdateBorderBrushColorEventHandler(UpdateborderThickness);
                    this.CameraSearchLPRWatchlist.OnHandleStopParentScrollForCamera += new CameraSearchView.OnHandleStopParentScrollForCameraEventHandler(StopScrollCameraList);
                    this.CameraSearchLPRWatchlist.OnHandleStopParentScrollForMapList += new CameraSearchView.OnHandleStopParentScrollForMapListEventHandler(StopScrollMapLocationList);
                }
            }));
        }

        private void UpdateborderThickness(bool IsOpenPopup, Constants.FilterSearchItemType filterControl)
        {
            if (_ViewModel != null)
            {
                if (IsOpenPopup)
                {
                    // An open filter popup gives the camera panel a right-only border; when the
                    // popup closes, both sides are restored.
                    this._ViewModel.CameraLPRWatchlistModel.CameraBorderthickness = Constants.FilterBorderThicknessStyle.Right;
                }
                else
                {
                    this._ViewModel.CameraLPRWatchlistModel.CameraBorderthickness = Constants.FilterBorderThicknessStyle.Both;
                }
            }
        }

        private void GetRenderPositionScreen(ref Rect rect)
        {
            // The popup starts at the right edge of the camera view, with the body's top and
            // height. Its width is the body width, trimmed to the screen's bounds width; for
            // example, left 1500, width 600 and screen width 1920 give 2100 > 1920, so the width
            // becomes 420.
            Rect containerPanelDimension = Utilities.GetAbsolutePlacement(this.gridBody, true);
            Rect mapDimension = Utilities.GetAbsolutePlacement(this.CameraSearchLPRWatchlist, false);
            double left = mapDimension.X + CameraSearchLPRWatchlist.ActualWidth;

            double width = containerPanelDimension.Width;
            System.Windows.Forms.Screen screen = Utilities.GetScreenFrom(System.Windows.Application.Current.MainWindow);
            if (screen.Bounds.Width < (left + width))
            {
                width = screen.Bounds.Width - left;
            }
            rect = new Rect(left, containerPanelDimension.Y, width, containerPanelDimension.Height);
        }

        private void StopScrollMapContainer(bool stopParentScroll)
        {
            try
            {
                // The flag set here is one of the three checked by ScrollViewer_PreviewMouseWheel.
                if (this.DataContext != null && this.DataContext.GetType() == typeof(LPRWatchlistViewModel))
                {
                    ((LPRWatchlistViewModel)this.DataContext).StopParentScrollMapContainer = stopParentScroll;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void StopScrollCameraList(bool stopParentScroll)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(LPRWatchlistViewModel))
            {
                ((LPRWatchlistViewModel)this.DataContext).StopParentScrollCameraList = stopParentScroll;
            }
        }

        private void StopScrollMapLocationList(bool stopParentScroll)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(LPRWatchlistViewModel))
            {
                ((LPRWatchlistViewModel)this.DataContext).StopParentScrollMapList = stopParentScroll;
            }
        }

        #endregion

        #region LPR watchlist

        private void btnLicensePlateList_Click(object sender, RoutedEventArgs e)
        {
            // Casts DataContext directly, so it must already be the LPRWatchlistViewModel; the
            // list control is overlaid in gridBody and the watchlist panel is hidden through
            // IsLPRWatchlistPanel.
            Views.UserControls.LicensePlateListControl control = new Views.UserControls.LicensePlateListControl(this._CameraVehicleWatchlist, ((LPRWatchlistViewModel)this.DataContext).GroupViewModel, _ViewModel.AIServerSelectedItem);
            control.Margin = new Thickness(0, 10, 0, 0);
            this.gridBody.Children.Add(control);
            this._ViewModel.IsLPRWatchlistPanel = false;
        }

        #endregion

        #region sever name

        private void AIServerItem_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (!CanChangeServer())
            {
                // Handling the mouse-up stops the click from selecting another server while
                // changes are unsaved.
                e.Handled = true;
            }
        }

        #endregion

        #region Scroll Bar
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                if (this.DataContext != null
                    && this.DataContext.GetType() == typeof(LPRWatchlistViewModel)
                    && (ScrollViewer)sender != null)
                {
                    // When any flag is false, the outer viewer's own scrolling is suppressed. If
                    // only StopParentScrollMapContainer is false, the wheel is consumed but
                    // forwarded to neither list.
                    if (!((LPRWatchlistViewModel)this.DataContext).StopParentScrollMapContainer
                       || !((LPRWatchlistViewModel)this.DataContext).StopParentScrollCameraList
                       || !((LPRWatchlistViewModel)this.DataContext).StopParentScrollMapList)
                    {
                        e.Handled = true;
                        MouseWheelEventArgs eArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                        eArg.RoutedEvent = MouseWheelEvent;
                        eArg.Source = sender;
                        if (!((LPRWatchlistViewModel)this.DataContext).StopParentScrollCameraList)
                        {
                            ScrollViewer cameraListScrollViewer = Utilities.FindVisualChild<ScrollViewer>(CameraSearchLPRWatchlist.CameraSideList);
                            if (cameraListScrollViewer != null)
                                cameraListScrollViewer.RaiseEvent(eArg);
                        }
                        if (!((LPRWatchlistViewModel)this.DataContext).StopParentScrollMapList)
                        {
                            ScrollViewer mapListScrollViewer = Utilities.FindVisualChild<ScrollViewer>(CameraSearchLPRWatchlist.MapContainerList);
                            if (mapListScrollViewer != null)
                            {
                                // Fresh args are built so that a Handled mark set while routing to
                                // the camera list does not stop the map list.
                                eArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                                eArg.RoutedEvent = MouseWheelEvent;
                                eArg.Source = sender;
                                mapListScrollViewer.RaiseEvent(eArg);
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion Scroll Bar

        public bool CanChangeServer()
        {
            // Returns true when DataContext is not yet set; otherwise it shows the unsaved-changes
            // message and returns false while IsChangedData is true.
            if (this.DataContext != null && this.DataContext.GetType() == typeof(LPRWatchlistViewModel) && ((LPRWatchlistViewModel)this.DataContext).IsChangedData)
            {
                Utilities.ShowDialog(new MessageBoxView(Properties.Resources.WatchlistUnsavedChanges, string.Empty, Constants.MessageLayoutType.OKLayout));
                return false;
            }
            return true;
        }
    }
}
