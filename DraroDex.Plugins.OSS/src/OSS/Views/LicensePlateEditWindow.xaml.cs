/*
 * Pop-up window that edits one license plate entry. It sets the shared LicensePlateListViewModel
 * up for a new or an existing registration and hosts a LicensePlateEditControl built on that same
 * view model. It will not close while the selected item has unsaved edits.
 */
using DraroDex.Plugins.OSS.Common;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.Views.UserControls;

namespace DraroDex.Plugins.OSS.Views
{
    public partial class LicensePlateEditWindow : Window
    {
        private LicensePlateListViewModel _ViewModel;

        public LicensePlateEditWindow(LicensePlateListViewModel viewModel, bool isNewRegistration = false)
        {
            InitializeComponent();
            _ViewModel = viewModel;
            // These flags are set on the passed-in view model object itself, and this window does
            // not reset them.
            viewModel.IsNewRegistration = isNewRegistration;
            viewModel.IsEnableFeatureItem = true;
            DataContext = _ViewModel;
            var editControl = new LicensePlateEditControl(viewModel, true);
            editControl.PanelAction.Margin = new Thickness(0, 0, 0, 13);
            // With the owner section hidden, the photo and drag areas are pushed down and the drag
            // area is fixed at a height of 310.
            if (!viewModel.IsVisibleOwner)
            {
                editControl.bdPhoto.Margin = new Thickness(0, 20, 0, 0);
                editControl.borderDrag.Margin = new Thickness(0, 40, 0, 0);
                editControl.borderDrag.Height = 310;
                editControl.imageDrag.Margin = new Thickness(20, 60, 0, 20);
            }
            bdBody.Child = editControl;
        }

        private void ClosePopupButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // An edited item keeps the window open and shows the unsaved-changes message; a
                // null selected item throws and is logged with its full stack trace.
                if (_ViewModel.LicensePlateItemSelected.IsEdited)
                {
                    Utilities.ShowDialog(new MessageBoxView(Properties.Resources.LicensePlateUnsavedChanges, string.Empty, Constants.MessageLayoutType.OKLayout, null, true, null, false));
                }
                else
                {
                    Close();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        private void WindowHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down; the second press of a double click has
            // ClickCount 2 and is skipped.
            if (e.ClickCount == 1)
            {
                DragMove();
            }
        }
    }
}
