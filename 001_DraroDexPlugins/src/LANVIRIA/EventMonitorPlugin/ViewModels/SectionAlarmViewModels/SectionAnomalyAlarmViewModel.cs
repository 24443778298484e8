using System.Windows;
using DraroDex.Plugins.LANVIRIA.Common;
using DraroDex.Plugins.LANVIRIA.Domain.Classes;
using DraroDex.Plugins.LANVIRIA.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDex.Plugins.LANVIRIA.Models;
using DraroDex.Plugins.LANVIRIA.Properties;

namespace DraroDex.Plugins.LANVIRIA.EventMonitorPlugin.ViewModels.SectionAlarmViewModels
{
    /// <summary>
    /// Anomaly-alarm section; all of its behaviour comes from SectionAlarmEvent.
    /// </summary>
    public class SectionAnomalyAlarmViewModel : SectionAlarmEvent   
    {
        public SectionAnomalyAlarmViewModel()
        {
        }
    }
}
