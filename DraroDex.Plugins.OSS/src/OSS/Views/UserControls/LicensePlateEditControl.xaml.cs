/*
 * Edits the selected plate of a shared LicensePlateListViewModel. The constructor marks the form
 * as a new or existing registration and refreshes the groups of the selected AI server. The first
 * Loaded then either starts a blank AddNew item or prepares the existing one (group, delete mode,
 * photo). Save and cancel go through the view model. Close then either raises CloseRequested when
 * embedded or closes the hosting window. The owner photo comes from a dropped file or a file
 * dialog and is kept as base64 plus a bitmap.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.ViewModels;
using BaseViewModel = DraroDex.Plugins.OSS.Domain.Models.BaseViewModel;

namespace DraroDex.Plugins.OSS.Views.UserControls
{
    /// <summary>
    /// Edit form of one registered licence plate (number, country and state, owner and photo,
    /// group, expiry, delete type, remarks). Embedded in the plate list it raises CloseRequested;
    /// as a popup it closes its window.
    /// </summary>
    public partial class LicensePlateEditControl : UserControl
    {
        /// <summary>
        /// Raised by Close only when the view model reports IsNotPopup, so the embedding list can
        /// take the form down.
        /// </summary>
        public event EventHandler CloseRequested;
        private readonly LicensePlateListViewModel _ViewModel;

        public LicensePlateEditControl(LicensePlateListViewModel viewModel, bool isNewRegistration = false)
        {
            InitializeComponent();
            _ViewModel = viewModel;
            viewModel.IsNewRegistration = isNewRegistration;
            // Groups are refreshed before Loaded, so the group lookup there searches the current
            // server's groups.
            _ViewModel.RefreshGroupData(_ViewModel.AIServerSelectedItem);
            DataContext = _ViewModel;
            Loaded += Control_Loaded;
        }

        private void Control_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // No selected item means a new plate: a blank item tagged AddNew with no group.
                if (_ViewModel.LicensePlateItemSelected == null)
                {
                    _ViewModel.LicensePlateItemSelected = new LicensePlateItem { ModifiedTextType = Constants.ModifiedType.AddNew.ToString() };
                    _ViewModel.SelectedGroup = null;
                }
                else
                {
                    var item = _ViewModel.LicensePlateItemSelected;
                    // The group is matched by display text; a name with no match leaves no group
                    // selected.
                    _ViewModel.SelectedGroup = _ViewModel.Groups.FirstOrDefault(x => x.DisplayText == item.GroupName);
                    // "physical" deletes the registration; anything else disables matching.
                    item.IsDeleteRegistration = "physical".Equals(item.DeleteType);
                    item.IsDisableMatching = !item.IsDeleteRegistration;
                    // The bitmap is decoded from the stored base64 only when missing; an item that
                    // already has a bitmap keeps it.
                    if (item.BitmapOwnerPhoto == null && !string.IsNullOrEmpty(item.Image))
                    {
                        item.BitmapOwnerPhoto = BaseViewModel.Base64ToImage(item.Image);
                    }
                }
                // Reset after the setup above, so the form opens with no pending edit whatever
                // that setup changed, and CloseButton_Click lets it close at once.
                _ViewModel.LicensePlateItemSelected.IsEdited = false;
                // Unsubscribed after a successful first run, so a later Loaded of the same control
                // does not reset a pending edit.
                Loaded -= Control_Loaded;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // The form closes only when the view model reports the save succeeded; otherwise it
            // stays open with the edits.
            if (_ViewModel.SaveDataChanged())
            {
                _ViewModel.IsLicensePlateListScreen = true;
                Close();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            _ViewModel.CancelDataChanged();
            Close();
        }

        /// <summary>Embedded, an edited plate blocks closing until it is saved or cancelled.</summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            if (_ViewModel.LicensePlateItemSelected != null && _ViewModel.LicensePlateItemSelected.IsEdited)
            {
                Utilities.ShowDialog(new MessageBoxView(Properties.Resources.LicensePlateUnsavedChanges, string.Empty, Constants.MessageLayoutType.OKLayout));
                return;
            }
            Close();
        }

        private void Close()
        {
            if (_ViewModel.IsNotPopup)
            {
                CloseRequested?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                Window.GetWindow(this)?.Close();
            }
        }

        private void BorderDrag_Drop(object sender, DragEventArgs e)
        {
            // Only the first dropped file is used; other data formats are ignored.
            if (e.Data.GetDataPresent(DataFormats.FileDrop) && e.Data.GetData(DataFormats.FileDrop) is string[] files && files.Length > 0)
            {
                SetOwnerPhoto(files[0]);
            }
        }

        private void BorderDrag_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = "Image files|*.jpg;*.jpeg;*.png;*.bmp" };
            if (dialog.ShowDialog() == true)
            {
                SetOwnerPhoto(dialog.FileName);
            }
        }

        /// <summary>The photo is kept as base64 (sent to the server) and shown as an image.</summary>
        private void SetOwnerPhoto(string path)
        {
            try
            {
                // With no item selected or a missing file, the photo stays unchanged; errors while
                // reading or decoding are logged, not shown.
                if (_ViewModel.LicensePlateItemSelected == null || !File.Exists(path))
                {
                    return;
                }
                string base64 = Convert.ToBase64String(File.ReadAllBytes(path));
                _ViewModel.LicensePlateItemSelected.Image = base64;
                _ViewModel.LicensePlateItemSelected.BitmapOwnerPhoto = BaseViewModel.Base64ToImage(base64);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
