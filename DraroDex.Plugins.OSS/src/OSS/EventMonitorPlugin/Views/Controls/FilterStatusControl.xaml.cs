/*
 * Code-behind for a status filter control whose DataContext is a new FilterStatusViewModel. A
 * click on a filter item raises OnFilterAlarmByStatus with no arguments, so subscribers must read
 * the chosen statuses themselves. Opening the filter first places FilterPopup below
 * FilterButtonBorder in screen coordinates, then shows it, and sizes BorderFilterCommon to match
 * the button.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Domain;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.Views.Controls
{
    /// <summary>
    /// Interaction logic for FilterStatusControl.xaml
    /// </summary>
    public partial class FilterStatusControl : UserControl
    {
        #region Property

        public delegate void OnFilterAlarmByStatusEventHandler();
        public event OnFilterAlarmByStatusEventHandler OnFilterAlarmByStatus;

        FilterStatusViewModel _ViewModel;

        #endregion

        #region Init


        public FilterStatusControl()
        {
            InitializeComponent();
            _ViewModel = new FilterStatusViewModel();
            this.DataContext = _ViewModel;
        }

        #endregion

        #region Action

        private void FilterItem_Click(object sender, RoutedEventArgs e)
        {
            if (OnFilterAlarmByStatus != null)
                OnFilterAlarmByStatus();
        }

        private void OpenFilter_Click(object sender, RoutedEventArgs e)
        {
            DrawingRectangleBorder();
            FilterPopup.IsOpen = true;
        }
        public void DrawingRectangleBorder()
        {
            // Layout is forced here so that the placement read next reflects the button's current
            // size and position.
            FilterButtonBorder.InvalidateMeasure();
            FilterButtonBorder.InvalidateArrange();
            FilterButtonBorder.InvalidateVisual();
            FilterButtonBorder.UpdateLayout();

            //rect Border Gird button
            Rect rectBorder = Utilities.GetAbsolutePlacement(FilterButtonBorder, true);

            // The popup's top sits 30 plus the button's MinHeight below the button's top edge.
            var top = rectBorder.Top + 30 + FilterButtonBorder.MinHeight;
            var screen = Utilities.GetScreenFrom(Application.Current.MainWindow);
            var heightRemove = screen.Bounds.Height - top - FilterPopup.ActualHeight;
            // If the popup's Height would run past the screen's bottom, the offset becomes screen
            // height minus ActualHeight. For example, with screen 1080, top 900 and height 300,
            // 1200 > 1080 gives 900 + (1080 - 900 - 300) = 780.
            FilterPopup.VerticalOffset = (FilterPopup.Height + top > screen.Bounds.Height) ? (top + heightRemove) : top;
            FilterPopup.HorizontalOffset = rectBorder.Right - rectBorder.Width;

            double delta = 2;
            int vertical = 0;
            // HorizontalOffset equals rectBorder.Left, so this is normally just delta (2). With a
            // 120-wide button, the inner border gets a left margin of 2 and a width of 116, which
            // leaves a 2-pixel inset on each side.
            int horizontal = (int)(FilterPopup.HorizontalOffset - rectBorder.Left + delta);
            BorderFilterCommon.Margin = new Thickness(horizontal, vertical, 0, 0);
            BorderFilterCommon.Width = (rectBorder.Width - (delta * 2));
        }

        #endregion
    }
}
