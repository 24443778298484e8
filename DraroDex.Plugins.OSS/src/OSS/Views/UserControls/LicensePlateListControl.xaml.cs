/*
 * Hosts a WPF list of license plates stored on an AI server, where the selectable servers are
 * those with at least one camera whose capability includes the LPR system type. No view model
 * exists until the control has loaded: the Loaded handler defers InitializeScreen, which builds
 * LicensePlateListViewModel from those server names and makes it the DataContext. Search, sort,
 * delete and CSV import all dim gridBody or grdResult, marshal UI changes through the Dispatcher,
 * and hand the request to the view model with a token from the shared _CancelTokenSource, which
 * each operation replaces. Add and edit open a LicensePlateEditControl overlay inside gridMain.
 * CloseButton removes the control from its parent Grid and disposes the view model.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Common.CSVHelper;
using DraroDex.Plugins.OSS.Common.Helper;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.LicensePlateRequest;
using DraroDex.Plugins.OSS.Domain.Response.LicensePlateResponse;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.ViewModels.CameraSearch;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace DraroDex.Plugins.OSS.Views.UserControls
{
    /// <summary>
    /// Interaction logic for LicensePlateListControl.xaml
    /// </summary>
    public partial class LicensePlateListControl : UserControl, IDisposable
    {
        #region Variables

        /// <summary>
        /// Null until InitializeScreen's dispatched work creates it. It is the DataContext from
        /// then on, and Dispose unhooks, disposes and nulls it.
        /// </summary>
        private LicensePlateListViewModel _ViewModel;
        /// <summary>
        /// Source of the server list read by GetMultiAIServerForLPR, and the value handed back
        /// through GetCameraSearchViewModel.
        /// </summary>
        private CameraSearchViewModel _CameraLPRWatchlist;
        private UploadPictureControl VehicleFillterControl;
        /// <summary>
        /// Replaced by each search, delete and sort. When the Search button is pressed during a
        /// load, SearchLicensePlateData cancels and disposes the current instance.
        /// </summary>
        private System.Threading.CancellationTokenSource _CancelTokenSource;
        /// <summary>
        /// Passed to OpenDefaultAIServerSelected so the view model starts on this server.
        /// </summary>
        private string _ServerName;

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves all dependencies null. With a null watchlist, GetMultiAIServerForLPR returns an
        /// empty list, so the view model is built with no servers.
        /// </summary>
        public LicensePlateListControl()
        {
            InitializeComponent();
        }

        private LPRGroupViewModel _GroupViewModel;

        /// <summary>
        /// Only stores the dependencies and sizes the grid. The view model that uses them is built
        /// later, when the Loaded handler runs.
        /// </summary>
        public LicensePlateListControl(CameraSearchViewModel cameraLPRWatchlist, LPRGroupViewModel groupViewModel, string serverName)
        {
            InitializeComponent();
            _CameraLPRWatchlist = cameraLPRWatchlist;
            _ServerName = serverName;
            _GroupViewModel = groupViewModel;
            CalculateAndUpdateLayout();
        }


        /// <summary>
        /// Sizes the results grid to the control's Height minus a 35-unit bottom margin, for
        /// example 600 → 565, and gives its inner ScrollViewer the same height, scrolled to the
        /// top. Dispatcher.Invoke runs synchronously, and runs inline when the caller is already on
        /// the UI thread.
        /// </summary>
        private void CalculateAndUpdateLayout()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                double containerControlHeight = this.Height;
                double gridBottomMargin = 35;
                // The named grid can be absent while the control is being set up, so the resize is
                // skipped in that case.
                if (gridWatchlistResult != null)
                {
                    gridWatchlistResult.Height = containerControlHeight - gridBottomMargin;
                    // Làm mới do có thể Panel chứa bởi userconntrol bị thay đổi kích thước.
                    gridWatchlistResult.InvalidateArrange();
                    gridWatchlistResult.InvalidateMeasure();
                    gridWatchlistResult.InvalidateVisual();
                    gridWatchlistResult.UpdateLayout();

                    // Changing the grid height alone does not resize the ScrollViewer inside its
                    // template, so that ScrollViewer is found in the visual tree and set
                    // explicitly.
                    var scrollViewer = gridWatchlistResult.FindVisualChild<ScrollViewer>();
                    if (scrollViewer != null)
                    {
                        scrollViewer.Height = gridWatchlistResult.Height;
                        scrollViewer.ScrollToTop();

                        scrollViewer.InvalidateScrollInfo();
                        scrollViewer.InvalidateArrange();
                        scrollViewer.InvalidateMeasure();
                        scrollViewer.InvalidateVisual();
                        scrollViewer.UpdateLayout();
                        scrollViewer.Margin = new Thickness(0, 0, 0, 0);
                    }
                }
            });
        }

        #endregion

        #region Events

        /// <summary>
        /// Queues InitializeScreen at Loaded priority, so it runs after the current load pass
        /// rather than inside this handler.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
            {
                InitializeScreen();
            }));
            // Unsubscribing means a later Loaded event, such as after re-parenting, does not build
            // a second view model.
            Loaded -= Window_Loaded;
        }

        /// <summary>
        /// Imports plates from a CSV file. The file is read and validated locally; only a file with
        /// no row errors is sent to the server, and the list is reloaded afterwards.
        /// </summary>
        private async void ImportButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // IsImporting is set before the first await, so a second click while an import
                // runs does nothing.
                if (!_ViewModel.IsImporting)
                {
                    System.Threading.CancellationTokenSource tokenSource = new System.Threading.CancellationTokenSource();

                    System.Windows.Forms.OpenFileDialog openFileDlg = new System.Windows.Forms.OpenFileDialog()
                    {
                        RestoreDirectory = true,
                        Filter = "CSV File (.csv)|*.csv"
                    };
                    int rowCount = 0;

                    if (openFileDlg.ShowDialog((System.Windows.Forms.IWin32Window)Application.Current.MainWindow.Owner) == System.Windows.Forms.DialogResult.OK)
                    {
                        List<CSVErrorDetail> errorDetails = new List<CSVErrorDetail>();
                        string base64 = string.Empty;
                        int errorRowCount = 0;
                        bool isAborted = false;
                        // Fills errorDetails, the file's base64 content and the row counts. When
                        // isAborted comes back true, the handler returns without any message.
                        CSVHelper.ReadCSVmportFile("lpr", openFileDlg.FileName, ref errorDetails, ref base64, ref errorRowCount, ref rowCount, ref isAborted);
                        if (isAborted)
                        {
                            return;
                        }

                        // Any invalid row blocks the whole import. The notice lists the details,
                        // and the message is formatted with the error count and the total row
                        // count.
                        if (errorDetails.Count > 0)
                        {
                            CSVNoticeMessageBox noticeMessageBox = new CSVNoticeMessageBox(string.Format(Properties.Resources.ImportCSVErrorMessage, errorRowCount, rowCount, Environment.NewLine), errorDetails, string.Empty, Constants.MessageLayoutType.YesNoLayout, true, null);
                            noticeMessageBox.ShowDialog();
                            return;
                        }

                        _ViewModel.IsImporting = true;
                        if (_ViewModel != null)
                        {
                            // The body runs under TaskScheduler.Current, which is the pool
                            // scheduler when called from a UI handler. ImportCSV therefore runs
                            // off the UI thread, and only the dimming goes through
                            // Dispatcher.Invoke.
                            await Task.Factory.StartNew(() =>
                            {
                                Dispatcher.Invoke(() =>
                                {
                                    gridBody.Opacity = 0.5;
                                    gridBody.IsEnabled = false;
                                    SpWaitLoadingBody.Visibility = Visibility.Visible;
                                    _ViewModel.IsLoaded = false;
                                });
                                _ViewModel.FilterButtonText = Properties.Resources.Cancel;
                                _ViewModel.LPRCodeCSVFile = base64;
                                _ViewModel.ImportCSV();
                            }, tokenSource.Token, TaskCreationOptions.None, TaskScheduler.Current).ContinueWith(t =>
                            {
                                Dispatcher.Invoke(() =>
                                {
                                    _ViewModel.LicensePlateItems = null;
                                    gridBody.Opacity = 1;
                                    gridBody.IsEnabled = true;
                                    SpWaitLoadingBody.Visibility = Visibility.Collapsed;
                                    _ViewModel.IsImporting = false;
                                    if (_ViewModel != null)
                                    {
                                        DataContext = _ViewModel;
                                    }
                                    _ViewModel.IsLoaded = true;
                                    _ViewModel.FilterButtonText = Properties.Resources.Search;
                                    MessageBoxView messageBoxView = new MessageBoxView(Properties.Resources.FileImportSuccessful, Properties.Resources.ContainerCodeTitle, Constants.MessageLayoutType.OKLayout, Properties.Resources.ReopenDraroDexMessage);
                                    messageBoxView.ShowDialog();
                                    SearchLicensePlateData();
                                });
                            });
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // A file locked by another program is recognised only by this text in the
                // exception message. Every exception, matched or not, is logged.
                if (exc.Message.Contains("used by another process"))
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        MessageBoxView messageBoxView = new MessageBoxView(Properties.Resources.FileIsUsedByAnotherProcess, Properties.Resources.LicensePlateTitle, Constants.MessageLayoutType.OKLayout);
                        messageBoxView.ShowDialog();
                    }));
                }

                Utilities.WriteLogException(exc.ToString(), MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Opens the edit overlay in create mode. Clearing LicensePlateItemSelected is what tells
        /// the shared view model there is no existing item.
        /// </summary>
        private void BtnAddNew_Click(object sender, RoutedEventArgs e)
        {
            if (_ViewModel != null)
            {
                _ViewModel.LicensePlateItemSelected = null;
                _ViewModel.IsLicensePlateListScreen = false;
                _ViewModel.IsNotPopup = true;
                _ViewModel.RegistrationPlateTitle = Properties.Resources.NewLicensePlateTitle;

                licensePlateEditControl = new LicensePlateEditControl(_ViewModel, false);

                licensePlateEditControl.Margin = new Thickness(0, 0, 0, 5);

                // When the owner fields are hidden, the photo and drag areas are moved down and
                // the drag area is made 310 high to fill the freed space.
                if (!_ViewModel.IsVisibleOwner)
                {
                    licensePlateEditControl.bdPhoto.Margin = new Thickness(0, 20, 0, 0);
                    licensePlateEditControl.borderDrag.Margin = new Thickness(0, 40, 0, 0);
                    licensePlateEditControl.borderDrag.Height = 310;
                    licensePlateEditControl.imageDrag.Margin = new Thickness(20, 60, 0, 20);
                }

                // The overlay removes itself through this handler. gridMain only ever loses the
                // instance held in licensePlateEditControl.
                licensePlateEditControl.CloseRequested += licensePlateEditControl_CloseRequested;

                gridMain.Children.Add(licensePlateEditControl);
            }
        }

        private void SettingButton_Click(object sender, RoutedEventArgs e)
        {
            // The popup's offsets are computed before IsOpenSettingPopup opens it, so it appears
            // in its final position.
            DrawingRectangleBorder();

            if (_ViewModel == null) return;

            _ViewModel.IsOpenSettingPopup = true;
        }
       
        /// <summary>
        /// Places ExportPopup under the setting button, right-aligned to it and kept on screen.
        /// BorderCommon is then positioned inside the popup to line up with the button.
        /// </summary>
        public void DrawingRectangleBorder()
        {
            // Forcing layout first means GetAbsolutePlacement reads the button's current position.
            SettingButtonBorder.InvalidateMeasure();
            SettingButtonBorder.InvalidateArrange();
            SettingButtonBorder.InvalidateVisual();
            SettingButtonBorder.UpdateLayout();
            {
                // get absolute position and distance to screen
                Rect storageButtonPosition = Utilities.GetAbsolutePlacement(SettingButtonBorder, true);
                // Popup top = button top + 39 + MinHeight. For example, top 100 and MinHeight 30
                // give 169.
                double distanceTopFromStorageButtonToPopup = storageButtonPosition.Top + 39 + SettingButtonBorder.MinHeight;

                // handle distance
                var screen = Utilities.GetScreenFrom(Application.Current.MainWindow);
                var distanceToScreen = (screen.Bounds.Height - (distanceTopFromStorageButtonToPopup)) - ExportPopup.ActualHeight;

                // handle do not display outside screen
                ExportPopup.VerticalOffset = ((distanceTopFromStorageButtonToPopup + ExportPopup.Height) > screen.Bounds.Height) ? distanceTopFromStorageButtonToPopup + distanceToScreen : distanceTopFromStorageButtonToPopup;
                // Aligns the popup's right edge with the button's right edge.
                ExportPopup.HorizontalOffset = (storageButtonPosition.Right - ExportPopup.Width);

                double margin = 2;
                // Offsets of the button inside the popup, truncated to whole units. The width
                // leaves a 2-unit inset on each side, so a 100-wide button gives a border 96 wide.
                var marginTop = (int)(ExportPopup.VerticalOffset - storageButtonPosition.Top - 39);
                var marginLeft = (int)(storageButtonPosition.Left - ExportPopup.HorizontalOffset + margin);

                BorderCommon.Margin = new Thickness(marginLeft, marginTop, 0, 0);
                BorderCommon.Width = storageButtonPosition.Width - (margin * 2);
            }
        }

        private void OpenFilter_Click(object sender, RoutedEventArgs e)
        {
            if (_ViewModel != null)
            {
                _ViewModel.IsOpenChoicePopup = !_ViewModel.IsOpenChoicePopup;
            }
        }

        private void btnApplyFilter_Click(object sender, RoutedEventArgs e)
        {
            SearchLicensePlateData();
        }

        /// <summary>
        /// The item's Tag string becomes the selection mode. An event with no added items, as when
        /// SelectChoicePopup_Opened clears the selection, is ignored.
        /// </summary>
        private void listViewSelectMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 0) return;
            var item = e.AddedItems[0] as ListViewItem;
            string str = item.Tag.ToString();
            if (_ViewModel != null)
            {
                // IsNotSingleCheck is false only while SelectedMode is assigned, and it ends true
                // whatever its value was before.
                _ViewModel.IsNotSingleCheck = false;
                _ViewModel.SelectedMode = str;
                _ViewModel.IsNotSingleCheck = true;
            }
        }

        private void SelectChoicePopup_Opened(object sender, EventArgs e)
        {
            // Expects the popup's child to be a Grid. Clearing the ListView selection when no mode
            // is set means picking the same entry again still raises SelectionChanged.
            foreach (var child in (((Popup)sender).Child as Grid).Children)
            {
                if (child is ListView)
                {
                    ListView listViewSelect = child as ListView;
                    if (_ViewModel.SelectedMode == null)
                    {
                        listViewSelect.SelectedItem = null;
                    }
                }
            }
        }

        /// <summary>
        /// Asks for confirmation, then deletes through the view model with a new token. The static
        /// error flag is checked only after the delete has finished.
        /// </summary>
        private async void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_ViewModel == null) return;
                if (Utilities.ShowMessageBox(new MessageBoxView(Properties.Resources.DeleteLicensePlateConfirmMessage, string.Empty, Constants.MessageLayoutType.YesNoLayout)))
                {
                    _CancelTokenSource = new System.Threading.CancellationTokenSource();
                    _ViewModel.IsCancelSearchRequest = false;
                    await DeleteLicensePlates(_CancelTokenSource.Token);
                    if (BaseClientApi.HasExceptionErrorRequest)
                    {
                        Utilities.ShowMessageBox(new MessageBoxView(Properties.Resources.ConnectToServerErrorMessage, string.Empty, Constants.MessageLayoutType.OKLayout, hasHideTopRow: true));
                    }
                }
            }
            catch (OperationCanceledException ocexc)
            {
                Utilities.WriteLogException(ocexc.Message, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Runs each time a row container is prepared, including reused ones, so the style always
        /// follows the row's current item. Nothing happens unless the grid's resources hold a
        /// CustomRowStyleSelector under "RowStyleSelector".
        /// </summary>
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            if (dataGrid != null && dataGrid.Resources["RowStyleSelector"] is CustomRowStyleSelector selector)
            {
                e.Row.Style = selector.SelectStyle(e.Row.Item, e.Row);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Builds the view model and binds it while the screen is dimmed, then undims it in a
        /// continuation. All of the work inside the task is marshalled back to the UI thread.
        /// </summary>
        private void InitializeScreen()
        {
            System.Threading.CancellationTokenSource tokenSource = new System.Threading.CancellationTokenSource();
            var initTask = Task.Factory.StartNew(() =>
            {
                Dispatcher.Invoke(() =>
                {
                    List<string> serverListAI = GetMultiAIServerForLPR();
                    _ViewModel = new LicensePlateListViewModel(serverListAI);

                    gridBody.Opacity = 0.5;
                    gridBody.IsEnabled = false;
                    SpWaitLoadingBody.Visibility = Visibility.Visible;
                    

                    if (_ViewModel != null)
                    {
                        DataContext = _ViewModel;
                        _ViewModel.IsLoaded = false;
                        _ViewModel.FilterButtonText = Properties.Resources.Search;

                        _ViewModel.GroupViewModel = _GroupViewModel;
                        // Called after GroupViewModel is assigned, so the default server opens
                        // with the group data already in place.
                        _ViewModel.OpenDefaultAIServerSelected(_ServerName);
                    }
                });
            }, tokenSource.Token, TaskCreationOptions.None, TaskScheduler.Current);

            // Runs whatever way initTask ended. It sets IsLoaded to true, which
            // SearchLicensePlateData reads as "ready to start a search".
            initTask.ContinueWith(t =>
            {
                Dispatcher.Invoke(() =>
                {
                    gridBody.Opacity = 1;
                    gridBody.IsEnabled = true;

                    SpWaitLoadingBody.Visibility = Visibility.Collapsed;
                    _ViewModel.IsLoaded = true;
                });
            });
        }

        /// <summary>
        /// Hooked to the view model's OnHandleGetCameraSearchViewModel event and unhooked in
        /// Dispose. It hands the view model the watchlist given to the constructor.
        /// </summary>
        private void GetCameraSearchViewModel(ref CameraSearchViewModel cameraSearchModel)
        {
            cameraSearchModel = _CameraLPRWatchlist;
        }

        /// <summary>
        /// Compares the DataContext's type exactly, so only a LicensePlateListViewModel with
        /// IsChangedData set blocks the switch. The user is told why, and false is returned.
        /// </summary>
        public bool CanChangeServer()
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(LicensePlateListViewModel))
            {
                if (((LicensePlateListViewModel)this.DataContext).IsChangedData)
                {
                    Utilities.ShowMessageBox(new MessageBoxView(Properties.Resources.WatchlistUnsavedChanges, string.Empty, Constants.MessageLayoutType.OKLayout, hasHideTopRow: true));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Marking the preview event handled stops the mouse-up from reaching the server item while
        /// there are unsaved changes.
        /// </summary>
        private void AIServerItem_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (!CanChangeServer())
            {
                e.Handled = true;
            }
        }

        private List<string> GetMultiAIServerForLPR()
        {
            List<string> serverListAI = new List<string>();
            try
            {
                if (_CameraLPRWatchlist != null && _CameraLPRWatchlist.Servers != null)
                {
                    foreach (var server in _CameraLPRWatchlist.Servers)
                    {
                        // Compares against the lower-cased enum name, so LPR becomes "lpr". Each
                        // server is added once, at its first matching camera.
                        if (server.CameraInfo.Any(n => n.Capability.Contains(Constants.SystemType.LPR.ToString().ToLower())))
                        {
                            serverListAI.Add(server.ServerName);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Utilities.WriteLogException(exc.ToString(), MethodInfo.GetCurrentMethod().Name);
                // A failure part-way through discards any names already collected, so the caller
                // gets either the full list or an empty one.
                serverListAI.Clear();
            }

            return serverListAI;
        }

        /// <summary>
        /// The Search button toggles: when IsLoaded is true it validates the filter and starts a
        /// search; otherwise a request is running and the same click cancels it. The finally block
        /// always sets IsLoaded back to true.
        /// </summary>
        private void SearchLicensePlateData()
        {
            try
            {
                _ViewModel.SelectedMode = Properties.Resources.DeselectAll;
                

                if (_ViewModel.IsLoaded)
                {
                    // Filter limits are 32 characters for the plate number and 256 for each owner
                    // name. A 33-character plate stops here with a message, and no request is
                    // sent.
                    if (_ViewModel.FilterLicensePlateVM.LicensePlateNumber != null &&
                        _ViewModel.FilterLicensePlateVM.LicensePlateNumber.Length > 32)
                    {
                        Utilities.ShowMessageBox(new MessageBoxView(Properties.Resources.LicensePlateNumberExceedMessage, Properties.Resources.LicensePlateTitle, Constants.MessageLayoutType.OKLayout, hasHideTopRow: true));
                        return;
                    }

                    if (_ViewModel.FilterLicensePlateVM.OwnerFirstName != null &&
                        _ViewModel.FilterLicensePlateVM.OwnerFirstName.Length > 256)
                    {
                        Utilities.ShowMessageBox(new MessageBoxView(string.Format(Properties.Resources.OwnerNameExceedMessage, Properties.Resources.OwnerFirstName), Properties.Resources.LicensePlateTitle, Constants.MessageLayoutType.OKLayout, hasHideTopRow: true));
                        return;
                    }

                    if (_ViewModel.FilterLicensePlateVM.OwnerLastName != null &&
                        _ViewModel.FilterLicensePlateVM.OwnerLastName.Length > 256)
                    {
                        Utilities.ShowMessageBox(new MessageBoxView(string.Format(Properties.Resources.OwnerNameExceedMessage, Properties.Resources.OwnerLastName), Properties.Resources.LicensePlateTitle, Constants.MessageLayoutType.OKLayout, hasHideTopRow: true));
                        return;
                    }

                    if (_ViewModel == null) return;
                    _CancelTokenSource = new System.Threading.CancellationTokenSource();
                    _ViewModel.IsCancelSearchRequest = false;

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        grdResult.IsEnabled = false;
                        // The grid and the view model both get new, empty collections before the
                        // request, so rows from the previous search are gone while it runs.
                        gridWatchlistResult.ItemsSource = new ObservableCollection<LicensePlateItem>();
                        _ViewModel.LicensePlateItems = new ObservableCollection<LicensePlateItem>();
                        if (gridWatchlistResult.ItemsSource != null)
                        {
                            CollectionViewSource.GetDefaultView(gridWatchlistResult.ItemsSource).Refresh();
                        }

                        var scrollViewer = gridWatchlistResult.FindVisualChild<ScrollViewer>();
                        if (scrollViewer != null)
                        {
                            scrollViewer.ScrollToTop();
                        }
                        GC.Collect();
                        GC.SuppressFinalize(this);
                        Utilities.SetProcessWorkingSetSize(Utilities.GetCurrentProcess(), -1, -1);
                    }));

                    // Runs synchronously on the calling thread. The error flag below reflects only
                    // this request, because InitializeSearchLicensePlate resets it first.
                    InitializeSearchLicensePlate(_CancelTokenSource);

                    if (BaseClientApi.HasExceptionErrorRequest)
                    {
                        Utilities.ShowMessageBox(new MessageBoxView(Properties.Resources.ConnectToServerErrorMessage, string.Empty, Constants.MessageLayoutType.OKLayout, hasHideTopRow: true));
                    }
                }
                else
                {
                    grdResult.Opacity = 1;
                    grdResult.IsEnabled = true;
                    SpWaitLoadingBody.Visibility = Visibility.Collapsed;
                    _ViewModel.FilterButtonText = Properties.Resources.Search;
                    _ViewModel.IsCancelSearchRequest = true;
                    _ViewModel.IsLoaded = true;

                    if (_CancelTokenSource != null)
                    {
                        // Cancelling stops the request that holds this token. The source is
                        // disposed here and replaced by the next search.
                        _CancelTokenSource.Cancel();
                        _CancelTokenSource.Dispose();
                    }
                }
            }
            catch (OperationCanceledException ocexc)
            {
                Utilities.WriteLogException(ocexc.Message, MethodInfo.GetCurrentMethod().Name);
            }
            finally
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _ViewModel.IsLoaded = true;
                    GC.Collect();
                    GC.SuppressFinalize(this);
                    Utilities.SetProcessWorkingSetSize(Utilities.GetCurrentProcess(), -1, -1);
                }));
            }
        }

        /// <summary>
        /// Resets the static error flag before each request, so a failure from an earlier call is
        /// not reported again.
        /// </summary>
        private void InitializeSearchLicensePlate(System.Threading.CancellationTokenSource tokenSource)
        {
            BaseClientApi.HasExceptionErrorRequest = false;
            SearchLicensePlateRequest(tokenSource);
        }

        /// <summary>
        /// The delete and the counting run in a task bound to the token. Afterwards the header's
        /// delete link is disabled, the selection is cleared and the button text is restored on the
        /// UI thread.
        /// </summary>
        private async Task DeleteLicensePlates(System.Threading.CancellationToken token)
        {
            await Task.Factory.StartNew(() =>
            {
                Dispatcher.Invoke(() =>
                {
                    _ViewModel.IsLoaded = false;
                    _ViewModel.IsCancelSearchRequest = false;
                    _ViewModel.FilterButtonText = Properties.Resources.Cancel;
                });

                if (!_ViewModel.IsCancelSearchRequest)
                {
                    BaseClientApi.HasExceptionErrorRequest = false;
                    int numberOfSuccessfulDelete = 0;
                    int numberOfFailedDelete = 0;
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        gridWatchlistResult.FindVisualChild<ScrollViewer>().ScrollToTop();
                    });
                    // The view model reports its results through the two ref counters. For
                    // example, 3 succeeded and 1 failed gives a success line, a newline and then a
                    // failure line.
                    _ViewModel.DeleteLicensePlates(ref numberOfSuccessfulDelete, ref numberOfFailedDelete, token);
                    string strMessage = string.Empty;
                    if (numberOfSuccessfulDelete > 0)
                    {
                        strMessage += string.Format(Properties.Resources.DeleteItemsSuccessMessage, numberOfSuccessfulDelete) + Environment.NewLine;
                    }
                    if (numberOfFailedDelete > 0)
                    {
                        strMessage += string.Format(Properties.Resources.DeleteItemsFailureMessage, numberOfFailedDelete);
                    }

                    Dispatcher.Invoke(() =>
                    {
                        // No box is shown when both counts are zero.
                        if (!string.IsNullOrEmpty(strMessage))
                        {
                            Utilities.ShowMessageBox(new MessageBoxView(strMessage, string.Empty, Constants.MessageLayoutType.OKLayout, Properties.Resources.ReopenDraroDexMessage));
                        }
                    });
                }

            }, token);
            this.Dispatcher.Invoke(() =>
            {
                if (_ViewModel.HeaderItems != null && _ViewModel.HeaderItems.Any())
                {
                    _ViewModel.HeaderItems[0].IsEnableLinkDelete = false;
                }
                _ViewModel.SelectedMode = Properties.Resources.DeselectAll;
                _ViewModel.FilterButtonText = Properties.Resources.Search;
                _ViewModel.IsLoaded = true;
            });
        }

        /// <summary>
        /// Returns at once if the token is already cancelled. After the fetch, it clears the sort
        /// arrow for the current sort column on both the header grid and the result grid.
        /// </summary>
        public void SearchLicensePlateRequest(System.Threading.CancellationTokenSource tokenSource)
        {
            try
            {
                if (tokenSource.IsCancellationRequested)
                    return;
                _ViewModel.GetLicensePlateFromServer(tokenSource.Token);
                if (_ViewModel.CurrentSortColumn != null)
                {
                    // If either grid has no column with that SortMemberPath, FirstOrDefault yields
                    // null; the exception that follows is caught and logged below.
                    gridHeader.Columns.Where(a => a.SortMemberPath == _ViewModel.CurrentSortColumn.SortMemberPath).FirstOrDefault().SortDirection = null;
                    gridWatchlistResult.Columns.Where(a => a.SortMemberPath == _ViewModel.CurrentSortColumn.SortMemberPath).FirstOrDefault().SortDirection = null;
                }
            }
            catch (Exception exc)
            {
                Utilities.WriteLogException(exc.Message, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Opens the overlay in edit mode for the clicked row. LicensePlateItemSelected is the
        /// row's item, and LicensePlateItemOld receives Utilities.DeepCopy of it, taken before the
        /// overlay opens.
        /// </summary>
        private void btnEditLicensePlate_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button && button.DataContext != null && button.DataContext is LicensePlateItem)
            {
                _ViewModel.IsLicensePlateListScreen = false;
                _ViewModel.IsNotPopup = true;
                _ViewModel.LicensePlateItemSelected = button.DataContext as LicensePlateItem;
               _ViewModel.LicensePlateItemOld = (LicensePlateItem)Utilities.DeepCopy(button.DataContext as LicensePlateItem) ;
                _ViewModel.RegistrationPlateTitle = Properties.Resources.EditLicensePlateTitle;

                licensePlateEditControl = new LicensePlateEditControl(_ViewModel, false);

                licensePlateEditControl.Margin = new Thickness(0, 0, 0, 5);

                if (!_ViewModel.IsVisibleOwner)
                {
                    licensePlateEditControl.bdPhoto.Margin = new Thickness(0, 20, 0, 0);
                    licensePlateEditControl.borderDrag.Margin = new Thickness(0, 40, 0, 0);
                    licensePlateEditControl.borderDrag.Height = 310;
                    licensePlateEditControl.imageDrag.Margin = new Thickness(20, 60, 0, 20);
                }

                licensePlateEditControl.CloseRequested += licensePlateEditControl_CloseRequested;

                gridMain.Children.Add(licensePlateEditControl);
            }
        }

        /// <summary>
        /// The edit overlay currently placed in gridMain, or null when none is open. Both add and
        /// edit assign it.
        /// </summary>
        private LicensePlateEditControl licensePlateEditControl;
        private void licensePlateEditControl_CloseRequested(object sender, EventArgs e)
        {
            if (licensePlateEditControl != null)
            {
                gridMain.Children.Remove(licensePlateEditControl);
                licensePlateEditControl.CloseRequested -= licensePlateEditControl_CloseRequested;
                licensePlateEditControl = null;
            }
        }

        /// <summary>
        /// Opens the group manager as a modal window. Its owner is an open WatchlistSetupWindow or
        /// FaceRegistrationControl window if there is one, otherwise the main window's owner.
        /// </summary>
        private void BtnManageGroup_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button)
            {
                // The group name and selection are cleared before the window opens, so it does not
                // show values from its last use.
                _ViewModel.GroupViewModel.GroupName = string.Empty;
                _ViewModel.GroupViewModel.LPRGroupItemSelected = null;
                LPRGroupManageWindow groupwindow = new LPRGroupManageWindow(_ViewModel.GroupViewModel, Constants.SystemType.LPR.ToString());

                Window parentWindow = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w is WatchlistSetupWindow || w is FaceRegistrationControl);

                if (parentWindow != null)
                {
                    groupwindow.Owner = parentWindow;
                }
                else
                {
                    groupwindow.Owner = Application.Current.MainWindow.Owner;
                }

                groupwindow.Focus();
                groupwindow.Activate();
                groupwindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                Utilities.ShowDialog(groupwindow);
            }
        }

        /// <summary>
        /// Hands sorting to the view model. It works only when rows are loaded: the current rows
        /// are captured before the grid is emptied, and then passed on to be sorted.
        /// </summary>
        private void gridHeader_Sorting(object sender, DataGridSortingEventArgs e)
        {

            try
            {
                if (_ViewModel.LicensePlateItems != null && _ViewModel.LicensePlateItems.Any())
                {
                    _CancelTokenSource = new System.Threading.CancellationTokenSource();
                    _ViewModel.IsCancelSearchRequest = false;

                    bool checkLink = false;
                    if (_ViewModel.HeaderItems != null && _ViewModel.HeaderItems.Any() && _ViewModel.LicensePlateItems != null)
                    {
                        // Records whether the header's delete link is enabled so
                        // LicensePlateSortData receives that state.
                        checkLink = _ViewModel.HeaderItems[0].IsEnableLinkDelete;
                    }

                    ObservableCollection<LicensePlateItem> licensePlates = null;
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        licensePlates = gridWatchlistResult.ItemsSource as ObservableCollection<LicensePlateItem>;
                        grdResult.IsEnabled = false;
                        gridWatchlistResult.ItemsSource = new ObservableCollection<LicensePlateItem>();

                        _ViewModel.LicensePlateItems = new ObservableCollection<LicensePlateItem>();

                        var scrollViewer = gridWatchlistResult.FindVisualChild<ScrollViewer>();
                        if (scrollViewer != null)
                        {
                            scrollViewer.ScrollToTop();
                        }
                        GC.Collect();
                        GC.SuppressFinalize(this);
                        Utilities.SetProcessWorkingSetSize(Utilities.GetCurrentProcess(), -1, -1);
                    }));

                    DataGridColumn column = e.Column;

                    // Traced through the three steps: null becomes Ascending, then Descending,
                    // then Ascending; Ascending becomes Descending, then Ascending; Descending
                    // becomes Ascending, then Descending.
                    if (column.SortDirection == null)
                    {
                        column.SortDirection = ListSortDirection.Ascending;
                    }

                    if (column.SortDirection == null || column.SortDirection == ListSortDirection.Descending)
                    {
                        column.SortDirection = ListSortDirection.Ascending;
                    }
                    else
                    {
                        column.SortDirection = ListSortDirection.Descending;
                    }

                    column.SortDirection = ((column.SortDirection == ListSortDirection.Ascending)
                        ? ListSortDirection.Descending
                        : ListSortDirection.Ascending);

                    // Clearing the grids' own sort descriptions leaves the row order to the view
                    // model's sort.
                    gridHeader.Items.SortDescriptions.Clear();
                    gridWatchlistResult.Items.SortDescriptions.Clear();

                    // The list is read by position: token, column, rows, grid, link state.
                    // Reordering it changes what LicensePlateSortData gets at each index.
                    var param = new List<object>
                    {
                        _CancelTokenSource.Token,
                        column,
                        licensePlates,
                        gridWatchlistResult,
                        checkLink
                    };
                    _ViewModel.LicensePlateSortData(param);
                }
            }
            catch (Exception exc)
            {
                Utilities.WriteLogException(exc.Message, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The expander changes the space left for results, so the grid and its ScrollViewer are
        /// resized.
        /// </summary>
        private void exFilter_Expanded(object sender, RoutedEventArgs e)
        {
            CalculateAndUpdateLayout();
        }
        private void exFilter_Collapsed(object sender, RoutedEventArgs e)
        {
            CalculateAndUpdateLayout();
        }
        #endregion

        /// <summary>
        /// Requires the parent to be a Grid whose DataContext is an LPRWatchlistViewModel. The
        /// watchlist panel is shown again before this control removes itself and disposes.
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            var vm = (Grid)this.Parent;
            var watchListSetupVM = (LPRWatchlistViewModel)vm.DataContext;
            watchListSetupVM.IsLPRWatchlistPanel = true;
            ((Grid)this.Parent).Children.Remove(this);
            Dispose();
        }

        #region IDisposable Support

        /// <summary>
        /// Set once by Dispose(bool), so later calls do nothing.
        /// </summary>
        private bool _DisposedValue = false;
        // To detect redundant calls

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _ViewModel.FilterLicensePlateVM.LicensePlateNumber = null;
                _ViewModel.FilterLicensePlateVM.OwnerLastName = null;
                _ViewModel.FilterLicensePlateVM.OwnerFirstName = null;
                // Resetting sets the expiry filter to one month from now, converted to server
                // time, and unticks the validity-period box.
                _ViewModel.FilterLicensePlateVM.ExpireDate = Utilities.ConvertLocalTimeToServerTime(DateTime.Now.AddMonths(1));
                _ViewModel.SelectedGroupFilter = null;
                _ViewModel.SelectedCountryFilter = null;
                _ViewModel.SelectedStateFilter = null;
                gridHeader.Items.SortDescriptions.Clear();
                gridWatchlistResult.Items.SortDescriptions.Clear();
                ckValidityPeriod.IsChecked = false;
            }
            catch (Exception exc)
            {
                Utilities.WriteLogException(exc.Message, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Only managed cleanup: it detaches the camera-search handler and disposes the view model.
        /// Any later handler call finds _ViewModel null.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    if (_ViewModel != null)
                    {
                        _ViewModel.OnHandleGetCameraSearchViewModel -= GetCameraSearchViewModel;
                        _ViewModel.Dispose();
                        _ViewModel = null;
                    }
                }

                _DisposedValue = true;
            }
        }

        /// <summary>
        /// After disposing, forces a collection and calls the working-set helper with -1, -1, as
        /// the search and sort paths also do.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.Collect();
            GC.SuppressFinalize(this);
            Utilities.SetProcessWorkingSetSize(Utilities.GetCurrentProcess(), -1, -1);
        }
        #endregion

        /// <summary>
        /// Fetches the LPR export from the selected AI server before asking where to save. An empty
        /// result shows "no data" and opens no dialog.
        /// </summary>
        private void ExportButton_Click(object sender, RoutedEventArgs e)
        {
            ExportPopup.IsOpen = false;

            System.Windows.Forms.SaveFileDialog saveFileDlg = new System.Windows.Forms.SaveFileDialog()
            {
                RestoreDirectory = true,
                Filter = "CSV|*.csv",
                FileName = "license_plate_info.csv"
            };
            LicensePlateListViewModel vm = (LicensePlateListViewModel)DataContext;
            var obj = CSVExportRequest.OCRRequest;
            // The request is reused from CSVExportRequest.OCRRequest, with AppType set to "lpr"
            // and GetCSVFile set to "on".
            obj.AppType = Constants.SystemType.LPR.ToString().ToLower();
            obj.GetCSVFile = "on";
            var csvData = CSVHelper.ExportCSVFile(obj, vm.AIServerSelectedItem);
            if (string.IsNullOrEmpty(csvData))
            {
                MessageBoxView messageBoxView = new MessageBoxView(Properties.Resources.NoDataToExport, Properties.Resources.ContainerCodeTitle, Constants.MessageLayoutType.OKLayout);
                messageBoxView.ShowDialog();
                return;
            }
            if (saveFileDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                StreamWriter writer = null;
                try
                {
                    // Overwrites the chosen file (append false) and writes UTF-8 without a
                    // byte-order mark.
                    writer = new StreamWriter(saveFileDlg.FileName, false, new UTF8Encoding(false));
                    writer.Write(csvData);
                }
                catch (Exception except)
                {
                    Utilities.WriteLogException(except.ToString(), MethodInfo.GetCurrentMethod().Name);
                }
                finally
                {
                    // The success box depends only on the writer having been created, so it
                    // appears whenever the file was opened.
                    if (writer != null)
                    {
                        writer.Flush();
                        writer.Close();
                        MessageBoxView messageBoxView = new MessageBoxView(Properties.Resources.ExportDataToCSVSuccessMessage, Properties.Resources.OCRCodeTitle, Constants.MessageLayoutType.OKLayout);
                        messageBoxView.ShowDialog();
                    }
                }
            }
        }

    }
}
