/*
 * Builds an occupancy-detection alarm row for the past-events tab from a search result. It copies
 * the date, confirmation status and comment, and sets the flags for a row without a registered
 * image. When occupancy data exists, count, threshold and area id are formatted into three Details
 * lines. Any exception is logged with its message only and the method returns null.
 */
using DraroDex.Plugins.OSS.Domain.Response.AlarmResponse;
using System;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
    public class OccupancyAlarmViewModel : AlarmItemViewModel
    {
        /// <summary>
        /// Create alarm item PastEvent tab
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="alarmSearch"></param>
        /// <param name="alarmDefaultDate"></param>
        /// <returns></returns>
        public static AlarmItemViewModel CreateAlarmPastEventTab(Constants.SystemType eventType, AlarmItemResult alarmSearch, DateTime alarmDefaultDate)
        {
            OccupancyAlarmViewModel alarmItem = new OccupancyAlarmViewModel();
            try
            {
                alarmItem.DateItem = alarmDefaultDate;
                alarmItem.EventName = Properties.Resources.DisplayTextOccupancyDetection;
                alarmItem.EventType = eventType;
                alarmItem.DetectedThumbnailKey = alarmSearch.DetectedThumbnail;
                alarmItem.ConfirmedStatus = alarmSearch.NotificationConfirmedFlag;
                alarmItem.Comment = alarmSearch.Comment;
                alarmItem.IsRegisteredImage = false;
                // Marks the row with the same IsAIVMDOrSoundItem flag used for AIVMD or sound
                // items.
                alarmItem.IsAIVMDOrSoundItem = true;
                alarmItem.IsRegisteredFeature = false;
                alarmItem.IsRegisteredImageEmpty = true;

                // Without occupancy data, Details is left unset.
                if (alarmSearch.Occupancy != null)
                {
                    // For example, count 5, threshold 10 and area "A1" give "<count title>: 5 ",
                    // "<threshold title>: 10 " and "<area title>:A1". The first two lines keep a
                    // trailing space, and the area line has no space after its colon.
                    alarmItem.Details = string.Format("{0}: {1} {2}{3}: {4} {5}{6}:{7}", Properties.Resources.OccupancyCountTitle, alarmSearch.Occupancy.Count,
                        Environment.NewLine, Properties.Resources.OccupancyThresholdTitle, alarmSearch.Occupancy.Threshold,
                        Environment.NewLine, Properties.Resources.OccupancyAreaTitle, alarmSearch.AreaID);
                }
                
                return alarmItem;
            }
            catch (Exception ex)
            {
                // Only the exception message is logged here, not the full stack text.
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            return null;
        }
    }
}
