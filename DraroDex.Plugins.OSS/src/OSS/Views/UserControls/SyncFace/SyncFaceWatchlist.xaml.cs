/*
 * A WPF window with its own title bar and window buttons, bound to a face-watchlist view model
 * that does the actual filtering. On load it picks default source and target servers in two combo
 * boxes. Age, checkbox and text inputs all feed the view model's FilterFaceRegistered, and the age
 * range is checked first. Closing runs Dispose before the window closes: it detaches the handlers,
 * disposes the view model, forces a garbage collection and trims the process working set.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using DraroDex.Plugins.OSS.Models.SyncFace;

using Constants = DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.Views.UserControls.SyncFace
{
    /// <summary>
    /// Interaction logic for SyncFaceWatchlist.xaml
    /// </summary>
    public partial class SyncFaceWatchlist : Window, IDisposable
    {
        public const int NumberZero = 0;
        public const int NumberOne = 1;
        public const string Comma = ", ";
        public const string DateFormat_yyyyMMdd = "yyyy-MM-dd";
        /// <summary>
        /// Matches any run of non-digit characters. OnPreviewTextInput blocks typed input that
        /// matches, so "7" gets through and "a" or "-" does not.
        /// </summary>
        public const string RegexExpression = "[^0-9]+";
        #region variables
        /// <summary>
        /// The same object is set as DataContext, so XAML bindings and the handlers here share its
        /// state. Dispose sets it to null.
        /// </summary>
        private SysnFaceWatchlistViewModel _ViewModel;
        private CancellationTokenSource _CancelTokenSource;
        private CancellationTokenSource _CancelGetFaceTokenSource;
        /// <summary>
        /// Set once the dispose body has run, so later Dispose calls do nothing.
        /// </summary>
        private bool _Dispose;
        #endregion
        #region constructors

        /// <summary>
        /// InitializeComponent has to run before DataContext is assigned and handlers are attached,
        /// because those handlers refer to controls created from XAML.
        /// </summary>
        public SyncFaceWatchlist(SysnFaceWatchlistViewModel viewModel)
        {
            this.InitializeComponent();
            this._ViewModel = viewModel;
            this.DataContext = viewModel;
            this.MouseLeftButtonDown += Window_MouseLeftButtonDown;
            this.Loaded += Window_Loaded;
            this.StateChanged += SysnFaceWatchlistView_StateChanged;
        }

        #endregion

        #region Window Events

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The position is relative to the window, so only clicks in the top 40
                // device-independent units start a drag. That strip acts as the title bar.
                Point p = e.GetPosition(this);
                if (p.Y < 40)
                {
                    // DragMove throws if the left button is no longer pressed. The catch below
                    // logs that case.
                    this.DragMove();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.cbbServerSource.Items.Count > NumberZero)
                {
                    this.cbbServerSource.SelectedIndex = NumberZero;
                }

                // The target defaults to the second server only when at least two exist. With one
                // item the source takes it and the target stays unselected.
                if (this.cbbServerTarget.Items.Count > NumberOne)
                {
                    this.cbbServerTarget.SelectedIndex = NumberOne;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region Private Method
        private void SysnFaceWatchlistView_StateChanged(object sender, EventArgs e)
        {
            // Normal state shows Maximize. Maximized and Minimized both show Restore.
            if (this.WindowState.Equals(WindowState.Normal))
            {
                this.RestoreButton.Visibility = Visibility.Collapsed;
                this.MaximizeButton.Visibility = Visibility.Visible;
                return;
            }

            this.RestoreButton.Visibility = Visibility.Visible;
            this.MaximizeButton.Visibility = Visibility.Collapsed;
        }
        #endregion
        #region CommandBinding Methods

        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Every window command bound to this handler is always enabled.
            e.CanExecute = true;
        }

        private void CommandBinding_Executed_Minimize(object sender, ExecutedRoutedEventArgs e)
        {
            SystemCommands.MinimizeWindow(this);
        }

        private void CommandBinding_Executed_Maximize(object sender, ExecutedRoutedEventArgs e)
        {
            SystemCommands.MaximizeWindow(this);
        }

        private void CommandBinding_Executed_Restore(object sender, ExecutedRoutedEventArgs e)
        {
            SystemCommands.RestoreWindow(this);
        }

        private void CommandBinding_Executed_Close(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Dispose runs first, so the view model is released and the handlers are detached
                // before the window closes.
                this.Dispose();
                SystemCommands.CloseWindow(this);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void buttonAgeFilter_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The range is compared only when both ages are set and neither is "-" or "100+".
                // For example, From "30" and To "20" fails and shows the message, while From "30"
                // and To "100+" is accepted. int.Parse throws on any other non-numeric text, and
                // the catch logs that.
                if (_ViewModel.SearchItem.AgeFromItem != null &&
                    _ViewModel.SearchItem.AgeToItem != null &&
                    !_ViewModel.SearchItem.AgeFromItem.Equals("-") &&
                    !_ViewModel.SearchItem.AgeToItem.Equals("-") &&
                    !_ViewModel.SearchItem.AgeFromItem.Equals("100+") &&
                    !_ViewModel.SearchItem.AgeToItem.Equals("100+") &&
                    int.Parse(_ViewModel.SearchItem.AgeFromItem) >
                    int.Parse(_ViewModel.SearchItem.AgeToItem))
                {
                    // Returning here skips filtering and leaves the age popup open so the user can
                    // correct the range.
                    _ViewModel.UIHasError = true;
                    Utilities.ShowMessageBox(new MessageBoxView(
                        DraroDex.Plugins.OSS.Properties.Resources.InvalidAgeRangeMessage,
                        string.Empty, Constants.MessageLayoutType.OKLayout, null, true, null, false));
                    return;
                }
                // The filter is applied before the popup closes. If filtering throws, the popup
                // stays open.
                _ViewModel.FilterFaceRegistered();
                _ViewModel.IsOpenPopupAgeFilter = false;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void OnCheckBoxFilter_Click(object sender, RoutedEventArgs e)
        {
            _ViewModel.FilterFaceRegistered();
        }
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                _ViewModel.FilterFaceRegistered();
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                // Setting Handled to true cancels the typed text before it reaches the text box.
                e.Handled = new Regex(RegexExpression).IsMatch(e.Text);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void OnAgeBlankClick(object sender, RoutedEventArgs e)
        {
            var isAgeBlank = (CheckBox)sender;
            if (isAgeBlank != null)
            {
                // Checking the box disables both age inputs and sets them to "-", so the range
                // check in buttonAgeFilter_Click is skipped. Unchecking re-enables the inputs but
                // leaves the "-" values in place.
                if (isAgeBlank.IsChecked.Value)
                {
                    _ViewModel.SearchItem.IsActiveAgeToItem = false;
                    _ViewModel.SearchItem.IsActiveAgeFromItem = false;
                    _ViewModel.SearchItem.AgeFromItem = "-";
                    _ViewModel.SearchItem.AgeToItem = "-";
                }
                else
                {
                    _ViewModel.SearchItem.IsActiveAgeToItem = true;
                    _ViewModel.SearchItem.IsActiveAgeFromItem = true;
                }
            }
        }
        #endregion

        #region DIspose
        /// <summary>
        /// When disposing is false, only the flag is set and no managed objects are touched.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._Dispose)
            {
                if (disposing)
                {
                    // Unsubscribe form event
                    this.MouseLeftButtonDown -= Window_MouseLeftButtonDown;
                    this.Loaded -= Window_Loaded;
                    this.StateChanged -= SysnFaceWatchlistView_StateChanged;

                    _ViewModel?.Dispose();
                    _ViewModel = null;
                    // Collecting and waiting for finalizers first lets freed memory be released
                    // before the working set is trimmed.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    // Passing -1 for both sizes asks Windows to remove as many pages as possible
                    // from this process's working set.
                    SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle, -1, -1);
                }

                this._Dispose = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // GC.SuppressFinalize is called because cleanup has already run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Win32 import used only by Dispose(bool) to trim the working set.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "SetProcessWorkingSetSize")]
        private static extern int SetProcessWorkingSetSize(IntPtr hProcess, int dwMinimumWorkingSetSize, int dwMaximumWorkingSetSize);
        #endregion
    }
}
