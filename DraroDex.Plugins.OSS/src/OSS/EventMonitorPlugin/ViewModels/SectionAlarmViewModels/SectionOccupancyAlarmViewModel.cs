using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels
{
    /// <inheritdoc />
    /// <summary>
    ///     Control section alarm event
    /// </summary>
    public class SectionOccupancyAlarmViewModel : SectionAlarmEvent
    {
        /// <summary>
        ///     Initialize SectionOccupancyAlarmViewModel <see cref="SectionOccupancyAlarmViewModel"/>
        /// </summary>
        public SectionOccupancyAlarmViewModel()
        {
            // The event type is fixed at construction, so this section only handles occupancy
            // alarms.
            SectionEventType = Constants.SystemType.Occupancy;
        }

        /// <inheritdoc />
        /// <summary>
        ///     Reset value to default
        /// </summary>
        public override void ResetValueToDefault()
        {
            // No occupancy-specific state exists here, so resetting and clearing fall through to
            // the base section behavior.
            base.ResetValueToDefault();
        }

        /// <summary>
        ///     Clear filter data item selected
        /// </summary>
        public override void ClearFilterDataItem(FilterDataItem filterDataItem)
        {
            base.ClearFilterDataItem(filterDataItem);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
