/*
 * Provides the code-behind for a WPF user control that shows an OCR alarm filter section and a
 * popup for choosing entries. Clicking the section or its button sets the view model's filter
 * flag, places the popup beside the section's border within the current screen, raises
 * OnHandleUpdateBorderBrushColor and opens the popup. Escape or the close button hides the popup
 * and returns focus to the button. Loaded subscribes to a static camera-text callback that
 * refreshes the title. Dispose removes that subscription, disposes the view model and clears
 * DataContext.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.Views.Controls
{
    /// <summary>
    /// Interaction logic for SectionOCRAlarmControl.xaml
    /// </summary>
    public partial class SectionOCRAlarmControl : UserControl
    {
        /// <summary>
        /// Set by Dispose(bool) so that a second call skips the cleanup.
        /// </summary>
        private bool _Dispsoed;
        /// <summary>
        /// Handlers receive whether the popup is being opened and which filter item type raised the
        /// event.
        /// </summary>
        public delegate void OnHandleUpdateBorderBrushColorEventHandler(bool isOpenPopup, Constants.FilterSearchItemType filterControl);
        public event OnHandleUpdateBorderBrushColorEventHandler OnHandleUpdateBorderBrushColor;
        public SectionOCRAlarmControl()
        {
            InitializeComponent();
        }

        #region public function

        /// <summary>
        /// The new title is read from the current user's OCRFilterDisplayName, not from the
        /// argument.
        /// </summary>
        public void UpdateORCTitle(string oldName)
        {
            var dataContext = (SectionOCRAlarmViewModel)this.DataContext;
            dataContext.OCRNameFilter = DraroDexFactory.CurrentUser.OCRFilterDisplayName;
        }

        public void RefreshFilterBorder()
        {
            DrawingRectangleBorder();
        }
        #endregion public function

        #region Private function

        /// <summary>
        /// Places OCRDetectionPopup to the right of BorderOCRParent and clamps it vertically to the
        /// current screen, then aligns BorderCommon inside the popup with the section's top edge.
        /// </summary>
        private void DrawingRectangleBorder()
        {
            // Update border and recalculate
            BorderOCRParent.InvalidateMeasure();
            BorderOCRParent.InvalidateArrange();
            BorderOCRParent.InvalidateVisual();
            // Forces layout to run now, so GetAbsolutePlacement reads the border's current bounds.
            BorderOCRParent.UpdateLayout();

            // Passed by ref so the helper can supply the screen list whose count decides the clamp
            // below.
            var lstScreen = new List<CustomScreen>();

            //Get current Screen
            var currentScreen = Utilities.GetCurrenScreen(ref lstScreen);

            var rect = Utilities.GetAbsolutePlacement(BorderOCRParent, true);

            // Starts the popup so that 60% of its height lies above the section's bottom; e.g. Top
            // 100, MinHeight 40, popup height 500 gives 100 + 40 - 300 = -160.
            double topPosition = rect.Top + BorderOCRParent.MinHeight - OCRDetectionPopup.Height * 0.6;

            //Kiem tra man hinh chinh
            if (topPosition < 0)
            {
                // A negative offset is clamped to 0 only on a single-screen setup or the primary
                // screen; on other screens it is kept.
                if (lstScreen.Count == 1 || currentScreen.Primary)
                {
                    topPosition = 0;
                }
            }
            // Screen height in DIPs, e.g. 1080 / 1.5 = 720.
            double mainScreenHeight = currentScreen.RealResolution.Height / currentScreen.DpiScale.DpiScaleY;
            //Kiem tra man hinh phu
            if (mainScreenHeight < topPosition + OCRDetectionPopup.Height)
            {
                // Pulls the popup up so its bottom meets the screen bottom, e.g. 400 + 500 > 720
                // moves it to 220.
                topPosition = mainScreenHeight - OCRDetectionPopup.Height;
            }
            OCRDetectionPopup.VerticalOffset = topPosition;
            // Starts one pixel left of the section's right edge, so the popup overlaps it by one
            // pixel.
            OCRDetectionPopup.HorizontalOffset = rect.Right - 1;

            var heightfix = 2;
            // Converts the section's top into popup coordinates, e.g. Top 300 with offset 220
            // gives a margin of 82; two pixels are then taken from each end of the height.
            var top = (rect.Top - OCRDetectionPopup.VerticalOffset + heightfix);
            BorderCommon.Margin = new Thickness(0, top, 0, 0);
            BorderCommon.Height = rect.Height - (heightfix * 2);
        }
        #endregion Private function

        #region Events
        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Loaded can fire again after the control is reloaded, so any earlier subscription is
            // removed first and a single handler remains until Dispose.
            CallBack.OnHandleSupportedCameraTextChangeEvent -= UpdateORCTitle;
            // Removing first prevents a duplicate subscription when Loaded fires more than once.
            CallBack.OnHandleSupportedCameraTextChangeEvent += UpdateORCTitle;
        }

        private void OCRDetectionButton_Click(object sender, RoutedEventArgs e)
        {
            // Compares the exact type, so a subclass of the view model would not match.
            if (this.DataContext != null && this.DataContext.GetType() == typeof(SectionOCRAlarmViewModel))
            {
                if (!((SectionOCRAlarmViewModel)this.DataContext).IsOnFilter)
                {
                    ((SectionOCRAlarmViewModel)this.DataContext).IsOnFilter = true;
                }
            }
            // Positions the popup before it opens, so it does not first appear at a stale offset.
            DrawingRectangleBorder();
            OnHandleUpdateBorderBrushColor?.Invoke(true, Constants.FilterSearchItemType.OCREvent);
            OCRDetectionPopup.IsOpen = true;
            // Leaves 100 units of the popup's height for the content around the list.
            RegisteredOCR.MaxHeight = OCRDetectionPopup.Height - 100;
            RegisteredOCR.Focus();
        }

        private void ClosePopupButton_Click(object sender, RoutedEventArgs e)
        {
            OCRDetectionPopup.IsOpen = false;
            OCRAlarmButtonPopup.Focus();
        }

        private void OCRDetectionPopup_KeyDown(object sender, KeyEventArgs e)
        {
            //Close popup when pressing Esc button
            if (e.Key == Key.Escape)
            {
                this.OCRDetectionPopup.IsOpen = false;
                this.OCRAlarmButtonPopup.Focus();
            }
        }

        private void CloseItemSelectButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(SectionOCRAlarmViewModel))
            {
                Button button = (Button)sender;
                if (button != null)
                {
                    FilterDataItem filterDataItem = (FilterDataItem)button.DataContext;
                    if (filterDataItem != null)
                    {
                        ((SectionOCRAlarmViewModel)DataContext).RemoveFilterDataItem(filterDataItem);
                        // Returns focus to the button once the last item is removed.
                        if (((SectionOCRAlarmViewModel)DataContext).FilterDataAlarmList == null || ((SectionOCRAlarmViewModel)DataContext).FilterDataAlarmList.Count == 0)
                        {
                            OCRAlarmButtonPopup.Focus();
                        }

                    }
                }
            }
        }

        private void OCRDetectionPopup_MouseLeave(object sender, MouseEventArgs e)
        {
            // Closing notification; it reports VehicleSearch, not OCREvent.
            OnHandleUpdateBorderBrushColor?.Invoke(false, Constants.FilterSearchItemType.VehicleSearch);
        }

        private void OCRFilter_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(SectionOCRAlarmViewModel))
            {
                ((SectionOCRAlarmViewModel)this.DataContext).IsMouseEnter = true;
            }
        }

        private void OCRFilter_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(SectionOCRAlarmViewModel))
            {
                ((SectionOCRAlarmViewModel)this.DataContext).IsMouseEnter = false;
            }
        }

        /// <summary>
        /// Any left-button release in the section raises Click on OCRAlarmButtonPopup, which
        /// reaches the Click handlers registered on that button.
        /// </summary>
        private void SectionOCR_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //invoke open popup
            this.OCRAlarmButtonPopup.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
        }
        /// <summary>
        /// Only the first call with disposing true unsubscribes and disposes the view model; every
        /// call marks the control disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_Dispsoed)
            {
                if (disposing)
                {
                    CallBack.OnHandleSupportedCameraTextChangeEvent -= UpdateORCTitle;
                    if (this.DataContext != null && this.DataContext.GetType() == typeof(SectionOCRAlarmViewModel))
                    {
                        ((SectionOCRAlarmViewModel)this.DataContext).Dispose();
                        this.DataContext = null;
                    }
                }
                _Dispsoed = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion Events
    }
}
