/*
 * Gives the Occupancy filter section the same popup behaviour as the other alarm sections by
 * handing its named XAML parts to a SectionAlarmPopup, and the handlers below only forward to it.
 * The raised event carries FilterSearchItemType.OccupancyEvent, which tells the owner which
 * section to highlight or unhighlight.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels;
using DraroDex.Plugins.OSS.Views;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.Views.Controls
{
    /// <summary>
    /// Filter section of the Occupancy alarms in the past-event search: a switch, a title and a
    /// popup listing the chosen items.
    /// </summary>
    public partial class SectionOccupancyAlarmControl : UserControl
    {
        public event CameraSearchView.OnHandleUpdateBorderBrushColorEventHandler OnHandleUpdateBorderBrushColor;

        private readonly SectionAlarmPopup<SectionOccupancyAlarmViewModel> _Popup;

        public SectionOccupancyAlarmControl()
        {
            InitializeComponent();
            _Popup = new SectionAlarmPopup<SectionOccupancyAlarmViewModel>(this, BorderOccupancyAlarmEventParent, OccupancyDetectionPopup, BorderCommon, OccupancyAlarmButtonPopup, ltbOccupancy,
                Constants.FilterSearchItemType.OccupancyEvent, (isOpen, type) => OnHandleUpdateBorderBrushColor?.Invoke(isOpen, type), (section, item) => section.ClearFilterDataItem(item));
        }

        /// <summary>
        /// Lets the owner re-anchor the popup beside the section through FilterPopupPlacement
        /// without changing whether it is open or touching the filter.
        /// </summary>
        public void RefreshFilterBorder() => _Popup.Place();

        private void OccupancyPopupButton_Click(object sender, RoutedEventArgs e) => _Popup.Open();

        private void ClosePopupButton_Click(object sender, RoutedEventArgs e) => _Popup.Close();

        private void OccupancyPopup_KeyDown(object sender, KeyEventArgs e) => _Popup.CloseOnEscape(e);

        /// <summary>
        /// The pressed close button's DataContext is the item removed; once the section's list is
        /// empty or null, focus goes back to the section button.
        /// </summary>
        private void CloseItemSelectButton_Click(object sender, RoutedEventArgs e) => _Popup.RemoveItem(sender);

        private void OccupancyPopup_MouseLeave(object sender, MouseEventArgs e) => _Popup.Leave();

        private void SectionOccupancy_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e) => _Popup.ClickSectionButton();
    }
}
