/*
 * Code-behind for the custom alarm filter section. DrawingRectangleBorder places the custom
 * detection popup beside the control and clamps it to the current screen's height. It also lines
 * BorderCommon up with the control. The popup closes on Escape or the close button, and focus
 * returns to the alarm button. Border-colour changes go out through an event, which the popup's
 * mouse-leave handler and UpdateBorderBrushColor raise.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.Views.Controls
{
    /// <summary>
    /// Interaction logic for SectionCustomAlarmControl.xaml
    /// </summary>
    public partial class SectionCustomAlarmControl : UserControl
    {
        #region UpdateBorderBrushColor Delegate

        public delegate void HandleUpdateBorderBrushColor(bool IsOpenPopup, Constants.FilterSearchItemType filterControl);
        public event HandleUpdateBorderBrushColor OnHandleUpdateBorderBrushColor;

        #endregion UpdateBorderBrushColor Delegate

        #region Init

        #region Constructor Members

        public SectionCustomAlarmControl()
        {
            InitializeComponent();
        }

        #endregion Constructor Members

        public void DrawingRectangleBorder()
        {
            //Rerender the layout
            this.BorderCustomDetectParent.InvalidateMeasure();
            this.BorderCustomDetectParent.InvalidateArrange();
            this.BorderCustomDetectParent.InvalidateVisual();
            this.BorderCustomDetectParent.UpdateLayout();
            var monitors = new List<CustomScreen>();
            var currenrScreen = Utilities.GetCurrenScreen(ref monitors);
            var rec = Utilities.GetAbsolutePlacement(BorderCustomDetectParent, true);

            // The factor 0.5 centres the popup on the control's MinHeight line, e.g. Top 500,
            // MinHeight 40, Height 600 gives 540 - 300 = 240.
            var currentVertical = rec.Top + BorderCustomDetectParent.MinHeight - CustomDetectionPopup.Height * 0.5;
            // Clamped to 0 only on a single monitor or the primary screen, because other monitors
            // can sit at negative coordinates.
            if (currentVertical < 0 && (monitors.Count == 1 || currenrScreen.Primary))
            {
                currentVertical = 0;
            }
            // Physical height divided by the DPI scale gives units comparable with the popup
            // height. If the popup would run off the bottom, it is raised to end at the screen
            // edge.
            var heightRealResolution = (currenrScreen.RealResolution.Height / currenrScreen.DpiScale.DpiScaleY);
            if ((heightRealResolution) < (currentVertical + CustomDetectionPopup.Height))
            {
                currentVertical = heightRealResolution - CustomDetectionPopup.Height;
            }
            CustomDetectionPopup.VerticalOffset = currentVertical;
            // The popup is placed one unit left of the control's right edge, so the two touch
            // without a gap.
            CustomDetectionPopup.HorizontalOffset = rec.Right - 1;

            var gap = 2;
            // Aligns BorderCommon with the control's top, 2 units inside relative to the popup's
            // top, and shrinks its height by 2 units on each side.
            var vertical = rec.Top - CustomDetectionPopup.VerticalOffset + gap;
            this.BorderCommon.Margin = new Thickness(0, vertical, 0, 0);
            this.BorderCommon.Height = rec.Height - gap * 2;
        }

        #endregion Init

        #region Event

        /// <summary>
        /// Reports the popup as no longer active for the custom alarm filter.
        /// </summary>
        private void CustomDetectionPopup_MouseLeave(object sender, MouseEventArgs e)
        {
            OnHandleUpdateBorderBrushColor?.Invoke(false, Constants.FilterSearchItemType.CustomAlarmEvent);
        }

        private void ClosePopupButton_Click(object sender, RoutedEventArgs e)
        {
            // Close
            CustomDetectionPopup.IsOpen = false;
            CustomAlarmButtonPopup.Focus();
        }

        private void CustomDetectionPopup_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                CustomDetectionPopup.IsOpen = false;
                CustomAlarmButtonPopup.Focus();
            }
        }

        /// <summary>
        /// Lets outside code raise the border-colour event with any filter type.
        /// </summary>
        public void UpdateBorderBrushColor(bool isDropdown, Constants.FilterSearchItemType filterControl)
        {
            OnHandleUpdateBorderBrushColor?.Invoke(isDropdown, filterControl);
        }
        /// <summary>
        /// Public entry point for recomputing popup placement after layout changes.
        /// </summary>
        public void RefreshFilterBorder()
        {
            DrawingRectangleBorder();
        }

        #endregion Event
    }
}
