/*
 * Holds the custom alarm types shown as a checkable list in the alarm filter, together with the
 * commands its dropdown popup uses. CreateCustomAlarmEvent turns each string in
 * AIPluginViewModel.CustomAlarmType into an AlarmEventItem whose name and value are that same
 * string. The preset methods save the checked values, restore them through the base class, and
 * turn saved values back into a display string. The popup commands receive the view control or a
 * button as their parameter and act on it directly.
 */
using DraroDex.Plugins.OSS.Domain.Classes;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDex.Plugins.OSS.EventMonitorPlugin.Views.Controls;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.ViewModels;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Input;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels
{
    public class SectionCustomAlarmViewModel : SectionAlarmEvent
    {
        #region Variables
        /// <summary>
        /// Backing field for IsPopupOpen. The setter raises the change notification on every
        /// assignment, even when the value is unchanged.
        /// </summary>
        private bool _IsPopupOpen;
        private ConcurrentDictionary<string, List<AlarmEventItem>> _CustomAlarmByServer = new ConcurrentDictionary<string, List<AlarmEventItem>>();
        #endregion Variables

        #region Command        
        public ICommand CloseItemSelectCommand { get; private set; }
        public ICommand OpenpPopupCommand { get; private set; }
        public bool IsPopupOpen
        {
            get { return _IsPopupOpen; }
            set
            {
                _IsPopupOpen = value;
                OnPropertyChanged("IsPopupOpen");
            }
        }
        #endregion Command

        /// <summary>
        /// Marks this section as Custom and wires both commands, whose can-execute check always
        /// returns true.
        /// </summary>
        public SectionCustomAlarmViewModel()
        {
            SectionEventType = Constants.SystemType.Custom;

            CloseItemSelectCommand = new RelayCommand<object>((param) => true, (param) =>
            {
                CloseItemSelect(param);
            });
            OpenpPopupCommand = new RelayCommand<object>((param) => true, (param) =>
            {
                OpenpPopup(param);
            });
        }

        /// <summary>
        /// The parameter must be a SectionCustomAlarmControl, or the cast throws. The method turns
        /// the filter on, highlights the border, opens the popup, and caps the list at the popup
        /// height minus 100 before focusing it; for example, a 400-high popup gives the list a
        /// maximum height of 300.
        /// </summary>
        private void OpenpPopup(object param)
        {
            SectionCustomAlarmControl sectionCustomAlarmControl = (SectionCustomAlarmControl)param;
            if (!IsOnFilter)
            {
                IsOnFilter = true;
            }
            sectionCustomAlarmControl.DrawingRectangleBorder();
            sectionCustomAlarmControl.UpdateBorderBrushColor(isDropdown: true, Constants.FilterSearchItemType.CustomAlarmEvent);

            IsPopupOpen = true;
            sectionCustomAlarmControl.ltbCustom.MaxHeight = sectionCustomAlarmControl.CustomDetectionPopup.Height - 100;
            sectionCustomAlarmControl.ltbCustom.Focus();
        }

        private void CloseItemSelect(object param)
        {
            // The parameter must be a Button whose DataContext is a FilterDataItem. Removal is
            // skipped when the filter list is null or empty.
            FilterDataItem filterDataItem = (FilterDataItem)((Button)param).DataContext;
            if (this.FilterDataAlarmList != null && this.FilterDataAlarmList.Count > 0)
            {
                RemoveFilterDataItem(filterDataItem);
            }
        }

        /// <summary>
        /// Assigns a new collection on every call instead of clearing the old one. Handlers are
        /// attached only when at least one type exists, and an exception is logged, leaving
        /// whatever was added so far.
        /// </summary>
        public void CreateCustomAlarmEvent()
        {
            try
            {
                AlarmEventList = new ObservableCollection<AlarmEventItem>();
                if (AIPluginViewModel.CustomAlarmType != null && AIPluginViewModel.CustomAlarmType.Any())
                {
                    foreach (var item in AIPluginViewModel.CustomAlarmType)
                    {
                        AlarmEventList.Add(new AlarmEventItem
                        {
                            AlarmType = Constants.SystemType.Custom,
                            IsCheckedEvent = false,
                            EventItemName = item,
                            EventItemValue = item
                        });
                    }
                    AddHandlerForAlarmEventItem();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        public void RemoveFilterDataItem(FilterDataItem filterDataItem)
        {
            ClearFilterDataItem(filterDataItem);
        }

        public override void ResetValueToDefault()
        {
            base.ResetValueToDefault();
        }

        /// <summary>
        /// Attaches the handlers, then decodes an image only for items that have base64 data and no
        /// bitmap yet.
        /// </summary>
        public void InitCustomAlarmEventPastEventTab()
        {
            AddHandlerForAlarmEventItem();
            if (AlarmEventList != null)
            {
                foreach (var customItem in AlarmEventList)
                {
                    if (!string.IsNullOrEmpty(customItem.base64Watchlist) && customItem.BitmapWatchlistItem == null)
                    {

                        customItem.BitmapWatchlistItem = BaseViewModel.Base64ToImage(customItem.base64Watchlist);
                    }
                }
            }
        }

        internal void RestorePresetPastEventCustomSearch(CustomAlarmItemPreset alarmPresetData)
        {
            PresetFilterItemSelectionChanged(alarmPresetData.AlarmType);
        }

        /// <summary>
        /// Stores the EventItemValue of each checked item. When AlarmEventList is null or empty,
        /// the preset ends up with an empty list.
        /// </summary>
        public void AddNewPresetRegisteredCustomSearch(AlarmPresetData alarmPresetData)
        {
            List<string> customItem = new List<string>();
            if (AlarmEventList != null && AlarmEventList.Count > 0)
            {
                alarmPresetData.CustomAlarmPreset.AlarmType.Clear();
                foreach (var item in AlarmEventList.Where(a => a.IsCheckedEvent).ToList())
                {
                    customItem.Add(item.EventItemValue);
                }
            }
            alarmPresetData.CustomAlarmPreset.AlarmType = customItem;
        }
        /// <summary>
        /// Returns the display names of the stored values, joined by ", " in preset order. Unlike
        /// the container version, it does not report stored values that no longer exist.
        /// </summary>
        internal string SetTooltipAlarmCustomPresetSetting(CustomAlarmItemPreset customAlarmPreset)
        {
            List<string> source = new List<string>();
            if (AlarmEventList != null && AlarmEventList.Count > 0)
            {
                foreach (var item in customAlarmPreset.AlarmType)
                {
                    foreach (var custom in AlarmEventList)
                    {
                        if (item == custom.EventItemValue)
                        {
                            source.Add(custom.EventItemName);
                        }
                    }
                }
            }
            return string.Join(", ", source);
        }
    }
}
