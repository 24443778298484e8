/*
 * Code-behind for a WPF control with a sound alarm section button and a popup listing its filter
 * items. The open handler marks the SectionSoundAlarmViewModel in DataContext as filtering,
 * computes the popup offsets and a matching highlight border, raises
 * OnHandleUpdateBorderBrushColor with true, opens the popup and focuses ltbSound. Escape, the
 * close button and the item remove buttons act on the same popup and view model. Focus is handed
 * back to SoundAlarmButtonPopup when the popup closes or no filter items remain.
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
    /// SectionSoundAlarmControl.xaml 的交互逻辑
    /// </summary>
    public partial class SectionSoundAlarmControl : UserControl
    {
        /// <summary>
        /// Raised with true on opening and with false when the mouse leaves the popup. The popup
        /// stays open in the false case.
        /// </summary>
        public delegate void OnHandleUpdateBorderBrushColorEventHandler(bool isOpenPopup, Constants.FilterSearchItemType filterControl);

        public event OnHandleUpdateBorderBrushColorEventHandler OnHandleUpdateBorderBrushColor;

        public SectionSoundAlarmControl()
        {
            InitializeComponent();
        }

        private void SoundPopupButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(ViewModels.SectionAlarmViewModels.SectionSoundAlarmViewModel))
            {
                ViewModels.SectionAlarmViewModels.SectionSoundAlarmViewModel sectionSound = (ViewModels.SectionAlarmViewModels.SectionSoundAlarmViewModel)this.DataContext;
                // IsOnFilter is only written when it is false, so an already filtering view model
                // is left untouched.
                if (!sectionSound.IsOnFilter)
                {
                    sectionSound.IsOnFilter = true;
                }
            }
            // The position is computed before IsOpen is set, so the popup appears at the new
            // offsets. Unlike the people and vehicle controls, no MaxHeight is set on the list
            // here.
            DrawingRectangleBorder();
            OnHandleUpdateBorderBrushColor?.Invoke(true, Constants.FilterSearchItemType.SoundAlarmEvent);
            SoundAlarmEventPopup.IsOpen = true;
            ltbSound.Focus();
        }

        public void RefreshFilterBorder()
        {
            DrawingRectangleBorder();
        }

        private void DrawingRectangleBorder()
        {
            // Forcing layout first makes GetAbsolutePlacement read up-to-date bounds.
            BorderSoundAlarmEventParent.InvalidateMeasure();
            BorderSoundAlarmEventParent.InvalidateArrange();
            BorderSoundAlarmEventParent.InvalidateVisual();
            BorderSoundAlarmEventParent.UpdateLayout();

            List<CustomScreen> allScreens = new List<CustomScreen>();
            var currenScreen = Utilities.GetCurrenScreen(ref allScreens);

            Rect locationFromScreen = Utilities.GetAbsolutePlacement(BorderSoundAlarmEventParent, true);

            // The popup is centred on the section's minimum-height bottom edge. For example, top
            // 200, MinHeight 40 and Height 400 give 200 + 40 - 200 = 40.
            double topLocation = locationFromScreen.Top + BorderSoundAlarmEventParent.MinHeight - SoundAlarmEventPopup.Height / 2;

            if (topLocation < 0)
            {
                // The clamp to 0 applies only with one screen or on the primary screen. Otherwise
                // a negative top is kept.
                if (allScreens.Count == 1 || currenScreen.Primary)
                {
                    topLocation = 0;
                }
            }
            // The height is converted to device-independent units. For example, 1080 px at scale
            // 1.25 is 864, so a 400-high popup can start no lower than 464.
            var virtualScreenHeight = currenScreen.RealResolution.Height / currenScreen.DpiScale.DpiScaleY;

            if (virtualScreenHeight < topLocation + SoundAlarmEventPopup.Height)
            {
                topLocation = virtualScreenHeight - SoundAlarmEventPopup.Height;
            }
            SoundAlarmEventPopup.VerticalOffset = topLocation;
            // The popup overlaps the section's right edge by one unit.
            SoundAlarmEventPopup.HorizontalOffset = locationFromScreen.Right - 1;


            int borderThickness = 2;

            // The margin is the section's distance below the popup top plus 2, and the height is
            // the section height minus 4. This lines BorderCommon up with the section. With the
            // example above, 200 - 40 + 2 = 162.
            var marginTop = locationFromScreen.Top - SoundAlarmEventPopup.VerticalOffset + borderThickness;
            BorderCommon.Margin = new Thickness(0, marginTop, 0, 0);
            BorderCommon.Height = locationFromScreen.Height - borderThickness * 2;
        }

        private void ClosePopupButton_Click(object sender, RoutedEventArgs e)
        {
            SoundAlarmEventPopup.IsOpen = false;
            SoundAlarmButtonPopup.Focus();
        }

        private void SoundPopup_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                SoundAlarmEventPopup.IsOpen = false;
                SoundAlarmButtonPopup.Focus();
            }
        }

        private void CloseItemSelectButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(ViewModels.SectionAlarmViewModels.SectionSoundAlarmViewModel))
            {
                // The direct casts throw if the sender or its DataContext has another type. A null
                // item is skipped.
                Button btn = (Button)sender;
                if (btn != null)
                {
                    FilterDataItem filterItem = (FilterDataItem)btn.DataContext;
                    if (filterItem != null)
                    {
                        var sectionViewModel = this.DataContext as ViewModels.SectionAlarmViewModels.SectionSoundAlarmViewModel;
                        sectionViewModel.RemoveFilterDataItem(filterItem);

                        // Focus moves only when the list is null or empty.
                        if (sectionViewModel.FilterDataAlarmList == null || sectionViewModel.FilterDataAlarmList.Count == 0)
                            SoundAlarmButtonPopup.Focus();
                    }
                }
            }
        }

        private void SoundPopup_MouseLeave(object sender, MouseEventArgs e)
        {
            OnHandleUpdateBorderBrushColor?.Invoke(false, Constants.FilterSearchItemType.SoundAlarmEvent);
        }

        private void SectionSound_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A left-button release anywhere on the section becomes a Click on
            // SoundAlarmButtonPopup. Raising ClickEvent this way skips the button's Command.
            SoundAlarmButtonPopup.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }
    }
}
