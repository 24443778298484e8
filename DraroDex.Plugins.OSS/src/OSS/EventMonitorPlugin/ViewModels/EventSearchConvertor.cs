/*
 * Turns one SEARCH result into the matching alarm view model by calling a type-specific factory.
 * It first tests the lowercased AlarmName against the LPR, OCR and container name lists, in that
 * order, and the first hit decides the type. If none match, it dispatches on AlarmType. The result
 * is null when the chosen factory fails, or when a "listed-alarm" carries a name this method does
 * not handle.
 */
using DraroDex.Plugins.OSS.Domain.Response.AlarmResponse;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels;
using DraroDex.Plugins.OSS.ViewModels;
using System;
using System.Linq;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
    /// <summary>
    /// Converts the search results into alarm event item.
    /// </summary>
    public class EventSearchConvertor
    {
        /// <summary>
        /// Create the alarm event item from SEARCH API.
        /// </summary>
        /// <param name="alarmSearch"></param>
        /// <param name="thumbnailResponse"></param>
        /// <param name="alarmDefaultDate"></param>
        /// <returns></returns>
        public static AlarmItemViewModel CreateAlarmItem(AlarmItemResult alarmSearch, ThumbnailResponse thumbnailResponse, DateTime alarmDefaultDate)
        {
            //LPR
            if (!string.IsNullOrEmpty(alarmSearch.AlarmName) &&
                AppConstant.LPRAlarmNames.Any(x => x.Equals(alarmSearch.AlarmName.ToLower())))
                return LPRAlarmViewModel.CreateAlarmForPastTab(Constants.SystemType.LPR, alarmSearch, thumbnailResponse, alarmDefaultDate);
            //OCR
            if (!string.IsNullOrEmpty(alarmSearch.AlarmName) &&
               AppConstant.OCRAlarmNames.Any(x => x.Equals(alarmSearch.AlarmName.ToLower())))
                return OCRAlarmViewModel.CreateAlarmForPastTab(Constants.SystemType.Genesis, alarmSearch, thumbnailResponse, alarmDefaultDate);
            //container
            if (!string.IsNullOrEmpty(alarmSearch.AlarmName) &&
             AppConstant.ContainerAlarmNames.Any(x => x.Equals(alarmSearch.AlarmName.ToLower())))
                return ContainerAlarmViewModel.CreateAlarmForPastTab(Constants.SystemType.Container, alarmSearch, thumbnailResponse, alarmDefaultDate);
            //Non-lpr/ocr
            switch (alarmSearch.AlarmType)
            {
                //listed system
                case "listed-alarm":
                    // This is an exact, case-sensitive match on the raw AlarmName, unlike the
                    // lowercased list checks above.
                    switch (alarmSearch.AlarmName)
                    {
                        case "Registered face detection":
                            var faceItem = FaceAlarmViewModel.CreateAlarmPastEventTab(Constants.SystemType.Face, alarmSearch, alarmDefaultDate);
                            // The factory returns object, so it is cast; a null from a failed
                            // factory passes through as null.
                            return faceItem as AlarmItemViewModel;
                        case "Registered people detection":
                            var peopleItem = PeopleAlarmViewModel.CreateAlarmPastEventTab(Constants.SystemType.People, alarmSearch, alarmDefaultDate);
                            return peopleItem as AlarmItemViewModel;
                        case "Registered vehicle detection":
                            var vehicleItem = VehicleAlarmViewModel.CreateAlarmPastEventTab(Constants.SystemType.Vehicle, alarmSearch, alarmDefaultDate);
                            return vehicleItem as AlarmItemViewModel;
                    }
                    // A "listed-alarm" whose name matches none of the three cases falls out here
                    // and ends at the final return null.
                    break;
                //AI VMD
                case "cross line detection":
                // Stacked labels: all four AI VMD types share one factory and the Aivmd system
                // type.
                case "direction detection":
                case "loitering detection":
                case "intruder detection":
                    var aiVmdItem = AIVmdAlarmViewModel.CreateAlarmPastEventTab(Constants.SystemType.Aivmd, alarmSearch, alarmDefaultDate);
                    return aiVmdItem as AlarmItemViewModel;
                //Sound events
                case "vehicle horn":
                // All five sound alarm types share the Sound factory.
                case "audio detection":
                case "gunshot":
                case "yell":
                case "glass break":
                    var soundItem = SoundAlarmViewModel.CreateAlarmPastEventTab(Constants.SystemType.Sound, alarmSearch, alarmDefaultDate);
                    return soundItem as AlarmItemViewModel;
                //Anomaly events
                case "anomaly":
                    var anomalyItem = AnomalyAlarmViewModel.CreateAlarmPastEventTab(Constants.SystemType.Anomaly, alarmSearch,
                        alarmDefaultDate);
                    // Returned as is, with no cast.
                    return anomalyItem;
                //Occupancy events
                case "occupancy":
                    var occupancyItem = OccupancyAlarmViewModel.CreateAlarmPastEventTab(Constants.SystemType.Occupancy, alarmSearch,
                        alarmDefaultDate);
                    return occupancyItem;
                // Every AlarmType not listed, including a null one, is treated as a custom alarm.
                default:
                    var customItem = CustomAlarmViewModel.CreateAlarmPastEventTab(Constants.SystemType.Custom, alarmSearch, alarmDefaultDate);
                    return customItem as AlarmItemViewModel;
            }
            // Reached only from the "listed-alarm" branch with an unmatched name.
            return null;
        }
    }
}
