/*
 * Section view model for alarms of the Other system type: the constructor sets that type, reset
 * defers entirely to the base class, and removing a filter item is passed to the base
 * ClearFilterDataItem without further handling.
 */
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDex.Plugins.OSS.Models;
using System.Windows;
using System.Windows.Controls.Primitives;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels
{
    public class SectionOtherAlarmViewModel : SectionAlarmEvent
    {
        public SectionOtherAlarmViewModel()
        {
            SectionEventType = Constants.SystemType.Other;
        }
        /// <summary>
        /// Reset value to default
        /// </summary>
        public override void ResetValueToDefault()
        {
            base.ResetValueToDefault();
        }

        public void RemoveFilterDataItem(FilterDataItem filterDataItem)
        {
            ClearFilterDataItem(filterDataItem);
        }
    }
}
