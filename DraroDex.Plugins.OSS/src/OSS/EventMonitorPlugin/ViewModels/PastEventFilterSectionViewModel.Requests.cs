/*
 * Builds the alarm search request for one server from the Past Event filter state, then fetches
 * pages of search results. CreateAlarmSearchRequest sets the sort order and a UTC date window. For
 * each analytics type it collects the checked cameras on that server that support the type, and
 * adds a section when that type's filter is on, when validation is requested, or when no filter is
 * on at all. On the Past Event tab, per-type builders then fill alarm types, matching list IDs or
 * categories into their sections. SearchResultAlarmRequest sends the result request through the
 * proxy message list or directly, retries on certain status codes, and adds to a running total and
 * a per-server paging offset held in shared state.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Request.AlarmRequest;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.Models;
using DraroDex.Plugins.OSS.Domain.Response.AlarmResponse;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.ViewModels.CameraSearch;
using DraroDex.Plugins.OSS.Views;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
    public partial class PastEventFilterSectionViewModel : AIPluginViewModel, IDisposable
    {
        /// <summary>
        /// Collects cameras on the named server that are checked and list the given type among
        /// their supported apps, keyed by the lowercase enum name; for example, Face gives "face"
        /// for both the supported-camera lookup and the camera check. The result is empty when the
        /// Past Event tab isn't selected, when the camera search model or its servers are null, or
        /// when the type's supported-camera entry is missing or unchecked.
        /// </summary>
        private List<CameraSectionItem> CreateCameraSearchRequest(Constants.SystemType systemType, string serverName)
        {
            List<CameraSectionItem> result = new List<CameraSectionItem>();
            SupportedCameraModel compareModel = null;

            // Only the Past Event tab fills the list; any other tab returns the empty list created
            // above.
            switch (SelectedTab)
            {
                case Constants.EventMonitorTabSelected.PastEventTab:
                    if (CameraSearchModel == null || CameraSearchModel.Servers == null)
                    {
                        return result;
                    }
                    
                    // Equals is case-sensitive, so a SupportedValue only matches when it is stored
                    // in lowercase.
                    compareModel = CameraSearchModel.SupportedCameraList.FirstOrDefault(a => a.SupportedValue.Equals(systemType.ToString().ToLower()));

                    foreach (ServerViewModel serverItem in CameraSearchModel.Servers)
                    {
                        // Servers are matched by exact, case-sensitive name, and cameras on every
                        // other server are skipped.
                        if (serverItem.ServerName != serverName)
                        {
                            continue;
                        }

                        foreach (CameraViewModel cam in serverItem.CameraInfo)
                        {
                            // compareModel doesn't change inside the loop, so when it is missing
                            // or unchecked every camera is skipped and the result stays empty.
                            if (compareModel == null || compareModel.IsSupportedAppChecked.Equals(false))
                            {
                                continue;
                            }

                            // Each result item carries only the camera and server IDs; the type
                            // comes from which section the list is later put into.
                            if (cam.IsChecked == true && cam.SupportedApps.Contains(systemType.ToString().ToLower()))
                            {
                                result.Add(new CameraSectionItem()
                                {
                                    CameraId = cam.CameraId,
                                    ServerId = cam.ServerId,
                                });
                            }
                        }
                    }
                    break;
            }
            return result;
        }
        /// <summary>
        /// Fills the request passed by reference with sort, date window, per-type camera sections
        /// and then per-type filter details. isValidate forces a section for every type that has
        /// matching cameras, whatever its filter switch says. Sections are only ever assigned here,
        /// never cleared, so any section already set on the incoming request stays.
        /// </summary>
        private void CreateAlarmSearchRequest(ref AlarmSearchRequest request, bool isValidate, string serverName)
        {

            // Ascending order is used only in timeline display with exactly one filter control
            // switched on; every other combination sorts newest first. Example: timeline with two
            // controls on gives a count of 2 and "desc".
            bool timeLine = PastEventResultModel.ModeDisplayItemSelected.ModeDisplayType == Constants.ModeDisplayType.TimeLine;
            int countFilterControlCheck = GetFilterControlStatusPastEvent().Where(x => x.Value).Count();
            if (timeLine && countFilterControlCheck == 1)
            {
                request.Sort = new SortData()
                {
                    SortItem = "shot-date-time",
                    SortType = "asc"
                };
            }
            else
            {
                request.Sort = new SortData()
                {
                    SortItem = "shot-date-time",
                    SortType = "desc"
                };
            }
            // Dates are converted to UTC and formatted with the invariant culture as "yyyy-MM-dd
            // HH:mm:ss", so the string doesn't depend on the machine's locale.
            if (_IsSearchButtonClicked)
            {
                // A custom range uses the picked From and To; quick search computes the start from
                // the selected time range and uses the current time as the end.
                if (IsQuickSearchDate == false)
                {
                    request.DateFrom = SearchTimePastEventModel.DateFrom.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                    request.DateTo = SearchTimePastEventModel.DateTo.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                }
                else
                {
                    request.DateFrom = Utilities.GetStartDateByTimeRange(SelectedTimeRange).ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                    request.DateTo = DateTime.Now.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                }

            }
            else
            {
                // Before the search button has been clicked, the window defaults to the last 30
                // days up to now.
                request.DateFrom = DateTime.Now.AddDays(-30).ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                request.DateTo = DateTime.Now.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }


            // True only when no analytics model has its filter on; a null model counts as off.
            bool hasNoFilterControl = !(FacePastEventModel != null && FacePastEventModel.IsOnFilter)
                                      && !(PeoplePastEventModel != null && PeoplePastEventModel.IsOnFilter)
                                      && !(VehiclePastEventModel != null && VehiclePastEventModel.IsOnFilter)
                                      && !(AIVMDPastEventModel != null && AIVMDPastEventModel.IsOnFilter)
                                      && !(SoundPastEventModel != null && SoundPastEventModel.IsOnFilter)
                                      && !(CustomPastEventModel != null && CustomPastEventModel.IsOnFilter)
                                      && !(LPRPastEventModel != null && LPRPastEventModel.IsOnFilter)
                                      && !(AnomalyPastEventModel != null && AnomalyPastEventModel.IsOnFilter)
                                      && !(OCRPastEventModel != null && OCRPastEventModel.IsOnFilter)
                                      && !(ContainerPastEventModel != null && ContainerPastEventModel.IsOnFilter)
                                      && !(OccupancyPastEventModel != null && OccupancyPastEventModel.IsOnFilter);
            
            // When no filter is on, every type with matching cameras gets a section, so the search
            // covers all supported types on the server.
            bool isDisableApply = hasNoFilterControl;

            // Every type below follows the same rule: a section is created only if the server has
            // at least one checked camera supporting that type, and then only if that type's
            // filter is on, validation is requested, or no filter is on. Example: Face filter on,
            // People filter off, isValidate false gives hasNoFilterControl false, so Face gets a
            // section and People doesn't.
            var faceModelCameras = CreateCameraSearchRequest(Constants.SystemType.Face, serverName);
            if (faceModelCameras.Count > 0)
            {
                if (((FacePastEventModel != null && FacePastEventModel.IsOnFilter)) || isValidate || isDisableApply)
                {
                    request.SectionFace = new SectionFaceAlarmRequest();
                    request.SectionFace.Cameras = faceModelCameras; 
                }
            }
            

            var peopleModelCameras = CreateCameraSearchRequest(Constants.SystemType.People, serverName);
            if (peopleModelCameras.Count > 0)
            {
                if (PeoplePastEventModel.IsOnFilter || isValidate || isDisableApply)
                {
                    request.SectionPeople = new SectionPeopleAlarmRequest();
                    request.SectionPeople.Cameras = peopleModelCameras;
                }
            }

            var vehicleModelCameras = CreateCameraSearchRequest(Constants.SystemType.Vehicle, serverName);
            if (vehicleModelCameras.Count > 0)
            {
                if (VehiclePastEventModel.IsOnFilter || isValidate || isDisableApply)
                {
                    request.SectionVehicle = new SectionVehicleAlarmRequest();
                    request.SectionVehicle.Cameras = vehicleModelCameras;
                }
            }

            var lprModelCameras = CreateCameraSearchRequest(Constants.SystemType.LPR, serverName);
            if (lprModelCameras.Count > 0)
            {
                if (((LPRPastEventModel != null && LPRPastEventModel.IsOnFilter)) || isValidate || isDisableApply)
                {
                    request.SectionLPR = new SectionLPRAlarmRequest();
                    request.SectionLPR.Cameras = lprModelCameras;
                }
            }

            var aivmdCameras = CreateCameraSearchRequest(Constants.SystemType.Aivmd, serverName);
            if (aivmdCameras.Count > 0)
            {
                if (AIVMDPastEventModel.IsOnFilter || isValidate || isDisableApply)
                {
                    request.SectionAIVMD = new SectionAIVmdAlarmRequest();
                    request.SectionAIVMD.Cameras = aivmdCameras;
                }
            }

            var soundCameras = CreateCameraSearchRequest(Constants.SystemType.Sound, serverName);
            if (soundCameras.Count > 0)
            {
                if (SoundPastEventModel.IsOnFilter || isValidate || isDisableApply)
                {
                    request.SectionSound = new SectionSoundAlarmRequest();
                    request.SectionSound.Cameras = soundCameras;
                }
            }

            var anomalyCameras = CreateCameraSearchRequest(Constants.SystemType.Anomaly, serverName);
            if (anomalyCameras.Count > 0)
            {
                if (AnomalyPastEventModel.IsOnFilter || isValidate || isDisableApply)
                {
                    request.SectionAnomaly = new SectionAnomalyAlarmRequest();
                    request.SectionAnomaly.Cameras = anomalyCameras;
                }
            }

            var customCameras = CreateCameraSearchRequest(Constants.SystemType.Custom, serverName);
            if (customCameras.Count > 0)
            {
                if (CustomPastEventModel.IsOnFilter || isValidate || isDisableApply)
                {
                    request.SectionCustom = new SectionCustomAlarmRequest();
                    request.SectionCustom.Cameras = customCameras;
                }
            }

            // The OCR section is built from cameras of the Genesis system type.
            var OCRCameras = CreateCameraSearchRequest(Constants.SystemType.Genesis, serverName);
            if (OCRCameras.Count > 0)
            {
                if (OCRPastEventModel.IsOnFilter || isValidate || isDisableApply)
                {
                    request.SectionOCR = new SectionOCRAlarmRequest
                    {
                        Cameras = OCRCameras
                    };
                }
            }

            var containerCameras = CreateCameraSearchRequest(Constants.SystemType.Container, serverName);
            if (containerCameras.Count > 0)
            {
                if (ContainerPastEventModel.IsOnFilter || isValidate || isDisableApply)
                {
                    request.SectionContainer = new SectionContainerAlarmRequest
                    {
                        Cameras = containerCameras
                    };
                }
            }

            // Occupancy cameras come from a separate helper that reads each camera's capability
            // list instead of its supported apps.
            var occupancyCameras = CreateCameraSearchRequestOccupancy(serverName);
            if (occupancyCameras.Any())
            {
                if (OccupancyPastEventModel.IsOnFilter || isValidate || isDisableApply)
                {
                    request.SectionOccupancy = new SectionOccupancyAlarmRequest
                    {
                        Cameras = occupancyCameras
                    };
                }
            }
            
            // Per-type details are filled only on the Past Event tab. Each builder returns early
            // unless its own filter is on, so sections added only because of validation or because
            // no filter is on carry just their camera list.
            switch (SelectedTab)
            {
                case Constants.EventMonitorTabSelected.PastEventTab:
                    if (request.SectionFace != null)
                    {
                        CreateFaceSearchRequest(request.SectionFace);
                    }
                    if (request.SectionPeople != null)
                    {
                        CreatePeopleSearchRequest(request.SectionPeople);
                    }
                    if (request.SectionVehicle != null)
                    {
                        CreateVehicleSearchRequest(request.SectionVehicle);
                    }
                    if (request.SectionAIVMD != null)
                    {
                        CreateAIVMDSearchRequest(request.SectionAIVMD);
                    }
                    if (request.SectionSound != null)
                    {
                        CreateSoundSearchRequest(request.SectionSound);
                    }
                    if (request.SectionCustom != null)
                    {
                        CreateCustomSearchRequest(request.SectionCustom);
                    }
                    if (request.SectionLPR != null)
                    {
                        CreateLPRSearchRequest(request.SectionLPR);
                    }
                    if (request.SectionOCR != null)
                    {
                        CreateOCRSearchRequest(request.SectionOCR);
                    }
                    if (request.SectionContainer != null)
                    {
                        CreateContainerSearchRequest(request.SectionContainer);
                    }

                    if (request.SectionOccupancy != null)
                    {
                        CreateOccupancySearchRequest(request.SectionOccupancy);
                    }
                    break;
            }
        }
        /// <summary>
        /// Works like CreateCameraSearchRequest but is fixed to occupancy: it checks the camera's
        /// Capability instead of SupportedApps and doesn't depend on the selected tab.
        /// </summary>
        private List<CameraSectionItem> CreateCameraSearchRequestOccupancy(string serverName)
        {
            List<CameraSectionItem> result = new List<CameraSectionItem>();
            SupportedCameraModel compareModel = null;

            if (CameraSearchModel == null || CameraSearchModel.Servers == null)
            {
                return result;
            }

            // The lookup already requires the entry to be checked, so a found entry is always
            // checked, and the check inside the loop only fails when no entry was found.
            compareModel = CameraSearchModel.SupportedCameraList.FirstOrDefault(a => !a.IsSupportedAppChecked.Equals(false) && a.SupportedValue.Equals(Constants.SystemType.Occupancy.ToString().ToLower()));

            foreach (ServerViewModel serverItem in CameraSearchModel.Servers)
            {
                if (serverItem.ServerName != serverName)
                {
                    continue;
                }

                foreach (CameraViewModel cam in serverItem.CameraInfo)
                {
                    if (compareModel == null || compareModel.IsSupportedAppChecked.Equals(false))
                    {
                        continue;
                    }

                    if (!cam.IsChecked.Equals(false))
                    {
                        if (cam.Capability.Contains(Constants.SystemType.Occupancy.ToString().ToLower()))
                        {
                            result.Add(new CameraSectionItem()
                            {
                                CameraId = cam.CameraId,
                                ServerId = cam.ServerId,
                            });  
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Sets alarm type "occupancy" only when the occupancy filter is on; otherwise the section
        /// carries just its cameras.
        /// </summary>
        private void CreateOccupancySearchRequest(SectionOccupancyAlarmRequest request)
        {
            if (OccupancyPastEventModel == null || !OccupancyPastEventModel.IsOnFilter)
            {
                return;
            }

            request.AlarmType = "occupancy";
        }

        /// <summary>
        /// Sets the listed-alarm type and then, depending on which face control tab is selected,
        /// adds either one matching list ID from the chosen watchlist or the checked event
        /// categories. Exceptions are logged and swallowed, which leaves whatever was already set
        /// on the section.
        /// </summary>
        private void CreateFaceSearchRequest(SectionFaceAlarmRequest request)
        {
            try
            {
                if (FacePastEventModel == null || !FacePastEventModel.IsOnFilter)
                {
                    return;
                }

                request.AlarmType = "listed-alarm";

                // If the index stays -1 after the call, neither case matches and only the alarm
                // type is set.
                int indexItem = -1;
                GetFaceControlTabSelected(ref indexItem);
                switch (indexItem)
                {
                    case 0:
                        // A missing watchlist or an empty ID leaves MatchingListID unset rather
                        // than sending an empty value.
                        if (FacePastEventModel.WatchlistItem != null && !string.IsNullOrEmpty(FacePastEventModel.WatchlistItem.MatchingListId))
                        {
                            request.MatchingListID = FacePastEventModel.WatchlistItem.MatchingListId;
                        }
                        break;
                    case 1:
                        List<string> listCategory = new List<string>();
                        // Categories are taken from each checked item's EventItemValue; with
                        // nothing checked, Categories stays unset.
                        foreach (EventMonitorPlugin.ViewModels.AlarmItem.AlarmEventItem item in FacePastEventModel.AlarmEventList)
                        {
                            if (item.IsCheckedEvent == true)
                            {
                                listCategory.Add(item.EventItemValue);
                            }
                        }

                        if (listCategory != null && listCategory.Count > 0)
                        {
                            request.Categories = listCategory;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Sets the listed-alarm type and collects the matching list IDs of checked people events;
        /// an empty selection leaves MatchingListID unset. Errors are logged and swallowed.
        /// </summary>
        private void CreatePeopleSearchRequest(SectionPeopleAlarmRequest request)
        {
            try
            {
                if (PeoplePastEventModel == null || !PeoplePastEventModel.IsOnFilter || PeoplePastEventModel.AlarmEventList == null)
                {
                    return;
                }

                request.AlarmType = "listed-alarm";

                List<string> listMatchingID = new List<string>();
                foreach (EventMonitorPlugin.ViewModels.AlarmItem.AlarmEventItem item in PeoplePastEventModel.AlarmEventList)
                {
                    if (item.IsCheckedEvent == true)
                    {
                        listMatchingID.Add(item.MatchingListId);
                    }
                }
                if (listMatchingID != null && listMatchingID.Count > 0)
                {
                    request.MatchingListID = listMatchingID;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }

        }

        /// <summary>
        /// Same pattern as the people builder, reading the vehicle model's event list: listed-alarm
        /// type plus the checked matching list IDs, or none when nothing is checked.
        /// </summary>
        private void CreateVehicleSearchRequest(SectionVehicleAlarmRequest request)
        {
            try
            {
                if (VehiclePastEventModel == null || !VehiclePastEventModel.IsOnFilter || VehiclePastEventModel.AlarmEventList == null)
                {
                    return;
                }

                request.AlarmType = "listed-alarm";
                List<string> listMatchingID = new List<string>();
                foreach (EventMonitorPlugin.ViewModels.AlarmItem.AlarmEventItem item in VehiclePastEventModel.AlarmEventList)
                {
                    if (item.IsCheckedEvent == true)
                    {
                        listMatchingID.Add(item.MatchingListId);
                    }
                }

                if (listMatchingID != null && listMatchingID.Count > 0)
                {
                    request.MatchingListID = listMatchingID;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// LPR sets no alarm type, only the matching list IDs of checked events, and leaves them
        /// unset when none are checked.
        /// </summary>
        private void CreateLPRSearchRequest(SectionLPRAlarmRequest request)
        {
            try
            {
                if (LPRPastEventModel == null || !LPRPastEventModel.IsOnFilter || LPRPastEventModel.AlarmEventList == null)
                {
                    return;
                }
                
                List<string> listMatchingID = new List<string>();
                foreach (EventMonitorPlugin.ViewModels.AlarmItem.AlarmEventItem item in LPRPastEventModel.AlarmEventList)
                {
                    if (item.IsCheckedEvent == true)
                    {
                        listMatchingID.Add(item.MatchingListId);
                    }
                }

                if (listMatchingID != null && listMatchingID.Any())
                {
                    request.MatchingListID = listMatchingID;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Unlike the builders above, this one and the OCR builder have no try/catch, so an
        /// exception here reaches the caller of CreateAlarmSearchRequest.
        /// </summary>
        private void CreateContainerSearchRequest(SectionContainerAlarmRequest sectionContainer)
        {
            if (ContainerPastEventModel == null || !ContainerPastEventModel.IsOnFilter || ContainerPastEventModel.AlarmEventList == null)
            {
                return;
            }

            List<string> listMatchingID = new List<string>();
            foreach (EventMonitorPlugin.ViewModels.AlarmItem.AlarmEventItem item in ContainerPastEventModel.AlarmEventList)
            {
                if (item.IsCheckedEvent == true)
                {
                    listMatchingID.Add(item.MatchingListId);
                }
            }

            if (listMatchingID != null && listMatchingID.Any())
            {
                sectionContainer.MatchingListID = listMatchingID;
            }
        }

        /// <summary>
        /// Same pattern as the container builder: checked events' matching list IDs, and no alarm
        /// type.
        /// </summary>
        private void CreateOCRSearchRequest(SectionOCRAlarmRequest sectionOCR)
        {
            if (OCRPastEventModel == null || !OCRPastEventModel.IsOnFilter || OCRPastEventModel.AlarmEventList == null)
            {
                return;
            }

            List<string> listMatchingID = new List<string>();
            foreach (EventMonitorPlugin.ViewModels.AlarmItem.AlarmEventItem item in OCRPastEventModel.AlarmEventList)
            {
                if (item.IsCheckedEvent == true)
                {
                    listMatchingID.Add(item.MatchingListId);
                }
            }

            if (listMatchingID != null && listMatchingID.Any())
            {
                sectionOCR.MatchingListID = listMatchingID;
            }
        }

        /// <summary>
        /// Reads the checked AIVMD events in two passes over the same list. The first pass maps
        /// detection kinds to the server's alarm type names; the second collects object kinds and
        /// other labels. Example: checked "loitering detection" and "human" give AlarmType
        /// ["loitering"] and ObjectType ["human"]. Errors are logged and swallowed.
        /// </summary>
        private void CreateAIVMDSearchRequest(SectionAIVmdAlarmRequest request)
        {
            try
            {
                if (AIVMDPastEventModel == null || !AIVMDPastEventModel.IsOnFilter || AIVMDPastEventModel.AlarmEventList == null)
                {
                    return;
                }

                List<string> listAlarmType = new List<string>();
                List<string> listOtherLabels = new List<string>();
                List<string> listObjectType = new List<string>();
                foreach (EventMonitorPlugin.ViewModels.AlarmItem.AlarmEventItem item in AIVMDPastEventModel.AlarmEventList)
                {
                    if (item.IsCheckedEvent == true)
                    {
                        // Values outside these four cases are ignored in this pass and handled by
                        // the second one.
                        switch (item.EventItemValue)
                        {
                            case "intruder detection":
                                listAlarmType.Add("Intruder");
                                break;
                            case "loitering detection":
                                listAlarmType.Add("loitering");
                                break;
                            case "cross line detection":
                                listAlarmType.Add("cross-line");
                                break;
                            case "direction detection":
                                listAlarmType.Add("direction");
                                break;
                        }
                    }
                }

                // An empty selection leaves AlarmType unset rather than sending an empty list.
                if (listAlarmType != null && listAlarmType.Any())
                    request.AlarmType = listAlarmType;
                
                // In the second pass, detection items fall into default and are only added when
                // their AlarmType equals OtherLabel.
                foreach (var item in AIVMDPastEventModel.AlarmEventList)
                {
                    if (item.IsCheckedEvent == true)
                    {
                        switch (item.EventItemValue)
                        {
                            case "human":
                                listObjectType.Add("human");
                                break;
                            case "vehicle":
                                listObjectType.Add("vehicle");
                                break;
                            case "bicycle":
                                listObjectType.Add("bicycle");
                                break;
                            default:
                                // Other labels are sent by EventItemName, not by EventItemValue.
                                if (item.AlarmType.Equals(Constants.SystemType.OtherLabel))
                                {
                                    listOtherLabels.Add(item.EventItemName);
                                }
                                break;
                        }
                    }
                }

                if (listObjectType != null && listObjectType.Any())
                    request.ObjectType = listObjectType;

                if (listOtherLabels != null && listOtherLabels.Any())
                    request.OtherLabels = listOtherLabels;
                
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Maps checked sound event values to hyphenated alarm type names, for example "glass
        /// break" to "glass-break" and "audio detection" to "audio-alarm"; values outside the
        /// listed cases are dropped.
        /// </summary>
        private void CreateSoundSearchRequest(SectionSoundAlarmRequest request)
        {
            try
            {
                if (SoundPastEventModel == null || !SoundPastEventModel.IsOnFilter || SoundPastEventModel.AlarmEventList == null)
                {
                    return;
                }

                List<string> listAlarmType = new List<string>();
                foreach (EventMonitorPlugin.ViewModels.AlarmItem.AlarmEventItem item in SoundPastEventModel.AlarmEventList)
                {
                    if (item.IsCheckedEvent == true)
                    {
                        switch (item.EventItemValue)
                        {
                            case "gunshot":
                                listAlarmType.Add("gunshot");
                                break;
                            case "glass break":
                                listAlarmType.Add("glass-break");
                                break;
                            case "vehicle horn":
                                listAlarmType.Add("vehicle-horn");
                                break;
                            case "yell":
                                listAlarmType.Add("yell");
                                break;
                            case "audio detection":
                                listAlarmType.Add("audio-alarm");
                                break;
                        }
                    }
                }

                // With no recognised value checked, AlarmType stays unset.
                if (listAlarmType != null && listAlarmType.Count > 0)
                {
                    request.AlarmType = listAlarmType;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Custom alarm types are sent as each checked item's EventItemName, unchanged; errors are
        /// logged and swallowed.
        /// </summary>
        private void CreateCustomSearchRequest(SectionCustomAlarmRequest request)
        {
            try
            {
                if (CustomPastEventModel == null || !CustomPastEventModel.IsOnFilter || CustomPastEventModel.AlarmEventList == null)
                {
                    return;
                }

                List<string> listAlarmType = new List<string>();
                foreach (EventMonitorPlugin.ViewModels.AlarmItem.AlarmEventItem item in CustomPastEventModel.AlarmEventList)
                {
                    if (item.IsCheckedEvent == true)
                    {
                        listAlarmType.Add(item.EventItemName);
                    }
                }
                if (listAlarmType != null && listAlarmType.Count > 0)
                {
                    request.AlarmType = listAlarmType;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Fetches one page of alarm search results for a server and search session. It returns
        /// null at once if cancellation was requested, and when scrollFlag is set it starts after
        /// the offset stored for this server. A response carrying a retry code leads to a 2-second
        /// sleep and a recursive call; once the shared retry counter reaches 30 a timeout message
        /// is shown and that last response is returned.
        /// </summary>
        private AlarmsResultResponse SearchResultAlarmRequest(CancellationToken token, AlarmSearchResultRequest request, string serverName, string searchSessionID, bool scrollFlag = false)
        {
            if (token.IsCancellationRequested)
            {
                return null;
            }

            if (scrollFlag)
            {
                // A missing key leaves old_value at 0, so the first scrolled page starts at "1".
                // Example: a stored offset of 50 gives ResultFrom "51".
                _PageIndexByAIServer.TryGetValue(serverName, out int old_value);
                request.ResultFrom = (old_value + 1).ToString();
            }
            AlarmsResultResponse responseResult = null;

            // The GUID becomes the message ID that links the proxy request to its response.
            Guid temp = Guid.NewGuid();

            // In proxy mode the request is added to the shared message list, sent, and waited on
            // with a limit of 30; otherwise the API is called directly.
            if (Utilities.GetNetworkCommunicationMode() == (int)Constants.NetworkCommunicationMode.Proxy)
            {
                iAGMessage MessageRequest = new iAGMessage()
                {
                    MessageId = temp,
                    ApiName = "GetAlarmSearchResult",
                    Request = request,
                    ServerName = serverName,
                    SessionId = searchSessionID
                };
                DraroDexFactory.DraroDexMessage.Add(MessageRequest);
                DraroDexFactory.SendRequestTo3rdServerCB(MessageRequest);
                Utilities.WaitForReceiveRespone(MessageRequest, 30);
                // The response is looked up by message ID. A null message or null response leaves
                // responseResult null, which has no details, so it is returned without a retry.
                iAGMessage MessageResult = Utilities.GetProgressingMessage(temp);
                if (MessageResult != null && MessageResult.Response != null)
                {
                    responseResult = JsonConvert.DeserializeObject<AlarmsResultResponse>(MessageResult.Response.ToString());
                    // The message is removed from the shared list only when a response arrived. A
                    // timed-out message stays in DraroDexMessage.
                    DraroDexFactory.DraroDexMessage.Remove(MessageRequest);
                }
            }
            else
            {
                responseResult = Domain.Request.Common.RequestApi.GetInstance().GetAlarmSearchResult(request, searchSessionID, serverName);
            }
            

            // A detail code of "00002" or "00003" triggers a retry. S0001 with the exact message
            // "Internal Server Error" sets _SessionExceedLimit, and the response is still returned
            // normally when no retry code is present.
            bool retry = false;
            if (responseResult != null && responseResult.StatusBody != null
                && responseResult.StatusBody.Details != null)
            {
                foreach (var item in responseResult.StatusBody.Details)
                {
                    switch (item.Code)
                    {
                        case "00002":
                        case "00003":
                            retry = true;
                            break;
                        case "S0001":
                            if ("Internal Server Error".Equals(item.Message))
                            {
                                _SessionExceedLimit = true;
                            }
                            break;
                    }
                }
            }

            if (retry == false)
            {
                // The total and offset are updated only for a "true" status with a non-blank count
                // and only while on the Past Event tab; int.Parse throws if ResultCount isn't
                // numeric.
                if (responseResult != null && responseResult.StatusBody != null 
                        && "true".Equals(responseResult.StatusBody.Status) 
                        && responseResult.ResultBody != null && !string.IsNullOrWhiteSpace(responseResult.ResultBody.ResultCount)
                        && PastEventResultModel != null && SelectedTab == Constants.EventMonitorTabSelected.PastEventTab)
                {
                    // Each server's reported count is added to one running total, so a search over
                    // several servers adds up into TotalAIAlarm.
                    PastEventResultModel.TotalAIAlarm += int.Parse(responseResult.ResultBody.ResultCount);
                    // The offset grows by the number of rows actually returned, not by
                    // ResultCount. Example: offset 50 with 20 returned rows gives 70, and the next
                    // scroll asks from "71". TryUpdate only writes if the stored value still
                    // equals old_value.
                    if (_PageIndexByAIServer.ContainsKey(serverName))
                    {
                        _PageIndexByAIServer.TryGetValue(serverName, out int old_value);
                        _PageIndexByAIServer.TryUpdate(serverName, old_value +  responseResult.ResultBody.SearchResult.Count, old_value);
                    }
                    else
                    {
                        _PageIndexByAIServer.TryAdd(serverName, responseResult.ResultBody.SearchResult.Count);
                    }
                }
                // The counter resets after every result that needs no retry, including a null
                // response.
                _RetryTime = 0;
                return responseResult;
            }
            else
            {
                _RetryTime += 1;
                // The dialog runs on the UI thread through the dispatcher and blocks this thread
                // until it is closed; afterwards the counter resets and the retry-coded response
                // is returned.
                if (_RetryTime == 30)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        MessageBoxView msgbox = new MessageBoxView(Resources.SearchCommandTimeoutMessage, string.Empty, Constants.MessageLayoutType.OKLayout, null, true, null, false);
                        msgbox.ShowDialog();
                    });

                    _RetryTime = 0;
                    return responseResult;
                }
                // Sleep blocks the calling thread; the token is checked again at the top of the
                // recursive call, so cancellation stops further retries.
                Thread.Sleep(2000);
                return SearchResultAlarmRequest(token, request, serverName, searchSessionID, scrollFlag);
            }
        }
    }
}
