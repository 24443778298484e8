/*
 * Builds an AnomalyAlarmViewModel, one row of the event monitor, from either a past search result
 * or a live alarm event. Both factories fill in the common fields, set the registered-image flags
 * to "none", and assemble a multi-line Details text covering area, area name and area ratio. They
 * log any exception and return null instead of throwing.
 */
using DraroDex.Plugins.OSS.Common;
namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
    using DraroDex.Plugins.OSS.Domain.Models;
    using DraroDex.Plugins.OSS.EventMonitorPlugin.Models;
    using DraroDex.Plugins.OSS.Properties;
    using System;
    using System.Reflection;
    using System.Text;
    using DraroDex.Plugins.OSS.Domain.Response.AlarmResponse;

    public class AnomalyAlarmViewModel : AlarmItemViewModel
    {
        #region Override_________________________________
        /// <summary>
        /// Callers must handle a null return. If alarmSearch is null, the first member access
        /// throws, the catch block logs it, and the method returns null.
        /// </summary>
        public static AlarmItemViewModel CreateAlarmPastEventTab(Constants.SystemType eventType, AlarmItemResult alarmSearch, DateTime alarmDefaultDate)
        {
            var result = new AnomalyAlarmViewModel();

            try
            {
                result.DateItem = alarmDefaultDate;

                result.EventName = Resources.AnomalyEventControlTitle;
                result.EventType = eventType;
                result.AlarmCategory = alarmSearch.AlarmType;
                // Only the thumbnail key is copied. No image is decoded on this path, unlike the
                // live path.
                result.DetectedThumbnailKey = alarmSearch.DetectedThumbnail;
                result.IsRegisteredImage = false;
                result.IsRegisteredFeature = false;
                result.IsRegisteredImageEmpty = true;

                // Example: AreaID "3", AreaName "Gate" and AlarmAreaRatio "42" give three lines:
                // area title ": 3 ", area name title ": Gate ", then ratio title ": 42%". Empty ID
                // or name lines are left out, but the ratio line is always present.
                var details = new StringBuilder();
                if (!string.IsNullOrEmpty(alarmSearch.AreaID))
                {
                    details.Append(Resources.AISceneChangeDetectionAreaTitle + ": " + alarmSearch.AreaID + " " + Environment.NewLine);
                }

                if (!string.IsNullOrEmpty(alarmSearch.AreaName))
                {
                    details.Append(Resources.AISceneChangeDetectionAreaNameTitle + ": " + alarmSearch.AreaName + " " + Environment.NewLine);
                }

                var anomaly = alarmSearch?.Anomaly;
                if (anomaly != null && !string.IsNullOrEmpty(anomaly.AlarmAreaRatio))
                {
                    details.Append(Resources.AISceneChangeDetectionAreaRatioTitle + ": " + anomaly.AlarmAreaRatio + "%");
                }
                else
                {
                    details.Append(Resources.AISceneChangeDetectionAreaRatioTitle + ": " + Resources.NotAvailable);
                }

                result.Details = details.ToString();

                return result;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }

            return null;
        }

        /// <summary>
        /// The integer eventType is cast straight to Constants.SystemType, so the caller must pass
        /// a value of that enum.
        /// </summary>
        public static AlarmItemViewModel CreateAlarmLiveEvenTab(int eventType, AlarmEvent ae)
        {
            var result = new AnomalyAlarmViewModel();
            try
            {
                result.DateItem = ae.EventTime;
                result.EventName = Resources.AnomalyEventControlTitle;
                result.EventType = (Constants.SystemType)eventType;
                result.AlarmCategory = Resources.AnomalyEventControlTitle;
                result.HasDetectedImage = false;
                // Base64Detection keeps the raw string whenever one is present. HasDetectedImage
                // becomes true only when decoding returns a bitmap.
                if (!string.IsNullOrEmpty(ae.Image1Data))
                {
                    result.BitmapDetection = BaseViewModel.Base64ToImage(ae.Image1Data);
                    result.Base64Detection = ae.Image1Data;
                    if (result.BitmapDetection != null)
                    {
                        result.HasDetectedImage = true;
                    }
                }
                result.IsRegisteredImage = false;
                result.IsRegisteredFeature = false;
                result.IsRegisteredImageEmpty = true;

                var details = new StringBuilder();
                var alarmArea = ae?.Area;
                var alarmAreaRatio = String.Empty;

                // The area line is always written, with the NotAvailable text when Area is null or
                // empty.
                details.Append(Resources.AISceneChangeDetectionAreaTitle + ": " + (!string.IsNullOrEmpty(alarmArea) ? alarmArea : Resources.NotAvailable) + " " + Environment.NewLine);

                // Only the text after the first '=' is kept. For example, "Name=Lobby" gives
                // "Lobby" and "a=b=c" gives "b". Without an '=', the area-name line is left out.
                if (!string.IsNullOrEmpty(ae.Other1) && ae.Other1.Split('=').Length > 1)
                {
                    details.Append(Resources.AISceneChangeDetectionAreaNameTitle + ": " + ae.Other1.Split('=')[1] + " " + Environment.NewLine);
                }


                // For example, "Ratio=17" gives "17%". A missing or '='-less Other2 leaves
                // alarmAreaRatio empty, so the line below shows NotAvailable.
                if (!string.IsNullOrEmpty(ae.Other2) && ae.Other2.Split('=').Length > 1)
                {
                    alarmAreaRatio = ae.Other2.Split('=')[1] + "%";
                }

                details.Append(Resources.AISceneChangeDetectionAreaRatioTitle + ": " + (!string.IsNullOrEmpty(alarmAreaRatio) ? alarmAreaRatio : Resources.NotAvailable));
                result.Details = details.ToString();
                // Only the live path sets a status. Past-search items keep whatever default Status
                // has.
                result.Status = Resources.AlarmStatusNew;

                return result;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }

            return null;
        }

        #endregion Override

        #region IDisposable______________________________

        #region Dispose
        // To detect redundant calls
        private bool _DisposedValue;

        // This code added to correctly implement the disposable pattern.
        protected virtual void Dispose(bool disposing)
        {
            // The first call sets the flag and later calls do nothing. No resources are released
            // here.
            if (!_DisposedValue)
            {
                _DisposedValue = true;
            }
        }

        #endregion Dispose

        public void Dispose()
        {
            Dispose(disposing: true);
        }
        #endregion IDisposable___________________________
    }
}
