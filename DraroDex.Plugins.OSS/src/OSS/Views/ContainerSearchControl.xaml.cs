/*
 * Shows a search popup beside the control's border when the filter button is clicked and closes it
 * on Escape or the close button. Before the popup opens, DrawingRectangleBorder forces layout and
 * reads the border's absolute screen placement. It then sets the popup offsets so the popup stays
 * on the current screen, and sizes BorderCommon to line up with the border.
 */
using DraroDex.Plugins.OSS.Models.Class;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.Views
{
    public partial class ContainerSearchControl : UserControl
    {
        public delegate void OnHandleLoadBorderBrushEventHandler(bool isOpenPoup, Constants.FilterSearchItemType filterControl); 
        public event OnHandleLoadBorderBrushEventHandler OnHandleLoadBorderBrush;


        public ContainerSearchControl()
        {
            InitializeComponent();
        }

        private void PopupSearchContainer_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                PopupSearchContainer.IsOpen = false;
                PopupSearchContainer.Focus();
            }
        }

        private void ClosePopupButton_Click(object sender, RoutedEventArgs e)
        {
            this.PopupSearchContainer.IsOpen = false;
        }

        public void DrawingRectangleBorder()
        {
            BorderSearchContainer.InvalidateMeasure();
            BorderSearchContainer.InvalidateArrange();
            BorderSearchContainer.InvalidateVisual();
            BorderSearchContainer.UpdateLayout();

            PopupSearchContainer.InvalidateMeasure();
            PopupSearchContainer.InvalidateArrange();
            PopupSearchContainer.InvalidateVisual();
            PopupSearchContainer.UpdateLayout();
            PopupSearchContainer.Height = 500;
            List<CustomScreen> customScreens = new List<CustomScreen>();
            CustomScreen currenScreen = Utilities.GetCurrenScreen(ref customScreens);
            var firstTextBoxScreenPosition = Utilities.GetAbsolutePlacement(BorderSearchContainer, true);
            // Centres the 500-unit popup on the bottom of the border's minimum height; for
            // example, Top 300 and MinHeight 30 give 330 - 250 = 80.
            double vericalPosition = firstTextBoxScreenPosition.Top + BorderSearchContainer.MinHeight - (this.PopupSearchContainer.Height * 0.5);

            // A negative offset is clamped to 0 only with a single screen or on the primary
            // screen; otherwise it is left negative.
            if (vericalPosition < 0)
            {
                if (customScreens.Count == 1 || currenScreen.Primary)
                {
                    vericalPosition = 0;
                }
            }

            // Converts the physical resolution to device-independent units, for example 2160 / 1.5
            // = 1440.
            double screenHeight = (currenScreen.RealResolution.Height / currenScreen.DpiScale.DpiScaleY);
            // If the popup's bottom would pass the screen's bottom, it is moved up to end exactly
            // there.
            if (screenHeight < vericalPosition + this.PopupSearchContainer.Height)
            {
                vericalPosition = screenHeight - this.PopupSearchContainer.Height;
            }

            // The fixed 47 is subtracted after both clamps, so the final offset can still leave
            // that range.
            PopupSearchContainer.VerticalOffset = vericalPosition - 47;
            PopupSearchContainer.HorizontalOffset = firstTextBoxScreenPosition.Right - 1;
            int heightFromBorderToControl = 2;
            // Sets the top margin to the border's distance below the popup's top plus 2, and the
            // height to the border's height minus 4, so BorderCommon sits inside the border with 2
            // units at each end.
            double marginAndPosition = firstTextBoxScreenPosition.Top - PopupSearchContainer.VerticalOffset + heightFromBorderToControl;
            BorderCommon.Margin = new Thickness(0, marginAndPosition, 0, 0);
            BorderCommon.Height = firstTextBoxScreenPosition.Height - heightFromBorderToControl * 2;
        }

        private void ContainerFilterButton_Click(object sender, RoutedEventArgs e)
        {
            DrawingRectangleBorder();
           
            this.txtContainerCode.Focus();
            PopupSearchContainer.IsOpen = true;
        }
    }
}
