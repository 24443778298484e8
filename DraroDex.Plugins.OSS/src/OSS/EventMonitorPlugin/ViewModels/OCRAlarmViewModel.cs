/*
 * Builds the display model for one past OCR alarm by merging a search result, an optional
 * thumbnail response and the shared OCR event-item list into a multi-line details text.
 * CreateAlarmForPastTab fills the base fields and then turns the thumbnail's likelihood into a
 * percentage score and copies its plate number. It looks up a group name and branches on the alarm
 * name. For the registered and unregistered cases, SetRegisteredAlarmItem reads the same shared
 * list to mark the item as having a registered feature. Any exception is logged and yields null
 * instead of a model.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Domain.Response.AlarmResponse;
using DraroDex.Plugins.OSS.Domain.Response.LicensePlateResponse;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.Views;
using Microsoft.Xaml.Behaviors;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using Res = DraroDex.Plugins.OSS.Properties.Resources;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
    public class OCRAlarmViewModel : AlarmItemViewModel
    {
        public OCRAlarmViewModel()
        {
        }

        /// <summary>
        /// Returns null when anything inside throws, for example when alarmSearch or its AlarmName
        /// is null, so callers must handle a missing item.
        /// </summary>
        public static OCRAlarmViewModel CreateAlarmForPastTab(Constants.SystemType eventType, AlarmItemResult alarmSearch, ThumbnailResponse thumbnailResponse, DateTime alarmDate)
        {
            try
            {
                OCRAlarmViewModel alarmItem = new OCRAlarmViewModel()
                {
                    DateItem = alarmDate,
                    EventType = eventType,
                    DetectedThumbnailKey = alarmSearch.DetectedThumbnail,
                    MatchingListId = alarmSearch.MatchingListId,
                    AlarmCategory = alarmSearch.Category,
                    IsRegisteredImage = false,
                    IsRegisteredFeature = false,
                    IsRegisteredImageEmpty = true,
                    Base64Registered = null
                };

                var sb = new StringBuilder();

                // Stays 0 unless a positive likelihood arrives, and 0 is later shown as the
                // not-available text rather than "0%".
                double detectedScoreValue = 0;
                if (thumbnailResponse != null && thumbnailResponse.ResultBody != null)
                {
                    if (thumbnailResponse.ResultBody.Likelihood > 0)
                    {
                        // The likelihood is treated as a 0–1 fraction, so 0.874 becomes 87.4 here
                        // and is shown as "87%" after rounding below.
                        detectedScoreValue = (double)(thumbnailResponse.ResultBody.Likelihood * 100);
                    }

                    if (thumbnailResponse.ResultBody.LicensePlateNumber != null && !string.IsNullOrEmpty(thumbnailResponse.ResultBody.LicensePlateNumber.PlateNumber))
                    {
                        alarmItem.PlateNumber = thumbnailResponse.ResultBody.LicensePlateNumber.PlateNumber;
                    }
                }

                var groupName = string.Empty;
                // The group name comes from the first target group of the event item whose
                // MatchingListId equals the alarm's, and stays empty when there is no match.
                if (AIPluginViewModel.OCRAlarmEventItems != null && !string.IsNullOrEmpty(alarmSearch.MatchingListId))
                {
                    // Find target groups using LINQ
                    var item = (OCRAlarmEventItem)AIPluginViewModel.OCRAlarmEventItems.FirstOrDefault(x => x.MatchingListId.Equals(alarmSearch.MatchingListId));
                    if (item != null && item.TargetGroups != null && item.TargetGroups.Any())
                    {
                        groupName = item.TargetGroups.FirstOrDefault(); // Get the first target group
                    }
                }

                // The plate line comes first in the details and uses the current user's custom
                // label when one is set, otherwise the resource title.
                if (!string.IsNullOrEmpty(alarmItem.PlateNumber))
                {
                    var ocrDisplayName = string.IsNullOrEmpty(DraroDexFactory.CurrentUser.OCRCodeDisplayName) ? Res.OCRCodeTitle : DraroDexFactory.CurrentUser.OCRCodeDisplayName;
                    sb.AppendLine($"{ocrDisplayName}: {alarmItem.PlateNumber}");
                }

                // Matching is case-insensitive on the exact phrase. An unrecognised name leaves
                // EventName unset and adds no group line, so only the plate and score lines
                // remain.
                switch (alarmSearch.AlarmName.ToLower())
                {
                    case "registered code detection":
                        alarmItem.EventName = CapitalizeFirstLetter(Res.OCRRegisteredCodeDetection);
                        if (alarmSearch.LPR != null && !string.IsNullOrEmpty(alarmSearch.LPR.PlateListID))
                        {
                            // Asks the plate-list service, on the alarm's AI server, for the plate
                            // list's information, but uses its group name only as a fallback when
                            // the event items supplied none.
                            var licenseInfo =
                                ResponseWrapper.GetLicensePlateItemInformation(new DraroDex.Plugins.OSS.Domain.Request.LicensePlateRequest.GetLicensePlateRequest()
                                {
                                    PlateListID = alarmSearch.LPR.PlateListID
                                }, alarmSearch.MultiAIServerName);

                            if (licenseInfo != null && string.IsNullOrEmpty(groupName) && !string.IsNullOrEmpty(licenseInfo.GroupName))
                            {
                                groupName = licenseInfo.GroupName;
                            }
                        }
                        SetRegisteredAlarmItem(alarmItem, alarmItem.MatchingListId);
                        sb.AppendLine($"{Res.Group}: {(string.IsNullOrEmpty(groupName) ? Res.NotAvailable : groupName)}");

                        break;

                    case "unregistered code detection":
                        alarmItem.EventName = CapitalizeFirstLetter(Res.OCRUnregisteredCodeDetection);
                        SetRegisteredAlarmItem(alarmItem, alarmItem.MatchingListId);
                        sb.AppendLine($"{Res.Group}: {(string.IsNullOrEmpty(groupName) ? Res.NotAvailable : groupName)}");

                        break;

                    // Plain detection has no matching list, so it gets neither registered marking
                    // nor a group line.
                    case "code detection":
                        alarmItem.EventName = CapitalizeFirstLetter(Res.OCRCodeDetection);
                        break;
                }

                // Added for every alarm, so the details always end with a score line.
                sb.AppendLine($"{Res.DetectedScore}: {(detectedScoreValue > 0 ? string.Format("{0}%", Math.Round(detectedScoreValue, 0)) : Res.NotAvailable)}");

                var detailText = sb.ToString();

                // AppendLine ends every line with a line break, which is "\r\n" on Windows.
                // Removing "\n" first and then "\r" strips one trailing break, so "Score: 87%\r\n"
                // becomes "Score: 87%" and the last displayed line has no blank tail.
                if (detailText.EndsWith("\n")) detailText = detailText.Substring(0, detailText.LastIndexOf("\n"));
                if (detailText.EndsWith("\r")) detailText = detailText.Substring(0, detailText.LastIndexOf("\r"));

                if (!string.IsNullOrEmpty(detailText))
                    alarmItem.Details = detailText ?? "";
                else
                    alarmItem.IsDetailEmpty = true;

                return alarmItem;
            }
            catch (Exception error)
            {
                Utilities.WriteLogException(error.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }

            return null;
        }

        /// <summary>
        /// Only the first character is upper-cased and the rest is kept as is, so "registered code
        /// detection" becomes "Registered code detection". Null or empty input is returned
        /// unchanged.
        /// </summary>
        public static string CapitalizeFirstLetter(string input)
        {
            if (string.IsNullOrEmpty(input))
                return input;

            return char.ToUpper(input[0]) + input.Substring(1);
        }


        /// <summary>
        /// Marks the alarm as matched to a registered list by showing the list name as text (a
        /// feature) rather than an image. It does nothing when the list id is empty, when no event
        /// item matches, or when the item is already flagged as having a registered image.
        /// </summary>
        private static void SetRegisteredAlarmItem(OCRAlarmViewModel alarmItem, string matchingListID)
        {
            if (AIPluginViewModel.OCRAlarmEventItems != null && !string.IsNullOrEmpty(matchingListID))
            {
                // Find the matching OCR registered LIcence plate using LINQ
                var item = (OCRAlarmEventItem)AIPluginViewModel.OCRAlarmEventItems.FirstOrDefault(x => x.MatchingListId.Equals(matchingListID));

                // Update alarm item properties if a match is found
                if (item != null && !alarmItem.IsRegisteredImage)
                {
                    alarmItem.RegisteredText = item.MatchingListName;
                    alarmItem.IsRegisteredImage = false;
                    alarmItem.IsRegisteredFeature = true;
                    alarmItem.IsRegisteredImageEmpty = false;
                }
            }
        }
    }
}
