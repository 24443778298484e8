/*
 * Hosts an OCR watchlist screen built on a camera search view model supplied by the caller. On
 * first load, setup is queued on the dispatcher. A background task then builds the watchlist view
 * model from the names of servers that have a camera whose capability contains the Genesis system
 * type, while the body is dimmed and disabled. The continuation restores the body and binds the
 * data contexts. The view model calls back through two events: one fetches the shared camera
 * search model, and the other wires the embedded camera search control's events, which drive
 * border style, popup placement and mouse-wheel routing. Server changes are refused while unsaved
 * changes exist.
 */
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.ViewModels.CameraSearch;
using DraroDex.Plugins.OSS.Views.UserControls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.Views
{
    /// <summary>
    /// Interaction logic for OCRWatchlistControl.xaml
    /// </summary>
    public partial class OCRWatchlistControl : UserControl
    {
        /// <summary>
        /// Assigned inside InitializeScreen on a worker thread and null until then, which is why
        /// the handlers test it before use.
        /// </summary>
        OCRWatchlistViewModel _ViewModel;
        CameraSearchViewModel _CameraVehicleWatchlist;        

        public OCRWatchlistControl(CameraSearchViewModel cameraSearchViewModel)
        {
            InitializeComponent();
            _CameraVehicleWatchlist = cameraSearchViewModel;
            // The handler removes itself after its first run, so setup happens once even if Loaded
            // is raised again when the control re-enters the visual tree.
            this.Loaded += Window_Loaded;
        }

        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Queuing at Loaded priority lets the pending layout pass finish before the overlay is
            // shown and setup begins.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
            {
                InitializeScreen();
            }));            

            this.Loaded -= Window_Loaded;
        }

        private void InitializeScreen()
        {
            CancellationTokenSource source = new CancellationTokenSource();
            // The view model is built off the UI thread, so every change to visual elements inside
            // this task goes through Dispatcher.Invoke.
            Task.Factory.StartNew(new Action(() => {
                this.Dispatcher.Invoke(() =>
                {
                    gridBody.Opacity = 0.5;
                    gridBody.IsEnabled = false;
                    SpWaitLoadingBody.Visibility = Visibility.Visible;
                });
                var aiServervehicles = GetMultiAIServerForVehicle();
                _ViewModel = new OCRWatchlistViewModel(aiServervehicles);
                // These handlers are subscribed before the load calls below, so they are already
                // in place if those calls raise the events.
                _ViewModel.OnHandleGetCameraSearchViewModel += GetCameraSearchViewModel;
                _ViewModel.OnHandleUpdateCameraSearchDataContext += AddHandlerForCameraLayout;
                _ViewModel.GetOCRMatchingFromServer();
                _ViewModel.OpenDefaultAIServerSelected();
                _ViewModel.GetGroups();
            }), source.Token, TaskCreationOptions.None, TaskScheduler.Current).ContinueWith(t =>
            {
                // The continuation runs whether the task succeeded or faulted, so the overlay is
                // removed either way. If the view model could not be created, no data context is
                // set.
                this.Dispatcher.Invoke(() =>
                {
                    gridBody.Opacity = 1;
                    gridBody.IsEnabled = true;
                    SpWaitLoadingBody.Visibility = Visibility.Collapsed;
                    if (_ViewModel != null)
                    {
                        this.DataContext = _ViewModel;
                        CameraSearchOCRWatchlist.DataContext = _ViewModel.CameraOCRWatchlistModel;
                    }
                });
            });
        }   
        
        /// <summary>
        /// The ref parameter hands the view model the search model owned by the host, so both work
        /// on the same instance.
        /// </summary>
        private void GetCameraSearchViewModel(ref CameraSearchViewModel cameraSearchModel)
        {
            cameraSearchModel = _CameraVehicleWatchlist;
        }

        /// <summary>
        /// A server is kept if any of its cameras has a Capability containing the lowercased
        /// Genesis name. If any step throws, the list is cleared, so the caller gets either the
        /// full result or an empty list, never a partial one.
        /// </summary>
        private List<string> GetMultiAIServerForVehicle()
        {
            List<string> result = new List<string>();
            try
            {
                if (_CameraVehicleWatchlist != null && _CameraVehicleWatchlist.Servers != null)
                {
                    foreach (var server in _CameraVehicleWatchlist.Servers)
                    {
                        if (server.CameraInfo.Where(a => a.Capability.Contains(Constants.SystemType.Genesis.ToString().ToLower())).Any())
                        {
                            result.Add(server.ServerName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
                result.Clear();
            }

            return result;
        }

        /// <summary>
        /// Marshalled to the UI thread because the view model may raise this event from the
        /// background setup task.
        /// </summary>
        private void AddHandlerForCameraLayout()
        {
            // The camera search control is rebound to the view model's current model before its
            // events are hooked to this control's handlers.
            this.Dispatcher.Invoke(new Action(() =>
            {
                if (_ViewModel != null)
                {
                    CameraSearchOCRWatchlist.DataContext = _ViewModel.CameraOCRWatchlistModel;
                    CameraSearchOCRWatchlist.OnHandleRenderPositionLayout += GetRenderPositionScreen;
                    CameraSearchOCRWatchlist.OnHandleUpdateBorderBrushColor += UpdateborderThickness;
                    CameraSearchOCRWatchlist.OnHandleStopParentScrollForCamera += StopScrollCameraList;
                    CameraSearchOCRWatchlist.OnHandleStopParentScrollForMapList += StopScrollMapLocationList;
                }
            }));
        }

        /// <summary>
        /// An open filter popup gives the camera panel a right-side border only; once the popup
        /// closes, both sides are restored.
        /// </summary>
        private void UpdateborderThickness(bool IsOpenPopup, Constants.FilterSearchItemType filterControl)
        {
            if (_ViewModel != null)
            {
                if (IsOpenPopup)
                {
                    _ViewModel.CameraOCRWatchlistModel.CameraBorderthickness = Constants.FilterBorderThicknessStyle.Right;
                }
                else
                {
                    _ViewModel.CameraOCRWatchlistModel.CameraBorderthickness = Constants.FilterBorderThicknessStyle.Both;
                }
            }
        }

        /// <summary>
        /// The returned rect starts at the right edge of the camera search control and takes the
        /// grid body's Y and height. For example, with control X 100 and width 400, the left edge
        /// is 500; with a grid width of 1600 on a 1920-wide screen, 500 + 1600 exceeds 1920, so the
        /// width shrinks to 1420.
        /// </summary>
        private void GetRenderPositionScreen(ref Rect rect)
        {
            rect = Utilities.GetAbsolutePlacement(gridBody, true);
            Rect positon = Utilities.GetAbsolutePlacement(CameraSearchOCRWatchlist, false);
            var posWidth = positon.X + CameraSearchOCRWatchlist.ActualWidth;
            var rectWidth = rect.Width;
            System.Windows.Forms.Screen screen = Utilities.GetScreenFrom(System.Windows.Application.Current.MainWindow);
            if (screen.Bounds.Width < (posWidth + rectWidth))
            {
                rectWidth = screen.Bounds.Width - posWidth;
            }
            rect = new Rect(posWidth, rect.Y, rectWidth, rect.Height);            
        }

        private void StopScrollMapContainer(bool stopParentScroll)
        {
            try
            {
                // The exact type comparison means a view model of a derived type is ignored.
                if (this.DataContext != null && this.DataContext.GetType() == typeof(OCRWatchlistViewModel))
                {
                    ((OCRWatchlistViewModel)this.DataContext).StopParentScrollMapContainer = stopParentScroll;
                }
            }
            catch(Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void StopScrollCameraList(bool stopParentScroll)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(OCRWatchlistViewModel))
            {
                ((OCRWatchlistViewModel)this.DataContext).StopParentScrollCameraList = stopParentScroll;
            }
        }

        private void StopScrollMapLocationList(bool stopParentScroll)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(OCRWatchlistViewModel))
            {
                ((OCRWatchlistViewModel)this.DataContext).StopParentScrollMapList = stopParentScroll;
            }
        }

        private void btnOCRCodeList_Click(object sender, RoutedEventArgs e)
        {
            // The code list panel is placed inside gridBody and receives the shared search model,
            // the groups and the selected server. Setting IsOCRWatchlistPanel to false switches
            // the view away from the watchlist panel.
            var OCRCodeView = new OCRCodeListControl(_CameraVehicleWatchlist, ((OCRWatchlistViewModel)this.DataContext).GroupViewModel, _ViewModel.AIServerSelectedItem);
            OCRCodeView.Margin = new Thickness(0, 10, 0, 0);
            gridBody.Children.Add(OCRCodeView);
            _ViewModel.IsOCRWatchlistPanel = false;
        }

        /// <summary>
        /// When any stop flag is false, the outer scroll is cancelled and a new wheel event is
        /// raised on each inner ScrollViewer whose flag is false. This lets the camera list and the
        /// map list scroll in place of the parent.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                if (this.DataContext != null && this.DataContext.GetType() == typeof(OCRWatchlistViewModel) && sender as ScrollViewer != null)
                {
                    if (!((OCRWatchlistViewModel)this.DataContext).StopParentScrollMapContainer || !((OCRWatchlistViewModel)this.DataContext).StopParentScrollCameraList
                        || !((OCRWatchlistViewModel)this.DataContext).StopParentScrollMapList)
                    {
                        e.Handled = true;
                        MouseWheelEventArgs args = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                        args.RoutedEvent = MouseWheelEvent;
                        args.Source = sender;

                        if (!((OCRWatchlistViewModel)this.DataContext).StopParentScrollCameraList)
                        {
                            ScrollViewer scrollChild = Utilities.FindVisualChild<ScrollViewer>(CameraSearchOCRWatchlist.CameraSideList);
                            if (scrollChild != null)
                            {
                                scrollChild.RaiseEvent(args);
                            }
                        }
                        if (!((OCRWatchlistViewModel)this.DataContext).StopParentScrollMapList)
                        {
                            ScrollViewer scrollGrandChild = Utilities.FindVisualChild<ScrollViewer>(CameraSearchOCRWatchlist.MapContainerList);
                            if (scrollGrandChild != null)
                            {
                                // A fresh args object is built here because the camera list may
                                // already have marked the first one as handled.
                                args = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                                args.RoutedEvent = MouseWheelEvent;
                                args.Source = sender;
                                scrollGrandChild.RaiseEvent(args);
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

        /// <summary>
        /// Marking the mouse-up as handled stops the click from reaching the item, so the selected
        /// server stays the same.
        /// </summary>
        private void AIServerItem_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (!CanChangeServer())
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Public so other code can check before switching. As a side effect, it shows the
        /// unsaved-changes dialog when it returns false.
        /// </summary>
        public bool CanChangeServer()
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(OCRWatchlistViewModel) && ((OCRWatchlistViewModel)this.DataContext).IsChangedData)
            {
                Utilities.ShowDialog(new MessageBoxView(Properties.Resources.WatchlistUnsavedChanges, string.Empty, Constants.MessageLayoutType.OKLayout));
                return false;
            }
            return true;
        }
    }
}
