/*
 * Builds a minimal display model for a past alarm that has no specialised view model. The model
 * carries only the date, type, alarm type as its name and thumbnail key, with no category, details
 * or registered content. It also exposes a dispose pattern whose only effect is to record that
 * disposal happened.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Domain.Response.AlarmResponse;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Properties;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Reflection;
using System.Security.Policy;
using System.Windows;
using System.Windows.Threading;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
    public class OtherAlarmViewModel : AlarmItemViewModel
    {
        #region IDisposable

        private bool _DisposedValue = false; // To detect redundant calls

        /// <summary>
        /// Disposal holds no resources. It only sets the flag, so a second call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                _DisposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion IDisposable

        public OtherAlarmViewModel()
        {
        }

        /// <summary>
        /// Returns the model typed as Object. A null alarmSearch throws at the first field access,
        /// is logged by message only, and produces null.
        /// </summary>
        public static Object CreateAlarmPastEventTab(Constants.SystemType eventType, AlarmItemResult alarmSearch, DateTime alarmDefaultDate)
        {
            OtherAlarmViewModel alarmItem = new OtherAlarmViewModel();

            try
            {
                alarmItem.DateItem = alarmDefaultDate;
                // The alarm's type string, not its name, becomes the displayed event name.
                alarmItem.EventName = alarmSearch.AlarmType;
                alarmItem.EventType = eventType;
                alarmItem.AlarmCategory = string.Empty;
                alarmItem.DetectedThumbnailKey = alarmSearch.DetectedThumbnail;
                alarmItem.IsRegisteredImage = false;
                alarmItem.IsRegisteredFeature = false;
                alarmItem.IsRegisteredImageEmpty = true;
                // Details are set to empty rather than left null, and no registered-content flags
                // are turned on.
                alarmItem.Details = string.Empty;

                return alarmItem;
            }
            catch (Exception error)
            {
                Utilities.WriteLogException(error.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }

            return null;
        }
    }
}
