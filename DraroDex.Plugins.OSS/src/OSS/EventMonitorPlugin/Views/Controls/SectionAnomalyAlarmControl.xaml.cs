/*
 * Code-behind for the anomaly alarm section control. The constructor only loads the XAML. The
 * control exposes an event that reports a popup-open flag and a filter item type, so listeners can
 * update the filter border brush.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.Views.Controls
{
	/// <summary>
	/// Interaction logic for SectionAnomalyAlarmControl.xaml
	/// </summary>
	public partial class SectionAnomalyAlarmControl : UserControl
	{
		#region UpdateBorderBrushColor Delegate

		public delegate void HandleUpdateBorderBrushColor(bool IsOpenPopup, Constants.FilterSearchItemType filterControl);
		public event HandleUpdateBorderBrushColor OnHandleUpdateBorderBrushColor;

		#endregion UpdateBorderBrushColor Delegate

		public SectionAnomalyAlarmControl()
		{
			InitializeComponent();
		}
	
	}
}
