using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Views;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.Views.Controls
{
    /// <summary>
    /// The popup of an alarm filter section (LPR, face, occupancy) in the past-event search:
    /// opening it beside the section switches the section's filter on, closing it returns focus
    /// to the section button, and each chosen item can be dropped from it.
    /// </summary>
    internal class SectionAlarmPopup<TSection> where TSection : SectionAlarmEvent
    {
        private readonly FrameworkElement _Control;
        private readonly Border _Section;
        private readonly Popup _Popup;
        private readonly Border _Marker;
        private readonly Button _SectionButton;
        private readonly UIElement _List;
        private readonly Constants.FilterSearchItemType _FilterType;
        private readonly Action<bool, Constants.FilterSearchItemType> _UpdateBorderBrushColor;
        private readonly Action<TSection, FilterDataItem> _RemoveItem;

        /// <param name="updateBorderBrushColor">Raises the control's event that lets the owner highlight the section.</param>
        /// <param name="removeItem">How the section's view model drops a chosen item.</param>
        public SectionAlarmPopup(FrameworkElement control, Border section, Popup popup, Border marker, Button sectionButton, UIElement list,
            Constants.FilterSearchItemType filterType, Action<bool, Constants.FilterSearchItemType> updateBorderBrushColor, Action<TSection, FilterDataItem> removeItem)
        {
            _Control = control;
            _Section = section;
            _Popup = popup;
            _Marker = marker;
            _SectionButton = sectionButton;
            _List = list;
            _FilterType = filterType;
            _UpdateBorderBrushColor = updateBorderBrushColor;
            _RemoveItem = removeItem;
        }

        /// <summary>The section's view model, when the data context is exactly that type.</summary>
        private TSection Section
        {
            get { return _Control.DataContext != null && _Control.DataContext.GetType() == typeof(TSection) ? (TSection)_Control.DataContext : null; }
        }

        public void Open()
        {
            TSection section = Section;
            if (section != null && !section.IsOnFilter)
            {
                section.IsOnFilter = true;
            }
            // Position is computed before IsOpen is set so the panel opens at the correct place
            // rather than jumping.
            Place();
            _UpdateBorderBrushColor(true, _FilterType);
            _Popup.IsOpen = true;
            _List.Focus();
        }

        public void Place()
        {
            FilterPopupPlacement.Place(_Section, _Popup, _Marker);
        }

        public void Close()
        {
            _Popup.IsOpen = false;
            _SectionButton.Focus();
        }

        public void CloseOnEscape(KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        /// <summary>The pointer left the panel: the owner drops the section's highlight.</summary>
        public void Leave()
        {
            _UpdateBorderBrushColor(false, _FilterType);
        }

        /// <summary>Clicking the label behaves the same as clicking the arrow button.</summary>
        public void ClickSectionButton()
        {
            _SectionButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }

        /// <summary>
        /// Removes the item whose close button was pressed; after the last item is removed,
        /// focus returns to the section button.
        /// </summary>
        public void RemoveItem(object sender)
        {
            TSection section = Section;
            FilterDataItem filterItem = section != null ? (FilterDataItem)((Button)sender)?.DataContext : null;
            if (filterItem != null)
            {
                _RemoveItem(section, filterItem);
                if (section.FilterDataAlarmList == null || section.FilterDataAlarmList.Count == 0)
                {
                    _SectionButton.Focus();
                }
            }
        }
    }
}
