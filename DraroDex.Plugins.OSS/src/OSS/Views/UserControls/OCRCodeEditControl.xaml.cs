/*
 * An editor panel for one OCR code item held in OCRCodeListViewModel, usable either embedded in a
 * host or inside its own popup window. The constructor loads the group list for the current
 * server, and a one-time Loaded handler then prepares the selected item, or a fresh one for
 * adding, and matches its group. Closing either raises CloseRequested for the embedding host or
 * closes the owning window, depending on IsNotPopup. While the item has unsaved edits in embedded
 * mode, the close button and server combo box refuse to act and show a message instead.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using DraroDex.Plugins.OSS.ViewModels;
using System.Windows.Media;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Common.Utitlity;
using System.Windows.Media.Imaging;
using System.Linq;
using System.Reflection;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.Views.UserControls
{
    /// <summary>
    /// Interaction logic for OCRCodeEditControl.xaml
    /// </summary>
    public partial class OCRCodeEditControl : UserControl, IDisposable
    {
        Point _RelativePoint;
        Point _StartPoint;
        Point _Origin;
        public event EventHandler CloseRequested;
        private OCRCodeListViewModel _ViewModel;

        private Rotation _CurrenRotation;

        public OCRCodeEditControl()
        {
            this.InitializeComponent();
        }

        public OCRCodeEditControl(OCRCodeListViewModel viewModel, bool isNewRegistration = false) 
        {
            InitializeComponent();
            _ViewModel = viewModel;
            // Set before the view model becomes the DataContext, so bindings first read the final
            // registration mode.
            viewModel.IsNewRegistration = isNewRegistration;
            this.DataContext = _ViewModel;
            TransformGroup transformGroup = new TransformGroup();
            transformGroup.Children.Add(new ScaleTransform());
            transformGroup.Children.Add(new TranslateTransform());          
            // Groups must be loaded here because Control_Loaded looks up SelectedGroup in this
            // list by name.
            _ViewModel.RefreshGroupData(_ViewModel.AIServerSelectedItem);
            this.DataContext = _ViewModel;
            // Detached again inside the handler, so the setup runs once even if the control is
            // loaded again.
            this.Loaded += Control_Loaded;
          
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Embedded mode lets the host remove the control through CloseRequested; popup
                // mode closes the hosting window instead. A DataContext of another type throws
                // here and is only logged.
                if (((OCRCodeListViewModel)this.DataContext).IsNotPopup)
                {
                    CloseRequested?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    var window = Window.GetWindow(this);
                    window?.Close();
                }          
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }          
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // The server guard is detached first, so selection changes during closing no longer
            // trigger the unsaved-changes check.
            cboServers.SelectionChanged -= ComboBox_SelectionChanged;
            ClearDataAndClose();
        }

        private void ClearDataAndClose()
        {
            try
            {              
                if (((OCRCodeListViewModel)this.DataContext).IsNotPopup)
                {
                    CloseRequested?.Invoke(this, EventArgs.Empty);
                }
                else
                {                  
                    var window = Window.GetWindow(this);
                    window?.Close();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // In popup mode this button does nothing.
            if (_ViewModel != null && _ViewModel.IsNotPopup)
            {
                if (_ViewModel.OCRCodeItemSelected != null && _ViewModel.OCRCodeItemSelected.IsEdited)
                {
                    MessageBoxView messageBoxView = new MessageBoxView(String.Format(Properties.Resources.OCRCodeUnsavedChanges, DraroDexFactory.CurrentUser.OCRCodeDisplayName), string.Empty, Constants.MessageLayoutType.OKLayout);
                    messageBoxView.ShowDialog();
                    // Returns without closing, leaving the edited item in place.
                    return;
                }
                CloseRequested?.Invoke(this, EventArgs.Empty);
                // Set after CloseRequested, switching the view model back to the list screen.
                _ViewModel.IsLicensePlateListScreen = true;
            }
        }


        private bool disposedValue;

        /// <summary>
        /// Only records that disposal happened; nothing is released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns true in popup mode or when no selected item is edited; otherwise it shows a
        /// message and returns false.
        /// </summary>
        public bool CanChangeServer()
        {
            if (_ViewModel != null && _ViewModel.IsNotPopup && _ViewModel.OCRCodeItemSelected != null && _ViewModel.OCRCodeItemSelected.IsEdited)
            {
                MessageBoxView messageBoxView = new MessageBoxView(Properties.Resources.LicensePlateUnsavedChanges, string.Empty, Constants.MessageLayoutType.OKLayout);
                messageBoxView.ShowDialog();
                return false;
            }
            return true;
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!CanChangeServer())
            {
                e.Handled = true;
                if (e.RemovedItems.Count > 0)
                {
                    // The handler is detached while restoring the old item, so the reverted
                    // selection does not re-enter this check and show the message again. With no
                    // removed item, as on a first selection, nothing is restored.
                    cboServers.SelectionChanged -= ComboBox_SelectionChanged;
                    cboServers.SelectedItem = e.RemovedItems[0];
                    cboServers.SelectionChanged += ComboBox_SelectionChanged;
                }
            }
        }

        private void Control_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_ViewModel.OCRCodeItemSelected != null)
                {
                    // Matches by display text against the item's group name; no match leaves
                    // SelectedGroup null.
                    _ViewModel.SelectedGroup = _ViewModel.Groups.Where(x => x.DisplayText == _ViewModel.OCRCodeItemSelected.GroupName).FirstOrDefault();
               
                    // Only a DeleteType of "physical" selects delete registration; null or any
                    // other value selects disable matching, so exactly one option is on.
                    if (_ViewModel.OCRCodeItemSelected.DeleteType != null && _ViewModel.OCRCodeItemSelected.DeleteType == "physical")
                    {
                        _ViewModel.OCRCodeItemSelected.IsDeleteRegistration = true;
                        _ViewModel.OCRCodeItemSelected.IsDisableMatching = false;
                    }
                    else
                    {
                        _ViewModel.OCRCodeItemSelected.IsDeleteRegistration = false;
                        _ViewModel.OCRCodeItemSelected.IsDisableMatching = true;
                    }
                }
                else
                {
                    // With no selected item, a blank item marked AddNew is created, so the editor
                    // opens in add mode with no group.
                    _ViewModel.OCRCodeItemSelected = new LicensePlateItem();
                    _ViewModel.OCRCodeItemSelected.ModifiedTextType = Constants.ModifiedType.AddNew.ToString();
                    _ViewModel.SelectedGroup = null;
                }
                // Reset after the setup assignments above, so the item starts unedited.
                _ViewModel.OCRCodeItemSelected.IsEdited = false;
                // Subscribed only after setup, so the combo box's initial selection does not
                // trigger the unsaved-changes check. If an exception occurs earlier, neither this
                // nor the Loaded detach runs.
                cboServers.SelectionChanged += ComboBox_SelectionChanged;
                this.Loaded -= Control_Loaded;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
