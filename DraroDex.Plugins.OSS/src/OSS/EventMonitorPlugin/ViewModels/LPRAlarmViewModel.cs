/*
 * Builds the alarm row for a license plate event from one of two sources. The first source is a
 * past-search result plus its thumbnail response. The second is a live alarm event. Both builders
 * branch on the lowercased alarm name over four known alarm kinds and append "Title: value" lines
 * to a StringBuilder, then trim the final line break into Details. The static
 * AIPluginViewModel.AttributeSettings decides which optional lines and images appear, and
 * AIPluginViewModel.LPRAlarmEventItems supplies matching-list names and groups through
 * SetRegisteredAlarmItem. The past builder may fetch the registered thumbnail either through a
 * queued message with a wait or through a direct API call, depending on the network communication
 * mode.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.LicensePlateRequest;
using DraroDex.Plugins.OSS.Domain.Request.ThumbnailRequest;
using DraroDex.Plugins.OSS.Domain.Response.AlarmResponse;
using DraroDex.Plugins.OSS.Domain.Response.LicensePlateResponse;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.EventMonitorPlugin.Models;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDexFactory = DraroDex.Plugins.OSS.Common.Utitlity.DraroDexFactory;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Models.ContainerMap;
using DraroDex.Plugins.OSS.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
    public class LPRAlarmViewModel : AlarmItemViewModel
    {
        /// <summary>
        /// Backing field for IsOpenResearchPopup.
        /// </summary>
        private bool _IsOpenResearchPopup;

        // To detect redundant calls
        private bool _DisposedValue;
        /// <summary>
        /// The setter raises the change notification on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public bool IsOpenResearchPopup
        {
            get => _IsOpenResearchPopup;
            set
            {
                _IsOpenResearchPopup = value;
                OnPropertyChanged(nameof(IsOpenResearchPopup));
            }
        }

        /// <summary>
        /// Starts as an empty list in the constructor, and nothing in this file adds to it.
        /// </summary>
        public List<HighScoreAttribute> LPRAttributes { get; set; }
        public List<DataItem> States { get; set; }

        /// <summary>
        /// Each instance loads its own States list through Utilities.GetStates with the "us"
        /// argument.
        /// </summary>
        public LPRAlarmViewModel()
        {
            LPRAttributes = new List<HighScoreAttribute>();
            States = Utilities.GetStates("us");
        }

        /// <summary>
        /// Create new AlarmItemLPR item
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="alarmSearch"></param>
        /// <param name="thumbnailResponse"></param>
        /// <param name="alarmDate"></param>
        /// <returns></returns>
        public static LPRAlarmViewModel CreateAlarmForPastTab(Constants.SystemType eventType, AlarmItemResult alarmSearch, ThumbnailResponse thumbnailResponse, DateTime alarmDate)
        {
            // Any exception, including one from a remote call or a null AlarmName, is logged and
            // the method returns null, so callers must handle a null result.
            try
            {
                // Entries with Type 3 and Name "owner" or "countrystates" act as switches for the
                // optional Name and Country/State lines and for fetching the registered thumbnail.
                var attributeSettingItems = AIPluginViewModel.AttributeSettings;
                // Starts with no registered image (IsRegisteredImageEmpty true). A fetched
                // registered thumbnail or a matching-list name later replaces this state.
                var alarmItem = new LPRAlarmViewModel
                {
                    DateItem = alarmDate,
                    EventType = eventType,
                    DetectedThumbnailKey = alarmSearch.DetectedThumbnail,
                    MatchingListId = alarmSearch.MatchingListId,
                    AlarmCategory = alarmSearch.Category,
                    IsRegisteredImage = false,
                    IsRegisteredFeature = false,
                    IsRegisteredImageEmpty = true,
                    Base64Registered = null,
                };

                StringBuilder details = new StringBuilder();
                var detectScore = 0.0;
                var countryStates = string.Empty;
                // With a null response or body, the score stays 0 (shown as NotAvailable),
                // PlateNumber stays unset and countryStates stays empty.
                if (thumbnailResponse != null && thumbnailResponse.ResultBody != null)
                {
                    if (thumbnailResponse.ResultBody.Likelihood > 0)
                    {
                        // Likelihood is scaled to a percentage. For example, 0.873 becomes 87.3
                        // and the score line later shows "87%".
                        detectScore = (double)(thumbnailResponse.ResultBody.Likelihood * 100);
                    }

                    if (thumbnailResponse.ResultBody.LicensePlateNumber != null && !string.IsNullOrEmpty(thumbnailResponse.ResultBody.LicensePlateNumber.PlateNumber))
                    {
                        alarmItem.PlateNumber = thumbnailResponse.ResultBody.LicensePlateNumber.PlateNumber;
                    }

                    if (thumbnailResponse.ResultBody.LicensePlateCountry != null && !string.IsNullOrEmpty(thumbnailResponse.ResultBody.LicensePlateCountry.CountryCode))
                    {
                        var state = string.Empty;
                        var countryCode = thumbnailResponse.ResultBody.LicensePlateCountry.CountryCode.ToLower();
                        // The "/State" suffix is added only when the lowercased country code
                        // appears in AppConstant.CountryCodeSupport (compared with case-sensitive
                        // Equals) and a non-empty state is present.
                        if (AppConstant.CountryCodeSupport.Any(x => x.Equals(countryCode)) && thumbnailResponse.ResultBody.LicensePlateState != null && !string.IsNullOrEmpty(thumbnailResponse.ResultBody.LicensePlateState.State))
                        {
                            state = "/" + thumbnailResponse.ResultBody.LicensePlateState.State;
                        }
                        // The display name comes from the country whose lowercased ValueText
                        // equals the code. For example, code "US" with state "CA" gives "<display
                        // text>/CA". If no country matches, countryStates stays empty and the
                        // state is dropped.
                        var country = AIPluginViewModel.Countries.FirstOrDefault(x => x.ValueText.ToLower().Equals(countryCode));
                        if (country != null)
                        {
                            countryStates = country.DisplayText + state;
                        }
                    }
                }

                var targetGroup = string.Empty;
                // The group comes from the first TargetGroups entry of the event item whose
                // MatchingListId equals the search result's. The registered-plate branch may later
                // fill it from the plate detail if it is still empty.
                if (AIPluginViewModel.LPRAlarmEventItems != null && !string.IsNullOrEmpty(alarmSearch.MatchingListId))
                {
                    var matchingIdItem = (LPRAlarmEventItem)AIPluginViewModel.LPRAlarmEventItems.FirstOrDefault(x =>
                        x.MatchingListId.Equals(alarmSearch.MatchingListId));
                    if (matchingIdItem != null && matchingIdItem.TargetGroups != null && matchingIdItem.TargetGroups.Any())
                    {
                        targetGroup = matchingIdItem.TargetGroups[0];
                    }
                }

                // The plate line, when present, is always the first detail line.
                if (!string.IsNullOrEmpty(alarmItem.PlateNumber))
                {
                    details.AppendLine(Properties.Resources.LicensePlateTitle + ": " + alarmItem.PlateNumber);
                }

                // An alarm name outside the four cases gives an empty EventName and only the plate
                // and score lines.
                var alarmName = alarmSearch.AlarmName.ToLower();
                switch (alarmName)
                {
                    case "registered license plate detection":
                        alarmItem.EventName = Properties.Resources.LPRRegisteredLicensePlateDetection;
                        string owner = string.Empty;

                        // The registered thumbnail is fetched only when the owner attribute is
                        // checked and the result carries a registered thumbnail key.
                        var flagOwer = attributeSettingItems.Any(x => x.Type == 3 && "owner".Equals(x.Name) && x.IsChecked);
                        if (flagOwer && !string.IsNullOrEmpty(alarmSearch.RegisteredThumbnail))
                        {
                            var request = new GetThumbnailRequest()
                            {
                                ThumbnailKey = alarmSearch.RegisteredThumbnail,
                                ThumbnailInfo = "on"
                            };

                            ThumbnailResponse thumbnail = null;
                            // In Multiple mode the request is wrapped in a message, added to
                            // DraroDexFactory.DraroDexMessage and sent through the third-server
                            // callback. The method then blocks in WaitForReceiveRespone with a
                            // limit of 30 and looks the message up again by its MessageId.
                            if (Utilities.GetNetworkCommunicationMode() == (int)Constants.NetworkCommunicationMode.Multiple)
                            {
                                Guid messageId = Guid.NewGuid();
                                var message = new iAGMessage
                                {
                                    MessageId = messageId,
                                    ApiName = "GetThumbnailBase64",
                                    Request = request,
                                    ServerName = alarmSearch.MultiAIServerName,
                                    AppType = Constants.SystemType.LPR.ToString(),
                                };
                                DraroDexFactory.DraroDexMessage.Add(message);
                                DraroDexFactory.SendRequestTo3rdServerCB(message);

                                Utilities.WaitForReceiveRespone(message, 30);

                                var msgResult = Utilities.GetProgressingMessage(messageId);
                                if (msgResult != null)
                                {
                                    if (msgResult.Response != null)
                                    {
                                        // The stored response is turned back into a string and
                                        // deserialized as a ThumbnailResponse. The message leaves
                                        // the shared list only when a response arrived.
                                        thumbnail = JsonConvert.DeserializeObject<ThumbnailResponse>(msgResult.Response.ToString());

                                        DraroDexFactory.DraroDexMessage.Remove(message);
                                    }
                                }
                            }
                            else
                            {
                                // In other modes the thumbnail comes from a direct call that is
                                // tagged with the server name and the LPR system type.
                                thumbnail = RequestApi.GetInstance().GetThumbnailBase64(request, alarmSearch.MultiAIServerName, Constants.SystemType.LPR);
                            }

                            // A non-empty base64 image shows the registered picture. Otherwise
                            // SetRegisteredAlarmItem falls back to showing the matching list name
                            // as text.
                            if (thumbnail != null && thumbnail.ResultBody != null && !string.IsNullOrEmpty(thumbnail.ResultBody.ThumbnailImage))
                            {
                                alarmItem.BitmapRegistered = BaseViewModel.Base64ToImage(thumbnail.ResultBody.ThumbnailImage);
                                alarmItem.Base64Registered = thumbnail.ResultBody.ThumbnailImage;
                                alarmItem.IsRegisteredImage = true;
                                alarmItem.IsRegisteredImageEmpty = false;
                                alarmItem.IsRegisteredFeature = false;
                            }
                            else
                            {
                                SetRegisteredAlarmItem(ref alarmItem, alarmItem.MatchingListId);
                            }
                        }
                        string name = string.Empty;
                        // Owner name and group come from the plate-list detail whenever a
                        // PlateListID exists, whatever the owner setting.
                        if (alarmSearch.LPR != null && !string.IsNullOrEmpty(alarmSearch.LPR.PlateListID))
                        {
                            LicensePlateDetailResponse detailResponse = ResponseWrapper.GetLicensePlateItemInformation(new GetLicensePlateRequest()
                            {
                                PlateListID = alarmSearch.LPR.PlateListID
                            }, alarmSearch.MultiAIServerName);
                            if (detailResponse != null)
                            {
                                if (!string.IsNullOrEmpty(detailResponse.OwnerFirstName) || !string.IsNullOrEmpty(detailResponse.OwnerLastName))
                                {
                                    // First and last names are joined with a space even if one of
                                    // them is empty. For example, "Ann" and "" give "Ann ".
                                    name = detailResponse.OwnerFirstName + " " + detailResponse.OwnerLastName;
                                }

                                // The detail's GroupName is used only when the matching-list
                                // lookup found no target group.
                                if (string.IsNullOrEmpty(targetGroup) && !string.IsNullOrEmpty(detailResponse.GroupName))
                                {
                                    targetGroup = detailResponse.GroupName;
                                }
                            }
                        }

                        // When the owner attribute is checked, the Name line appears with
                        // NotAvailable even if no name was found.
                        var flagOwnerName = attributeSettingItems.Any(
                            x => x.Type == 3 && "owner".Equals(x.Name) && x.IsChecked);
                        if (flagOwnerName)
                        {
                            details.AppendLine(Properties.Resources.Name + ": " + (string.IsNullOrEmpty(name) ? Properties.Resources.NotAvailable : name));
                        }
                        // Registered plate alarms always show a Group line.
                        details.AppendLine(Properties.Resources.Group + ": " + (string.IsNullOrEmpty(targetGroup) ? Properties.Resources.NotAvailable : targetGroup));
                        var flagCountryStates = attributeSettingItems.Any(
                            x => x.Type == 3 && "countrystates".Equals(x.Name) && x.IsChecked);
                        if (flagCountryStates)
                        {
                            details.AppendLine(Properties.Resources.CountryState + ": " + (string.IsNullOrEmpty(countryStates) ? Properties.Resources.NotAvailable : countryStates));
                        }
                        break;
                    // Advanced vehicle alarms get no Group line. The registered side shows the
                    // matching list name, and the vehicle appearance line is added after the
                    // score.
                    case "registered advanced vehicle detection":
                        alarmItem.EventName = Properties.Resources.LPRRegisteredAdvancedVehicleDetection;
                        SetRegisteredAlarmItem(ref alarmItem, alarmItem.MatchingListId);
                        var flagCountryStateAVD = attributeSettingItems.Any(x => x.Type == 3 && "countrystates".Equals(x.Name) && x.IsChecked);
                        if (flagCountryStateAVD)
                        {
                            details.AppendLine(Properties.Resources.CountryState + ": " + (string.IsNullOrEmpty(countryStates) ? Properties.Resources.NotAvailable : countryStates));
                        }
                        break;
                    // Unregistered plate alarms show the matching list name, always a Group line,
                    // and optionally Country/State.
                    case "unregistered license plate detection":
                        alarmItem.EventName = Properties.Resources.LPRUnregisteredLicensePlateDetection;
                        SetRegisteredAlarmItem(ref alarmItem, alarmItem.MatchingListId);
                        details.AppendLine(Properties.Resources.Group + ": " + (string.IsNullOrEmpty(targetGroup) ? Properties.Resources.NotAvailable : targetGroup));
                        var flagCountryStatesUnregisterLP = attributeSettingItems.Any(
                            x => x.Type == 3 && "countrystates".Equals(x.Name) && x.IsChecked);
                        if (flagCountryStatesUnregisterLP)
                        {
                            details.AppendLine(Properties.Resources.CountryState + ": " + (string.IsNullOrEmpty(countryStates) ? Properties.Resources.NotAvailable : countryStates));
                        }
                        break;
                    // Plain plate detection adds only the optional Country/State line between the
                    // plate and score lines.
                    case "license plate detection":
                        alarmItem.EventName = Properties.Resources.LPRLicensePlateDetection;
                        var flagCountryStatesLPDetected = attributeSettingItems.Any(
                            x => x.Type == 3 && "countrystates".Equals(x.Name) && x.IsChecked);
                        if (flagCountryStatesLPDetected)
                        {
                            details.AppendLine(Properties.Resources.CountryState + ": " + (string.IsNullOrEmpty(countryStates) ? Properties.Resources.NotAvailable : countryStates));
                        }
                        break;
                }
                // Every alarm kind ends with the score line. The score is rounded to a whole
                // percent, or shown as NotAvailable when it is 0.
                details.AppendLine(Properties.Resources.DetectedScore + ": " + (detectScore > 0 ? string.Format("{0}%", Math.Round(detectScore, 0)) : Properties.Resources.NotAvailable));
                // This repeats the alarm-name test so that the vehicle appearance title follows
                // the score line.
                if ("registered advanced vehicle detection".Equals(alarmSearch.AlarmName.ToLower()))
                {
                    details.AppendLine(Properties.Resources.DetectVehicleAppearanceTitle ?? "");
                }
                // AppendLine ends every line with Environment.NewLine. Removing a trailing "\n"
                // and then a trailing "\r" strips one final "\r\n", so the last line has no break.
                var strDetails = details.ToString();
                if (strDetails.EndsWith("\n"))
                {
                    strDetails = strDetails.Substring(0, strDetails.LastIndexOf("\n"));
                }

                if (strDetails.EndsWith("\r"))
                {
                    strDetails = strDetails.Substring(0, strDetails.LastIndexOf("\r"));
                }

                if (!string.IsNullOrEmpty(strDetails))
                {
                    alarmItem.Details = strDetails ?? "";
                }
                else
                {
                    alarmItem.IsDetailEmpty = true;
                }

                return alarmItem;
            }
            catch (Exception ex)
            {
                // Logs the full exception text together with this method's name.
                Utilities.WriteLogException(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Create new AlarmItemLPR item for live alarm
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="alarmEvent"></param>
        /// <returns></returns>
        public static object CreateAlarmLiveEventTab(Constants.SystemType eventType, AlarmEvent alarmEvent)
        {
            // Unlike the past-tab builder, this method has no try/catch, so exceptions propagate
            // to the caller. Its return type is object even though it always returns an
            // LPRAlarmViewModel.
            var attributeSettingItems = AIPluginViewModel.AttributeSettings;

            var alarmItem = new LPRAlarmViewModel
            {
                DateItem = alarmEvent.EventTime,
                EventType = eventType,
                HasDetectedImage = false,
                AlarmCategory = alarmEvent.Category,
                IsRegisteredImage = false,
                IsRegisteredFeature = false,
                IsRegisteredImageEmpty = true,
            };

            #region Handle image
            // HasDetectedImage becomes true only when Image1Data decodes to a bitmap. The base64
            // text is kept either way.
            if (!string.IsNullOrEmpty(alarmEvent.Image1Data))
            {
                alarmItem.BitmapDetection = BaseViewModel.Base64ToImage(alarmEvent.Image1Data);
                alarmItem.Base64Detection = alarmEvent.Image1Data;
                if (alarmItem.BitmapDetection != null)
                {
                    alarmItem.HasDetectedImage = true;
                }
            }
            #endregion

            // For every alert except registered plate detection, Other2 is used directly as the
            // matching list id. For registered plates Other2 packs both ids and is split below.
            if (!alarmEvent.AlertName.ToLower().Equals("registered license plate detection"))
            {
                alarmItem.MatchingListId = alarmEvent.Other2;
            }

            StringBuilder details = new StringBuilder();
            // Other1 carries the plate number and produces the first detail line.
            if (!string.IsNullOrEmpty(alarmEvent.Other1))
            {
                alarmItem.PlateNumber = alarmEvent.Other1;
                details.AppendLine(Properties.Resources.LicensePlateTitle + ": " + alarmEvent.Other1);
            }

            switch (alarmEvent.AlertName.ToLower())
            {
                case "registered license plate detection":
                    alarmItem.EventName = Properties.Resources.LPRRegisteredLicensePlateDetection;
                    alarmItem.AlarmCategory = alarmEvent.Category;
                    var name = string.Empty;
                    // The group starts as the event Category, and the plate-list detail supplies
                    // it only when the category is empty.
                    var targetGroup = alarmItem.AlarmCategory;
                    // Other2 is split on '_'. For example, "L12_P34" gives matching list "L12" and
                    // plate list "P34", and any further parts are ignored. The detail lookup
                    // passes a null server name.
                    if (!string.IsNullOrEmpty(alarmEvent.Other2) && alarmEvent.Other2.Contains("_"))
                    {
                        var other2s = alarmEvent.Other2.Split('_');
                        if (other2s.Length > 1)
                        {
                            alarmItem.MatchingListId = other2s[0];
                            var detailResponse = ResponseWrapper.GetLicensePlateItemInformation(new GetLicensePlateRequest()
                            {
                                PlateListID = other2s[1]
                            }, null);
                            if (detailResponse != null)
                            {
                                if (!string.IsNullOrEmpty(detailResponse.OwnerFirstName) || !string.IsNullOrEmpty(detailResponse.OwnerLastName))
                                {
                                    name = detailResponse.OwnerFirstName + " " + detailResponse.OwnerLastName;
                                }

                                if (string.IsNullOrEmpty(targetGroup) && !string.IsNullOrEmpty(detailResponse.GroupName))
                                {
                                    targetGroup = detailResponse.GroupName;
                                }
                            }
                        }
                    }

                    // The owner attribute controls both the Name line and whether the live event's
                    // Image2Data becomes the registered image. The live path has no Country/State
                    // line.
                    var flagOwer = attributeSettingItems.Any(x => x.Type == 3 && "owner".Equals(x.Name) && x.IsChecked);
                    if (flagOwer)
                    {
                        details.AppendLine(Properties.Resources.Name + ": " + (string.IsNullOrEmpty(name) ? Properties.Resources.NotAvailable : name));
                        //get image registered here

                        if (!string.IsNullOrEmpty(alarmEvent.Image2Data))
                        {
                            alarmItem.BitmapRegistered = BaseViewModel.Base64ToImage(alarmEvent.Image2Data);
                            alarmItem.Base64Registered = alarmEvent.Image2Data;
                            alarmItem.IsRegisteredImage = true;
                            alarmItem.IsRegisteredImageEmpty = false;
                            alarmItem.IsRegisteredFeature = false;
                        }
                    }
                    details.AppendLine(Properties.Resources.Group + ": " + (string.IsNullOrEmpty(targetGroup) ? Properties.Resources.NotAvailable : targetGroup));
                    break;
                case "registered advanced vehicle detection":
                    alarmItem.EventName = Properties.Resources.LPRRegisteredAdvancedVehicleDetection;
                    // The category is replaced by the vehicle appearance title, which is also the
                    // only detail line after the plate.
                    alarmItem.AlarmCategory = Properties.Resources.DetectVehicleAppearanceTitle;
                    alarmItem.MatchingListId = alarmEvent.Other2;
                    details.AppendLine(Properties.Resources.DetectVehicleAppearanceTitle ?? "");
                    SetRegisteredAlarmItem(ref alarmItem, alarmEvent.Other2);
                    break;
                case "unregistered license plate detection":
                    alarmItem.EventName = Properties.Resources.LPRUnregisteredLicensePlateDetection;
                    // An empty event category falls back to the without-group title, and that
                    // value also seeds the Group line.
                    alarmItem.AlarmCategory =
                        string.IsNullOrEmpty(alarmEvent.Category) ? Properties.Resources.DetectWithoutGroupTitle : alarmEvent.Category;
                    alarmItem.MatchingListId = alarmEvent.Other2;
                    var targetGroup2 = alarmItem.AlarmCategory;
                    if (AIPluginViewModel.LPRAlarmEventItems != null && !string.IsNullOrEmpty(alarmItem.MatchingListId))
                    {
                        // This repeats SetRegisteredAlarmItem's matching-list lookup, and
                        // additionally takes the first target group when the group is still empty.
                        var matchingIdItem = (LPRAlarmEventItem)AIPluginViewModel.LPRAlarmEventItems.FirstOrDefault(x =>
                            x.MatchingListId.Equals(alarmItem.MatchingListId));
                        if (matchingIdItem != null)
                        {
                            if (!alarmItem.IsRegisteredImage)
                            {
                                alarmItem.RegisteredText = matchingIdItem.MatchingListName;
                                alarmItem.IsRegisteredImage = false;
                                alarmItem.IsRegisteredFeature = true;
                                alarmItem.IsRegisteredImageEmpty = false;
                            }

                            if (string.IsNullOrEmpty(targetGroup2) && matchingIdItem.TargetGroups != null && matchingIdItem.TargetGroups.Any())
                            {
                                targetGroup2 = matchingIdItem.TargetGroups[0];
                            }
                        }
                    }
                    details.AppendLine(Properties.Resources.Group + ": " + (string.IsNullOrEmpty(targetGroup2) ? Properties.Resources.NotAvailable : targetGroup2));
                    break;
                case "license plate detection":
                    alarmItem.EventName = Properties.Resources.LPRLicensePlateDetection;
                    // Plain detection without a plate number has no detail lines, so the row is
                    // flagged as having empty details.
                    if (string.IsNullOrEmpty(alarmEvent.Other1))
                    {
                        alarmItem.IsDetailEmpty = true;
                    }
                    break;
            }

            var strDetails = details.ToString();
            if (strDetails.EndsWith("\n"))
            {
                strDetails = strDetails.Substring(0, strDetails.LastIndexOf("\n"));
            }

            if (strDetails.EndsWith("\r"))
            {
                strDetails = strDetails.Substring(0, strDetails.LastIndexOf("\r"));
            }

            // Unlike the past-tab builder, Details is always assigned here, even when the text is
            // empty.
            alarmItem.Details = strDetails ?? "";

            // Live alarms always start with the new-alarm status.
            alarmItem.Status = Properties.Resources.AlarmStatusNew;

            return alarmItem;
        }

        /// <summary>
        /// Does nothing when the shared event list is null, the id is empty, no item matches, or a
        /// registered image is already shown. Otherwise it switches the registered area to text
        /// mode and shows the matching list name.
        /// </summary>
        private static void SetRegisteredAlarmItem(ref LPRAlarmViewModel alarmItem, string matchingListID)
        {
            if (AIPluginViewModel.LPRAlarmEventItems != null && !string.IsNullOrEmpty(matchingListID))
            {
                var matchingIdItem = (LPRAlarmEventItem)AIPluginViewModel.LPRAlarmEventItems.FirstOrDefault(x =>
                    x.MatchingListId.Equals(matchingListID));
                if (matchingIdItem != null)
                {
                    if (!alarmItem.IsRegisteredImage)
                    {
                        alarmItem.RegisteredText = matchingIdItem.MatchingListName;
                        alarmItem.IsRegisteredImage = false;
                        alarmItem.IsRegisteredFeature = true;
                        alarmItem.IsRegisteredImageEmpty = false;
                    }
                }
            }
        }

        #region IDisposable Support

        /// <summary>
        /// Only records that disposal happened, so later calls do nothing further and no resources
        /// are released here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                _DisposedValue = true;
            }
        }

        /// <summary>
        /// Public entry point for disposal. It always passes true, and no finalizer exists in this
        /// class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
