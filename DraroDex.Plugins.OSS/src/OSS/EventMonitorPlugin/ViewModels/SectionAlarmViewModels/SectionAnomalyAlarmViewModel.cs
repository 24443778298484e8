/*
 * Alarm section for anomaly events that adds nothing to SectionAlarmEvent, so it relies on the
 * base class's alarm list, filter items and notifications.
 */
using System.Windows;
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Domain.Classes;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Properties;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels
{
    public class SectionAnomalyAlarmViewModel : SectionAlarmEvent   
    {
        public SectionAnomalyAlarmViewModel()
        {
        }
    }
}
