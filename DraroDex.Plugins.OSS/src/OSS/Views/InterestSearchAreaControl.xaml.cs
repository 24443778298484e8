/*
 * Positions a popup beside a bordered area of this WPF user control and sizes an inner border so
 * it lines up with that area. ReOpenPopup copies the popup height from an
 * InterestAreaSearchViewModel data context, calls DrawingRectangleBorder to recompute the offsets,
 * then raises OnHandleLoadBorderBrush with true. Moving the mouse out of the popup raises the same
 * event with false. Both public methods do nothing unless the data context's type is exactly
 * InterestAreaSearchViewModel, and they log exceptions instead of rethrowing them.
 */
#region Using namespaces

using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.Views.UserControls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DraroDex.Plugins.OSS.Common;
#endregion

namespace DraroDex.Plugins.OSS.Views
{
    /// <summary>
    /// Interaction logic for InterestSearchAreaControl.xaml
    /// </summary>
    public partial class InterestSearchAreaControl : UserControl
    {
        private int _DrawIndex = 0;
        private double _HeightSetting = 0;
        #region

        /// <summary>
        /// 车辆筛选
        /// </summary>
        private UploadPictureControl _VehicleFillterControl;
        #endregion
        #region Event
        public event OnHandleLoadBorderBrushEventHandler OnHandleLoadBorderBrush;
        public delegate void OnHandleLoadBorderBrushEventHandler(bool isOpenPopup, Constants.FilterSearchItemType filterControl);
        public event OnHandleStopParentScrollForMapListEventHandler OnHandleStopParentScrollForMapList;
        public delegate void OnHandleStopParentScrollForMapListEventHandler(bool stopParentScroll);
        public event OnHandleStopParentScrollForCameraEventHandler OnHandleStopParentScrollForCamera;
        public delegate void OnHandleStopParentScrollForCameraEventHandler(bool stopParentScroll);
        #endregion

        /// <summary>
        /// Interest Area Control (not popup)
        /// </summary>
        public InterestSearchAreaControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Interest Area popup close
        /// </summary>
        private void InterestAreaPopup_MouseLeave(object sender, MouseEventArgs e)
        {
            // Only notifies listeners; the popup's open state is not changed here.
            OnHandleLoadBorderBrush?.Invoke(false, Constants.FilterSearchItemType.VehicleSearch);
        }

        public void DrawingRectangleBorder()
        {
            try
            {
                // An exact type match is required, so a subclass of InterestAreaSearchViewModel
                // does not pass this check.
                if (this.DataContext != null && this.DataContext.GetType() == typeof(InterestAreaSearchViewModel))
                {
                    //Resize Border
                    BorderInterestAreaParent.InvalidateMeasure();
                    BorderInterestAreaParent.InvalidateArrange();
                    BorderInterestAreaParent.InvalidateVisual();
                    // UpdateLayout runs the pending measure and arrange passes now, so the
                    // placement read below reflects the current size rather than the previous
                    // layout.
                    BorderInterestAreaParent.UpdateLayout();

                    var hostWindowsScreens = new List<CustomScreen>();
                    // The list is passed by ref, and its Count is read below to detect a
                    // single-screen setup.
                    var hostScreen = Utilities.GetCurrenScreen(ref hostWindowsScreens);

                    var relPosition = Utilities.GetAbsolutePlacement(BorderInterestAreaParent, true);


                    //add to check border is top or not
                    double popupVerticalOffset = (relPosition.Top + BorderInterestAreaParent.MinHeight) - (InterestAreaPopup.Height * 0.5) - 80;
                    // The offset centres the popup on the border's MinHeight bottom edge, then
                    // raises it 80 more. For example, Top 100, MinHeight 40 and popup height 300
                    // give 140 - 150 - 80 = -90.
                    if (popupVerticalOffset < 0)
                    {
                        // A negative offset is clamped to 0 only on a single screen or the primary
                        // screen; otherwise the negative value is kept.
                        if (hostWindowsScreens.Count == 1 || hostScreen.Primary)
                        {
                            popupVerticalOffset = 0;
                        }
                    }

                    // Converts the physical height to device-independent units; for example, 2160
                    // px at DPI scale 1.5 gives 1440.
                    double hightScreen = (hostScreen.RealResolution.Height) / hostScreen.DpiScale.DpiScaleY;
                    if (hightScreen < popupVerticalOffset + this.InterestAreaPopup.Height)
                    {
                        // Pulls the popup up so its bottom meets the screen edge. This runs after
                        // the top clamp, so a popup taller than the screen ends up with a negative
                        // offset.
                        popupVerticalOffset = hightScreen - this.InterestAreaPopup.Height;
                    }
                    //End Add

                    this.InterestAreaPopup.VerticalOffset = popupVerticalOffset;
                    // Places the popup's left edge one unit inside the border's right edge.
                    this.InterestAreaPopup.HorizontalOffset = relPosition.Right - 1;

                    double marginFitBorderClient = 2; // (Height of border top and border) + elemetn space
                    // This is the border's top measured inside the popup, plus 2; for example, Top
                    // 100 and offset 0 give 102.
                    var marginTop = relPosition.Top - this.InterestAreaPopup.VerticalOffset + marginFitBorderClient;

                    if (!Double.IsNaN(marginTop))
                    {
                        this.BorderCommon.Margin = new Thickness(0, marginTop, 0, 0);
                    }
                    else
                    {
                        this.BorderCommon.Margin = new Thickness(0, 0, 0, 0);
                    }

                    // Shrinks by 2 at both top and bottom so the inner border sits within the
                    // outer one.
                    this.BorderCommon.Height = relPosition.Height - (marginFitBorderClient * 2);
                }
            }
            catch (Exception ex)
            {
                // Logged with the method name and stack trace, not rethrown, so any steps after
                // the failing line are skipped.
                Utilities.WriteLogException(ex.Message,
                    System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace);
            }
        }

        public void ReOpenPopup()
        {
            try
            {
                if (this.DataContext != null && this.DataContext.GetType() == typeof(InterestAreaSearchViewModel))
                {
                    // The height must be set first, because DrawingRectangleBorder reads
                    // InterestAreaPopup.Height for both offset clamps.
                    this.InterestAreaPopup.Height = ((InterestAreaSearchViewModel)this.DataContext).InterestAreaPopupHeight;
                    this.DrawingRectangleBorder();
                    // DrawingRectangleBorder logs its own exceptions, so listeners are still
                    // notified if positioning fails.
                    OnHandleLoadBorderBrush?.Invoke(true, Constants.FilterSearchItemType.InterestArea);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message,
                    System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace);
            }
        }
    }
}
