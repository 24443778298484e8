/*
 * Code-behind for a window that manages LPR groups. The constructor stores the caller's view model
 * and sets its AppType. Once loaded, the window dims and disables its body, then restores it and
 * makes the view model the DataContext. The add, update, remove, save and cancel buttons pass the
 * group name text to that view model, clear the box when add or update returns true, and put focus
 * back on the box. Closing is refused with a message while the view model reports unsaved changes.
 * Exceptions in the handlers are logged, not rethrown.
 */
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.Properties;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.Views
{
    /// <summary>
    /// Interaction logic for LPRGroupManageWindow.xaml
    /// </summary>
    public partial class LPRGroupManageWindow : Window
    {
        /// <summary>
        /// Held from construction, but the button handlers go through DataContext, which is set
        /// only in InitializeScreen's continuation; until then those handlers only refocus the text
        /// box.
        /// </summary>
        private LPRGroupViewModel _ViewModel;

        #region Constructor

        public LPRGroupManageWindow(LPRGroupViewModel groupViewModel, string appType)
        {
            InitializeComponent();
            this.txtGroupName.Focus();
            this.Title = Properties.Resources.ManageGroupTitle;
            _ViewModel = groupViewModel;
            // This AppType is passed to AddOrCopyLPRGroup on every add.
            _ViewModel.AppType = appType;
        }

        #endregion

        #region Window

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Queued at Loaded priority so InitializeScreen runs after the dispatcher has
            // processed the window's pending layout work.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action(() =>
            {
                InitializeScreen();
            }));
        }

        private void InitializeScreen()
        {
            CancellationTokenSource cts = new CancellationTokenSource();
            // The first task only marshals the dimming onto the UI thread, and the continuation
            // has no options, so the restore step runs whether that task completes, faults or is
            // canceled.
            Task.Factory.StartNew(delegate
            {
                this.Dispatcher.Invoke(new System.Action(() =>
                {
                    this.gridBody.Opacity = 0.5;
                    this.gridBody.IsEnabled = false;
                    this.SpWaitLoadingBody.Visibility = Visibility.Visible;
                }));
            }, cts.Token, TaskCreationOptions.None, TaskScheduler.Current)
            .ContinueWith(delegate
            {
                this.Dispatcher.Invoke(new System.Action(() =>
                {
                    this.gridBody.Opacity = 1;
                    this.gridBody.IsEnabled = true;
                    this.SpWaitLoadingBody.Visibility = Visibility.Collapsed;
                    // If the view model is null, DataContext stays unset and every DataContext
                    // check in the handlers below fails.
                    if (_ViewModel != null)
                        this.DataContext = _ViewModel;
                }));
            });
        }

        #endregion Window

        #region Header Events

        private void WindowHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a single press starts a drag; the second press of a double-click does not call
            // DragMove.
            if (e.ClickCount == 1)
            {
                this.DragMove();
            }
        }

        private void ClosePopupButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // While IsChangedData is true the window stays open; btnCancel_Click resets the
                // flag so a later close can go through.
                if(_ViewModel.IsChangedData)
                {
                    MessageBoxView frm = new MessageBoxView(Properties.Resources.GroupUnsavedChanges, Properties.Resources.ManageGroupTitle, Constants.MessageLayoutType.OKLayout);
                    // The first open window of this type becomes the dialog's owner; if none is
                    // found, the dialog is shown without an owner.
                    Window currentWindow = System.Windows.Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w is LPRGroupManageWindow);
                    if (currentWindow != null)
                        frm.Owner = currentWindow;
                    Utilities.ShowDialog(frm);
                }
                else
                {
                    // Listeners are notified before Close, and only on the path with no unsaved
                    // changes.
                    _ViewModel.NotifyGroupChanged();
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region Group Button

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // An exact type comparison, so a DataContext of a type derived from
                // LPRGroupViewModel is ignored.
                if (this.DataContext != null && this.DataContext.GetType() == typeof(LPRGroupViewModel))
                {
                    // The box is cleared only when the view model returns true; on false the typed
                    // name stays for correction.
                    if (((LPRGroupViewModel)this.DataContext).AddOrCopyLPRGroup(this.txtGroupName.Text, _ViewModel.AppType))
                    {
                        this.txtGroupName.Text = string.Empty;
                    }
                }
                // Focus returns to the name box after every click, even when nothing was done.
                txtGroupName.Focus();
            }
            catch (Exception ex)
            {
                // Only the message is logged here, unlike the close and cancel handlers, which log
                // ex.ToString() with the stack trace.
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);

            }
        }

        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.DataContext != null && this.DataContext.GetType() == typeof(LPRGroupViewModel))
                {
                    if (((LPRGroupViewModel)this.DataContext).UpdateLPRGroup(this.txtGroupName.Text))
                    {
                        this.txtGroupName.Text = string.Empty;
                    }
                }
                txtGroupName.Focus();
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);

            }
        }

        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.DataContext != null && this.DataContext.GetType() == typeof(LPRGroupViewModel))
                {
                    ((LPRGroupViewModel)this.DataContext).RemoveLPRGroup();
                }
                txtGroupName.Focus();
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);

            }
        }

        #endregion Group Button

        #region Group Name Control

        private void txtGroupName_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (this._ViewModel != null)
            {
                bool isValid = false;
                // Validates the box's current Text; the incoming characters in e.Text are not
                // passed. isValid starts false, so input is blocked unless the view model sets it
                // to true.
                this._ViewModel.ValidationGroupName(((TextBox)sender).Text, ref isValid);
                if (!isValid)
                {
                    // Marking the preview handled stops the typed characters from being inserted.
                    e.Handled = true;
                }
            }
        }

        #endregion

        #region Save or cancel button

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.DataContext != null && this.DataContext.GetType() == typeof(LPRGroupViewModel))
                {
                    ((LPRGroupViewModel)this.DataContext).SaveLPRGroup();
                }
                txtGroupName.Focus();
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // CancelChanges is followed by explicit resets of IsChangedData and
                // IsSelectToUpdateRemove, which lets ClosePopupButton_Click close the window
                // afterwards.
                if (this.DataContext != null && this.DataContext.GetType() == typeof(LPRGroupViewModel))
                {
                    ((LPRGroupViewModel)this.DataContext).CancelChanges();
                    ((LPRGroupViewModel)this.DataContext).IsChangedData = false;
                    ((LPRGroupViewModel)this.DataContext).IsSelectToUpdateRemove = false;
                }
                txtGroupName.Focus();
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
    }
}
