/*
 * Adds no members to SectionAlarmEvent, so anomaly sections behave exactly as the base class, and
 * the class is sealed against further subclassing.
 */
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.Common.Utitlity;
using System.Windows.Threading;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
	public sealed class SectionAnomalyAlarmViewModel : SectionAlarmEvent
	{
		public SectionAnomalyAlarmViewModel()
		{
		}
	}
}
