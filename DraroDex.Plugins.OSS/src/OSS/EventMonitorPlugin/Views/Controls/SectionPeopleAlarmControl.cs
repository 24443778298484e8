/*
 * Code-behind for a WPF control with a section button and a popup listing people filter items. The
 * open handler sets IsOnFilter on the SectionPeopleAlarmViewModel in DataContext, positions the
 * popup beside the section on the current screen, raises OnHandleUpdateBorderBrushColor with true
 * and focuses the list. Releasing the left mouse button on the section raises a Click on
 * PeopleAlarmButtonPopup. Escape or the close button shuts the popup and gives focus back to that
 * button, and an item's remove button deletes the item through the view model.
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
    /// SectionPeopleAlarmControl.xaml 的交互逻辑
    /// </summary>
    public partial class SectionPeopleAlarmControl : UserControl
    {
        /// <summary>
        /// The flag is true when the popup is opened and false when the mouse leaves it, and the
        /// filter type tells the subscriber which section raised it.
        /// </summary>
        public delegate void OnHandleUpdateBorderBrushColorEventHandler(bool isOpenPopup, Constants.FilterSearchItemType filterControl);

        public event OnHandleUpdateBorderBrushColorEventHandler OnHandleUpdateBorderBrushColor;

        public SectionPeopleAlarmControl()
        {
            InitializeComponent();
        }

        public void RefreshFilterBorder()
        {
            DrawingRectangleBorder();
        }

        private void DrawingRectangleBorder()
        {
            // Measure, arrange and an immediate UpdateLayout run first, so the screen placement
            // read below matches the current layout and not a stale one.
            BorderPeopleDetectParent.InvalidateMeasure();
            BorderPeopleDetectParent.InvalidateArrange();
            BorderPeopleDetectParent.InvalidateVisual();
            BorderPeopleDetectParent.UpdateLayout();

            List<CustomScreen> allScreens = new List<CustomScreen>();
            var currenScreen = Utilities.GetCurrenScreen(ref allScreens);

            Rect locationFromScreen = Utilities.GetAbsolutePlacement(BorderPeopleDetectParent, true);

            // The popup top starts 60% of the popup's height above the section's minimum-height
            // bottom. For example, top 300, MinHeight 40 and popup Height 500 give 300 + 40 - 300
            // = 40.
            double topLocation = locationFromScreen.Top + BorderPeopleDetectParent.MinHeight - PeopleDetectionPopup.Height * 0.6;

            if (topLocation < 0)
            {
                // A negative top is clamped to 0 only with a single screen or on the primary
                // screen. Otherwise it is kept as it is.
                if (allScreens.Count == 1 || currenScreen.Primary)
                {
                    topLocation = 0;
                }
            }
            // The physical pixel height divided by the vertical DPI scale gives device-independent
            // units. For example, 2160 px at a scale of 1.5 is 1440.
            var virtualScreenHeight = currenScreen.RealResolution.Height / currenScreen.DpiScale.DpiScaleY;

            // This runs after the clamp, so a popup taller than the screen ends up aligned to the
            // bottom with a negative top.
            if (virtualScreenHeight < topLocation + PeopleDetectionPopup.Height)
            {
                topLocation = virtualScreenHeight - PeopleDetectionPopup.Height;
            }
            PeopleDetectionPopup.VerticalOffset = topLocation;
            PeopleDetectionPopup.HorizontalOffset = locationFromScreen.Right - 1;


            int borderThickness = 2;

            // The gap from the popup's top to the section's top, plus the border thickness, places
            // BorderCommon level with the section inside its outline. In the example, 300 - 40 + 2
            // = 262, and a section 40 high gives a height of 36.
            var marginTop = locationFromScreen.Top - PeopleDetectionPopup.VerticalOffset + borderThickness;
            BorderCommon.Margin = new Thickness(0, marginTop, 0, 0);
            BorderCommon.Height = locationFromScreen.Height - borderThickness * 2;
        }

        private void PeopleDetectionPopup_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                PeopleDetectionPopup.IsOpen = false;
                PeopleAlarmButtonPopup.Focus();
            }
        }

        private void CloseItemSelectButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(ViewModels.SectionAlarmViewModels.SectionPeopleAlarmViewModel))
            {
                Button btn = (Button)sender;
                if (btn != null)
                {
                    // The direct casts throw on a wrong type. A null DataContext passes the cast
                    // and is stopped by the check below.
                    FilterDataItem filterItem = (FilterDataItem)btn.DataContext;
                    if (filterItem != null)
                    {
                        var sectionViewModel = this.DataContext as ViewModels.SectionAlarmViewModels.SectionPeopleAlarmViewModel;
                        sectionViewModel.RemoveFilterDataItem(filterItem);

                        if (sectionViewModel.FilterDataAlarmList == null || sectionViewModel.FilterDataAlarmList.Count == 0)
                            PeopleAlarmButtonPopup.Focus();
                    }
                }
            }
        }

        private void ClosePopupButton_Click(object sender, RoutedEventArgs e)
        {
            PeopleDetectionPopup.IsOpen = false;
            PeopleAlarmButtonPopup.Focus();
        }

        private void PeopleDetectionButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(ViewModels.SectionAlarmViewModels.SectionPeopleAlarmViewModel))
            {
                ((ViewModels.SectionAlarmViewModels.SectionPeopleAlarmViewModel)this.DataContext).IsOnFilter = true;
            }
            // The offsets are set before IsOpen, so the popup opens at the new position.
            DrawingRectangleBorder();
            OnHandleUpdateBorderBrushColor?.Invoke(true, Constants.FilterSearchItemType.PeopleSearch);
            PeopleDetectionPopup.IsOpen = true;
            ltbPeople.MaxHeight = PeopleDetectionPopup.Height - 100;
            ltbPeople.Focus();
        }

        private void PeopleDetectionPopup_MouseLeave(object sender, MouseEventArgs e)
        {
            OnHandleUpdateBorderBrushColor?.Invoke(false, Constants.FilterSearchItemType.PeopleSearch);
        }

        private void PeopleFilter_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(ViewModels.SectionAlarmViewModels.SectionPeopleAlarmViewModel))
            {
                ((ViewModels.SectionAlarmViewModels.SectionPeopleAlarmViewModel)this.DataContext).IsMouseEnter = true;
            }
        }

        private void PeopleFilter_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(ViewModels.SectionAlarmViewModels.SectionPeopleAlarmViewModel))
            {
                ((ViewModels.SectionAlarmViewModels.SectionPeopleAlarmViewModel)this.DataContext).IsMouseEnter = false;
            }

        }

        private void SectionPeople_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Preview tunnels, so this fires before child elements handle the release. Raising
            // ClickEvent directly runs the button's Click handlers but not its Command.
            PeopleAlarmButtonPopup.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }
    }
}
