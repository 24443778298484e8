#region

using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.Views.UserControls;
using DraroDex.Plugins.OSS.Common;

#endregion

namespace DraroDex.Plugins.OSS.Views;

/// <summary>
///     Interaction logic for OCRCodeEditWindow.xaml
/// </summary>
public partial class OCRCodeEditWindow
{
    private Point _RelativePoint;
    private Point _StartPoint;
    private Point _Origin;
    private OCRCodeListViewModel _ViewModel;

    /// <summary>
    ///     Current Rotation
    /// </summary>
    private Rotation _CurrenRotation = Rotation.Rotate0;

    #region " ---------- Constructor ---------- "

    /// <summary>
    ///     Constructor of the OCRCode Classification Edit Window
    /// </summary>
    public OCRCodeEditWindow()
    {
        InitializeComponent();
    }

    /// <summary>
    ///     Constructor with View context
    /// </summary>
    /// <param name="viewModel">View model usage</param>
    /// <param name="isNewRegistration">Flag to indicate new registration or update registration</param>
    public OCRCodeEditWindow(OCRCodeListViewModel viewModel, bool isNewRegistration = false)
    {
        InitializeComponent();
        _ViewModel = viewModel;
        // These flags are written onto the passed view model before the edit control is built from
        // it.
        viewModel.IsNewRegistration = isNewRegistration;
        viewModel.IsEnableFeatureItem = true;

        var imageTransforms = new TransformGroup();
        imageTransforms.Children.Add(new ScaleTransform()); // scaling not part of brush
        imageTransforms.Children.Add(new TranslateTransform()); // this is what brush uses to draw image

        // The edit control shares this view model, so edits made in it are what the close check
        // reads.
        var editControl = new OCRCodeEditControl(viewModel, true);
        editControl.PanelAction.Margin = new Thickness(0d, 0d, 0d, 13d);
        bdBody.Child = editControl;

        // show Title model with {OCRCode} ({OCRCodeDisplayName})
        lblTitle.Content = string.Format(Properties.Resources.NewRegistrationForOCRWatchlist,
            DraroDexFactory.CurrentUser.OCRCodeDisplayName);
    }
    #endregion

    #region " Event Handlers "

    private void WindowHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // Only a single click starts a drag, so double-clicks on the header do nothing here.
        if (e.ClickCount == 1){
            DragMove();
        }
    }

    private void ClosePopupButton_Click(object sender, RoutedEventArgs e)
    {
        try {
            // Closing is refused while the selected item has unsaved edits. The user only gets an
            // OK notice and the window stays open. With no item selected, it closes directly.
            if (_ViewModel.OCRCodeItemSelected != null && _ViewModel.OCRCodeItemSelected.IsEdited){
                var messageBoxView = new MessageBoxView(Properties.Resources.LicensePlateUnsavedChanges, "",
                    Constants.MessageLayoutType.OKLayout);
                messageBoxView.ShowDialog();
            } else {
                Close();
            }
        } catch(Exception ex) {
            // Any failure in the check is logged and swallowed, which leaves the window open.
            Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
        }
    }

    #endregion
}
