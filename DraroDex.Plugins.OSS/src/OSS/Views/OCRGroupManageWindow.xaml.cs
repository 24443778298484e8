/*
 * Runs the group management dialog for an OCRGroupViewModel. The constructor stores the view model
 * and app type, and the view model becomes the DataContext only after the window has loaded,
 * behind a short dimmed wait state. The button handlers send add, update, remove, save and cancel
 * through the DataContext, clear the name box when add or update reports success, and return focus
 * to that box. Closing shows a warning while IsChangedData is set; otherwise the grid is told of
 * the group changes and the window closes. Text typed into the group name box is filtered by the
 * view model's validation.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.Properties;

namespace DraroDex.Plugins.OSS.Views;

/// <summary>
///     Interaction logic for OCRGroupManageWindow.xaml
/// </summary>
public partial class OCRGroupManageWindow
{
    /// <summary>
    /// Set in the constructor, before DataContext is assigned, so the close and text-input handlers
    /// read this field directly instead of the DataContext.
    /// </summary>
    private OCRGroupViewModel _ViewModel;

    #region " Costructors "

    public OCRGroupManageWindow(OCRGroupViewModel groupViewModel, string appType)
    {
        InitializeComponent();
        txtGroupName.Focus();
        Title = Properties.Resources.ManageGroupTitle;
        _ViewModel = groupViewModel;
        _ViewModel.AppType = appType;
    }

    #endregion

    #region " Event Handlers "

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        // Queues InitializeScreen through the dispatcher at Loaded priority instead of running it
        // inside the Loaded event itself.
        Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(InitializeScreen));
    }

    private void InitializeScreen()
    {
        var tokenSource = new CancellationTokenSource();

        // The first task only dims and disables the body and shows the loading panel. The
        // continuation then restores them and assigns DataContext, so the bindings attach only
        // after the wait state has been shown and cleared.
        Task.Factory.StartNew(() => {
            Dispatcher.Invoke(new Action(() => {
                // visible the control when program request api 
                gridBody.Opacity = 0.5;
                gridBody.IsEnabled = false;
                SpWaitLoadingBody.Visibility = Visibility.Visible;
            }));
        }, tokenSource.Token, TaskCreationOptions.None, TaskScheduler.Current)
         .ContinueWith(t => Dispatcher.Invoke(new Action(() => {
             // do intialize the screen control
             gridBody.Opacity = 1;
             gridBody.IsEnabled = true;
             SpWaitLoadingBody.Visibility = Visibility.Collapsed;

             if (_ViewModel != null) {
                 DataContext = _ViewModel;
             }
         })));
    }

    private void WindowHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (e.ClickCount == 1){
            DragMove();
        }
    }

    private void ClosePopupButton_Click(object sender, RoutedEventArgs e)
    {
        try {
            // While changes are unsaved the window stays open. The message box is owned by the
            // first open OCRGroupManageWindow found, which keeps it above that window.
            if (_ViewModel.IsChangedData){
                var messageBoxView = new MessageBoxView(Properties.Resources.GroupUnsavedChanges,
                    Properties.Resources.ManageGroupTitle, Constants.MessageLayoutType.OKLayout);
                var manageWindow = Application.Current.Windows.OfType<Window>()
                    .FirstOrDefault(w => w is OCRGroupManageWindow);
                if (manageWindow != null){
                    messageBoxView.Owner = manageWindow;
                }

                Utilities.ShowDialog(messageBoxView);
            } else {
                // update changes into grid 
                _ViewModel.NotifyGroupChanged();
                Close();
            }
        } catch(Exception ex) {
            Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
        }
    }

    #endregion

    #region " Actions"

    private void btnAdd_Click(object sender, RoutedEventArgs e)
    {
        try {
            // AddOrCopyOCRGroup returns true on success, and only then is the box cleared. A
            // rejected name stays in the box so the user can correct it.
            if (DataContext != null && DataContext.GetType() == typeof(OCRGroupViewModel) &&
                ((OCRGroupViewModel)DataContext).AddOrCopyOCRGroup(txtGroupName.Text, _ViewModel.AppType)){
                txtGroupName.Text = string.Empty;
            }

            txtGroupName.Focus();
        } catch(Exception ex) {
            Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
        }
    }

    private void btnUpdate_Click(object sender, RoutedEventArgs e)
    {
        try {
            if (DataContext != null && DataContext.GetType() == typeof(OCRGroupViewModel) &&
                ((OCRGroupViewModel)DataContext).UpdateOCRGroup(txtGroupName.Text)){
                txtGroupName.Text = string.Empty;
            }

            txtGroupName.Focus();
        } catch(Exception ex) {
            Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
        }
    }

    private void btnRemove_Click(object sender, RoutedEventArgs e)
    {
        try {
            if (DataContext != null && DataContext.GetType() == typeof(OCRGroupViewModel)){
                ((OCRGroupViewModel)DataContext).RemoveOCRGroup();
            }

            txtGroupName.Focus();
        } catch(Exception ex) {
            Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
        }
    }

    private void txtGroupName_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
        if (_ViewModel != null){
            var isValidGrpName = false;
            // The result comes back through the ref flag, and marking the event handled drops the
            // typed input. The check looks at the text already in the box, not at the incoming
            // e.Text.
            _ViewModel.ValidationGroupName(((TextBox)sender).Text, ref isValidGrpName);
            if (!isValidGrpName){
                e.Handled = true;
            }
        }
    }

    private void btnSave_Click(object sender, RoutedEventArgs e)
    {
        try {
            if (DataContext != null && DataContext.GetType() == typeof(OCRGroupViewModel)){
                ((OCRGroupViewModel)DataContext).SaveOCRGroup();
            }

            txtGroupName.Focus();
        } catch(Exception ex) {
            Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
        }
    }

    private void btnCancel_Click(object sender, RoutedEventArgs e)
    {
        try {
            // Resetting IsChangedData after CancelChanges means a later close skips the
            // unsaved-changes warning and goes straight to NotifyGroupChanged and Close.
            if (DataContext != null && DataContext.GetType() == typeof(OCRGroupViewModel)){
                ((OCRGroupViewModel)DataContext).CancelChanges();
                ((OCRGroupViewModel)DataContext).IsChangedData = false; // not reload the data after cancelled the changed
                ((OCRGroupViewModel)DataContext).IsSelectToUpdateRemove = false;
            }

            txtGroupName.Focus();
        } catch(Exception ex) {
            Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
        }
    }

    #endregion
}
