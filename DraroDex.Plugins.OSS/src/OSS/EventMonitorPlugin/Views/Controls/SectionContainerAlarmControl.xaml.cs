/*
 * Code-behind for the container alarm filter section. Clicking the detection button marks the view
 * model's filter as on and places the detection popup beside the control, clamped to the screen
 * height. It then raises the border-colour event and opens the popup. Escape or the close button
 * shuts the popup and returns focus to the alarm button. Hover state and filter-item removal go to
 * a SectionContainerAlarmViewModel DataContext, and disposing the control disposes that view
 * model.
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
    /// Interaction logic for SectionContainerAlarmControl.xaml
    /// </summary>
    public partial class SectionContainerAlarmControl : UserControl,IDisposable
	{
		/// <summary>
		/// Set once by Dispose(bool), so later Dispose calls do nothing.
		/// </summary>
		private bool _Dispsoed = false;
		#region OnHandleUpdateBorderBrushColor delegates

		public delegate void OnHandleUpdateBorderBrushColorEventHandler(bool isOpenPopup, Constants.FilterSearchItemType filterControl);
		public event OnHandleUpdateBorderBrushColorEventHandler OnHandleUpdateBorderBrushColor;

		#endregion OnHandleUpdateBorderBrushColor delegates
		public SectionContainerAlarmControl()
		{
			InitializeComponent();
		}
		public void RefreshFilterBorder()
		{
			DrawingRectangleBorder();
		}
		private void DrawingRectangleBorder()
		{
			//Rerender the layout
			this.BorderContainerParent.InvalidateMeasure();
			this.BorderContainerParent.InvalidateArrange();
			this.BorderContainerParent.InvalidateVisual();
			// UpdateLayout runs the pending measure and arrange now, so the placement read below
			// reflects the control's current size and position.
			this.BorderContainerParent.UpdateLayout();
			var monitors = new List<CustomScreen>();
			var currenrScreen = Utilities.GetCurrenScreen(ref monitors);
			var rec = Utilities.GetAbsolutePlacement(BorderContainerParent, true);

			// The popup top goes where the control's top plus MinHeight lands 60% down the popup,
			// e.g. Top 500, MinHeight 40, popup Height 600 gives 500 + 40 - 360 = 180.
			var currentVertical = rec.Top + BorderContainerParent.MinHeight - ContainerDetectionPopup.Height * 0.6;
			// Negative offsets are clamped to 0 only on a single monitor or the primary screen,
			// because other monitors can sit at negative coordinates.
			if (currentVertical < 0 && (monitors.Count == 1 || currenrScreen.Primary))
			{
				currentVertical = 0;
			}
			// Converts the physical pixel height to device-independent units, e.g. 2160 / 1.5 =
			// 1440. If the popup would pass the bottom, it is pulled up to fit, e.g. a top of 1000
			// with Height 600 becomes 840.
			var heightRealResolution = (currenrScreen.RealResolution.Height / currenrScreen.DpiScale.DpiScaleY);
			if ((heightRealResolution) < (currentVertical + ContainerDetectionPopup.Height))
			{
				currentVertical = heightRealResolution - ContainerDetectionPopup.Height;
			}
			ContainerDetectionPopup.VerticalOffset = currentVertical;
			// The popup starts one unit left of the control's right edge, so the two overlap
			// slightly.
			ContainerDetectionPopup.HorizontalOffset = rec.Right - 1;

			var gap = 2;
			// BorderCommon is offset from the popup's top to the control's top plus a 2-unit gap,
			// and is 4 units shorter than the control, e.g. Top 500, offset 180, Height 40 gives
			// margin 322 and height 36.
			var vertical = rec.Top - ContainerDetectionPopup.VerticalOffset + gap;
			this.BorderCommon.Margin = new Thickness(0, vertical, 0, 0);
			this.BorderCommon.Height = rec.Height - gap * 2;
		}
		#region Event

		private void ContainerDetectionButton_Click(object sender, RoutedEventArgs e)
		{
			
			// The exact type match means a subclassed view model would not match, and IsOnFilter
			// is only switched on when it is off.
			if (this.DataContext != null && this.DataContext.GetType() == typeof(SectionContainerAlarmViewModel) && !((SectionContainerAlarmViewModel)this.DataContext).IsOnFilter)
			{
				((SectionContainerAlarmViewModel)this.DataContext).IsOnFilter = true;
			}
			// Offsets are computed before IsOpen is set, so the popup opens already in place.
			DrawingRectangleBorder();
			OnHandleUpdateBorderBrushColor?.Invoke(true, Constants.FilterSearchItemType.ContainerEvent);
			//Show Content Detector Popup
			ContainerDetectionPopup.IsOpen = true;
			// The registered list is capped 100 units below the popup height.
			RegisteredContainer.MaxHeight = (ContainerDetectionPopup.Height - 100);
			RegisteredContainer.Focus();
		}

		private void ClosePopupButton_Click(object sender, RoutedEventArgs e)
		{
			// Close
			ContainerDetectionPopup.IsOpen = false;
			ContainerAlarmButtonPopup.Focus();
		}

		private void ContainerDetectionPopup_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				ContainerDetectionPopup.IsOpen = false;
				ContainerAlarmButtonPopup.Focus();
			}
		}
		private void CloseItemSelectButton_Click(object sender, RoutedEventArgs e)
		{
			if (this.DataContext != null && this.DataContext.GetType() == typeof(SectionContainerAlarmViewModel))
			{
				Button pt = (Button)sender;
				if (pt != null)
				{
					FilterDataItem selectedItem = (FilterDataItem)pt.DataContext;
					if (selectedItem != null)
					{
						((SectionContainerAlarmViewModel)this.DataContext).RemoveFilterDataItem(selectedItem);
						// Once the last filter item is removed, focus moves back to the alarm
						// button.
						if (((SectionContainerAlarmViewModel)this.DataContext).FilterDataAlarmList == null || ((SectionContainerAlarmViewModel)this.DataContext).FilterDataAlarmList.Count == 0)
						{
							ContainerAlarmButtonPopup.Focus();
						}
					}
				}
			}
		}
		private void ContainerDetectionPopup_MouseLeave(object sender, MouseEventArgs e)
		{
			OnHandleUpdateBorderBrushColor?.Invoke(false, Constants.FilterSearchItemType.ContainerEvent);
		}
		private void ContainerFilter_MouseEnter(object sender, MouseEventArgs e)
		{
			if (this.DataContext != null && this.DataContext.GetType() == typeof(SectionContainerAlarmViewModel))
			{
				((SectionContainerAlarmViewModel)this.DataContext).IsMouseEnter = true;
			}
		}
		private void ContainerFilter_MouseLeave(object sender, MouseEventArgs e)
		{
			if (this.DataContext != null && this.DataContext.GetType() == typeof(SectionContainerAlarmViewModel))
			{
				((SectionContainerAlarmViewModel)this.DataContext).IsMouseEnter = false;
			}
		}

		private void SectionContainer_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Raises a Click routed event on ContainerAlarmButtonPopup, so its Click handlers run
			// as they would for a real click.
			ContainerAlarmButtonPopup.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Button.ClickEvent));
		}

		/// <summary>
		/// Standard dispose pattern: on explicit disposal, a SectionContainerAlarmViewModel
		/// DataContext is disposed and detached. The flag makes any repeat call a no-op.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_Dispsoed)
			{
				if (disposing)
				{
					if (this.DataContext != null && this.DataContext.GetType() == typeof(SectionContainerAlarmViewModel))
					{
						((SectionContainerAlarmViewModel)this.DataContext).Dispose();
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
		#endregion Event
	}
}
