/*
 * Builds the readable summary of the active past-event filters that export uses, starts an alarm
 * search in a task with follow-up work on the caller's context, and decides whether the filters or
 * checked servers allow a search. CreateExportFilterPastEvent reads the date range, the camera
 * count and every category model whose IsOnFilter is set, then stores the text in
 * PastEventResultModel.ExportHtmlFilter. InitializeSearchAlarmTask sets the search flags, runs
 * SearchAlarmRequest, then switches display mode and, in timeline mode, queues the timeline fetch
 * on the dispatcher. HasCameraChecked finds a checked server on the past-event tab and passes it
 * to IsValidServerHasCameraSuportForSection, which asks each enabled filter for cameras on that
 * server.
 */
using static DraroDex.Plugins.OSS.Common.Constants;
namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Timers;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using DraroDex.Plugins.OSS.Common;
    using DraroDex.Plugins.OSS.Common;
    using DraroDex.Plugins.OSS.Common.Utitlity;
    using DraroDex.Plugins.OSS.Common;
    using DraroDex.Plugins.OSS.Domain.Request.Common;
    using DraroDex.Plugins.OSS.Domain.Response;
    using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
    using DraroDex.Plugins.OSS.ViewModels;
    using DraroDex.Plugins.OSS.ViewModels.CameraSearch;
    using DraroDex.Plugins.OSS.Views;

    public partial class PastEventFilterSectionViewModel : AIPluginViewModel, IDisposable
    {
        #region public Method
        /// <summary>
        /// Each category block writes a heading line "Name: " and, when any items are checked, a
        /// second indented line with their names joined by ", ". Only models that are non-null with
        /// IsOnFilter set contribute. ExportHtmlFilter is assigned as the last step inside the try,
        /// so on any exception the error is logged and the previous summary stays in place.
        /// </summary>
        public void CreateExportFilterPastEvent()
        {
            try
            {
                // Three non-breaking space entities are used because plain leading spaces collapse
                // when the text is rendered as HTML.
                const string indentation = "&nbsp;&nbsp;&nbsp;";
                StringBuilder messageBuilder = new StringBuilder();

                bool isExistObjectToFilter = false;
                // Joins the current culture's short date and long time patterns, so under en-US
                // both ends of the range print as a numeric date followed by a time with seconds
                // and an AM/PM marker.
                var dateTimeFormat = $"{System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern} {System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern}";
                var dateRange = string.Intern(dateTimeFormat);
                var dateTimeTitle = string.Empty;
                // A quick search keeps only a relative range, so the start is computed from
                // SelectedTimeRange and the end is the clock time at the moment this method runs.
                if (IsQuickSearchDate)
                {
                    dateTimeTitle = $" {Utilities.GetStartDateByTimeRange(SelectedTimeRange).ToString(dateRange)} - {DateTime.Now.ToString(dateRange)}";
                }
                else
                {
                    // A custom search uses the stored From and To values as they are.
                    dateTimeTitle = $" {SearchTimePastEventModel.DateFrom.ToString(dateRange)} - {SearchTimePastEventModel.DateTo.ToString(dateRange)}";
                }

                messageBuilder.AppendLine(Properties.Resources.DateTimeTitle + " " + dateTimeTitle);
                // The Cameras resource appears twice, as the label and again as the unit after the
                // count.
                messageBuilder.AppendLine($"{Properties.Resources.Cameras}: {CameraSearchModel.TotalCameraSelected} {Properties.Resources.Cameras}");

                #region Facial
                if (FacePastEventModel != null && FacePastEventModel.IsOnFilter)
                {
                    // region filter facial
                    messageBuilder.AppendLine(Properties.Resources.Face + ": ");
                    // Tab 0 describes the face filter by an image rather than by events. The
                    // stored base64 picture is turned into report markup by
                    // ReportUtils.CreateFaceFilterImage. When no picture is set, only the heading
                    // is written.
                    if (FacePastEventModel.SelectedFaceAlarmTab == 0)
                    {
                        if (!string.IsNullOrEmpty(FacePastEventModel.CurrentBase64String))
                        {
                            messageBuilder.AppendLine($"{indentation} {ReportUtils.CreateFaceFilterImage(FacePastEventModel.CurrentBase64String)}");
                        }
                    }
                    else
                    {
                        if (FacePastEventModel.AlarmEventList != null)
                        {
                            // The Where keeps list order, so if A, B and C are listed and A and C
                            // are checked, the line reads the indent followed by " A, C".
                            var filteredEvent =
                                FacePastEventModel.AlarmEventList.Where(x => x.IsCheckedEvent)
                                    .Select(x => x.EventItemName)
                                    .ToList();
                            if (filteredEvent != null && filteredEvent.Any())
                            {
                                messageBuilder.AppendLine($"{indentation} {string.Join(", ", filteredEvent)}");
                            }
                        }
                    }
                    // The flag is set even when no item or image was written, so an enabled
                    // category always counts as present.
                    isExistObjectToFilter = true;
                }
                #endregion

                #region People
                if (PeoplePastEventModel != null && PeoplePastEventModel.IsOnFilter)
                {
                    messageBuilder.AppendLine(Properties.Resources.People + ": ");
                    // Same pattern as the face list: only items with IsCheckedEvent are named, in
                    // list order, and an enabled category with nothing checked gets just its
                    // heading.
                    var filteredEvent = PeoplePastEventModel.AlarmEventList.Where(x => x.IsCheckedEvent).Select(x => x.EventItemName).ToList();
                    if (filteredEvent != null && filteredEvent.Any())
                    {
                        messageBuilder.AppendLine($"{indentation} {string.Join(", ", filteredEvent)}");
                    }
                    isExistObjectToFilter = true;
                }
                #endregion

                #region Vehicle
                if (VehiclePastEventModel != null && VehiclePastEventModel.IsOnFilter)
                {
                    messageBuilder.AppendLine(Properties.Resources.Vehicle + ": ");
                    var filteredEvent = VehiclePastEventModel.AlarmEventList.Where(x => x.IsCheckedEvent).Select(x => x.EventItemName).ToList();
                    if (filteredEvent != null && filteredEvent.Any())
                    {
                        messageBuilder.AppendLine($"{indentation} {string.Join(", ", filteredEvent)}");
                    }
                    isExistObjectToFilter = true;
                }
                #endregion

                #region Sound
                if (SoundPastEventModel != null && SoundPastEventModel.IsOnFilter)
                {
                    messageBuilder.AppendLine(Properties.Resources.SoundEventControlTitle + ": ");
                    var filteredEvent = SoundPastEventModel.AlarmEventList.Where(x => x.IsCheckedEvent).Select(x => x.EventItemName).ToList();
                    if (filteredEvent != null && filteredEvent.Any())
                    {
                        messageBuilder.AppendLine($"{indentation} {string.Join(", ", filteredEvent)}");
                    }
                    isExistObjectToFilter = true;
                }
                #endregion

                #region AIVMD
                if (AIVMDPastEventModel != null && AIVMDPastEventModel.IsOnFilter)
                {
                    messageBuilder.AppendLine(Properties.Resources.AIVMDEventControlTitle + ": ");
                    // The AIVMD list holds two kinds of entry. Items whose AlarmType is
                    // SystemType.Aivmd are listed under DetectedType, and every other checked item
                    // is listed under AIVMDObjectType below.
                    var filteredAlarmTypes = AIVMDPastEventModel.AlarmEventList.Where(x => x.AlarmType.Equals(SystemType.Aivmd) && x.IsCheckedEvent).Select(x => x.EventItemName).ToList();
                    if (filteredAlarmTypes != null && filteredAlarmTypes.Any())
                    {
                        // Appending a newline before AppendLine leaves an empty line between the
                        // heading and each sub-line.
                        messageBuilder.Append(Environment.NewLine);
                        messageBuilder.AppendLine($"{indentation}{Properties.Resources.DetectedType}: {string.Join(", ", filteredAlarmTypes)}");
                    }

                    // The inverse of the previous predicate, so each checked item lands in exactly
                    // one of the two lines.
                    var filteredClassTypes = AIVMDPastEventModel.AlarmEventList.Where(x => !x.AlarmType.Equals(SystemType.Aivmd) && x.IsCheckedEvent).Select(x => x.EventItemName).ToList();
                    if (filteredClassTypes != null && filteredClassTypes.Any())
                    {
                        messageBuilder.Append(Environment.NewLine);
                        messageBuilder.AppendLine($"{indentation}{Properties.Resources.AIVMDObjectType}: {string.Join(", ", filteredClassTypes)}");
                    }
                    isExistObjectToFilter = true;
                }
                #endregion

                #region LPR
                if (LPRPastEventModel != null && LPRPastEventModel.IsOnFilter)
                {
                    messageBuilder.AppendLine(Properties.Resources.LPRTitle + ": ");
                    var filteredEvent = LPRPastEventModel.AlarmEventList.Where(x => x.IsCheckedEvent).Select(x => x.EventItemName).ToList();
                    if (filteredEvent != null && filteredEvent.Any())
                    {
                        messageBuilder.AppendLine($"{indentation} {string.Join(", ", filteredEvent)}");
                    }
                    isExistObjectToFilter = true;
                }
                #endregion

                #region VCA
                if (VCAEventSearchModel != null && VCAEventSearchModel.IsOnFilter)
                {
                    messageBuilder.AppendLine(Properties.Resources.VCA + ": ");
                    // VCA keeps its items in VCAAlarmEventList and names them by VCAName instead
                    // of the AlarmEventList and EventItemName used by the other categories.
                    var filteredEvent = VCAEventSearchModel.VCAAlarmEventList.Where(x => x.IsCheckedEvent).Select(x => x.VCAName).ToList();
                    if (filteredEvent != null && filteredEvent.Any())
                    {
                        messageBuilder.AppendLine($"{indentation} {string.Join(", ", filteredEvent)}");
                    }
                    isExistObjectToFilter = true;
                }
                #endregion

                #region AnomalyFilterEvent
                if (AnomalyPastEventModel != null && AnomalyPastEventModel.IsOnFilter)
                {
                    // Anomaly contributes only its heading; no item names are listed for it.
                    messageBuilder.AppendLine(Properties.Resources.AnomalyEventControlTitle + ": ");
                    isExistObjectToFilter = true;
                }
                #endregion

                #region Custom
                if (CustomPastEventModel != null && CustomPastEventModel.IsOnFilter)
                {
                    messageBuilder.AppendLine(Properties.Resources.CustomEventControlTitle + ": ");
                    var filteredEvent = CustomPastEventModel.AlarmEventList.Where(x => x.IsCheckedEvent).Select(x => x.EventItemName).ToList();
                    if (filteredEvent != null && filteredEvent.Any())
                    {
                        messageBuilder.AppendLine($"{indentation} {string.Join(", ", filteredEvent)}");
                    }
                    isExistObjectToFilter = true;
                }
                #endregion

                #region OCR
                if (OCRPastEventModel != null && OCRPastEventModel.IsOnFilter)
                {
                    // The OCR heading comes from the current user's OCRFilterDisplayName rather
                    // than from a resource string, so it follows that user setting.
                    messageBuilder.AppendLine($"{DraroDexFactory.CurrentUser.OCRFilterDisplayName}: ");
                    var filteredEvent = OCRPastEventModel.AlarmEventList.Where(x => x.IsCheckedEvent).Select(x => x.EventItemName).ToList();
                    if (filteredEvent != null && filteredEvent.Any())
                    {
                        messageBuilder.AppendLine($"{indentation} {string.Join(", ", filteredEvent)}");
                    }
                    isExistObjectToFilter = true;
                }
                #endregion

                #region Container
                if (ContainerPastEventModel != null && ContainerPastEventModel.IsOnFilter)
                {
                    messageBuilder.AppendLine($"{Properties.Resources.Container}: ");
                    var filteredEvent = ContainerPastEventModel.AlarmEventList.Where(x => x.IsCheckedEvent).Select(x => x.EventItemName).ToList();
                    if (filteredEvent != null && filteredEvent.Any())
                    {
                        messageBuilder.AppendLine($"{indentation} {string.Join(", ", filteredEvent)}");
                    }
                    isExistObjectToFilter = true;
                }
                #endregion

                #region Occupancy
                if (OccupancyPastEventModel != null && OccupancyPastEventModel.IsOnFilter)
                {
                    messageBuilder.AppendLine($"{Properties.Resources.OccupancyTitle}: ");
                    var filteredEvent = OccupancyPastEventModel.AlarmEventList.Where(x => x.IsCheckedEvent).Select(x => x.EventItemName).ToList();
                    if (filteredEvent != null && filteredEvent.Any())
                    {
                        messageBuilder.AppendLine($"{indentation} {string.Join(", ", filteredEvent)}");
                    }
                    isExistObjectToFilter = true;
                }
                #endregion


                PastEventResultModel.ExportHtmlFilter = messageBuilder.ToString();
            }
            catch (Exception ex)
            {
                DraroDex.Plugins.OSS.Common.Logs.WriteLogFile.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// The returned Task&lt;Task&gt; wraps the continuation task, which has already completed
        /// when the outer task finishes because it is awaited below. With scrollFlag true, used for
        /// loading more results, the display-mode calls are skipped and a session-timeout dialog
        /// may follow.
        /// </summary>
        private async Task<Task> InitializeSearchAlarmTask(CancellationToken token, bool scrollFlag = false)
        {
            // Set before the work starts and cleared after SearchAlarmRequest or in the timeline
            // branch; when the search is skipped for a cancel request and the mode is not
            // timeline, it stays set.
            _IsSearchScrollChanged = true;
            // The continuation is scheduled with TaskScheduler.FromCurrentSynchronizationContext,
            // which captures the caller's context. That method throws InvalidOperationException if
            // the caller has none, so this must be called from the UI thread.
            var tStartSearchTimeline = Task.Factory.StartNew(() =>
                {
                    // A pending cancel request skips the whole search body, but the continuation
                    // below still runs and may still change the display mode.
                    if (!IsCancelRequestSearch)
                    {
                        // Both limit flags are reset before each search so that results from an
                        // earlier search do not carry over.
                        _ExceedSearchResultConfig = false;
                        _SessionExceedLimit = false;
                        //get limit result search from app config
                        _NumberMaxResultConfig = Utilities.GetMaxResultSearchConfig();
                        // The search button shows Cancel while the search runs, and
                        // IsFilterDataSearchChangedWhileSearching starts false so later filter
                        // edits can be detected.
                        SearchButtonName = Properties.Resources.Cancel;
                        IsFilterDataSearchChangedWhileSearching = false;
                        IsSearching = true;
                        BaseClientApi.HasExceptionErrorRequest = false;
                        PastEventResultModel.IsDisplayLoadMoreButton = false;
                        IsLoadingDataPastEventTab = true;
                        // A scroll load keeps the current display mode and only appends results.
                        if (!scrollFlag)
                        {
                            SetDisplayMode();
                        }
                        GetCameraForTimeline();
                        // SearchAlarmRequest runs synchronously inside the task, so the
                        // continuation starts only after the request returns.
                        SearchAlarmRequest(token, scrollFlag);
                        _IsSearchScrollChanged = false;
                    }
                })
                .ContinueWith(taskTimeline =>
                {
                    // Non-scroll searches switch to the display mode for the new results before
                    // the timeline check reads ModeDisplayItemSelected.
                    if (!scrollFlag)
                    {
                        ChangedDisplayTimeLineMode();
                    }
                    // except timeline , other mode will stop execute this script.
                    if (PastEventResultModel.ModeDisplayItemSelected.ModeDisplayType == ModeDisplayType.TimeLine)
                    {
                        PastEventResultModel.IsDisplayLoadMoreButton = false;
                        // InvokeAsync only queues the timeline fetch and its operation is not
                        // awaited, so the fetch can still be pending when this method returns.
                        Application.Current.Dispatcher.InvokeAsync(() => { GetPastEventTimelineAlarm(scrollFlag); });
                        _IsSearchScrollChanged = false;
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            await tStartSearchTimeline;

            // The session-timeout dialog appears only on scroll loads, and ShowDialog blocks until
            // the user closes it, which delays the return.
            if (scrollFlag && _SessionExpiredTime)
            {
                string messageDescription = Properties.Resources.SearchSessionTimeOut;
                MessageBoxView loginMessageBox = new MessageBoxView(messageDescription, string.Empty, MessageLayoutType.OKLayout, null, true, null, false);
                loginMessageBox.ShowDialog();
            }
            return tStartSearchTimeline;
        }
     
        /// <summary>
        /// Returns false when all ten models in the first check are null; Anomaly, Custom and VCA
        /// are not part of that test. Otherwise it returns true if any filter in the second list is
        /// on, or if IsAllFilterOff reports none on. IsAllFilterOff also counts VCA, so with at
        /// least one model present the only false case is VCA being the sole filter on.
        /// </summary>
        public bool IsSearchAIAlarm()
        {
            if (FacePastEventModel == null && PeoplePastEventModel == null && VehiclePastEventModel == null && AIVMDPastEventModel == null
                && SoundPastEventModel == null && OtherPastEventModel == null && LPRPastEventModel == null && OCRPastEventModel == null
                && ContainerPastEventModel == null && OccupancyPastEventModel == null)
            {
                return false;
            }
            bool validatedFilterEvent = FacePastEventModel != null && FacePastEventModel.IsOnFilter || PeoplePastEventModel != null && PeoplePastEventModel.IsOnFilter ||
                                        VehiclePastEventModel != null && VehiclePastEventModel.IsOnFilter || AIVMDPastEventModel != null && AIVMDPastEventModel.IsOnFilter ||
                                        SoundPastEventModel != null && SoundPastEventModel.IsOnFilter || OtherPastEventModel != null && OtherPastEventModel.IsOnFilter ||
                                        AnomalyPastEventModel != null && AnomalyPastEventModel.IsOnFilter || LPRPastEventModel != null && LPRPastEventModel.IsOnFilter ||
                                        CustomPastEventModel != null && CustomPastEventModel.IsOnFilter || OCRPastEventModel != null && OCRPastEventModel.IsOnFilter ||
                                        ContainerPastEventModel != null && ContainerPastEventModel.IsOnFilter || OccupancyPastEventModel != null && OccupancyPastEventModel.IsOnFilter;
            return validatedFilterEvent || IsAllFilterOff();
        }

        /// <summary>
        /// Returns true when every non-null model has IsOnFilter false; null models count as off,
        /// so all models null gives true.
        /// </summary>
        private bool IsAllFilterOff()
        {
            return !(FacePastEventModel != null && FacePastEventModel.IsOnFilter || PeoplePastEventModel != null && PeoplePastEventModel.IsOnFilter ||
                   VehiclePastEventModel != null && VehiclePastEventModel.IsOnFilter || AIVMDPastEventModel != null && AIVMDPastEventModel.IsOnFilter ||
                   SoundPastEventModel != null && SoundPastEventModel.IsOnFilter || OtherPastEventModel != null && OtherPastEventModel.IsOnFilter ||
                   VCAEventSearchModel != null && VCAEventSearchModel.IsOnFilter || AnomalyPastEventModel != null && AnomalyPastEventModel.IsOnFilter ||
                   LPRPastEventModel != null && LPRPastEventModel.IsOnFilter || CustomPastEventModel != null && CustomPastEventModel.IsOnFilter ||
                   ContainerPastEventModel != null && ContainerPastEventModel.IsOnFilter || OccupancyPastEventModel != null && OccupancyPastEventModel.IsOnFilter ||
                   OCRPastEventModel != null && OCRPastEventModel.IsOnFilter);
        }

        /// <summary>
        /// Only the past-event tab is handled; every other tab falls through to false. Any
        /// exception, such as a server with a null ServerName, is logged with the method name and
        /// yields false.
        /// </summary>
        private bool HasCameraChecked(string serverName)
        {
            try
            {
                switch (SelectedTab)
                {
                    case EventMonitorTabSelected.PastEventTab:
                        {
                            if (CameraSearchModel == null || CameraSearchModel.Servers == null)
                            {
                                return false;
                            }
                            // A server counts as checked when IsServerChecked is true or has no
                            // value, and only false excludes it. The name match uses
                            // string.Equals, which is ordinal and case-sensitive.
                            if (CameraSearchModel.Servers.Any(s =>
                                s.ServerName.Equals(serverName) && (!s.IsServerChecked.HasValue || s.IsServerChecked.GetValueOrDefault())))
                            {
                                return IsValidServerHasCameraSuportForSection(serverName);
                            }

                            break;
                        }
                }                    
            }
            catch (Exception e)
            {
                Utilities.WriteLogException(e.Message, MethodInfo.GetCurrentMethod().Name);
                return false;
            }
            
            return false;
        }

        /// <summary>
        /// When GetFilterControlStatus reports no enabled filter, every server qualifies. Otherwise
        /// the loop stops at the first enabled filter whose camera request for this server is
        /// non-empty. For example, with Face and LPR enabled, an empty Face list and two LPR
        /// cameras, it returns true after the second CreateCameraSearchRequest call.
        /// </summary>
        public bool IsValidServerHasCameraSuportForSection(string servername)
        {
            Dictionary<SystemType, bool> filterStatus = GetFilterControlStatus();
            if (!filterStatus.Any(a =>a.Value))
            {
                return true;
            }

            foreach (var item in filterStatus)
            {
                if (item.Value)
                {
                     var listCamera = CreateCameraSearchRequest(item.Key, servername);
                     if(listCamera.Count > 0)
                        return true;
                }
            }
            // Reached only when filters are enabled and none of them returned a camera for this
            // server.
            return false;
        }
        #endregion
    }
}
