/*
 * Builds a container alarm view model for the past-events tab from a search result and its
 * thumbnail detail response. It reads the shared static AIPluginViewModel.ContainerAlarmEventItems
 * to find the alarm's matching list, taking its first target group and its list name. For
 * registered container alarms that carry a plate list ID, it also asks the server for the plate's
 * group. It assembles these values into a multi-line Details text whose lines depend on the alarm
 * name. Any exception is logged and null is returned in place of an item.
 */
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Response.AlarmResponse;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.ViewModels;
using System;
using System.Reflection;
using System.Text;
using ResponseModel = DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using System.Linq;
using DraroDex.Plugins.OSS.Domain.Request.LicensePlateRequest;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
    public class ContainerAlarmViewModel : AlarmItemViewModel
    {
        #region Constructors
        public ContainerAlarmViewModel()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Creates for past tab.
        /// </summary>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="alarmSearch">The alarm search.</param>
        /// <param name="thumbnailResponse">The thumbnail response.</param>
        /// <param name="alarmDate">The alarm date.</param>
        /// <returns></returns>
        public static ContainerAlarmViewModel CreateAlarmForPastTab(Constants.SystemType eventType, AlarmItemResult alarmSearch, ResponseModel.ThumbnailResponse thumbnailResponse, DateTime alarmDate)
        {
            // A null AlarmName makes the ToLower call in the switch throw, so that case also lands
            // in the catch and the method returns null.
            try
            {
                var alarmItem = new ContainerAlarmViewModel();
                alarmItem.DateItem = alarmDate;
                alarmItem.EventType = eventType;
                alarmItem.DetectedThumbnailKey = alarmSearch.DetectedThumbnail;
                alarmItem.MatchingListId = alarmSearch.MatchingListId;
                alarmItem.AlarmCategory = alarmSearch.Category;
                // These start with no registered image or feature; SetRegisteredAlarmItem may
                // later switch IsRegisteredFeature on for the registered and unregistered cases.
                alarmItem.IsRegisteredImage = false;
                alarmItem.IsRegisteredFeature = false;
                alarmItem.IsRegisteredImageEmpty = true;
                alarmItem.Base64Registered = null;

                var detailBuilder = new StringBuilder();
                // Zero stands for "no score": the score line prints NotAvailable unless the value
                // ends up above zero.
                double detecedScore = 0;

                // Get detected Score and License plate from details API
                string sizeCode = string.Empty;
                if (thumbnailResponse != null && thumbnailResponse.ResultBody != null)
                {
                    // Get detected Score
                    if (thumbnailResponse.ResultBody.Likelihood > 0)
                    {
                        // Likelihood is a fraction, so 0.873 becomes 87.3 here and is rounded to
                        // "87%" when the score line is written.
                        detecedScore = (double)(thumbnailResponse.ResultBody.Likelihood * 100);
                    }

                    // Get license data
                    if(thumbnailResponse.ResultBody.LicensePlateNumber != null && 
                        !string.IsNullOrEmpty(thumbnailResponse.ResultBody.LicensePlateNumber.PlateNumber))
                    {
                        alarmItem.PlateNumber = thumbnailResponse.ResultBody.LicensePlateNumber.PlateNumber;
                    }

                    // SizeCode may be null or empty; each size line treats both the same and
                    // prints NotAvailable.
                    sizeCode = thumbnailResponse.ResultBody.SizeCode;
                }

                // Get groups
                string targetGroup = string.Empty;
                // The `as` cast gives null for an entry that matches the ID but is not a
                // ContainerAlarmEventItem, so no group is taken from it.
                if(AIPluginViewModel.ContainerAlarmEventItems != null &&
                    !string.IsNullOrEmpty(alarmSearch.MatchingListId))
                {
                    var alarmTypeItem = AIPluginViewModel.ContainerAlarmEventItems
                                    .FirstOrDefault(x => x.MatchingListId.Equals(alarmSearch.MatchingListId))
                                    as ContainerAlarmEventItem;
                    if(alarmTypeItem != null && 
                        alarmTypeItem.TargetGroups != null && 
                        alarmTypeItem.TargetGroups.Any())
                    {
                        // Only the first target group is shown, even when the list holds several.
                        targetGroup = alarmTypeItem.TargetGroups[0];
                    }
                }

                // Append header detail
                if(!string.IsNullOrEmpty(alarmItem.PlateNumber))
                {
                    // The container code line goes first and appears only when the thumbnail
                    // response supplied a plate number.
                    detailBuilder.AppendLine(Properties.Resources.ContainerCodeTitle + ": " + alarmItem.PlateNumber);
                }

                // The name is lowercased, so matching ignores case; a name not listed gets no
                // EventName and no size line, leaving only the score line.
                switch (alarmSearch.AlarmName.ToLower())
                {
                    case "container detection":
                        alarmItem.EventName = Properties.Resources.ContainerDetection;
                        detailBuilder.AppendLine(Properties.Resources.ConainerSizeCodeTitle + ": " + (string.IsNullOrEmpty(sizeCode) ? Properties.Resources.NotAvailable : sizeCode));
                        break;
                    case "registered advanced container detection":
                        alarmItem.EventName = Properties.Resources.ContainerRegisteredAdvancedDetection;
                        // Fills RegisteredText from the matching list's name, so the item shows as
                        // a registered feature.
                        SetRegisteredAlarmItem(ref alarmItem, alarmItem.MatchingListId);
                        detailBuilder.AppendLine(Properties.Resources.ConainerSizeCodeTitle + ": " + (string.IsNullOrEmpty(sizeCode) ? Properties.Resources.NotAvailable : sizeCode));
                        break;
                    case "registered container detection":
                        alarmItem.EventName = Properties.Resources.ContainerRegisteredDetection;
                        if (alarmSearch.LPR != null &&
                            !string.IsNullOrEmpty(alarmSearch.LPR.PlateListID))
                        {
                            // This is a server call to the AI server named in the result; it runs
                            // only when the result carries an LPR plate list ID.
                            var responseItem = ResponseWrapper.GetLicensePlateItemInformation(new GetLicensePlateRequest()
                            {
                                PlateListID = alarmSearch.LPR.PlateListID
                            }, alarmSearch.MultiAIServerName);
                            if (responseItem != null)
                            {
                                // The server's group name is used only as a fallback when no
                                // target group came from the local event items.
                                if (string.IsNullOrEmpty(targetGroup))
                                {
                                    if (!string.IsNullOrEmpty(responseItem.GroupName))
                                    {
                                        targetGroup = responseItem.GroupName;
                                    }
                                }
                            }
                        }
                        SetRegisteredAlarmItem(ref alarmItem, alarmItem.MatchingListId);
                        detailBuilder.AppendLine(Properties.Resources.ConainerSizeCodeTitle + ": " + (string.IsNullOrEmpty(sizeCode) ? Properties.Resources.NotAvailable : sizeCode));
                        detailBuilder.AppendLine(Properties.Resources.Group + ": " + (string.IsNullOrEmpty(targetGroup) ? Properties.Resources.NotAvailable : targetGroup));
                        break;
                    case "unregistered container detection":
                        alarmItem.EventName = Properties.Resources.ContainerUnRegisteredDetection;
                        // The lookup repeats the one above and only fills the group if it is still
                        // empty.
                        if (AIPluginViewModel.ContainerAlarmEventItems != null &&
                            !string.IsNullOrEmpty(alarmItem.MatchingListId))
                        {
                            var alarmTypeItem = AIPluginViewModel.ContainerAlarmEventItems
                                            .FirstOrDefault(x => x.MatchingListId.Equals(alarmSearch.MatchingListId))
                                            as ContainerAlarmEventItem;
                            if(alarmTypeItem != null &&
                                string.IsNullOrEmpty(targetGroup) &&
                                alarmTypeItem.TargetGroups != null &&
                                alarmTypeItem.TargetGroups.Any())
                            {
                                targetGroup = alarmTypeItem.TargetGroups[0];
                            }
                        }
                        SetRegisteredAlarmItem(ref alarmItem, alarmItem.MatchingListId);
                        detailBuilder.AppendLine(Properties.Resources.ConainerSizeCodeTitle + ": " + (string.IsNullOrEmpty(sizeCode) ? Properties.Resources.NotAvailable : sizeCode));
                        detailBuilder.AppendLine(Properties.Resources.Group + ": " + (string.IsNullOrEmpty(targetGroup) ? Properties.Resources.NotAvailable : targetGroup));
                        break;
                }

                // The score line is always appended, so the finished text always holds at least
                // this line.
                detailBuilder.AppendLine(Properties.Resources.DetectedScore + ": " + (detecedScore > 0 ? string.Format("{0}%", Math.Round(detecedScore, 0)) : Properties.Resources.NotAvailable));

                // Add note for registered advanced container detection
                if(alarmSearch.AlarmName.ToLower() == "registered advanced container detection".ToLower())
                {
                    // If the resource is null, an empty line is appended and later trimmed.
                    detailBuilder.AppendLine(Properties.Resources.DetectByContainerDetails??"");
                }

                string detail = detailBuilder.ToString();
                // AppendLine ends each line with Environment.NewLine, so "A\r\n" first loses "\n"
                // to become "A\r" and then loses "\r" to become "A"; the order of these two steps
                // matters.
                if (detail.EndsWith("\n")) detail = detail.Substring(0, detail.LastIndexOf("\n"));
                if (detail.EndsWith("\r")) detail = detail.Substring(0, detail.LastIndexOf("\r"));
                if (!string.IsNullOrEmpty(detail))
                {
                    alarmItem.Details = detail ?? "";
                }
                else
                {
                    alarmItem.IsDetailEmpty = true;
                }
                return alarmItem;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Sets the registered alarm item.
        /// </summary>
        /// <param name="alarmItem">The alarm item.</param>
        /// <param name="matchingListID">The matching list identifier.</param>
        private static void SetRegisteredAlarmItem(ref ContainerAlarmViewModel alarmItem, string matchingListID)
        {
            // Does nothing when the event list is not loaded or the ID is empty.
            if (AIPluginViewModel.ContainerAlarmEventItems != null && !string.IsNullOrEmpty(matchingListID))
            {
                // Same lookup as in CreateAlarmForPastTab: the first entry with an equal
                // MatchingListId, cast with `as`.
                var alarmTypeItem = AIPluginViewModel.ContainerAlarmEventItems
                    .FirstOrDefault(x => x.MatchingListId.Equals(matchingListID)) as EventMonitorPlugin.ViewModels.AlarmItem.ContainerAlarmEventItem;
                // Items built by CreateAlarmForPastTab start with IsRegisteredImage false, so for
                // them only a found entry is needed.
                if (alarmTypeItem != null && !alarmItem.IsRegisteredImage)
                {
                    // The list's name becomes the registered label, and the flags change from "no
                    // registered image" to "registered feature, not empty".
                    alarmItem.RegisteredText = alarmTypeItem.MatchingListName;
                    alarmItem.IsRegisteredImage = false;
                    alarmItem.IsRegisteredFeature = true;
                    alarmItem.IsRegisteredImageEmpty = false;
                }
            }
        }

        #endregion
    }
}
