/*
 * Validates past-event search filters, splits returned alarms into worker chunks, fetches
 * thumbnails, builds AlarmItemViewModel rows, and resets or cancels a running search.
 * ValidSectionSearchRequest checks the date range first, then calls IsValidCameraSearchRequest,
 * which reads GetFilterControlStatus, SupportedCameraList and CheckStatusAllCamera and shows a
 * dialog on failure. SeparateAlarmList caps a batch at 100 alarms and moves the rest into
 * _PendingAlarmItems. GetThumbailResponse fetches one thumbnail by key, and CreateAlarmItem merges
 * an alarm result with its detection and registered thumbnails into one row.
 * CancelSearchAlarmRequest and ClearAlarmResultList both call StopThreadGetAlarmBackground, which
 * resets the shared running flags and the background thread field.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.MatchingRequest;
using DraroDex.Plugins.OSS.Domain.Request.ThumbnailRequest;
using DraroDex.Plugins.OSS.Domain.Response.AlarmResponse;
using DraroDex.Plugins.OSS.Domain.Response.Common;
using DraroDex.Plugins.OSS.Domain.Response.MatchingResponse;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.EventMonitorPlugin.Views;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.ViewModels.CameraSearch;
using DraroDex.Plugins.OSS.Views;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
    #region PastEvent
    public partial class PastEventFilterSectionViewModel : AIPluginViewModel, IDisposable
    {
        // Methods
        private AlarmItemViewModel CreateAlarmItem(AlarmItemResult alarmResponse, ThumbnailResponse thumbnailResponse, ThumbnailResponse registeredThumbnailResponse)
        {
            // Builds one display row from an alarm result and up to two thumbnails. It returns
            // null when alarmResponse is null, when the converter yields nothing, or when any step
            // throws; the exception is logged. The returned item holds two times: the parsed UTC
            // time and the server-local time used for display.
            AlarmItemViewModel alarmItemViewModel = null;
            try
            {
                if (alarmResponse != null)
                {
                    DateTime alarmDatetime = DateTime.Now;
                    // The alarm time must match "yyyy-MM-dd HH:mm:ss.fff" exactly. The parsed UTC
                    // value is kept in reqUnixTime before alarmDatetime is overwritten with the
                    // server-time conversion.
                    DateTime.TryParseExact(alarmResponse.AlarmDatetime, "yyyy-MM-dd HH:mm:ss.fff", null, System.Globalization.DateTimeStyles.None, out alarmDatetime);
                    var reqUnixTime = alarmDatetime;

                    alarmDatetime = Utilities.ConvertUTCTimeToServerTime(alarmDatetime);
                    // EventSearchConvertor creates the base item from the response, the detection
                    // thumbnail and the converted server time. The code below only adds UI state
                    // on top of it.
                    alarmItemViewModel = EventSearchConvertor.CreateAlarmItem(alarmResponse, thumbnailResponse, alarmDatetime);
                    alarmItemViewModel.DateTimeToUtc = reqUnixTime;
                    if (alarmItemViewModel != null)
                    {
                        alarmItemViewModel.CameraInfo = ConvertToCameraInfo(alarmResponse.CameraId, alarmResponse.ServerId);
                        // AlarmType is compared with the lower-case enum names, so "vca" and
                        // "accesscontrol" alarms skip this block. Those items keep the status,
                        // comment and images the converter set, and get no placeholder image.
                        if (!Constants.SystemType.VCA.ToString().ToLower().Equals(alarmResponse.AlarmType) && !Constants.SystemType.AccessControl.ToString().ToLower().Equals(alarmResponse.AlarmType))
                        {
                            alarmItemViewModel.HasDetectedImage = false;
                            if (alarmResponse.NotificationConfirmedFlag != null)
                            {
                                // Only these three flag values map to a status text. Any other
                                // value leaves Status as the converter set it.
                                switch (alarmResponse.NotificationConfirmedFlag)
                                {
                                    case "unchecked":
                                        alarmItemViewModel.Status = Properties.Resources.AlarmStatusNew;
                                        break;
                                    case "viewed":
                                        alarmItemViewModel.Status = Properties.Resources.Viewed;
                                        break;
                                    case "checked":
                                        alarmItemViewModel.Status = Properties.Resources.Dismissed;
                                        break;
                                }
                            }

                            alarmItemViewModel.InitComment(alarmResponse.Comment);
                            // The registered (watchlist) image is applied only when its Base64
                            // string is non-empty. That switches the item from "no registered
                            // image" to showing the registered image, and clears
                            // IsRegisteredFeature.
                            if (registeredThumbnailResponse != null && registeredThumbnailResponse.ResultBody != null && !string.IsNullOrEmpty(registeredThumbnailResponse.ResultBody.ThumbnailImage))
                            {
                                alarmItemViewModel.BitmapRegistered = BaseViewModel.Base64ToImage(registeredThumbnailResponse.ResultBody.ThumbnailImage);
                                alarmItemViewModel.Base64Registered = registeredThumbnailResponse.ResultBody.ThumbnailImage;
                                alarmItemViewModel.IsRegisteredImage = true;
                                alarmItemViewModel.IsRegisteredImageEmpty = false;
                                alarmItemViewModel.IsRegisteredFeature = false;
                            }
                            // HasDetectedImage becomes true only when the Base64 string decodes to
                            // a non-null image. ThumbnailResponseData is still stored when the
                            // string is non-empty but fails to decode.
                            if (thumbnailResponse != null && thumbnailResponse.ResultBody != null)
                            {
                                if (!string.IsNullOrEmpty(thumbnailResponse.ResultBody.ThumbnailImage))
                                {
                                    alarmItemViewModel.BitmapDetection = BaseViewModel.Base64ToImage(thumbnailResponse.ResultBody.ThumbnailImage);
                                    alarmItemViewModel.Base64Detection = thumbnailResponse.ResultBody.ThumbnailImage;

                                    if (alarmItemViewModel.BitmapDetection != null)
                                        alarmItemViewModel.HasDetectedImage = true;
                                    alarmItemViewModel.ThumbnailResponseData = thumbnailResponse;
                                }
                            }


                            // When no detected image was decoded, a transparent placeholder bitmap
                            // is shown and the Base64 detection text is emptied, so later code
                            // cannot read stale data.
                            if (!alarmItemViewModel.HasDetectedImage)
                            {
                                alarmItemViewModel.BitmapDetection = BaseViewModel.BitmapToImageSource(Resources.noimage_light_60x60_transparent);
                                alarmItemViewModel.Base64Detection = string.Empty;
                            }
                              
                        }

                        // OCR TITLE
                        var ocrCodeName = string.IsNullOrEmpty(DraroDexFactory.CurrentUser.OCRCodeDisplayName) ? Resources.OCRCodeTitle : DraroDexFactory.CurrentUser.OCRCodeDisplayName;

                        // The user's OCR code display name is used when it is set. Otherwise the
                        // resource default fills the RegisterOCRTitle format.
                        alarmItemViewModel.OCRTitleDisplay = string.Format(Resources.RegisterOCRTitle, ocrCodeName);


                        // The user's language code is mapped through AppConstant.Language. When
                        // there is no mapping, language stays null and the else branch is taken.
                        AppConstant.Language.TryGetValue(DraroDexFactory.CurrentUser.Language, out string language);
                        if (language == "ar-SA")
                        {
                            // For ar-SA, the resource text is first run through
                            // Utilities.ArabicFomatString and then placed after the code name by
                            // concatenation, instead of going through string.Format as in other
                            // languages.
                            var DisplayTextResearchOCRValue = Utilities.ArabicFomatString(Properties.Resources.DisplayTextResearchOCR);
                            alarmItemViewModel.DisplayTextResearchOCR = $"{ocrCodeName} {DisplayTextResearchOCRValue}";
                        }
                        else
                        {
                            alarmItemViewModel.DisplayTextResearchOCR = string.Format(Properties.Resources.DisplayTextResearchOCR, ocrCodeName);
                        }


                        // Add MutiServerInfo
                        alarmItemViewModel.MultiAIServerIp = alarmResponse.MultiAIServerIp;
                        alarmItemViewModel.MultiAIServerName = alarmResponse.MultiAIServerName;

                        // Set Default Variables
                        alarmItemViewModel.IsPeopleAlarmItem = false;
                        alarmItemViewModel.IsFaceAlarmItem = false;
                        alarmItemViewModel.IsVehicleAlarmItem = false;

                        // Set watchlist type 
                        alarmItemViewModel.IsVehicleRegistered = false;
                        alarmItemViewModel.IsFaceRegistered = false;

                        // LPR & OCR
                        alarmItemViewModel.IsLPRAlarmItem = false;
                        alarmItemViewModel.IsLPRResearch = false;
                        alarmItemViewModel.IsLPRRegistered = false;
                        alarmItemViewModel.IsOCRRegistered = false;
                        alarmItemViewModel.IsOCRResearch = false;
                        alarmItemViewModel.IsContainerRegistered = false;
                        alarmItemViewModel.IsContainerResearch = false;

                        // People Search by ExactlyPhoto
                        alarmItemViewModel.IsPeopleSearchExactlyPhoto = false;
                        alarmItemViewModel.IsPeopleSearchPhoto = false;
                        alarmItemViewModel.IsPeopleSearchAttribute = false;

                        // Assign
                        switch (alarmItemViewModel.EventType)
                        {
                            case Constants.SystemType.People:
                                if (this.CameraSearchModel != null)
                                {
                                    // Whether the camera supports photo search is looked up by
                                    // camera ID and event type name. It is only looked up when
                                    // CameraSearchModel exists; otherwise HasCameraSupportPhoto
                                    // keeps its earlier value.
                                    alarmItemViewModel.HasCameraSupportPhoto = this.CameraSearchModel.GetSupportPhotoByCameraId(alarmItemViewModel.CameraInfo.CameraID, alarmItemViewModel.EventType.ToString());
                                }
                                alarmItemViewModel.IsPeopleAlarmItem = true;
                                alarmItemViewModel.IsPeopleRegistered = this.HasPeoplewatchlistPermission;

                                // Exact-photo search needs three things: an ObjectID, a camera
                                // that supports photo search, and
                                // SettingPeopleSearchExactlyPhotoButton approving the detection
                                // thumbnail. Plain photo search follows the same result, and the
                                // attribute-search title switches to the V2 text when it is on.
                                alarmItemViewModel.IsPeopleSearchExactlyPhoto = !string.IsNullOrEmpty(alarmItemViewModel.ObjectID) && alarmItemViewModel.HasCameraSupportPhoto && SettingPeopleSearchExactlyPhotoButton(thumbnailResponse);
                                alarmItemViewModel.IsPeopleSearchPhoto = alarmItemViewModel.IsPeopleSearchExactlyPhoto;
                                alarmItemViewModel.PeopleSearchAttributeTitle = alarmItemViewModel.IsPeopleSearchPhoto ? Properties.Resources.DisplayPeopleSearchAttributeV2 : Properties.Resources.DisplayPeopleSearchAttribute;
                                break;
                            case Constants.SystemType.Face:
                                alarmItemViewModel.IsFaceAlarmItem = true;
                                alarmItemViewModel.IsFaceRegistered = HasFacewatchlistPermission;
                                break;
                            case Constants.SystemType.Vehicle:
                                alarmItemViewModel.IsVehicleAlarmItem = true;
                                alarmItemViewModel.IsVehicleRegistered = this.HasVehiclewatchlistPermission;
                                break;
                            case Constants.SystemType.LPR:
                                alarmItemViewModel.IsLPRAlarmItem = true;
                                // LPR, OCR (Genesis) and Container items allow re-search only when
                                // a plate number is present. Registering also requires the
                                // matching watchlist permission; for example, a permitted user
                                // with an empty plate gets neither button.
                                alarmItemViewModel.IsLPRResearch = !string.IsNullOrEmpty(alarmItemViewModel.PlateNumber);
                                alarmItemViewModel.IsLPRRegistered = this.HasLPRWatchlistPermission && !string.IsNullOrEmpty(alarmItemViewModel.PlateNumber);
                                break;
                            case Constants.SystemType.Genesis:
                                alarmItemViewModel.IsOCRResearch = !string.IsNullOrEmpty(alarmItemViewModel.PlateNumber);
                                alarmItemViewModel.IsOCRRegistered = this.HasOCRWatchlistPermission && !string.IsNullOrEmpty(alarmItemViewModel.PlateNumber);
                                break;
                            case Constants.SystemType.Container:
                                alarmItemViewModel.IsContainerResearch = !string.IsNullOrEmpty(alarmItemViewModel.PlateNumber);
                                alarmItemViewModel.IsContainerRegistered = this.HasContainerWatchlistPermission && !string.IsNullOrEmpty(alarmItemViewModel.PlateNumber);
                                break;
                        }
                        return alarmItemViewModel;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure during building, such as a thumbnail that cannot be decoded and
                // throws, drops the whole row and returns null instead of a partly built item.
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
                alarmItemViewModel = null;
            }
            return null;
        }


        /// <summary>
        /// Requests one thumbnail by key, with ThumbnailInfo set to "on", from the named server. It
        /// returns the response only when StatusBody.Status is the string "true" and ResultBody is
        /// present; otherwise it returns null. The shared log dictionary is passed by ref through
        /// to RequestApi.
        /// </summary>
        private ThumbnailResponse GetThumbailResponse(string detectedThumbnailKey,ref ConcurrentDictionary<string,StringBuilder> logMultiThreadGetThumbnail,string serverName, Constants.SystemType thumbnailType=Constants.SystemType.None)
        {
            string thunbnailKeyEditData = string.Empty;
            try
            {
                // Backslashes are doubled only when the key has no double backslash anywhere. For
                // example, a\b becomes a\\b, while a key that already contains \\ is sent
                // unchanged. A null key throws here and is caught, so the method returns null.
                if (!detectedThumbnailKey.Contains("\\\\")) thunbnailKeyEditData = detectedThumbnailKey.Replace("\\", "\\\\");
                else thunbnailKeyEditData = detectedThumbnailKey;
                GetThumbnailRequest objGetThumbnailRequest = new GetThumbnailRequest();
                objGetThumbnailRequest.ThumbnailKey = thunbnailKeyEditData;
                objGetThumbnailRequest.ThumbnailInfo = "on";
                ThumbnailResponse resultThumbnailResponse = RequestApi.GetInstance().GetThumbnailMultiThread(objGetThumbnailRequest,ref logMultiThreadGetThumbnail,serverName, thumbnailType);
                if (resultThumbnailResponse != null && resultThumbnailResponse.StatusBody != null && ("true".Equals(resultThumbnailResponse.StatusBody.Status)) && resultThumbnailResponse.ResultBody != null)
                {
                    return resultThumbnailResponse;
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged here, not the stack trace. The caller
                // receives the same null it gets for an unsuccessful status.
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                return null;
            }
            return null;
        }

        /// <summary>
        /// Separate Alarm into sub list to call threads
        /// 100 alarm only could displayed
        /// </summary>
        /// <param name="inputList"></param>
        /// <returns></returns>
        private List<List<AlarmItemResult>> SeparateAlarmList(List<AlarmItemResult> inputList)
        {
            // A null input gives an empty list of chunks rather than null, so callers can always
            // iterate the result.
            List<List<AlarmItemResult>> resultList = new List<List<AlarmItemResult>>();
            if (inputList == null)
            {
                return resultList;
            }

            List<AlarmItemResult> childList = new List<AlarmItemResult>();
            int number_of_threads = Utilities.GetMaxDegreeOfParallelThread();

            // When the list fits in one round of threads, the input list itself is returned as the
            // single chunk and the 100 cap is not applied.
            if (inputList.Count <= number_of_threads)
            {
                resultList.Add(inputList);
                return resultList;
            }

            int totalAlarm = 0;
            int currentThread = 0;
            foreach (var alarmItem in inputList)
            {
                // Example with a thread count of 8 and 250 alarms: items 0 to 95 form 12 chunks of
                // 8, and items 96 to 99 form a 13th chunk. At item 100 that chunk is closed, and
                // items 100 to 249 (150 alarms) go to _PendingAlarmItems.
                if (currentThread < number_of_threads && totalAlarm < 100)
                {
                    childList.Add(alarmItem);
                    currentThread++;
                }
                else
                {
                    // Below item 100, reaching this branch means the current chunk already holds
                    // number_of_threads items. It is closed and a new chunk starts with this item,
                    // so currentThread restarts at 1 rather than 0.
                    if (totalAlarm < 100)
                    {
                        resultList.Add(childList);
                        childList = new List<AlarmItemResult>();
                        childList.Add(alarmItem);
                        currentThread = 1;
                    }
                    else if (totalAlarm == 100)
                    {
                        resultList.Add(childList);
                        childList = new List<AlarmItemResult>();
                        _PendingAlarmItems.Add(alarmItem);
                    }
                    else
                    {
                        _PendingAlarmItems.Add(alarmItem);
                    }
                }

                totalAlarm++;
            }
            // The final partial chunk is added here only when _PendingAlarmItems is empty. Past
            // item 100 it was already added in the totalAlarm == 100 branch, and the new empty
            // chunk must not be added.
            if (childList.Count > 0 && _PendingAlarmItems.Count == 0) resultList.Add(childList);
            return resultList;
        }
        /// <summary>
        /// Gates a past-event search and returns false after showing a dialog. Outside quick-search
        /// mode, the custom range must have From not later than To and must span at most 31 days;
        /// for example, 31.5 days is rejected. The camera and filter check runs only after the
        /// dates pass.
        /// </summary>
        private bool ValidSectionSearchRequest()
        {
            if (!IsQuickSearchDate)
            {
                if ((SearchTimePastEventModel.DateFrom > SearchTimePastEventModel.DateTo) || ((SearchTimePastEventModel.DateTo - SearchTimePastEventModel.DateFrom).TotalDays > 31))
                {
                    MessageBoxView messageDialog = new MessageBoxView(Resources.InvalidTimeRange, string.Empty, Constants.MessageLayoutType.OKLayout);
                    messageDialog.ShowDialog();
                    return false;
                }
            }

            if (!IsValidCameraSearchRequest())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true when the search may proceed. Internally, result means "error found", and it
        /// is inverted on return. For each active filter, it looks for a SupportedCameraList entry
        /// whose SupportedValue equals the lower-case type name. The filter passes only when an
        /// entry exists and its IsSupportedAppChecked is anything other than false.
        /// </summary>
        private bool IsValidCameraSearchRequest()
        {
            var result = false;
            var selectMessage = string.Empty;
            var title = string.Empty;
            foreach (KeyValuePair<Constants.SystemType, bool> kvp in this.GetFilterControlStatus())
            {
                if (Convert.ToBoolean(kvp.Value))
                {
                    // Check Is Supported Camera
                    SupportedCameraModel fountItem = null;
                    fountItem = CameraSearchModel.SupportedCameraList.FirstOrDefault(a => a.SupportedValue.Equals(kvp.Key.ToString().ToLower()));
                    if (fountItem != null && fountItem.IsSupportedAppChecked != false)
                    {
                        continue;
                    }

                    // A filter that is on but has no enabled supported camera marks the request
                    // invalid. The type-specific message is chosen below, and the loop stops at
                    // the first type that produced a message.
                    result = true;
                    title = Resources.NoCameraFilterSelect;
                    switch (kvp.Key)
                    {
                        case Constants.SystemType.Face:
                            selectMessage = Resources.NoFaceCameraSelectMessage;
                            break;
                        case Constants.SystemType.People:
                            selectMessage = Resources.NoPeopleCameraSelectMessage;
                            break;
                        case Constants.SystemType.Vehicle:
                            selectMessage = Resources.NoVehicleCameraSelectMessage;
                            break;
                        case Constants.SystemType.Aivmd:
                            selectMessage = Resources.NoAIVMDCameraSelectMessage;
                            break;
                        case Constants.SystemType.Sound:
                            selectMessage = Resources.NoSoundCameraSelectMessage;
                            break;
                        case Constants.SystemType.LPR:
                            selectMessage = Resources.LPRFilter;
                            break;
                        case Constants.SystemType.VCA:
                            selectMessage = Resources.NoVCACameraSelectMessage;
                            break;
                        case Constants.SystemType.AccessControl:
                            selectMessage = Resources.AccessControlFilter;
                            break;
                        case Constants.SystemType.Anomaly:
                            selectMessage = Resources.NoAnomalyCameraSelectMessage;
                            break;
                        case Constants.SystemType.Custom:
                            selectMessage = Resources.NoCustomCameraSelectMessage;
                            break;
                        case Constants.SystemType.Genesis:
                            selectMessage = $"{DraroDexFactory.CurrentUser.OCRFilterDisplayName} {Resources.Filter}";
                            break;
                        case Constants.SystemType.Container:
                            selectMessage = Resources.NoContainerCameraSelectMessage;
                            break;
                        case Constants.SystemType.Occupancy:
                            selectMessage = Resources.NoOccupancyCameraSelectMessage;
                            break;
                    }

                    if (!string.IsNullOrEmpty(selectMessage)) break;

                }
            }

            // When no filter failed but no camera at all is checked, the generic message is shown.
            // The title stays empty in this case, because it is only set for filter failures.
            var isAll = CheckStatusAllCamera();
            if (!result && isAll)
            {
                selectMessage = Resources.NoCameraSelectMessage;
                result = true;
            }

            if (result)
            {
                MessageBoxView messageDialog = new MessageBoxView(selectMessage, string.Empty, Constants.MessageLayoutType.OKLayout, title);
                messageDialog.ShowDialog();
            }
            return !result;
        }

        /// <summary>
        /// Determine if all cameras are unchecked.
        /// </summary>
        /// <returns></returns>
        private bool CheckStatusAllCamera()
        {
            // Returns true when no camera is checked. An empty server list also counts as all
            // unchecked, which happens for a tab other than PastEventTab or a missing
            // CameraSearchModel. Only an IsChecked value of true counts as checked, and the scan
            // stops at the first one found.
            var isAllCam = true;
            var lstServer = new List<ServerViewModel>();
            switch (this.SelectedTab)
            {
                case Constants.EventMonitorTabSelected.PastEventTab:
                    if (CameraSearchModel != null && CameraSearchModel.Servers != null)
                    {
                        lstServer = CameraSearchModel.Servers.ToList();
                    }
                    break;
            }
            foreach (var server in lstServer)
            {
                foreach (var cam in server.CameraInfo)
                {
                    if (cam.IsChecked == true)
                    {
                        isAllCam = false;
                        break;
                    }
                }
                if (!isAllCam) break;
            }
            return isAllCam;
        }

        /// <summary>
        /// Maps each existing past-event filter model to its IsOnFilter flag, keyed by system type,
        /// with OCR stored under Genesis. Null models are left out. Any tab other than PastEventTab
        /// yields an empty dictionary, so IsValidCameraSearchRequest then only checks cameras.
        /// </summary>
        public Dictionary<Constants.SystemType, bool> GetFilterControlStatus()
        {
            Dictionary<Constants.SystemType, bool> statusControl = new Dictionary<Constants.SystemType, bool>();
            switch (this.SelectedTab)
            {
                case Constants.EventMonitorTabSelected.PastEventTab:
                    if (this.FacePastEventModel != null)
                    {
                        statusControl.Add(Constants.SystemType.Face, this.FacePastEventModel.IsOnFilter);
                    }
                    if (this.PeoplePastEventModel != null)
                    {
                        statusControl.Add(Constants.SystemType.People, this.PeoplePastEventModel.IsOnFilter);
                    }
                    if (this.VehiclePastEventModel != null)
                    {
                        statusControl.Add(Constants.SystemType.Vehicle, this.VehiclePastEventModel.IsOnFilter);
                    }
                    if (this.AIVMDPastEventModel != null)
                    {
                        statusControl.Add(Constants.SystemType.Aivmd, this.AIVMDPastEventModel.IsOnFilter);
                    }
                    if (this.SoundPastEventModel != null)
                    {
                        statusControl.Add(Constants.SystemType.Sound, this.SoundPastEventModel.IsOnFilter);
                    }
                    if (this.LPRPastEventModel != null)
                    {
                        statusControl.Add(Constants.SystemType.LPR, this.LPRPastEventModel.IsOnFilter);
                    }
                    if (this.VCAEventSearchModel != null)
                    {
                        statusControl.Add(Constants.SystemType.VCA, this.VCAEventSearchModel.IsOnFilter);
                    }
                    if (this.AnomalyPastEventModel != null)
                    {
                        statusControl.Add(Constants.SystemType.Anomaly, this.AnomalyPastEventModel.IsOnFilter);
                    }
                    if (this.CustomPastEventModel != null)
                    {
                        statusControl.Add(Constants.SystemType.Custom, this.CustomPastEventModel.IsOnFilter);
                    }
                    if (this.OCRPastEventModel != null)
                    {
                        statusControl.Add(Constants.SystemType.Genesis, this.OCRPastEventModel.IsOnFilter);
                    }
                    if (this.ContainerPastEventModel != null)
                    {
                        statusControl.Add(Constants.SystemType.Container, this.ContainerPastEventModel.IsOnFilter);
                    }
                    if (this.OccupancyPastEventModel != null)
                    {
                        statusControl.Add(Constants.SystemType.Occupancy, this.OccupancyPastEventModel.IsOnFilter);
                    }
                    break;
            }
            return statusControl;
        }

        private void ClearAlarmResultList()
        {
            // With a result model present, this hides the centre search button, closes playback
            // and detail, zeroes every counter and clears the three result collections. It then
            // refreshes the summary text to zero results and stops the background alarm thread.
            // The list is scrolled to the top even when there is no result model.
            if (PastEventResultModel != null)
            {
                DisplaySearchButtonCenterScreen(true);
                PastEventResultModel.IsVisiblePlaybackPanel = false;
                PastEventResultModel.CloseDetailAlarmItem(true);

                PastEventResultModel.ResultCount = 0;
                PastEventResultModel.TotalResultCount = 0;
                PastEventResultModel.TotalAIAlarm = 0;
                PastEventResultModel.TotalLPREvent = 0;
                PastEventResultModel.TotalVCAEvent = 0;
                PastEventResultModel.TotalAccessControlAlarm = 0;


                if (this.PastEventResultModel.AlarmResults != null) this.PastEventResultModel.AlarmResults.Clear();
                if (this.PastEventResultModel.ClonedAlarmResults != null) this.PastEventResultModel.ClonedAlarmResults.Clear();
                if (PastEventResultModel.ListAlarmModelResult != null) PastEventResultModel.ListAlarmModelResult.Clear();

                UpdateResultSearchContent(PastEventResultModel.ResultCount,  PastEventResultModel.TotalResultCount);
                this.StopThreadGetAlarmBackground();
            }
            CallBack.ScrollToTopCB();
        }

        /// <summary>
        /// Update detection statistic content 
        /// </summary>
        /// <param name="resultCount"></param>
        /// <param name="totalResultCount"></param>
        public void UpdateResultSearchContent(int resultCount, int totalResultCount)
        {

            // The summary text is set through Dispatcher.Invoke, so this can be called from worker
            // threads, and it blocks until the UI thread has applied it.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Totals above 5000 are shown as capped. For example, 250 of 7200 gives
                // "250/5000+". Only during a continued search past 5000, for example 5200 of 7200,
                // does it show "5200/7200". Totals up to 5000 use the "x of y" form.
                if (totalResultCount > 5000)
                {
                    if (_IsContinueSearch && resultCount > 5000)
                        this.PastEventResultModel.ResultSearchContent = $"{resultCount}/{totalResultCount} {Resources.Results}";
                    else this.PastEventResultModel.ResultSearchContent = $"{resultCount}/{5000}+ {Resources.Results}";
                }
                else
                {


                    this.PastEventResultModel.ResultSearchContent = $"{resultCount} {Resources.OfResult} {totalResultCount} {Resources.Results}";
                }
            });
        }

        /// <summary>
        /// Stops a running search in this order: it cancels the thumbnail token, asks each AI
        /// server to end its search session, clears the loading and load-more state, raises the
        /// size-changed callback, and finally stops the background thread.
        /// </summary>
        private void CancelSearchAlarmRequest(bool isCancelClicked = false)
        {

            // Cancel Search Thumbnail Task
            if (_CancelTokenPastEventTab != null) _CancelTokenPastEventTab.Cancel();


            // Cancel the search session on each AI server
            if (_SessionIDByAIServer != null && _SessionIDByAIServer.Count > 0)
            {
                // Removing entries with TryRemove while enumerating is allowed because
                // _SessionIDByAIServer is a ConcurrentDictionary. A session is removed only when
                // its server returned a response, so a failed cancel keeps that session ID.
                foreach (var item in _SessionIDByAIServer)
                {
                    var serverName = item.Key;
                    var sessionId = item.Value;
                    if (!string.IsNullOrEmpty(serverName) && !string.IsNullOrEmpty(sessionId))
                    {
                        var request = new Domain.Request.ThumbnailRequest.CancelSearchThumbnailRequest
                        {
                            search_session_id = sessionId
                        };

                        BaseResponse response = null;

                        var messageId = Guid.NewGuid();
                        // In proxy mode, the cancel request is wrapped in a message that is
                        // registered in the shared DraroDexMessage list, sent through the
                        // third-party callback, and awaited with a limit of 30. Any response is
                        // read back by MessageId. The message is removed from the shared list only
                        // when a response was found.
                        if (Utilities.GetNetworkCommunicationMode() == (int)Constants.NetworkCommunicationMode.Proxy)
                        {
                            var cancelMessage = new iAGMessage { MessageId = messageId, ServerName = serverName, Request = request, ApiName = "CancelThumbnailSearchResult" };
                            DraroDexFactory.DraroDexMessage.Add(cancelMessage);
                            if (cancelMessage.Response == null)
                            {
                                DraroDexFactory.SendRequestTo3rdServerCB(cancelMessage);
                                Utilities.WaitForReceiveRespone(cancelMessage, 30);
                            }
                            var progressingMessage = Utilities.GetProgressingMessage(messageId);
                            if (progressingMessage != null && progressingMessage.Response != null)
                            {
                                response = (BaseResponse)JsonConvert.DeserializeObject(progressingMessage.Response.ToString(), typeof(BaseResponse));
                                DraroDexFactory.DraroDexMessage.Remove(cancelMessage);
                            }
                        }
                        else
                        {
                            response = RequestApi.GetInstance().CancelThumbnailSearchResult(request, serverName);
                        }

                        if (response != null)
                        {
                            _SessionIDByAIServer.TryRemove(serverName, out sessionId);
                        }
                    }
                }

            }


            this.IsCancelRequestSearch = true;
            this.IsLoadingDataPastEventTab = false;
            PastEventResultModel.IsDisplayLoadMoreButton = false;
            this.OnHandleEventMonitorSizeChanged?.Invoke();
            StopThreadGetAlarmBackground();
        }

        private void StopThreadGetAlarmBackground()
        {
            // The running flags are cleared before the thread is aborted. The thread reference is
            // set to null so that a later call finds nothing to stop.
            _IsPastEventThreadRunning = false;
            _IsGettingAlarmPastEvent = false;
            if (_SearchPastAlarmItemThread != null)
            {
                _SearchPastAlarmItemThread.Abort();
                _SearchPastAlarmItemThread = null;
            }
        }

        /// <summary>
        /// Switches the result view to timeline mode at index 0 and makes the timeline visible. It
        /// does nothing when the view is already visible at index 1 with the TimeLine display type.
        /// If the timeline was already visible in another state, the selected display type is set
        /// to List first. Errors are only logged.
        /// </summary>
        public void ActivePastEventTimelineDisplayMode(PastEventResultViewModel eventResultViewModel)
        {
            try
            {
                if (eventResultViewModel.IsActiveTimeline == Visibility.Visible && eventResultViewModel.ModeDisplayIndex == 1 && eventResultViewModel.ModeDisplayItemSelected.ModeDisplayType == Constants.ModeDisplayType.TimeLine)
                {
                    return;
                }
                if (eventResultViewModel.IsActiveTimeline == Visibility.Visible)
                {
                    eventResultViewModel.ModeDisplayItemSelected.ModeDisplayType = Constants.ModeDisplayType.List;
                }
                eventResultViewModel.ModeDisplayIndex = 0;
                eventResultViewModel.IsActiveTimeline = Visibility.Visible;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Returns every existing past-event filter model to its defaults, including
        /// OtherPastEventModel, which GetFilterControlStatus does not include. It then raises the
        /// size-changed callback so the filter panel can re-layout. Tabs other than PastEventTab
        /// only raise the callback.
        /// </summary>
        public void ResetFilterControlData()
        {
            switch (this.SelectedTab)
            {
                case Constants.EventMonitorTabSelected.PastEventTab:
                    if (this.FacePastEventModel != null)
                    {
                        this.FacePastEventModel.ResetValueToDefault();
                    }
                    if (this.PeoplePastEventModel != null)
                    {
                        this.PeoplePastEventModel.ResetValueToDefault();
                    }
                    if (this.AIVMDPastEventModel != null)
                    {
                        this.AIVMDPastEventModel.ResetValueToDefault();
                    }
                    if (this.SoundPastEventModel != null)
                    {
                        this.SoundPastEventModel.ResetValueToDefault();
                    }
                    if (this.OtherPastEventModel != null)
                    {
                        this.OtherPastEventModel.ResetValueToDefault();
                    }
                    if (this.LPRPastEventModel != null)
                    {
                        this.LPRPastEventModel.ResetValueToDefault();
                    }
                    if (this.VCAEventSearchModel != null)
                    {
                        this.VCAEventSearchModel.ResetValueToDefault();
                    }
                    if (this.VehiclePastEventModel != null)
                    {
                        this.VehiclePastEventModel.ResetValueToDefault();
                    }
                    if (this.AnomalyPastEventModel != null)
                    {
                        this.AnomalyPastEventModel.ResetValueToDefault();
                    }
                    if (this.CustomPastEventModel != null)
                    {
                        this.CustomPastEventModel.ResetValueToDefault();
                    }
                    if (this.OCRPastEventModel != null)
                    {
                        this.OCRPastEventModel.ResetValueToDefault();
                    }
                    if (this.ContainerPastEventModel != null)
                    {
                        this.ContainerPastEventModel.ResetValueToDefault();
                    }
                    if (this.OccupancyPastEventModel != null)
                    {
                        this.OccupancyPastEventModel.ResetValueToDefault();
                    }
                    break;
            }

            OnHandleEventMonitorSizeChanged?.Invoke();
        }

        public void ResizeItemSearch()
        {
            OnHandleEventMonitorSizeChanged?.Invoke();
        }

        public void SetCurrentFilterData()
        {

        }

        #region FaceSearch
        /// <summary>
        /// Replaces FaceAlarmDetails with a new empty bag and queues one thread-pool work item per
        /// server in ClientAPIByServer. It returns without waiting, and the bag fills in the
        /// background. serverName is declared inside the loop, so each work item captures its own
        /// server.
        /// </summary>
        public void GetAllFaceRegisteredItem()
        {
            FaceAlarmDetails = new ConcurrentBag<SectionFaceGetResponseItem>();
            for (int i = 0; i <= (RequestApi.GetInstance().ClientAPIByServer.Count - 1); i++)
            {
                var serverName = RequestApi.GetInstance().ClientAPIByServer.ElementAt(i).Key;
                ThreadPool.QueueUserWorkItem(x =>
                {
                    GetFaceMatchingListFromAIServer(serverName);
                });
            }
        }
        /// <summary>
        /// Asks one server for its registered-face list, starting at result 1 and returning up to
        /// _ResultCount items with no conditions. Results are kept only on a "true" status with a
        /// non-null MatchingList. Each item is tagged with the server name before being added to
        /// the shared ConcurrentBag. Failures are logged and add nothing.
        /// </summary>
        private void GetFaceMatchingListFromAIServer(string serverName)
        {
            try
            {
                GetMatchingRequests getMatchingRequests = new GetMatchingRequests();
                getMatchingRequests.SectionFace = new SectionFaceGetRequest();
                getMatchingRequests.SectionFace.SearchType = "list";
                getMatchingRequests.SectionFace.Result_From = "1";
                getMatchingRequests.SectionFace.Result_Count = _ResultCount.ToString();
                getMatchingRequests.SectionFace.Cond = new List<SectionFaceItemGetRequest>();
                SectionFaceGetResponse sectionFaceGetResponse = ResponseWrapper.GetFaceRegisteredFromServer(getMatchingRequests, serverName);
                if (sectionFaceGetResponse != null && sectionFaceGetResponse.StatusBody != null && ("true".Equals(sectionFaceGetResponse.StatusBody.Status)) && sectionFaceGetResponse.ResultBody != null
                    && sectionFaceGetResponse.ResultBody.MatchingList != null)
                {
                    foreach (var item in sectionFaceGetResponse.ResultBody.MatchingList)
                    {
                        item.MultiAIServerName = serverName;
                        FaceAlarmDetails.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        /// <summary>
        /// Display icon Search in Screen center when search new request and no record
        /// </summary>
        /// <param name="isBeginSearch">true: Begin Search Action; false: End search Action</param>
        public void DisplaySearchButtonCenterScreen(bool isBeginSearch)
        {
            // At the start of a search the centre button is always hidden. At the end it is shown
            // only when there are no results, including when the collection is null.
            if (this.PastEventResultModel != null)
            {
                if (isBeginSearch)
                {
                    this.PastEventResultModel.ShowSearchButtonCenter = false;
                }
                else if (this.PastEventResultModel.AlarmResults == null || this.PastEventResultModel.AlarmResults.Count < 1)
                {
                    this.PastEventResultModel.ShowSearchButtonCenter = true;
                }
                else
                {
                    this.PastEventResultModel.ShowSearchButtonCenter = false;
                }
            }
        }
        #endregion
    }
}
