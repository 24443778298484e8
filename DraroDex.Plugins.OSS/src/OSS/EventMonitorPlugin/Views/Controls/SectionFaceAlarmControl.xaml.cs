using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels;
using DraroDex.Plugins.OSS.Views;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.Views.Controls
{
    /// <summary>
    /// Filter section of the Face alarms in the past-event search: a switch, a title and a
    /// popup listing the chosen items.
    /// </summary>
    public partial class SectionFaceAlarmControl : UserControl
    {
        /// <summary>
        /// Raised with true when the panel opens and false when the pointer leaves it, so the owner
        /// can highlight this section's border.
        /// </summary>
        public event CameraSearchView.OnHandleUpdateBorderBrushColorEventHandler OnHandleUpdateBorderBrushColor;

        /// <summary>
        /// Asks the owner for the AI servers that run the given application, so the face
        /// watchlist can be read from them.
        /// </summary>
        public delegate void OnHandleGetAIServersByTypeEventHandler(ref List<string> servers, Constants.SystemType systemType);

        public event OnHandleGetAIServersByTypeEventHandler OnHandleGetAIServersByType;

        private readonly SectionAlarmPopup<SectionFaceAlarmViewModel> _Popup;

        public SectionFaceAlarmControl()
        {
            InitializeComponent();
            _Popup = new SectionAlarmPopup<SectionFaceAlarmViewModel>(this, BorderFaceAlarmEventParent, FaceDetectionPopup, BorderCommon, FaceAlarmButtonPopup, ltbFace,
                Constants.FilterSearchItemType.FaceSearch, (isOpen, type) => OnHandleUpdateBorderBrushColor?.Invoke(isOpen, type), (section, item) => section.RemoveFilterDataItem(item));
        }

        public void RefreshFilterBorder() => _Popup.Place();

        private void FacePopupButton_Click(object sender, RoutedEventArgs e) => _Popup.Open();

        private void ClosePopupButton_Click(object sender, RoutedEventArgs e) => _Popup.Close();

        private void FacePopup_KeyDown(object sender, KeyEventArgs e) => _Popup.CloseOnEscape(e);

        private void CloseItemSelectButton_Click(object sender, RoutedEventArgs e) => _Popup.RemoveItem(sender);

        private void FacePopup_MouseLeave(object sender, MouseEventArgs e) => _Popup.Leave();

        private void SectionFace_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e) => _Popup.ClickSectionButton();
    }
}
