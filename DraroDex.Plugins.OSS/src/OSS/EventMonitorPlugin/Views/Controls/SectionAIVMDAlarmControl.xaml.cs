/*
 * Code-behind for a WPF control that opens a filter popup for AIVMD alarm events beside its
 * section. Opening sets the view model's IsOnFilter flag, places the popup against the section's
 * on-screen bounds and the current monitor, raises OnHandleUpdateBorderBrushColor with true, and
 * focuses the list. The close button or Escape shuts the popup and returns focus to the section
 * button. Filter items are removed through the view model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.Views.Controls
{
    /// <summary>
    /// Interaction logic for SectionAIVMDAlarmControl.xaml
    /// </summary>
    public partial class SectionAIVMDAlarmControl : UserControl
    {
        /// <summary>
        /// isOpenPopup tells listeners whether the popup is being shown, and filterControl tells
        /// them which filter raised the call.
        /// </summary>
        public delegate void OnHandleUpdateBorderBrushColorEventHandler(bool isOpenPopup, Constants.FilterSearchItemType filterControl);

        // Send a notification to change alarm section's border color.
        public event OnHandleUpdateBorderBrushColorEventHandler OnHandleUpdateBorderBrushColor;

        public SectionAIVMDAlarmControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Open filter popup
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AIVMDPopupButton_Click(object sender, RoutedEventArgs e)
        {
            // The exact type comparison means a subclass of the view model would not get
            // IsOnFilter set, though the popup still opens.
            if (DataContext != null && DataContext.GetType() == typeof(SectionAIVMDAlarmViewModel))
            {
                if (((SectionAIVMDAlarmViewModel)DataContext).IsOnFilter == false)
                {
                    ((SectionAIVMDAlarmViewModel)DataContext).IsOnFilter = true;
                }
            }

            // Placement runs before IsOpen is set, so the popup appears at the new offsets.
            this.DrawingRectangleBorder();
            OnHandleUpdateBorderBrushColor?.Invoke(isOpenPopup: true, filterControl: Constants.FilterSearchItemType.AIVMDAlarmEvent);
            AIVMDAlaramEventPopup.IsOpen = true;
            ltbAIVMDAlarm.Focus();
        }

        /// <summary>
        /// Lets other code recompute the popup placement and inner border without opening the
        /// popup.
        /// </summary>
        public void RefreshFilterBorder()
        {
            this.DrawingRectangleBorder();
        }

        /// <summary>
        /// Method to draw filter border by allign monitor and layout
        /// Calculate the border position
        /// </summary>
        private void DrawingRectangleBorder()
        {
            // Forcing a layout pass makes the bounds read below match the section's current size
            // and position.
            BorderAIVMDAlarmEventParent.InvalidateMeasure();
            BorderAIVMDAlarmEventParent.InvalidateArrange();
            BorderAIVMDAlarmEventParent.InvalidateVisual();
            BorderAIVMDAlarmEventParent.UpdateLayout();

            var screens = new List<CustomScreen>();
            // The screens list is filled through the ref argument, and its count is used for the
            // top clamp.
            var currentScreen = Utilities.GetCurrenScreen(ref screens);

            Rect bounds = Utilities.GetAbsolutePlacement(BorderAIVMDAlarmEventParent, true);
            // With bounds.Top 100, MinHeight 40 and popup Height 300, offsetY is 100 + 40 − 180 =
            // −40. It is clamped to 0 only on a single screen or on the primary screen. Otherwise
            // it stays negative and can reach a monitor above.
            double offsetY = bounds.Top + BorderAIVMDAlarmEventParent.MinHeight - (AIVMDAlaramEventPopup.Height * 0.6);
            if (offsetY < 0)
            {
                if (screens.Count == 1 || currentScreen.Primary == true)
                {
                    offsetY = 0;
                }
            }

            // Check bottom of monitor
            double screenHeight = currentScreen.RealResolution.Height / currentScreen.DpiScale.DpiScaleY;
            // Screen height is in device-independent units, so 2160 pixels at scale 1.5 gives
            // 1440. An offset of 1300 with a 300-high popup becomes 1140. This clamp runs last, so
            // it wins over the top clamp.
            if (screenHeight < offsetY + AIVMDAlaramEventPopup.Height)
            {
                offsetY = screenHeight - AIVMDAlaramEventPopup.Height;
            }

            AIVMDAlaramEventPopup.VerticalOffset = offsetY;
            // Right − 1 overlaps the section's right edge by one unit.
            AIVMDAlaramEventPopup.HorizontalOffset = bounds.Right - 1;

            int borderThickness = 2;
            // With bounds.Top 100 and offset 0, the margin is 102. The height shrinks by 4,
            // keeping BorderCommon inside the 2-unit frame and level with the section.
            double marginTop = (bounds.Top - AIVMDAlaramEventPopup.VerticalOffset) + borderThickness;
            BorderCommon.Margin = new Thickness(0, marginTop, 0, 0);
            BorderCommon.Height = bounds.Height - (borderThickness * 2);
        }
        private void ClosePopupButton_Click(object sender, RoutedEventArgs e)
        {
            AIVMDAlaramEventPopup.IsOpen = false;
            AIVMDAlarmButtonPopup.Focus();
        }

        private void AIVMDPopup_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                AIVMDAlaramEventPopup.IsOpen = false;
                AIVMDAlarmButtonPopup.Focus();
            }
        }

        /// <summary>
        /// Close filter data item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseItemSelectButton_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext != null && DataContext.GetType() == typeof(SectionAIVMDAlarmViewModel))
            {
                Button temp = (Button)sender;
                if (temp != null)
                {
                    FilterDataItem item = (FilterDataItem)(temp.DataContext);
                    if (item != null)
                    {
                        // Remove item from list
                        ((SectionAIVMDAlarmViewModel)DataContext).RemoveFilterDataItem(item);

                        // Once no items remain, focus moves to the section button.
                        if (((SectionAIVMDAlarmViewModel)DataContext).FilterDataAlarmList == null || ((SectionAIVMDAlarmViewModel)DataContext).FilterDataAlarmList.Count == 0)
                        {
                            AIVMDAlarmButtonPopup.Focus();
                        }
                    }
                }
            }
        }

        private void AIVMDPopup_MouseLeave(object sender, MouseEventArgs e)
        {
            // Only listeners are told the popup closed; IsOpen itself is left unchanged.
            OnHandleUpdateBorderBrushColor?.Invoke(isOpenPopup: false, filterControl: Constants.FilterSearchItemType.AIVMDAlarmEvent);
        }

        private void SectionVMD_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Raising Click on the button lets a left click anywhere in the section trigger the
            // button's Click handlers.
            AIVMDAlarmButtonPopup.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
        }
    }
}
