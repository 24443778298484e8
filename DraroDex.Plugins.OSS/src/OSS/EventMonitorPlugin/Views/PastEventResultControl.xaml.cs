/*
 * Code-behind for a WPF view that shows past alarm events. The view has a DataGrid of alarm items,
 * a timeline built from three linked scroll viewers, an optional playback panel and an export
 * popup. Almost every handler casts DataContext to PastEventResultViewModel. Many also use its
 * _PastEventFilterSectionViewModel for permissions, loading flags and paged searching. Every
 * status change rebuilds AlarmResults from ClonedAlarmResults, keeps items of unknown status, and
 * then raises OnUpdateResultSearchContent so the filter section shows the new counts. The
 * constructor subscribes to static CallBack events and to scroll events, and Dispose removes them,
 * so each instance must be disposed to stop receiving those callbacks.
 */
using Newtonsoft.Json;
using DraroDex.Plugins.OSS;
using DraroDex.Plugins.OSS.Common.Logs;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Response;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.EventMonitorPlugin.Models;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels;
using DraroDex.Plugins.OSS.EventMonitorPlugin.Views.Controls;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.Views;
using DraroDex.Plugins.OSS.Views.UserControls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Binding = System.Windows.Data.Binding;
using Button = System.Windows.Controls.Button;
using ComboBox = System.Windows.Controls.ComboBox;
using Control = System.Windows.Controls.Control;
using DataGrid = System.Windows.Controls.DataGrid;
using Image = System.Windows.Controls.Image;
using MenuItem = System.Windows.Controls.MenuItem;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxResult = System.Windows.MessageBoxResult;
using Screen = System.Windows.Forms.Screen;
using SystemColors = System.Windows.SystemColors;
using UserControl = System.Windows.Controls.UserControl;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.Views
{
    /// <summary>
    /// Interaction logic for PastEventResultControl.xaml
    /// </summary>
    public partial class PastEventResultControl : UserControl, IDisposable
    {
        #region private member
        private bool _IsContinueSearch = false;
        /// <summary>
        /// Holds the image analysis dialog created by the most recent AnalysisImageButton_Click;
        /// each click replaces it with a new instance.
        /// </summary>
        private ImageAnalyticControl _ImageAnalyticControl;
        /// <summary>
        /// Upper bound on comment length enforced in txtComment_TextChanged: a 70-character entry
        /// is cut back to its first 64 characters.
        /// </summary>
        private const int CommentMaxLength = 64;
        #endregion

        /// <summary>
        /// Signature of the event raised by FaceWatchlistDataChanged; it carries the matching list
        /// id and the server name unchanged to any subscriber.
        /// </summary>
        public delegate void OnFaceWatchlistDataChangedEventHandler(string matchingListId, string serverName);

        /// <summary>
        /// Raised only through FaceWatchlistDataChanged; when nobody has subscribed, the
        /// null-conditional invoke does nothing.
        /// </summary>
        public event OnFaceWatchlistDataChangedEventHandler OnFaceWatchlistDataChanged = null;
        /// <summary>
        /// The constructor places this control as the header of grid column 6. Its DataContext is
        /// cast to FilterStatusViewModel in RefreshFilterStatusControl and FilterAlarmByStatus, so
        /// it must hold that type.
        /// </summary>
        public FilterStatusControl FilterStatusControl = new FilterStatusControl();
        /// <summary>
        /// Carries the number of items currently shown and the total number found, in that order,
        /// e.g. 12 of 40 after a status filter hides 28 items.
        /// </summary>
        public delegate void OnUpdateResultSearchContentEventHandler(int resultCount, int totalResultCount);

        /// <summary>
        /// The constructor subscribes UpdateResultSearchContent, so each raise also forwards both
        /// counts to the filter section view model.
        /// </summary>
        public event OnUpdateResultSearchContentEventHandler OnUpdateResultSearchContent = null;

        public PastEventResultControl()
        {
            // Must run first, because every following line touches gridAlarmResult or the named
            // scroll viewers, and those fields stay null until the XAML is loaded.
            InitializeComponent();

            // Indexing by position means the XAML grid must declare at least seven columns;
            // otherwise this line throws while the control is being built.
            gridAlarmResult.Columns[6].Header = FilterStatusControl;
            // A status change in the header control re-filters the visible results through
            // FilterAlarmByStatus.
            FilterStatusControl.OnFilterAlarmByStatus += FilterAlarmByStatus;
            OnUpdateResultSearchContent += UpdateResultSearchContent;

            // These static CallBack events keep a reference to this instance until Dispose
            // unsubscribes them; an undisposed control keeps reacting to refresh, scroll and
            // resize requests.
            CallBack.OnRefreshFilterStatusControlEvent += RefreshFilterStatusControl;
            CallBack.OnHandleScrollToTop += ListAlarmResult_ScrollTop;
            CallBack.OnHandleMoveScrollViewerToUp += MoveScrollViewerToUp;
            CallBack.OnHandleScrollToCenterTimeline += ListTimeline_ScrollToCenter;
            CallBack.PastEventAlarmResultSizeChanged += AlarmResultSizeChanged;

            // The row header, column header and camera area scroll viewers are wired in code;
            // their handlers copy offsets between them so the timeline scrolls as one unit.
            scrollViewRowHeader.ScrollChanged += scrollViewRowHeader_ScrollChanged;
            scrollViewColumnHeader.ScrollChanged += scrollViewColumnHeader_ScrollChanged;
            scrollViewCam.ScrollChanged += scrollViewCam_ScrollChanged;


        }

        /// <summary>
        /// Marks every status in the header filter as selected again. It only sets flags and does
        /// not itself rebuild AlarmResults.
        /// </summary>
        private void RefreshFilterStatusControl()
        {
            foreach (var itemStatus in ((FilterStatusViewModel)FilterStatusControl.DataContext).StatusList)
            {
                if (!itemStatus.IsSelected)
                {
                    itemStatus.IsSelected = true;
                }

            }
        }

        /// <summary>
        /// Passes the counts on to the filter section view model, which owns the text showing the
        /// result counts.
        /// </summary>
        private void UpdateResultSearchContent(int resultCount, int totalResultCount)
        {
            var vm = (PastEventResultViewModel)this.DataContext;
            vm._PastEventFilterSectionViewModel.UpdateResultSearchContent(resultCount, totalResultCount);
        }

        /// <summary>
        /// Runs when the user changes the status header. It copies the selected status names into
        /// vm.SelectedStatus, then rebuilds AlarmResults from the unfiltered ClonedAlarmResults.
        /// For example, with only New selected, an item with Status New stays, a Viewed item is
        /// dropped, and an item with unknown status stays whatever is selected.
        /// </summary>
        private void FilterAlarmByStatus()
        {
            var vm = (PastEventResultViewModel)this.DataContext;
            // Stores the header's view model instance on vm, so later status checks read the same
            // list the user edits.
            vm.FilterStatusModel = (FilterStatusViewModel)FilterStatusControl.DataContext;
            vm.SelectedStatus = vm.FilterStatusModel.StatusList.Where(a => a.IsSelected).Select(a => a.Name).ToList();
            // Filtering always starts from ClonedAlarmResults, never from the current
            // AlarmResults, so clearing a status and selecting it again brings the hidden items
            // back.
            vm.AlarmResults = new ObservableCollection<AlarmItemViewModel>(vm.ClonedAlarmResults.Where(a => a.IsUnknownStatus || vm.SelectedStatus.Contains(a.Status)).ToList());
            // Reports the filtered count against TotalResultCount, e.g. 12 of 40, through the
            // event the constructor connected to UpdateResultSearchContent.
            OnUpdateResultSearchContent?.Invoke(vm.AlarmResults.Count, vm.TotalResultCount);
        }

        /// <summary>
        /// Fits the alarm grid to the space left in GridResult after the header row, part of the
        /// footer row and the playback panel, plus 25. Example: GridResult 900 high, header row not
        /// yet measured and taken as 50, footer 80 halved to 40, panel visible but unmeasured and
        /// taken as 425: 900 - 425 - 50 - 40 + 25 = 410 for the grid and 360 for its inner
        /// ScrollViewer. Any failure is only logged.
        /// </summary>
        public void AlarmResultSizeChanged()
        {
            try
            {
                // The check compares exact types, so a DataContext of a subclass of
                // PastEventResultViewModel is skipped just like null.
                if (this.DataContext != null && this.DataContext.GetType() == typeof(PastEventResultViewModel))
                {
                    double heightValueGrid = GridResult.ActualHeight;
                    double headerHeightValue = GridResult.RowDefinitions[0].ActualHeight;
                    double footerdHeightValue = GridResult.RowDefinitions[3].ActualHeight;
                    // Footer rows taller than 50 count at half height; a 40-high footer counts in
                    // full and an 80-high footer counts as 40.
                    if (footerdHeightValue > 50)
                    {
                        footerdHeightValue *= 0.5;
                    }
                    // Before the first layout pass the header row reports 0, so 50 is assumed
                    // instead.
                    if (headerHeightValue == 0)
                    {
                        headerHeightValue = 50;
                    }

                    double heightPlayback = 0;
                    if (((PastEventResultViewModel)this.DataContext).IsVisiblePlaybackPanel)
                    {
                        // Right after IsVisiblePlaybackPanel becomes true the panel has not been
                        // measured yet and reports 0, so 425 is assumed until a later call sees
                        // its real height.
                        heightPlayback = PlaybackPanel.ActualHeight == 0 ? 425 : PlaybackPanel.ActualHeight;
                    }

                    // Nothing here limits the result. A window small enough to make it negative
                    // makes WPF reject the Height value, and the catch below logs that and leaves
                    // the previous height in place.
                    gridAlarmResult.Height = heightValueGrid - heightPlayback - headerHeightValue - footerdHeightValue + 25;
                    gridAlarmResult.InvalidateArrange();
                    gridAlarmResult.InvalidateMeasure();
                    gridAlarmResult.InvalidateVisual();
                    // UpdateLayout runs the layout pass at once, so the ScrollViewer found next
                    // already sits inside the resized grid.
                    gridAlarmResult.UpdateLayout();

                    // Takes the first ScrollViewer in the grid's visual tree. The result is null
                    // until the grid template has been applied, in which case only the grid height
                    // changes.
                    var scrollViewer = gridAlarmResult.FindVisualChild<ScrollViewer>();
                    if (scrollViewer != null)
                    {
                        // Keeps the inner ScrollViewer 50 shorter than the grid, e.g. 360 for a
                        // grid of 410.
                        scrollViewer.Height = gridAlarmResult.Height - 50;
                        scrollViewer.InvalidateScrollInfo();
                        scrollViewer.InvalidateArrange();
                        scrollViewer.InvalidateMeasure();
                        scrollViewer.InvalidateVisual();
                        scrollViewer.UpdateLayout();
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Places ExportPopup just below ExportButtonBorder and sizes BorderCommon to fit. Example:
        /// button top 600, MinHeight 30, screen height 1080, popup height 150: bottom is 665 and
        /// the popup fits, so its offset is 665. With the button top at 950 the bottom is 1015 and
        /// 1165 would pass 1080, so the offset becomes 1015 + (1080 - 1015 - 150) = 930, putting
        /// the popup's lower edge on the screen's lower edge.
        /// </summary>
        public void DrawingRectangleBorder()
        {
            // Layout is forced first so GetAbsolutePlacement reads the button's current size and
            // position rather than stale ones.
            ExportButtonBorder.InvalidateMeasure();
            ExportButtonBorder.InvalidateArrange();
            ExportButtonBorder.InvalidateVisual();
            ExportButtonBorder.UpdateLayout();

            var rect = ExportButtonBorder.GetAbsolutePlacement(true);
            // 35 plus the button's MinHeight below its top is taken as the point where the popup
            // starts.
            var bottomValue = rect.Top + 35 + ExportButtonBorder.MinHeight;

            Screen screen = Application.Current.MainWindow.GetScreenFrom();
            // Uses the popup's ActualHeight, while the overflow test on the next line uses its
            // declared Height; the two agree only once the popup has been laid out at its set
            // height.
            var spaceValueBottomScreen = screen.Bounds.Height - bottomValue - ExportPopup.ActualHeight;

            ExportPopup.VerticalOffset = ExportPopup.Height + bottomValue > screen.Bounds.Height ? bottomValue + spaceValueBottomScreen : bottomValue;
            // Lines up the popup's right edge with the button's right edge.
            ExportPopup.HorizontalOffset = rect.Right - ExportPopup.Width;

            var thicknessValueWidth = 2;
            // In the normal case this is just MinHeight, e.g. 665 - 600 - 35 = 30; when the popup
            // is moved up, the value shrinks by the same amount.
            var topValue = (int)(ExportPopup.VerticalOffset - rect.Top - 35);
            // Shifts BorderCommon so it starts 2 inside the button's left edge, taken relative to
            // the popup's left edge.
            var leftValue = (int)(rect.Left - ExportPopup.HorizontalOffset + thicknessValueWidth);
            BorderCommon.Margin = new Thickness(leftValue, topValue, 0, 0);
            // Narrower than the button by 2 on each side, e.g. 116 for a button 120 wide.
            BorderCommon.Width = rect.Width - (thicknessValueWidth * 2);
        }

        /// <summary>
        /// Set active Export Popup to shows Menu in below Export Button
        /// </summary>
        private void ExportResults_Click(object sender, RoutedEventArgs e)
        {
            // The popup position is computed before it opens, so it appears already in place
            // instead of moving after it is shown.
            DrawingRectangleBorder();

            ExportPopup.IsOpen = true;
        }

        /// <summary>
        /// Closes the popup, asks for a target file and then awaits the view model's CSV export.
        /// The default name is PastEvent followed by the local time as yyyyMMddHHmmss. Only
        /// vm.AlarmResults is passed, so the file holds the status-filtered rows, not
        /// ClonedAlarmResults. Cancelling the dialog writes nothing.
        /// </summary>
        private async void ExportCSV_Click(object sender, RoutedEventArgs e)
        {
            ExportPopup.IsOpen = false;
            SaveFileDialog saveFileDialog = new SaveFileDialog { RestoreDirectory = true, Filter = "CSV|*.csv", FileName = string.Format("{0}_{1}.csv", "PastEvent", DateTime.Now.ToString("yyyyMMddHHmmss")) };
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var vm = (PastEventResultViewModel)this.DataContext;
                await vm.ExportCSV(saveFileDialog.FileName, vm.AlarmResults);
            }
        }

        /// <summary>
        /// HTML counterpart of ExportCSV_Click. Only the file name is passed, so the view model
        /// chooses which rows to write, and the call is not awaited.
        /// </summary>
        private void ExportHtml_Click(object sender, RoutedEventArgs e)
        {
            ExportPopup.IsOpen = false;
            SaveFileDialog saveFileDialog = new SaveFileDialog { RestoreDirectory = true, Filter = "HTML|*.html", FileName = string.Format("{0}_{1}.html", "PastEvent", DateTime.Now.ToString("yyyyMMddHHmmss")) };
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                PastEventResultViewModel vm = (PastEventResultViewModel)this.DataContext;
                vm.ExportHtml(saveFileDialog.FileName);
            }

        }
        /// <summary>
        /// Public entry point that other views use to raise OnFaceWatchlistDataChanged with the
        /// same two values.
        /// </summary>
        public void FaceWatchlistDataChanged(string matchingListId, string serverName)
        {
            OnFaceWatchlistDataChanged?.Invoke(matchingListId, serverName);
        }
        /// <summary>
        /// Sets every selected alarm to New by sending "unchecked" to UpdateAlarm, one item at a
        /// time. The finally block restores the loading flags, clears the selection and enables the
        /// grid again on every path, including the early return for too many items and any
        /// exception.
        /// </summary>
        private async void New_Click(object sender, RoutedEventArgs e)
        {
            var vm = (PastEventResultViewModel)this.DataContext;
            try
            {
                // Casts the event's OriginalSource; a source that is not a MenuItem throws
                // InvalidCastException, which the catch logs before the finally block runs.
                var item = (System.Windows.Controls.MenuItem)e.OriginalSource;
                if (item != null && item.DataContext != null)
                {
                    // The selection limit comes from Utilities. A selection above it shows a
                    // message and returns without changing any alarm.
                    int maxMarkSelect = Utilities.GetMaxAlarmSelectToUpdate();
                    if (gridAlarmResult.SelectedItems.Count > maxMarkSelect)
                    {
                        MessageBoxView message = new MessageBoxView(string.Format(Properties.Resources.LimitAlarmSelectMessage, maxMarkSelect), string.Empty, Constants.MessageLayoutType.OKLayout);
                        message.ShowDialog();
                        return;
                    }

                    // While the loop runs, IsLoadingDataPastEventTab is true and
                    // IsAlarmUpdateInProgress is false; the finally block sets them back the other
                    // way round.
                    vm._PastEventFilterSectionViewModel.IsLoadingDataPastEventTab = true;
                    vm._PastEventFilterSectionViewModel.IsAlarmUpdateInProgress = false;
                    // Disabling the grid keeps the user from changing SelectedItems while the loop
                    // walks it across its awaits.
                    gridAlarmResult.IsEnabled = false;
                    foreach (var alarmResult in gridAlarmResult.SelectedItems)
                    {
                        // Items that are already New are skipped without a delay, so selecting ten
                        // items of which four are New costs six updates.
                        if (alarmResult != null && !Properties.Resources.AlarmStatusNew.Equals(((AlarmItemViewModel)alarmResult).Status))
                        {
                            ((AlarmItemViewModel)alarmResult).UpdateAlarm("unchecked");
                            // Waits 200 ms between updates, so six changed items take at least 1.2
                            // seconds.
                            await Task.Delay(200);
                        }
                    }

                    // The rebuild is needed only when New is hidden by the status filter; if New
                    // is shown, the updated items may stay. A null SelectedStatus means no status
                    // filter has been applied yet, so nothing is rebuilt.
                    if (vm.SelectedStatus != null && !vm.SelectedStatus.Contains(Properties.Resources.AlarmStatusNew))
                    {
                        vm.AlarmResults = new ObservableCollection<AlarmItemViewModel>(vm.ClonedAlarmResults.Where(a => a.IsUnknownStatus || vm.SelectedStatus.Contains(a.Status)).ToList());
                        OnUpdateResultSearchContent?.Invoke(vm.AlarmResults.Count, vm.TotalResultCount);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLogFile.LogError(ex.Message);
            }
            finally
            {
                vm._PastEventFilterSectionViewModel.IsLoadingDataPastEventTab = false;
                vm._PastEventFilterSectionViewModel.IsAlarmUpdateInProgress = true;
                // Clearing the selection here means each run starts from a fresh selection,
                // whether it finished, returned early or failed.
                gridAlarmResult.SelectedIndex = -1;
                gridAlarmResult.IsEnabled = true;
            }
        }

        /// <summary>
        /// Sets every selected alarm to Viewed by sending "viewed" to UpdateAlarm. It follows the
        /// same order as New_Click: limit check, flags, disabled grid, 200 ms between changed
        /// items, a rebuild only when Viewed is hidden, and a finally block that restores
        /// everything.
        /// </summary>
        private async void Viewed_Click(object sender, RoutedEventArgs e)
        {
            var vm = (PastEventResultViewModel)this.DataContext;
            try
            {
                var item = (System.Windows.Controls.MenuItem)e.OriginalSource;
                if (item != null && item.DataContext != null)
                {
                    int maxMarkSelect = Utilities.GetMaxAlarmSelectToUpdate();
                    if (gridAlarmResult.SelectedItems.Count > maxMarkSelect)
                    {
                        MessageBoxView message = new MessageBoxView(string.Format(Properties.Resources.LimitAlarmSelectMessage, maxMarkSelect), string.Empty, Constants.MessageLayoutType.OKLayout);
                        message.ShowDialog();
                        return;
                    }

                    vm._PastEventFilterSectionViewModel.IsLoadingDataPastEventTab = true;
                    vm._PastEventFilterSectionViewModel.IsAlarmUpdateInProgress = false;
                    gridAlarmResult.IsEnabled = false;
                    foreach (var alarmResult in gridAlarmResult.SelectedItems)
                    {
                        // Items whose Status already equals the Viewed resource text are skipped
                        // and cost no delay.
                        if (alarmResult != null && !Properties.Resources.Viewed.Equals(((AlarmItemViewModel)alarmResult).Status))
                        {
                            ((AlarmItemViewModel)alarmResult).UpdateAlarm("viewed");
                            await Task.Delay(200);
                        }
                    }

                    // Only when Viewed is not among the selected statuses do the newly viewed
                    // items leave the visible list.
                    if (vm.SelectedStatus != null && !vm.SelectedStatus.Contains(Properties.Resources.Viewed))
                    {
                        vm.AlarmResults = new ObservableCollection<AlarmItemViewModel>(vm.ClonedAlarmResults.Where(a => a.IsUnknownStatus || vm.SelectedStatus.Contains(a.Status)).ToList());
                        OnUpdateResultSearchContent?.Invoke(vm.AlarmResults.Count, vm.TotalResultCount);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLogFile.LogError(ex.Message);
            }
            finally
            {
                vm._PastEventFilterSectionViewModel.IsLoadingDataPastEventTab = false;
                vm._PastEventFilterSectionViewModel.IsAlarmUpdateInProgress = true;
                gridAlarmResult.SelectedIndex = -1;
                gridAlarmResult.IsEnabled = true;
            }
        }

        /// <summary>
        /// Sets every selected alarm to Dismissed by sending "checked" to UpdateAlarm, in the same
        /// order of steps as New_Click and Viewed_Click.
        /// </summary>
        private async void Dismissed_Click(object sender, RoutedEventArgs e)
        {
            var vm = (PastEventResultViewModel)this.DataContext;
            try
            {
                var item = (System.Windows.Controls.MenuItem)e.OriginalSource;
                if (item != null && item.DataContext != null)
                {
                    int maxMarkSelect = Utilities.GetMaxAlarmSelectToUpdate();
                    if (gridAlarmResult.SelectedItems.Count > maxMarkSelect)
                    {
                        MessageBoxView message = new MessageBoxView(string.Format(Properties.Resources.LimitAlarmSelectMessage, maxMarkSelect), string.Empty, Constants.MessageLayoutType.OKLayout);
                        message.ShowDialog();
                        return;
                    }

                    vm._PastEventFilterSectionViewModel.IsLoadingDataPastEventTab = true;
                    vm._PastEventFilterSectionViewModel.IsAlarmUpdateInProgress = false;
                    gridAlarmResult.IsEnabled = false;
                    foreach (var alarmResult in gridAlarmResult.SelectedItems)
                    {
                        // Items already Dismissed are skipped, so selecting only dismissed items
                        // sends no update and waits no time.
                        if (alarmResult != null && !Properties.Resources.Dismissed.Equals(((AlarmItemViewModel)alarmResult).Status))
                        {
                            ((AlarmItemViewModel)alarmResult).UpdateAlarm("checked");
                            await Task.Delay(200);
                        }
                    }

                    // The list is rebuilt only if Dismissed is hidden by the status filter;
                    // otherwise the dismissed items stay visible with their new status.
                    if (vm.SelectedStatus != null && !vm.SelectedStatus.Contains(Properties.Resources.Dismissed))
                    {
                        vm.AlarmResults = new ObservableCollection<AlarmItemViewModel>(vm.ClonedAlarmResults.Where(a => a.IsUnknownStatus || vm.SelectedStatus.Contains(a.Status)).ToList());
                        OnUpdateResultSearchContent?.Invoke(vm.AlarmResults.Count, vm.TotalResultCount);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLogFile.LogError(ex.Message);
            }
            finally
            {
                vm._PastEventFilterSectionViewModel.IsLoadingDataPastEventTab = false;
                vm._PastEventFilterSectionViewModel.IsAlarmUpdateInProgress = true;
                gridAlarmResult.SelectedIndex = -1;
                gridAlarmResult.IsEnabled = true;
            }
        }

        /// <summary>
        /// Keeps items of unknown status out of the selection. New_Click, Viewed_Click and
        /// Dismissed_Click work on SelectedItems, so this is what keeps those items from being
        /// updated.
        /// </summary>
        private void gridAlarmResult_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                //remove alarm unknown in SelectedItems
                if (gridAlarmResult.SelectedItems != null && gridAlarmResult.SelectedItems.Count > 0)
                {
                    // Loops over a snapshot taken with ToList, because removing entries from
                    // SelectedItems while looping over it directly would fail. Each removal raises
                    // this handler again, and that nested call only finds the items still left.
                    foreach (AlarmItemViewModel obj in gridAlarmResult.SelectedItems.Cast<AlarmItemViewModel>().ToList())
                    {
                        if (obj != null && obj.IsUnknownStatus)
                        {
                            gridAlarmResult.SelectedItems.Remove(obj);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLogFile.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Opens the license plate edit dialog filled from an alarm. A MenuItem sender supplies the
        /// alarm through its DataContext and also sets vm.AlarmItemSelected; other senders fall
        /// back to the alarm already held there. The plate starts as PlateNumber and is replaced by
        /// the recognized plate when the thumbnail response has one. Country and state are matched
        /// as described below, and errors are logged, not shown.
        /// </summary>
        private void LPRRegistrationButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.DataContext != null && this.DataContext.GetType() == typeof(PastEventResultViewModel))
                {
                    PastEventResultViewModel vm = (PastEventResultViewModel)this.DataContext;
                    var objectType = Utilities.GetObjectType(sender);
                    if (objectType != Constants.ObjectType.None)
                    {
                        AlarmItemViewModel alarmItemViewModelSelected = null;
                        switch (objectType)
                        {
                            case Constants.ObjectType.MenuItem:
                                var menuItem = (MenuItem)sender;
                                alarmItemViewModelSelected = (AlarmItemViewModel)menuItem.DataContext;
                                vm.AlarmItemSelected = alarmItemViewModelSelected;
                                break;
                        }
                    }

                    var itemSelected = vm.AlarmItemSelected;

                    // Nothing is opened when no alarm was chosen by either route.
                    if (itemSelected == null) return;
                    // The dialog is limited to the server named by MultiAIServerName of the chosen
                    // alarm.
                    var licensePlateListVM = new LicensePlateListViewModel(new List<string>() { itemSelected.MultiAIServerName })
                    {
                        LicensePlateItemSelected = new LicensePlateItem()
                        {
                            ModifiedTextType = Constants.ModifiedType.AddNew.ToString(),
                            LicensePlateNumber = itemSelected.PlateNumber,
                        }
                    };
                    if (itemSelected.ThumbnailResponseData != null && itemSelected.ThumbnailResponseData.ResultBody != null && itemSelected.ThumbnailResponseData.ResultBody.LicensePlateNumber != null)
                    {
                        var lpr = itemSelected.ThumbnailResponseData.ResultBody;
                        licensePlateListVM.LicensePlateItemSelected.LicensePlateNumber = lpr.LicensePlateNumber.PlateNumber; ;
                        // The detection image is copied only when the dialog shows the owner field
                        // and a Base64 image exists.
                        if (licensePlateListVM.IsVisibleOwner)
                        {
                            if (!string.IsNullOrEmpty(itemSelected.Base64Detection))
                            {
                                licensePlateListVM.LicensePlateItemSelected.Image = itemSelected.Base64Detection;
                            }
                        }
                        if (licensePlateListVM.IsVisibleCountry && lpr.LicensePlateCountry != null && !string.IsNullOrEmpty(lpr.LicensePlateCountry.CountryCode))
                        {
                            // The country is matched without regard to case, so a code "US" finds
                            // an entry whose ValueText is "us" or "US"; with no match
                            // SelectedCountry is set to null.
                            licensePlateListVM.SelectedCountry = licensePlateListVM.Countries.FirstOrDefault(x => x.ValueText.ToLower().Equals(lpr.LicensePlateCountry.CountryCode.ToLower()));

                            // The code is lowered before comparing, so the entries in
                            // CountryCodeSupport must be lowercase to match.
                            bool isCountryCodeExists = AppConstant.CountryCodeSupport.Any(x => x.Equals(lpr.LicensePlateCountry.CountryCode.ToLower()));
                            // A state is looked up only for supported countries and only by exact,
                            // case-sensitive DisplayText.
                            if (lpr.LicensePlateState != null && !string.IsNullOrEmpty(lpr.LicensePlateState.State) && isCountryCodeExists)
                            {
                                licensePlateListVM.SelectedState = licensePlateListVM.States.FirstOrDefault(x => x.DisplayText.Equals(lpr.LicensePlateState.State));
                            }
                        }

                    }
                    // CameraInfo is read without a null check here; a null CameraInfo throws, the
                    // exception is logged and no dialog appears.
                    licensePlateListVM.AIServerSelectedItem = itemSelected.CameraInfo.AIServerName;
                    licensePlateListVM.IsNotPopup = false;
                    licensePlateListVM.IsLicensePlateListScreen = true;
                    Utilities.ShowDialog(new LicensePlateEditWindow(licensePlateListVM, true));

                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Passes the wheel on from an inner ScrollViewer to the alarm grid's ScrollViewer when the
        /// inner one cannot scroll further that way: at its end going down, at its top going up, or
        /// with no vertical range at all. Example: one notch down (Delta -120), inner offset 200 at
        /// its end, grid offset 1000: the grid moves to 1000 + 200 + 120 = 1320. e.Handled is left
        /// false, so the event continues on its normal route.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewerSender = (ScrollViewer)sender;
            ScrollViewer dataGridScrollViewer = gridAlarmResult.FindVisualChild<ScrollViewer>();

            // True only when the content is taller than the visible area; otherwise the inner
            // viewer cannot scroll and every wheel turn goes to the grid.
            var isVerticalExists = scrollViewerSender.ExtentHeight > scrollViewerSender.ViewportHeight;
            var isDownScroll = e.Delta < 0;
            // Uses >= rather than ==, so an offset that lands slightly beyond the range still
            // counts as the end.
            bool scrollToEnd = scrollViewerSender.VerticalOffset >= scrollViewerSender.ExtentHeight - scrollViewerSender.ViewportHeight;
            bool scrollToHome = scrollViewerSender.VerticalOffset == 0 && !isDownScroll;

            if (scrollToEnd && isDownScroll || scrollToHome || !isVerticalExists)
            {
                dataGridScrollViewer.ScrollToVerticalOffset(dataGridScrollViewer.VerticalOffset + scrollViewerSender.VerticalOffset - e.Delta);
            }
        }

        /// <summary>
        /// Analyses an uploaded picture on the AI servers of the event filter; a face found in it
        /// can be registered in the face watchlist.
        /// </summary>
        private void AnalysisImageButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Permissions are reloaded before the Has* flags below are read, so the dialog
                // reflects the user's current rights.
                var filterModel = ((PastEventResultViewModel)DataContext)._PastEventFilterSectionViewModel;
                filterModel.GetUserPermision();
                var servers = new Dictionary<Constants.SystemType, List<string>>();
                // Collects the AI server list for each of the Face, People and Vehicle types;
                // GetMultiAIServerBySystemType fills each list through its ref parameter.
                foreach (var type in new[] { Constants.SystemType.Face, Constants.SystemType.People, Constants.SystemType.Vehicle })
                {
                    var list = new List<string>();
                    filterModel.GetMultiAIServerBySystemType(ref list, type);
                    servers[type] = list;
                }
                var watchlistModel = new WatchlistSetupViewModel(filterModel.HasFacewatchlistPermission, filterModel.HasPeoplewatchlistPermission, filterModel.HasVehiclewatchlistPermission,
                    filterModel.HasLPRWatchlistPermission, filterModel.HasOCRWatchlistPermission, filterModel.HasContainerWatchlistPermission);
                // The factory may return null, and then no dialog is shown and
                // _ImageAnalyticControl stays null.
                _ImageAnalyticControl = ImageAnalyticControl.CreateForUploadedImage(watchlistModel, servers);
                if (_ImageAnalyticControl != null)
                {
                    Utilities.ShowDialog(_ImageAnalyticControl);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void SearchByFaceImage(FaceThumbnail faceThumbnail)
        {
        }

        private void ResearchPeopleLessFalseResult(DetectedImage detectedItem, List<HighScoreAttribute> attributes)
        {
        }

        private void ResearchPeopleLessMissingResult(DetectedImage detectedItem, List<HighScoreAttribute> attributes)
        {
        }

        private void ResearchVehicle(List<HighScoreAttribute> attributes, VehicleAttributeResponseItem vehicleAttribute, ImageSource imageSearch, DetectedImage detectedItem = null)
        {
        }

        /// <summary>
        /// Switches between the list and timeline displays and searches again. Index 0 selects
        /// List, index 1 selects TimeLine, and any other index, such as -1 after clearing, keeps
        /// the current mode but still runs the search.
        /// </summary>
        private void ComboBoxModeDisplayItem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var vm = (PastEventResultViewModel)this.DataContext;
            // A null DataContext gives a null vm and the handler stops; a DataContext of another
            // type makes the cast throw instead.
            if (vm == null) return;

            // While vm.IsChangeDisplayMode is true, changes to the combo box are ignored and no
            // search starts.
            if (vm.IsChangeDisplayMode) return;

            if (ComboBoxModeDisplayItem.SelectedIndex == 0)
                vm.ModeDisplayItemSelected.ModeDisplayType = Constants.ModeDisplayType.List;
            if (ComboBoxModeDisplayItem.SelectedIndex == 1)
                vm.ModeDisplayItemSelected.ModeDisplayType = Constants.ModeDisplayType.TimeLine;

            // Export is allowed only in the mode of the first entry of ListModeDisplayItems, and
            // only with at least one result.
            vm.AllowExport = vm.ModeDisplayItemSelected.ModeDisplayType == vm.ListModeDisplayItems[0].ModeDisplayType && vm.ResultCount > 0;
            vm.SearchAlarmBySearchButton();
        }

        /// <summary>
        /// Opens playback for the alarm whose IndexDisplay equals the clicked button's Tag. It
        /// fills MediaInfo, opens playback through the shared factory, takes the produced element
        /// from its MediaElement queue, and shows the alarm in PlaybackPanel. Finally it resizes
        /// the grid so it makes room for the panel.
        /// </summary>
        private void OpenAlarmAtTimeline(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.DataContext != null && this.DataContext.GetType() == typeof(PastEventResultViewModel))
                {
                    AlarmItemViewModel item = null;
                    var vm = (PastEventResultViewModel)this.DataContext;
                    var button = (Button)sender;
                    if (button != null)
                    {
                        // Tag is unboxed to int, so it must hold a boxed int; any other value
                        // throws, and the catch logs it.
                        item = vm.AlarmResults.Where(x => x.IndexDisplay == (int)button.Tag).FirstOrDefault();
                        if (item != null)
                        {
                            // Playback starts StartPlaybackTime seconds before the event when the
                            // plugin setting UsePlaybacktimeConfig is on, and at the event itself
                            // when it is off. Example: an event at 08:30:20 with a setting of 10
                            // starts at 08:30:10, converted from server time to UTC.
                            int startPlaybackTime = DraroDexFactory.CurrentUser.StartPlaybackTime;
                            if (!Utilities.GetDraroDexPluginSetting().UsePlaybacktimeConfig)
                            {
                                startPlaybackTime = 0;
                            }
                            var playDate = Utilities.ConvertServerTimeToUTCTime(item.DateItem.AddSeconds(startPlaybackTime*-1));
                            MediaInfo mediaInfo = new MediaInfo();
                            // The camera id is left-padded with '0' to 32 characters, e.g. "1A2B"
                            // becomes 28 zeros followed by 1A2B; ids of 32 or more characters stay
                            // as they are.
                            mediaInfo.CameraID = item.CameraInfo.CameraID.PadLeft(32, '0');
                            mediaInfo.CameraIP = item.CameraInfo.CameraIP;
                            mediaInfo.PlayDate = playDate;
                            mediaInfo.ItemDate = Utilities.ConvertServerTimeToUTCTime(item.DateItem);
                            mediaInfo.ThumbnailImage = item.BitmapDetection;

                            // These three conversions only feed the debug log line and do not
                            // affect playback.
                            var UTCTimeFromTimePicker = Utilities.ConvertServerTimeToUTCTime(item.DateItem);
                            var localTimeBackToUTCTimeZone = Utilities.ConvertUTCTimeToLocalTime(UTCTimeFromTimePicker);
                            var logTime = Utilities.ConvertUTCTimeToServerTime(UTCTimeFromTimePicker);
                            Logger.WriteDebug($"Local time :{localTimeBackToUTCTimeZone} & Server time {logTime} & Utc time : {UTCTimeFromTimePicker}");

                            // MediaInfo is stored on the factory before OpenPlaybackCB runs, so it
                            // is there when playback opens.
                            DraroDexFactory.MediaInfo = mediaInfo;

                            DraroDexFactory.OpenPlaybackCB();
                            UIElement uiElement = null;


                            // If the queue is empty, TryDequeue returns false and leaves uiElement
                            // null, and the panel then gets no video element.
                            DraroDexFactory.MediaElement.TryDequeue(out uiElement);

                            // Any detail already open is closed before the new alarm is opened in
                            // its place.
                            vm.CloseDetailAlarmItem(false);

                            item.VideoWorkspaceItem = uiElement;
                            // The user's OCR display name is used when set; otherwise the
                            // OCRCodeTitle resource is used in both texts.
                            string ocrCodeDisplayName = string.IsNullOrEmpty(DraroDexFactory.CurrentUser.OCRCodeDisplayName) ? Properties.Resources.OCRCodeTitle : DraroDexFactory.CurrentUser.OCRCodeDisplayName;
                            item.OCRTitleDisplay = string.Format(Properties.Resources.RegisterOCRTitle, ocrCodeDisplayName);
                            item.DisplayTextResearchOCR = string.Format(Properties.Resources.DisplayTextResearchOCR, ocrCodeDisplayName);
                            // The panel's DataContext is set before OpenDetailAlarmItem runs and
                            // before the panel becomes visible.
                            this.PlaybackPanel.DataContext = item;
                            vm.OpenDetailAlarmItem(item, Constants.EventMonitorTabSelected.PastEventTab, gridAlarmResult, PlaybackPanel);
                            vm.IsVisiblePlaybackPanel = true;
                            // The panel has just become visible and is not measured yet, so this
                            // resize uses the 425 fallback height.
                            this.AlarmResultSizeChanged();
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
        /// Keeps the row header and column header in step with the camera area and asks for more
        /// results when the user scrolls past the right edge. Events with no offset change, such as
        /// viewport or extent changes alone, return at once. That also ends the loop when a
        /// mirrored scroll comes back with the offset it already has.
        /// </summary>
        private void scrollViewCam_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (e.VerticalChange == 0 && e.HorizontalChange == 0)
            {
                return;
            }

            ScrollViewer scrollViewer = (ScrollViewer)sender;
            if (scrollViewer == null)
            {
                return;
            }

            // ScrollableWidth is the extent minus the viewport, so this checks that the view sits
            // exactly at the right edge while the user keeps moving right.
            if (scrollViewer.HorizontalOffset == scrollViewer.ScrollableWidth && e.HorizontalChange > 0)
            {
                // The ScrollViewer keeps requested offsets within its scrollable range, so the
                // extra 100 takes effect only once loading makes the content wider.
                scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset + 100);
                var vm = (PastEventResultViewModel)this.DataContext;
                // Paging for the timeline goes through the filter section view model, with the
                // grid passed along.
                vm._PastEventFilterSectionViewModel.SearchAlarmByScrollChanged(gridAlarmResult);
            }

            // Vertical movement goes to the row header and horizontal movement to the column
            // header; each of their handlers copies the offset back, which arrives here as a
            // change of 0.
            scrollViewRowHeader.ScrollToVerticalOffset(e.VerticalOffset);
            scrollViewColumnHeader.ScrollToHorizontalOffset(e.HorizontalOffset);

            e.Handled = true;
        }

        /// <summary>
        /// Vertical counterpart for the row header: when it sits at its bottom and moves down, it
        /// asks for more results, then copies its vertical offset to the camera area.
        /// </summary>
        private void scrollViewRowHeader_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (e.VerticalChange == 0 && e.HorizontalChange == 0)
            {
                return;
            }

            ScrollViewer scrollViewer = (ScrollViewer)sender;
            if (scrollViewer == null)
            {
                return;
            }

            // The condition needs the exact end of ScrollableHeight and downward movement;
            // scrolling up from the end loads nothing.
            if (scrollViewer.VerticalOffset == scrollViewer.ScrollableHeight && e.VerticalChange > 0)
            {

                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + 100);
                var vm = (PastEventResultViewModel)this.DataContext;
                vm._PastEventFilterSectionViewModel.SearchAlarmByScrollChanged(gridAlarmResult);
            }

            scrollViewCam.ScrollToVerticalOffset(e.VerticalOffset);


            e.Handled = true;
        }

        /// <summary>
        /// Horizontal counterpart for the column header: reaching the right edge while moving right
        /// asks for more results, then the horizontal offset is copied to the camera area.
        /// </summary>
        private void scrollViewColumnHeader_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (e.VerticalChange == 0 && e.HorizontalChange == 0)
            {
                return;
            }

            ScrollViewer scrollViewer = (ScrollViewer)sender;
            if (scrollViewer == null)
            {
                return;
            }

            if (scrollViewer.HorizontalOffset == scrollViewer.ScrollableWidth && e.HorizontalChange > 0)
            {
                scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset + 100);
                var vm = (PastEventResultViewModel)this.DataContext;
                vm._PastEventFilterSectionViewModel.SearchAlarmByScrollChanged(gridAlarmResult);
            }

            scrollViewCam.ScrollToHorizontalOffset(e.HorizontalOffset);

            e.Handled = true;
        }

        /// <summary>
        /// Scrolls the timeline by the raw wheel delta in pixels, e.g. one notch up (Delta 120)
        /// lowers the offset by 120. Marking the event handled stops outer scroll viewers from
        /// scrolling as well.
        /// </summary>
        private void ListResultTimeline_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewerSender = (ScrollViewer)sender;
            scrollViewerSender.ScrollToVerticalOffset(scrollViewerSender.VerticalOffset - (int)e.Delta);
            e.Handled = true;
        }

        /// <summary>
        /// Opens the OCR code edit dialog for the chosen alarm, choosing the alarm the same way as
        /// LPRRegistrationButton_Click. Only the plate number is filled in; there is no country,
        /// state or image here.
        /// </summary>
        private void OCRRegistrationButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.DataContext != null && this.DataContext.GetType() == typeof(PastEventResultViewModel))
                {
                    PastEventResultViewModel vm = (PastEventResultViewModel)this.DataContext;

                    var objectType = Utilities.GetObjectType(sender);
                    if (objectType != Constants.ObjectType.None)
                    {
                        AlarmItemViewModel alarmItemViewModelSelected = null;
                        switch (objectType)
                        {
                            case Constants.ObjectType.MenuItem:
                                var menuItem = (MenuItem)sender;
                                alarmItemViewModelSelected = (AlarmItemViewModel)menuItem.DataContext;
                                vm.AlarmItemSelected = alarmItemViewModelSelected;
                                break;
                        }
                    }

                    var alarmItem = vm.AlarmItemSelected;
                    // Returns without a dialog when no alarm came from the menu or from
                    // vm.AlarmItemSelected.
                    if (alarmItem == null) return;

                    var ocrCodeListViewModel = new OCRCodeListViewModel(new List<string>() { alarmItem.MultiAIServerName })
                    {
                        OCRCodeItemSelected = new LicensePlateItem()
                        {
                            ModifiedTextType = Constants.ModifiedType.AddNew.ToString(),
                            LicensePlateNumber = alarmItem.PlateNumber,
                        }
                    };
                    // The recognized plate from the thumbnail response replaces PlateNumber only
                    // when the response and its plate object both exist.
                    if (alarmItem.ThumbnailResponseData != null && alarmItem.ThumbnailResponseData.ResultBody != null && alarmItem.ThumbnailResponseData.ResultBody.LicensePlateNumber != null)
                    {
                        var lpr = alarmItem.ThumbnailResponseData.ResultBody;
                        ocrCodeListViewModel.OCRCodeItemSelected.LicensePlateNumber = lpr.LicensePlateNumber.PlateNumber;
                    }
                    ocrCodeListViewModel.AIServerSelectedItem = alarmItem.CameraInfo.AIServerName;
                    ocrCodeListViewModel.IsNotPopup = false;
                    ocrCodeListViewModel.IsOCRCodeListScreen = true;
                    OCRCodeEditWindow window = new OCRCodeEditWindow(ocrCodeListViewModel, true);
                    window.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Opens the container code edit dialog filled from the chosen alarm. When the thumbnail
        /// response has a plate, it also fills in the plate, the country name, owner city, owner
        /// company and size code; otherwise only PlateNumber is filled in.
        /// </summary>
        private void ContainerRegistrationButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.DataContext != null && this.DataContext.GetType() == typeof(PastEventResultViewModel))
                {
                    PastEventResultViewModel vm = (PastEventResultViewModel)this.DataContext;

                    var objectType = Utilities.GetObjectType(sender);
                    if (objectType != Constants.ObjectType.None)
                    {
                        AlarmItemViewModel alarmItemViewModelSelected = null;
                        switch (objectType)
                        {
                            case Constants.ObjectType.MenuItem:
                                var menuItem = (MenuItem)sender;
                                alarmItemViewModelSelected = (AlarmItemViewModel)menuItem.DataContext;
                                vm.AlarmItemSelected = alarmItemViewModelSelected;
                                break;
                        }
                    }

                    var itemSelected = vm.AlarmItemSelected;

                    if (itemSelected == null) return;
                    var containerCodeListViewModel = new ContainerCodeListViewModel(new List<string>() { itemSelected.MultiAIServerName })
                    {
                        ContainerCodeItemSelected = new LicensePlateItem()
                        {
                            ModifiedTextType = Constants.ModifiedType.AddNew.ToString(),
                            LicensePlateNumber = itemSelected.PlateNumber,
                        }
                    };
                    if (itemSelected.ThumbnailResponseData != null && itemSelected.ThumbnailResponseData.ResultBody != null)
                    {
                        var lpr = itemSelected.ThumbnailResponseData.ResultBody;
                        if (itemSelected.ThumbnailResponseData.ResultBody.LicensePlateNumber != null)
                        {
                            containerCodeListViewModel.ContainerCodeItemSelected.LicensePlateNumber = lpr.LicensePlateNumber.PlateNumber;
                            // Countries are matched by exact CountryCode within the list returned
                            // by GetCountriesExceptADR; with no match CountryName stays unset.
                            var country = ContainerMapHelper.GetCountriesExceptADR().Where(x => x.CountryCode == itemSelected.ThumbnailResponseData.ResultBody.CountryCode).FirstOrDefault();
                            if (country != null)
                            {
                                containerCodeListViewModel.ContainerCodeItemSelected.CountryName = country.DisplayText;
                            }
                            containerCodeListViewModel.ContainerCodeItemSelected.OwnerCity = itemSelected.ThumbnailResponseData.ResultBody.OwnerCity;
                            containerCodeListViewModel.ContainerCodeItemSelected.OwnerCompany = itemSelected.ThumbnailResponseData.ResultBody.OwnerCompany;
                            containerCodeListViewModel.ContainerCodeItemSelected.SizeCode = itemSelected.ThumbnailResponseData.ResultBody.SizeCode;
                        }
                    }
                    containerCodeListViewModel.AIServerSelectedItem = itemSelected.CameraInfo.AIServerName;
                    containerCodeListViewModel.IsNotPopup = false;
                    containerCodeListViewModel.IsContainerListScreen = true;
                    ContainerCodeEditWindow window = new ContainerCodeEditWindow(containerCodeListViewModel, true);
                    window.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Opens playback when the press lands on an Image named PlayIcon inside a row, following
        /// the same steps as OpenAlarmAtTimeline except for where the alarm comes from. Every other
        /// press passes through untouched, and the event is not marked handled, so the grid still
        /// processes the press.
        /// </summary>
        private void ListAlarmResult_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(PastEventResultViewModel))
            {
                AlarmItemViewModel item = null;
                // The source's type is compared exactly with Image, so only a plain Image element
                // named PlayIcon starts playback.
                if (e.OriginalSource.GetType().Equals(typeof(Image)) && ((Image)e.OriginalSource).Name.Equals("PlayIcon"))
                {
                    var source = (Image)e.OriginalSource;
                    if (source != null)
                        item = (AlarmItemViewModel)source.DataContext;
                }
                //case open playback panel
                if (item != null)
                {
                    // Same start rule as OpenAlarmAtTimeline: StartPlaybackTime seconds earlier
                    // when UsePlaybacktimeConfig is on, otherwise the event time itself.
                    int startPlaybackTime = DraroDexFactory.CurrentUser.StartPlaybackTime;
                    if (!Utilities.GetDraroDexPluginSetting().UsePlaybacktimeConfig)
                    {
                        startPlaybackTime = 0;
                    }
                    var playDate = Utilities.ConvertServerTimeToUTCTime(item.DateItem.AddSeconds(startPlaybackTime* -1));
                    MediaInfo mediaInfo = new MediaInfo();
                    mediaInfo.CameraID = item.CameraInfo.CameraID.PadLeft(32, '0');
                    mediaInfo.CameraIP = item.CameraInfo.CameraIP;
                    mediaInfo.PlayDate = playDate;
                    mediaInfo.ItemDate = Utilities.ConvertServerTimeToUTCTime(item.DateItem);
                    mediaInfo.ThumbnailImage = item.BitmapDetection;

                    var UTCTimeFromTimePicker = Utilities.ConvertServerTimeToUTCTime(item.DateItem);
                    var localTimeBackToUTCTimeZone = Utilities.ConvertUTCTimeToLocalTime(UTCTimeFromTimePicker);
                    var logTime = Utilities.ConvertUTCTimeToServerTime(UTCTimeFromTimePicker);
                    Logger.WriteDebug($"Local time :{localTimeBackToUTCTimeZone} & Server time {logTime} & Utc time : {UTCTimeFromTimePicker}");

                    DraroDexFactory.MediaInfo = mediaInfo;

                    DraroDexFactory.OpenPlaybackCB();
                    UIElement uiElement = null;


                    // An empty queue leaves uiElement null, and the panel then shows the alarm
                    // without a video element.
                    DraroDexFactory.MediaElement.TryDequeue(out uiElement);

                    var pastEventResultViewModel = (PastEventResultViewModel)this.DataContext;

                    pastEventResultViewModel.CloseDetailAlarmItem(false);

                    item.VideoWorkspaceItem = uiElement;
                    string ocrCodeDisplayName = string.IsNullOrEmpty(DraroDexFactory.CurrentUser.OCRCodeDisplayName) ? Properties.Resources.OCRCodeTitle : DraroDexFactory.CurrentUser.OCRCodeDisplayName;
                    item.OCRTitleDisplay = string.Format(Properties.Resources.RegisterOCRTitle, ocrCodeDisplayName);
                    item.DisplayTextResearchOCR = string.Format(Properties.Resources.DisplayTextResearchOCR, ocrCodeDisplayName);

                    this.PlaybackPanel.DataContext = item;
                    pastEventResultViewModel.OpenDetailAlarmItem(item, Constants.EventMonitorTabSelected.PastEventTab, gridAlarmResult, PlaybackPanel);
                    pastEventResultViewModel.IsVisiblePlaybackPanel = true;
                    // Shrinks the grid to make room for the panel, using the 425 fallback until
                    // the panel has been measured.
                    this.AlarmResultSizeChanged();
                }
            }
        }
        /// <summary>
        /// Hides the playback panel, closes the detail, rebuilds the list when Viewed items are
        /// hidden by the status filter, and gives the grid its full height back.
        /// </summary>
        private void CloseDetailAlarmItem_Clicked(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(PastEventResultViewModel))
            {
                var pastEventResultViewModel = (PastEventResultViewModel)this.DataContext;
                pastEventResultViewModel.IsVisiblePlaybackPanel = false;
                pastEventResultViewModel.CloseDetailAlarmItem(false);
                // Items now marked Viewed drop out here only when Viewed is not among the selected
                // statuses.
                if (pastEventResultViewModel.SelectedStatus != null && !pastEventResultViewModel.SelectedStatus.Contains(Properties.Resources.Viewed))
                {
                    pastEventResultViewModel.AlarmResults = new ObservableCollection<AlarmItemViewModel>(pastEventResultViewModel.ClonedAlarmResults.Where(a => a.IsUnknownStatus || pastEventResultViewModel.SelectedStatus.Contains(a.Status)).ToList());
                    OnUpdateResultSearchContent?.Invoke(pastEventResultViewModel.AlarmResults.Count, pastEventResultViewModel.TotalResultCount);
                }
                AlarmResultSizeChanged();
            }
        }

        /// <summary>
        /// Loads the next page when the grid's ScrollViewer reaches its bottom through a downward
        /// scroll. The ViewportHeightChange check leaves out changes that only shrink the viewport,
        /// such as the playback panel opening. Paging here goes through the result view model,
        /// while the timeline pages through the filter section view model.
        /// </summary>
        private void ListAlarmResult_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            try
            {
                if (this.DataContext != null && this.DataContext.GetType() == typeof(PastEventResultViewModel))
                {
                    DataGrid listControl = (DataGrid)sender;
                    if (listControl != null)
                    {

                        // If no ScrollViewer is found, the next line throws, and the catch logs
                        // it.
                        ScrollViewer scrollViewer = listControl.FindVisualChild<ScrollViewer>();
                        // where the key is your mouse scrolling
                        if (scrollViewer.VerticalOffset == scrollViewer.ScrollableHeight && e.VerticalChange > 0 && e.ViewportHeightChange >= 0)
                        {
                            PastEventResultViewModel vm = (PastEventResultViewModel)this.DataContext;
                            vm.SearchAlarmByScrollChanged(gridAlarmResult);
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
        /// Asks the view model to open the people search options; there is no null check, so the
        /// handler assumes DataContext is set.
        /// </summary>
        private void ResearchPeopleButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext.GetType() == typeof(PastEventResultViewModel))
            {
                PastEventResultViewModel vm = (PastEventResultViewModel)this.DataContext;
                vm.OpenPeopleSearchOption();
            }
        }

        /// <summary>
        /// Starts a people search based on the alarm under the Button or MenuItem that was clicked.
        /// The two flags sent are true and false. The window id comes from this control's Tag,
        /// which must hold a Guid string; otherwise Guid.Parse throws and the catch logs it.
        /// </summary>
        private void ResearchPeopleOption1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.DataContext != null && this.DataContext.GetType() == typeof(PastEventResultViewModel) && this.DataContext.GetType() == typeof(PastEventResultViewModel))
                {
                    var objectType = Utilities.GetObjectType(sender);
                    if (objectType != Constants.ObjectType.None)
                    {
                        AlarmItemViewModel alarmItemViewModelSelected = null;
                        switch (objectType)
                        {
                            case Constants.ObjectType.Button:
                                var button = (Button)sender;
                                if (button != null)
                                {
                                    alarmItemViewModelSelected = (AlarmItemViewModel)button.DataContext;
                                }
                                break;
                            case Constants.ObjectType.MenuItem:
                                var menuItem = (MenuItem)sender;
                                if (menuItem != null)
                                {
                                    alarmItemViewModelSelected = (AlarmItemViewModel)menuItem.DataContext;
                                }
                                break;
                        }
                        if (alarmItemViewModelSelected != null)
                        {
                            CallBack.ResearchThumbnailCB(Guid.Parse(this.Tag.ToString()), alarmItemViewModelSelected, Constants.SystemType.People, true, false);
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
        /// Same as ResearchPeopleOption1_Click, except that both flags sent are false.
        /// </summary>
        private void ResearchPeopleOption2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.DataContext != null && this.DataContext.GetType() == typeof(PastEventResultViewModel) && this.DataContext.GetType() == typeof(PastEventResultViewModel))
                {
                    var objectType = Utilities.GetObjectType(sender);
                    if (objectType != Constants.ObjectType.None)
                    {
                        AlarmItemViewModel alarmItemViewModelSelected = null;
                        switch (objectType)
                        {
                            case Constants.ObjectType.Button:
                                var button = (Button)sender;
                                if (button != null)
                                {
                                    alarmItemViewModelSelected = (AlarmItemViewModel)button.DataContext;
                                }
                                break;
                            case Constants.ObjectType.MenuItem:
                                var menuItem = (MenuItem)sender;
                                if (menuItem != null)
                                {
                                    alarmItemViewModelSelected = (AlarmItemViewModel)menuItem.DataContext;
                                }
                                break;
                        }
                        if (alarmItemViewModelSelected != null)
                        {
                            CallBack.ResearchThumbnailCB(Guid.Parse(this.Tag.ToString()), alarmItemViewModelSelected, Constants.SystemType.People, false, false);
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
        /// People search from the exact photo: sets SimilarityPhotoSearch to 55 on the alarm before
        /// sending the flags false and true. There is no catch here, so a Tag that is not a Guid
        /// string throws to the caller.
        /// </summary>
        private void ResearchPeopleExactlyPhoto_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(PastEventResultViewModel))
            {
                var objectType = Utilities.GetObjectType(sender);
                if (objectType != Constants.ObjectType.None)
                {
                    AlarmItemViewModel alarmItemViewModelSelected = null;
                    switch (objectType)
                    {
                        case Constants.ObjectType.Button:
                            var button = (Button)sender;
                            if (button != null)
                            {
                                alarmItemViewModelSelected = (AlarmItemViewModel)button.DataContext;
                            }
                            break;
                        case Constants.ObjectType.MenuItem:
                            var menuItem = (MenuItem)sender;
                            if (menuItem != null)
                            {
                                alarmItemViewModelSelected = (AlarmItemViewModel)menuItem.DataContext;
                            }
                            break;
                    }
                    if (alarmItemViewModelSelected != null)
                    {
                        Guid windowId = Guid.Parse(this.Tag.ToString());
                        // The similarity value is written onto the shared alarm item, so it stays
                        // there after the call.
                        alarmItemViewModelSelected.SimilarityPhotoSearch = 55;

                        CallBack.ResearchThumbnailCB(windowId, alarmItemViewModelSelected, Constants.SystemType.People, false, true);
                    }
                }
            }
        }

        /// <summary>
        /// Same as ResearchPeopleExactlyPhoto_Click, except that SimilarityPhotoSearch is set to
        /// 44.
        /// </summary>
        private void ResearchPeoplePhoto_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(PastEventResultViewModel))
            {
                var objectType = Utilities.GetObjectType(sender);
                if (objectType != Constants.ObjectType.None)
                {
                    AlarmItemViewModel alarmItemViewModelSelected = null;
                    switch (objectType)
                    {
                        case Constants.ObjectType.Button:
                            var button = (Button)sender;
                            if (button != null)
                            {
                                alarmItemViewModelSelected = (AlarmItemViewModel)button.DataContext;
                            }
                            break;
                        case Constants.ObjectType.MenuItem:
                            var menuItem = (MenuItem)sender;
                            if (menuItem != null)
                            {
                                alarmItemViewModelSelected = (AlarmItemViewModel)menuItem.DataContext;
                            }
                            break;
                    }
                    if (alarmItemViewModelSelected != null)
                    {
                        Guid windowId = Guid.Parse(this.Tag.ToString());
                        alarmItemViewModelSelected.SimilarityPhotoSearch = 44;

                        CallBack.ResearchThumbnailCB(windowId, alarmItemViewModelSelected, Constants.SystemType.People, false, true);
                    }
                }
            }
        }

        /// <summary>
        /// Sends the same call as ResearchPeopleOption1_Click, with flags true and false, but with
        /// no catch around it.
        /// </summary>
        private void ResearchPeopleAttribute_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(PastEventResultViewModel))
            {
                var objectType = Utilities.GetObjectType(sender);
                if (objectType != Constants.ObjectType.None)
                {
                    AlarmItemViewModel alarmItemViewModelSelected = null;
                    switch (objectType)
                    {
                        case Constants.ObjectType.Button:
                            var button = (Button)sender;
                            if (button != null)
                            {
                                alarmItemViewModelSelected = (AlarmItemViewModel)button.DataContext;
                            }
                            break;
                        case Constants.ObjectType.MenuItem:
                            var menuItem = (MenuItem)sender;
                            if (menuItem != null)
                            {
                                alarmItemViewModelSelected = (AlarmItemViewModel)menuItem.DataContext;
                            }
                            break;
                    }
                    if (alarmItemViewModelSelected != null)
                    {
                        CallBack.ResearchThumbnailCB(Guid.Parse(this.Tag.ToString()), alarmItemViewModelSelected, Constants.SystemType.People, true, false);
                    }
                }
            }
        }

        /// <summary>
        /// Face search for the chosen alarm, with both flags false; exceptions, including a bad
        /// Tag, are logged.
        /// </summary>
        private void FaceSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.DataContext != null && this.DataContext.GetType() == typeof(PastEventResultViewModel))
                {
                    var objectType = Utilities.GetObjectType(sender);
                    if (objectType != Constants.ObjectType.None)
                    {
                        AlarmItemViewModel alarmItemViewModelSelected = null;
                        switch (objectType)
                        {
                            case Constants.ObjectType.Button:
                                var button = (Button)sender;
                                if (button != null)
                                {
                                    alarmItemViewModelSelected = (AlarmItemViewModel)button.DataContext;
                                }
                                break;
                            case Constants.ObjectType.MenuItem:
                                var menuItem = (MenuItem)sender;
                                if (menuItem != null)
                                {
                                    alarmItemViewModelSelected = (AlarmItemViewModel)menuItem.DataContext;
                                }
                                break;
                        }
                        if (alarmItemViewModelSelected != null)
                        {
                            CallBack.ResearchThumbnailCB(Guid.Parse(this.Tag.ToString()), alarmItemViewModelSelected, Constants.SystemType.Face, false, false);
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
        /// Vehicle search: AlarmItemSelected is set first because GetHighScoreAttributesVehicle
        /// takes no alarm argument. The result is stored on the alarm before the search starts.
        /// </summary>
        private void VehicleSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                if (this.DataContext != null && this.DataContext.GetType() == typeof(PastEventResultViewModel))
                {
                    var objectType = Utilities.GetObjectType(sender);
                    if (objectType != Constants.ObjectType.None)
                    {
                        AlarmItemViewModel alarmItemViewModelSelected = null;
                        switch (objectType)
                        {
                            case Constants.ObjectType.Button:
                                var button = (Button)sender;
                                if (button != null)
                                {
                                    alarmItemViewModelSelected = (AlarmItemViewModel)button.DataContext;
                                }
                                break;
                            case Constants.ObjectType.MenuItem:
                                var menuItem = (MenuItem)sender;
                                if (menuItem != null)
                                {
                                    alarmItemViewModelSelected = (AlarmItemViewModel)menuItem.DataContext;
                                }
                                break;
                        }
                        if (alarmItemViewModelSelected != null)
                        {
                            PastEventResultViewModel vm = (PastEventResultViewModel)this.DataContext;
                            vm.AlarmItemSelected = alarmItemViewModelSelected;
                            // The cast through object to VehicleAlarmViewModel throws for any
                            // other alarm type; the catch logs it and no search starts.
                            var attributes = vm.GetHighScoreAttributesVehicle();
                            ((DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.VehicleAlarmViewModel)(object)alarmItemViewModelSelected).VehicleAttributes = attributes;

                            CallBack.ResearchThumbnailCB(Guid.Parse(this.Tag.ToString()), alarmItemViewModelSelected, Constants.SystemType.Vehicle, false, false);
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
        /// License plate search for the chosen alarm, with both flags false.
        /// </summary>
        private void LPRResearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.DataContext != null && this.DataContext.GetType() == typeof(PastEventResultViewModel))
                {
                    var objectType = Utilities.GetObjectType(sender);
                    if (objectType != Constants.ObjectType.None)
                    {
                        AlarmItemViewModel alarmItemViewModelSelected = null;
                        switch (objectType)
                        {
                            case Constants.ObjectType.Button:
                                var button = (Button)sender;
                                if (button != null)
                                {
                                    alarmItemViewModelSelected = (AlarmItemViewModel)button.DataContext;
                                }
                                break;
                            case Constants.ObjectType.MenuItem:
                                var menuItem = (MenuItem)sender;
                                if (menuItem != null)
                                {
                                    alarmItemViewModelSelected = (AlarmItemViewModel)menuItem.DataContext;
                                }
                                break;
                        }
                        if (alarmItemViewModelSelected != null)
                        {
                            CallBack.ResearchThumbnailCB(Guid.Parse(this.Tag.ToString()), alarmItemViewModelSelected, Constants.SystemType.LPR, false, false);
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
        /// Container search for the chosen alarm, with both flags false.
        /// </summary>
        private void ContainerResearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.DataContext != null && this.DataContext.GetType() == typeof(PastEventResultViewModel))
                {
                    var objectType = Utilities.GetObjectType(sender);
                    if (objectType != Constants.ObjectType.None)
                    {
                        AlarmItemViewModel alarmItemViewModelSelected = null;
                        switch (objectType)
                        {
                            case Constants.ObjectType.Button:
                                var button = (Button)sender;
                                if (button != null)
                                {
                                    alarmItemViewModelSelected = (AlarmItemViewModel)button.DataContext;
                                }
                                break;
                            case Constants.ObjectType.MenuItem:
                                var menuItem = (MenuItem)sender;
                                if (menuItem != null)
                                {
                                    alarmItemViewModelSelected = (AlarmItemViewModel)menuItem.DataContext;
                                }
                                break;
                        }
                        if (alarmItemViewModelSelected != null)
                        {
                            CallBack.ResearchThumbnailCB(Guid.Parse(this.Tag.ToString()), alarmItemViewModelSelected, Constants.SystemType.Container, false, false);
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
        /// OCR search is sent as SystemType.Genesis, the same type ContextMenu_ContextMenuOpening
        /// ties to the OCR permission.
        /// </summary>
        private void OCRResearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                if (this.DataContext != null && this.DataContext.GetType() == typeof(PastEventResultViewModel))
                {
                    var objectType = Utilities.GetObjectType(sender);
                    if (objectType != Constants.ObjectType.None)
                    {
                        AlarmItemViewModel alarmItemViewModelSelected = null;
                        switch (objectType)
                        {
                            case Constants.ObjectType.Button:
                                var button = (Button)sender;
                                if (button != null)
                                {
                                    alarmItemViewModelSelected = (AlarmItemViewModel)button.DataContext;
                                }
                                break;
                            case Constants.ObjectType.MenuItem:
                                var menuItem = (MenuItem)sender;
                                if (menuItem != null)
                                {
                                    alarmItemViewModelSelected = (AlarmItemViewModel)menuItem.DataContext;
                                }
                                break;
                        }
                        if (alarmItemViewModelSelected != null)
                        {
                            CallBack.ResearchThumbnailCB(Guid.Parse(this.Tag.ToString()), alarmItemViewModelSelected, Constants.SystemType.Genesis, false, false);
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
        /// Opens face registration for the chosen alarm on its MultiAIServerName server. Unlike the
        /// other registration handlers, DataContext is only checked for null, so another type
        /// throws in the cast and is logged.
        /// </summary>
        private void FaceRegistrationButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.DataContext != null)
                {
                    PastEventResultViewModel vm = (PastEventResultViewModel)this.DataContext;
                    var objectType = Utilities.GetObjectType(sender);
                    if (objectType != Constants.ObjectType.None)
                    {
                        AlarmItemViewModel alarmItemViewModelSelected = null;
                        switch (objectType)
                        {
                            case Constants.ObjectType.MenuItem:
                                var menuItem = (MenuItem)sender;
                                alarmItemViewModelSelected = (AlarmItemViewModel)menuItem.DataContext;
                                vm.AlarmItemSelected = alarmItemViewModelSelected;
                                break;
                        }
                    }

                    var itemSelected = vm.AlarmItemSelected;
                    if (itemSelected == null) return;


                    List<string> listAIServerToRegistrer = new List<string>() { itemSelected.MultiAIServerName };

                    string cameraId = string.Empty;
                    // A missing CameraInfo is allowed here and gives an empty camera id.
                    if (itemSelected.CameraInfo != null)
                    {
                        cameraId = itemSelected.CameraInfo.CameraID;
                    }
                    // The registration dialog gets the Base64 detection image together with the
                    // raw thumbnail response.
                    var capturedImageObject = new FaceThumbnail
                    {
                        ThumbnailBase64 = itemSelected.Base64Detection,
                        ThumbnailResponseData = itemSelected.ThumbnailResponseData
                    };
                    Utilities.ShowDialog(new FaceRegistrationControl(cameraId, capturedImageObject, listAIServerToRegistrer) { ShowInTaskbar = false });
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Saves the thumbnail of the alarm bound to the menu item; senders without an
        /// AlarmItemViewModel DataContext do nothing.
        /// </summary>
        private void SaveThumbnailMenu_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(PastEventResultViewModel))
            {
                MenuItem item = (MenuItem)sender;
                if (item != null && item.DataContext != null && item.DataContext is AlarmItemViewModel)
                {
                    PastEventResultViewModel vm = (PastEventResultViewModel)this.DataContext;
                    vm.SaveThumbnailFromMenu((AlarmItemViewModel)item.DataContext);
                }
            }
        }

        private void txtComment_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The as-cast gives null for any sender that is not a TextBox, and the handler then
            // does nothing.
            var txt = sender as System.Windows.Controls.TextBox;

            if (txt != null)
            {
                // value exceeds limit
                if (txt.Text.Length > CommentMaxLength)
                {
                    // show message
                    var message = new MessageBoxView(Properties.Resources.CommentInvalidMaxLenght, Properties.Resources.TitleComment, Constants.MessageLayoutType.OKLayout);
                    // The message is not awaited, so the text is cut at once while the message is
                    // still showing.
                    Utilities.ShowMessageBoxAsync(message);

                    // change value
                    txt.Text = txt.Text.Substring(0, CommentMaxLength);
                }
            }
        }
        /// <summary>
        /// Answers the static scroll-to-top callback; does nothing until the grid's ScrollViewer
        /// exists.
        /// </summary>
        private void ListAlarmResult_ScrollTop()
        {
            var scrollViewer = gridAlarmResult.FindVisualChild<ScrollViewer>();
            if (scrollViewer != null)
            {
                scrollViewer.ScrollToTop();
            }
        }

        /// <summary>
        /// Centers the timeline horizontally: extent 3000 with viewport 1000 gives offset 1000.
        /// </summary>
        private void ListTimeline_ScrollToCenter()
        {
            var scrollViewer = scrollViewCam;
            if (scrollViewer != null)
            {
                scrollViewer.ScrollToHorizontalOffset((scrollViewer.ExtentWidth - scrollViewer.ViewportWidth) / 2);
            }
        }

        /// <summary>
        /// Moves the grid up by 100 only when it sits at its bottom, so a later downward scroll can
        /// reach the end again and meet the paging condition in ListAlarmResult_ScrollChanged.
        /// </summary>
        private void MoveScrollViewerToUp()
        {
            ScrollViewer dataGridScrollViewer = gridAlarmResult.FindVisualChild<ScrollViewer>();
            bool scrollToEnd = dataGridScrollViewer.VerticalOffset >= dataGridScrollViewer.ExtentHeight - dataGridScrollViewer.ViewportHeight;
            if (scrollToEnd)
            {
                dataGridScrollViewer.ScrollToVerticalOffset(dataGridScrollViewer.VerticalOffset - 100);
            }
        }

        /// <summary>
        /// Prepares an alarm's context menu just before it opens. It reloads permissions, sets the
        /// registration flag for the alarm's event type from the matching watchlist permission, and
        /// works out which people and vehicle search entries apply. It also sets IsOnlySelected
        /// from the current grid selection. The alarm comes from a Button or Grid DataContext; any
        /// other sender type leaves the alarm unchanged.
        /// </summary>
        private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(PastEventResultViewModel))
            {
                var pastEventResultViewModel = (PastEventResultViewModel)this.DataContext;
                pastEventResultViewModel._PastEventFilterSectionViewModel.GetUserPermision();
                var objectType = Utilities.GetObjectType(sender);
                if (objectType != Constants.ObjectType.None)
                {
                    AlarmItemViewModel alarmItemViewModelSelected = null;
                    switch (objectType)
                    {
                        case Constants.ObjectType.Button:
                            var button = (Button)sender;
                            if (button != null)
                            {
                                alarmItemViewModelSelected = (AlarmItemViewModel)button.DataContext;
                            }
                            break;
                        case Constants.ObjectType.Grid:
                            var grid = (System.Windows.Controls.Grid)sender;
                            if (grid != null)
                            {
                                alarmItemViewModelSelected = (AlarmItemViewModel)grid.DataContext;
                            }
                            break;
                    }

                    if (alarmItemViewModelSelected != null)
                    {
                        // Each event type sets only its own flag; other types, such as an event
                        // type not listed here, change nothing.
                        switch (alarmItemViewModelSelected.EventType)
                        {
                            case Constants.SystemType.People:
                                alarmItemViewModelSelected.IsPeopleRegistered = pastEventResultViewModel._PastEventFilterSectionViewModel.HasPeoplewatchlistPermission;
                                break;
                            case Constants.SystemType.Face:
                                alarmItemViewModelSelected.IsFaceRegistered = pastEventResultViewModel._PastEventFilterSectionViewModel.HasFacewatchlistPermission;
                                break;
                            case Constants.SystemType.Vehicle:
                                alarmItemViewModelSelected.IsVehicleRegistered = pastEventResultViewModel._PastEventFilterSectionViewModel.HasVehiclewatchlistPermission;
                                break;
                            case Constants.SystemType.LPR:
                                alarmItemViewModelSelected.IsLPRRegistered = pastEventResultViewModel._PastEventFilterSectionViewModel.HasLPRWatchlistPermission;
                                break;
                            case Constants.SystemType.Genesis:
                                alarmItemViewModelSelected.IsOCRRegistered = pastEventResultViewModel._PastEventFilterSectionViewModel.HasOCRWatchlistPermission;
                                break;
                            case Constants.SystemType.Container:
                                alarmItemViewModelSelected.IsContainerRegistered = pastEventResultViewModel._PastEventFilterSectionViewModel.HasContainerWatchlistPermission;
                                break;
                        }
                        // For people alarms, option 1 needs at least one high-score attribute.
                        // Option 2 also needs the top or bottom clothing setting checked and a
                        // non-empty result from GetAttributesSimilarLessMissResult. The attribute
                        // search needs option 1 plus an upper body value of "yes".
                        if (alarmItemViewModelSelected is PeopleAlarmViewModel)
                        {
                            var attributes = pastEventResultViewModel.GetHighScoreAttributes(alarmItemViewModelSelected);
                            ((PeopleAlarmViewModel)(object)alarmItemViewModelSelected).PeopleAttributes = attributes;
                            ((PeopleAlarmViewModel)(object)alarmItemViewModelSelected).IsAllowResearchPeopleOption2 = false;
                            // Reads the shared attribute settings on AIPluginViewModel; "top" and
                            // "bottom" must match the setting names exactly.
                            var enableUpperCheckbox = AIPluginViewModel.AttributeSettings.Any(x => x.Type == Constants.AISettingAttributeType.Clothing && "top".Equals(x.Name) && x.IsChecked);
                            var enableLowerCheckbox = AIPluginViewModel.AttributeSettings.Any(x => x.Type == Constants.AISettingAttributeType.Clothing && "bottom".Equals(x.Name) && x.IsChecked);
                            if ((enableUpperCheckbox || enableLowerCheckbox) && ResponseWrapper.GetAttributesSimilarLessMissResult(attributes).Any())
                            {
                                ((PeopleAlarmViewModel)(object)alarmItemViewModelSelected).IsAllowResearchPeopleOption2 = true;
                            }
                            ((PeopleAlarmViewModel)(object)alarmItemViewModelSelected).IsAllowResearchPeopleOption1 = attributes != null && attributes.Any();
                            ((PeopleAlarmViewModel)(object)alarmItemViewModelSelected).IsPeopleSearchAttribute = SettingPeopleSearchAttributeButton(((PeopleAlarmViewModel)(object)alarmItemViewModelSelected).ThumbnailResponseData) &&
                            ((PeopleAlarmViewModel)(object)alarmItemViewModelSelected).IsAllowResearchPeopleOption1;
                        }
                        //handle selecting multiple card alarm in eventmonitor
                        if (gridAlarmResult.SelectedItems.Count > 1)
                        {
                            // With several alarms selected, the menu is flagged as not being for a
                            // single alarm.
                            alarmItemViewModelSelected.IsOnlySelected = false;
                        }
                        else if (gridAlarmResult.SelectedItems.Count == 1)
                        {
                            // With exactly one alarm selected and Ctrl held, the flag is true only
                            // if that selected alarm is the one under the cursor.
                            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                            {
                                if (gridAlarmResult.SelectedItems.Contains(alarmItemViewModelSelected))
                                {
                                    alarmItemViewModelSelected.IsOnlySelected = true;
                                }
                                else
                                {
                                    alarmItemViewModelSelected.IsOnlySelected = false;
                                }

                            }
                            else
                            {
                                alarmItemViewModelSelected.IsOnlySelected = true;
                            }
                        }
                        else
                        {
                            // With nothing selected, the alarm under the cursor counts as the only
                            // one.
                            alarmItemViewModelSelected.IsOnlySelected = true;
                        }

                        if (alarmItemViewModelSelected is PeopleAlarmViewModel)
                        {
                            var peopleAlarmViewModel = (PeopleAlarmViewModel)(object)alarmItemViewModelSelected;
                            // A people alarm counts as searchable when either photo search or
                            // attribute search applies; the border is shown only when both apply.
                            alarmItemViewModelSelected.IsPeopleAlarmItem = alarmItemViewModelSelected.IsPeopleSearchExactlyPhoto || peopleAlarmViewModel.IsPeopleSearchAttribute;
                            alarmItemViewModelSelected.IsVisibleBoder = alarmItemViewModelSelected.IsPeopleSearchExactlyPhoto && peopleAlarmViewModel.IsPeopleSearchAttribute;
                        }
                        if (alarmItemViewModelSelected is VehicleAlarmViewModel)
                        {
                            // GetHighScoreAttributesVehicle reads the selected alarm, so it is set
                            // first; an empty or null result marks the alarm as having no vehicle
                            // search.
                            pastEventResultViewModel.AlarmItemSelected = alarmItemViewModelSelected;
                            var attributes = ((PastEventResultViewModel)this.DataContext).GetHighScoreAttributesVehicle();
                            alarmItemViewModelSelected.IsVehicleAlarmItem = attributes != null && attributes.Any();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Marking the request handled stops the timeline from scrolling by itself to show a child
        /// that gets focus or asks to be shown.
        /// </summary>
        private void ListResultTimeline_OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// True only when the thumbnail response reports an upper body value of "yes", in any
        /// letter case, e.g. "YES"; null parts or an empty value give false.
        /// </summary>
        private bool SettingPeopleSearchAttributeButton(ThumbnailResponse thumbnailResponse)
        {
            return thumbnailResponse != null && thumbnailResponse.ResultBody != null && !string.IsNullOrEmpty(thumbnailResponse.ResultBody.UpperBody)
                && thumbnailResponse.ResultBody.UpperBody.ToLower().Equals("yes");
        }

        /// <summary>
        /// Releases the view model and the event subscriptions, then forces a garbage collection
        /// and skips finalization, since all cleanup has already run.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.Collect();
            GC.SuppressFinalize(this);
        }

        #region Dispose Control - IDisposable Support
        /// <summary>
        /// Set after the first Dispose call so that later calls do nothing.
        /// </summary>
        private bool _DisposedValue = false; // To detect redundant calls

        /// <summary>
        /// Disposes the view model only when it is exactly PastEventResultViewModel, then clears
        /// DataContext so bindings let go of it. After that it removes the CallBack and scroll
        /// viewer subscriptions made in the constructor, after which the static callbacks no longer
        /// reach this instance.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (this.DataContext != null && this.DataContext.GetType() == typeof(PastEventResultViewModel))
                {
                    ((PastEventResultViewModel)this.DataContext).Dispose();
                    this.DataContext = null;
                }

                CallBack.OnRefreshFilterStatusControlEvent -= RefreshFilterStatusControl;
                CallBack.OnHandleScrollToTop -= ListAlarmResult_ScrollTop;
                CallBack.OnHandleMoveScrollViewerToUp -= MoveScrollViewerToUp;
                CallBack.OnHandleScrollToCenterTimeline -= ListTimeline_ScrollToCenter;

                scrollViewRowHeader.ScrollChanged -= scrollViewRowHeader_ScrollChanged;
                scrollViewColumnHeader.ScrollChanged -= scrollViewColumnHeader_ScrollChanged;
                scrollViewCam.ScrollChanged -= scrollViewCam_ScrollChanged;
                CallBack.PastEventAlarmResultSizeChanged -= AlarmResultSizeChanged;
            }
            _DisposedValue = true;
        }
        #endregion
    }
}
