/*
 * Code-behind for a WPF control with a vehicle detection section button and a popup listing
 * vehicle filter items. Opening marks the SectionVehicleAlarmViewModel in DataContext as
 * filtering, positions the popup and a highlight border against the section's on-screen bounds,
 * raises OnHandleUpdateBorderBrushColor with true, caps the list height and focuses it. Mouse
 * enter and leave on the filter set the view model's IsMouseEnter flag. Escape, the close button
 * and the item remove buttons close the popup or drop items, sending focus back to
 * VehicleAlarmButtonPopup.
 */
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Markup;
using System.Runtime.CompilerServices;
using DraroDex.Plugins.OSS.Models;

using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.Views.Controls
{
    /// <summary>
    /// SectionVehicleAlarmControl.xaml 的交互逻辑
    /// </summary>
    public partial class SectionVehicleAlarmControl : UserControl
    {
        /// <summary>
        /// The bool is true when the popup opens and false when the mouse leaves it. The type
        /// identifies the vehicle section.
        /// </summary>
        public delegate void OnHandleUpdateBorderBrushColorEventHandler(bool isOpenPopup, Constants.FilterSearchItemType filterControl);

        public event OnHandleUpdateBorderBrushColorEventHandler OnHandleUpdateBorderBrushColor;

        public SectionVehicleAlarmControl()
        {
            InitializeComponent();
        }

        private void VehicleDetectionButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(ViewModels.SectionAlarmViewModels.SectionVehicleAlarmViewModel))
            {
                ViewModels.SectionAlarmViewModels.SectionVehicleAlarmViewModel sectionSound = (ViewModels.SectionAlarmViewModels.SectionVehicleAlarmViewModel)this.DataContext;
                // IsOnFilter is set only when it is currently false.
                if (!sectionSound.IsOnFilter)
                {
                    sectionSound.IsOnFilter = true;
                }
            }
            // The offsets are computed before IsOpen is set, so the popup opens in place. The list
            // is then capped 100 units below the popup's Height.
            DrawingRectangleBorder();
            OnHandleUpdateBorderBrushColor?.Invoke(true, Constants.FilterSearchItemType.VehicleSearch);
            VehicleDetectionPopup.IsOpen = true;
            ltbVehicle.MaxHeight = VehicleDetectionPopup.Height - 100;
            ltbVehicle.Focus();
        }

        public void RefreshFilterBorder()
        {
            DrawingRectangleBorder();
        }

        private void DrawingRectangleBorder()
        {
            // An immediate UpdateLayout after invalidation keeps the placement read below current.
            BorderVehicleDetectParent.InvalidateMeasure();
            BorderVehicleDetectParent.InvalidateArrange();
            BorderVehicleDetectParent.InvalidateVisual();
            BorderVehicleDetectParent.UpdateLayout();

            List<CustomScreen> allScreens = new List<CustomScreen>();
            var currenScreen = Utilities.GetCurrenScreen(ref allScreens);

            // The section's bounds come from GetAbsolutePlacement, and the popup offsets and
            // margins below are derived from them.
            Rect locationFromScreen = Utilities.GetAbsolutePlacement(BorderVehicleDetectParent, true);

            // The popup top is placed 60% of its height above the section's minimum-height bottom.
            // For example, top 500, MinHeight 40 and Height 600 give 500 + 40 - 360 = 180.
            double topLocation = locationFromScreen.Top + BorderVehicleDetectParent.MinHeight - VehicleDetectionPopup.Height * 0.6;

            if (topLocation < 0)
            {
                // Only a single screen or the primary screen clamps a negative top to 0. Other
                // screens keep the negative value.
                if (allScreens.Count == 1 || currenScreen.Primary)
                {
                    topLocation = 0;
                }
            }
            // Physical height over the vertical DPI scale gives WPF units. For example, 1440 px at
            // scale 1.0 stays 1440.
            var virtualScreenHeight = currenScreen.RealResolution.Height / currenScreen.DpiScale.DpiScaleY;

            // A popup running past the bottom is pulled up to end at the screen's bottom. Because
            // this comes after the clamp, it can make the top negative again.
            if (virtualScreenHeight < topLocation + VehicleDetectionPopup.Height)
            {
                topLocation = virtualScreenHeight - VehicleDetectionPopup.Height;
            }
            VehicleDetectionPopup.VerticalOffset = topLocation;
            // The popup overlaps the section's right edge by one unit.
            VehicleDetectionPopup.HorizontalOffset = locationFromScreen.Right - 1;


            int borderThickness = 2;

            // The margin is the section's offset below the popup top plus the 2-unit thickness.
            // With the example above, 500 - 180 + 2 = 322. The height is the section height minus
            // 4.
            var marginTop = locationFromScreen.Top - VehicleDetectionPopup.VerticalOffset + borderThickness;
            BorderCommon.Margin = new Thickness(0, marginTop, 0, 0);
            BorderCommon.Height = locationFromScreen.Height - borderThickness * 2;
        }

        private void ClosePopupButton_Click(object sender, RoutedEventArgs e)
        {
            VehicleDetectionPopup.IsOpen = false;
            VehicleAlarmButtonPopup.Focus();
        }

        private void VehicleDetectionPopup_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                VehicleDetectionPopup.IsOpen = false;
                VehicleAlarmButtonPopup.Focus();
            }
        }

        private void CloseItemSelectButton_Click(object sender, RoutedEventArgs e)
        {
            // The exact-type check means a subclass of the view model is ignored.
            if (this.DataContext != null && this.DataContext.GetType() == typeof(ViewModels.SectionAlarmViewModels.SectionVehicleAlarmViewModel))
            {
                Button btn = (Button)sender;
                if (btn != null)
                {
                    // The direct casts throw on other types. A null DataContext is skipped.
                    FilterDataItem filterItem = (FilterDataItem)btn.DataContext;
                    if (filterItem != null)
                    {
                        var sectionViewModel = this.DataContext as ViewModels.SectionAlarmViewModels.SectionVehicleAlarmViewModel;
                        sectionViewModel.RemoveFilterDataItem(filterItem);

                        if (sectionViewModel.FilterDataAlarmList == null || sectionViewModel.FilterDataAlarmList.Count == 0)
                            VehicleAlarmButtonPopup.Focus();
                    }
                }
            }
        }

        private void VehicleDetectionPopup_MouseLeave(object sender, MouseEventArgs e)
        {
            // Only the event is raised here, and the popup is not closed.
            OnHandleUpdateBorderBrushColor?.Invoke(false, Constants.FilterSearchItemType.VehicleSearch);
        }

        private void VehicleFilter_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(ViewModels.SectionAlarmViewModels.SectionVehicleAlarmViewModel))
            {
                ((ViewModels.SectionAlarmViewModels.SectionVehicleAlarmViewModel)this.DataContext).IsMouseEnter = true;
            }
        }

        private void VehicleFilter_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(ViewModels.SectionAlarmViewModels.SectionVehicleAlarmViewModel))
            {
                ((ViewModels.SectionAlarmViewModels.SectionVehicleAlarmViewModel)this.DataContext).IsMouseEnter = false;
            }

        }

        private void SectionVehicle_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing the left button on the section raises Click on VehicleAlarmButtonPopup.
            // This runs its Click handlers but not its Command.
            VehicleAlarmButtonPopup.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }
    }
}
