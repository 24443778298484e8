/*
 * Builds the Past Event timeline view: time headers from sorted alarm results, one row of aligned
 * cells per checked camera, and an append path that extends both when more results load on scroll.
 * GetPastEventTimelineAlarm drives it and builds headers before rows, because the row builders
 * walk ListTimeHeader by index. ListCamera, filled by GetCameraForTimeline from capability and
 * filter checks, decides which rows exist. The header builders share _CurrentHeaderDate,
 * _TimelineShownResultCount and _TimelineNextHeaderId, so an append continues where the last build
 * stopped and needs a full build first. The filter-order lookup, search button brush and display
 * mode choice round out the filter section's state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Common.Logs;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.ViewModels.CameraSearch;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
    public partial class PastEventFilterSectionViewModel : AIPluginViewModel, IDisposable
    {
        /// <summary>
        /// Returns the filter section just before filterBorderItem in the Past Event tab's fixed
        /// order, or None. Each non-null section model registers its key once with an order value,
        /// and the method then takes the entry with the highest value below the current one.
        /// Example: with DatetimeSearch (1), CameraSearch (2) and FaceSearch (3) registered,
        /// FaceSearch gives CameraSearch and DatetimeSearch gives None. An unregistered
        /// filterBorderItem yields a default entry whose value is 0, so nothing lies below it and
        /// None comes back. Any other tab returns None without looking at the map.
        /// </summary>
        public Constants.FilterSearchItemType FindFilterControlTarget(Constants.FilterSearchItemType filterBorderItem, Constants.EventMonitorTabSelected selectedTab)
        {
            // This method only adds entries and never updates or removes them, so a slot
            // registered once keeps its value here even if its model later becomes null.
            if (PastEventFilter == null) { PastEventFilter = new Dictionary<string, int>(); }

            if (selectedTab == Constants.EventMonitorTabSelected.PastEventTab)
            {
                if (CameraSearchModel != null)
                {
                    // The ContainsKey guard keeps Add from throwing on a repeat call, since
                    // Dictionary.Add rejects a duplicate key.
                    if (!PastEventFilter.ContainsKey(Constants.FilterSearchItemRange.CameraSearch.ToString()))
                    {
                        PastEventFilter.Add(Constants.FilterSearchItemRange.CameraSearch.ToString(), 2);
                    }
                }

                if (SearchTimePastEventModel != null)
                {
                    if (!PastEventFilter.ContainsKey(Constants.FilterSearchItemRange.DatetimeSearch.ToString()))
                    {
                        PastEventFilter.Add(Constants.FilterSearchItemRange.DatetimeSearch.ToString(), 1);
                    }
                }

                if (FacePastEventModel != null)
                {
                    if (!PastEventFilter.ContainsKey(Constants.FilterSearchItemRange.FaceSearch.ToString()))
                    {
                        PastEventFilter.Add(Constants.FilterSearchItemRange.FaceSearch.ToString(), 3);
                    }
                }

                if (PeoplePastEventModel != null)
                {
                    if (!PastEventFilter.ContainsKey(Constants.FilterSearchItemRange.PeopleSearch.ToString()))
                    {
                        PastEventFilter.Add(Constants.FilterSearchItemRange.PeopleSearch.ToString(), 4);
                    }
                }

                if (VehiclePastEventModel != null)
                {
                    if (!PastEventFilter.ContainsKey(Constants.FilterSearchItemRange.VehicleSearch.ToString()))
                    {
                        PastEventFilter.Add(Constants.FilterSearchItemRange.VehicleSearch.ToString(), 5);
                    }
                }

                if (AIVMDPastEventModel != null)
                {
                    if (!PastEventFilter.ContainsKey(Constants.FilterSearchItemRange.AIVMDAlarmEvent.ToString()))
                    {
                        PastEventFilter.Add(Constants.FilterSearchItemRange.AIVMDAlarmEvent.ToString(), 6);
                    }
                }

                if (SoundPastEventModel != null)
                {
                    if (!PastEventFilter.ContainsKey(Constants.FilterSearchItemRange.SoundAlarmEvent.ToString()))
                    {
                        PastEventFilter.Add(Constants.FilterSearchItemRange.SoundAlarmEvent.ToString(), 7);
                    }
                }

                if (OtherPastEventModel != null)
                {
                    if (!PastEventFilter.ContainsKey(Constants.FilterSearchItemRange.OtherAlarmEvent.ToString()))
                    {
                        PastEventFilter.Add(Constants.FilterSearchItemRange.OtherAlarmEvent.ToString(), 8);
                    }
                }

                if (LPRPastEventModel != null)
                {
                    if (!PastEventFilter.ContainsKey(Constants.FilterSearchItemRange.LPRSearch.ToString()))
                    {
                        PastEventFilter.Add(Constants.FilterSearchItemRange.LPRSearch.ToString(), 9);
                    }
                }

                if (VCAEventSearchModel != null)
                {
                    if (!PastEventFilter.ContainsKey(Constants.FilterSearchItemRange.VCAEvent.ToString()))
                    {
                        PastEventFilter.Add(Constants.FilterSearchItemRange.VCAEvent.ToString(), 14);
                    }
                }

                if (CustomPastEventModel != null)
                {
                    if (!PastEventFilter.ContainsKey(Constants.FilterSearchItemRange.CustomAlarmEvent.ToString()))
                    {
                        PastEventFilter.Add(Constants.FilterSearchItemRange.CustomAlarmEvent.ToString(), 11);
                    }
                }

                if (OCRPastEventModel != null)
                {
                    if (!PastEventFilter.ContainsKey(Constants.FilterSearchItemRange.OCREvent.ToString()))
                    {
                        PastEventFilter.Add(Constants.FilterSearchItemRange.OCREvent.ToString(), 12);
                    }
                }

                if (ContainerPastEventModel != null)
                {
                    if (!PastEventFilter.ContainsKey(Constants.FilterSearchItemRange.ContainerEvent.ToString()))
                    {
                        PastEventFilter.Add(Constants.FilterSearchItemRange.ContainerEvent.ToString(), 13);
                    }
                }

                if (OccupancyPastEventModel != null)
                {
                    if (!PastEventFilter.ContainsKey(Constants.FilterSearchItemRange.OccupancyEvent.ToString()))
                    {
                        PastEventFilter.Add(Constants.FilterSearchItemRange.OccupancyEvent.ToString(), 16);
                    }
                }

                // Keys are matched as strings, so the FilterSearchItemType name must equal the
                // FilterSearchItemRange name used as the key.
                var currentFilter = PastEventFilter.Where(x => x.Key.ToString() == filterBorderItem.ToString()).FirstOrDefault();
                // OrderBy then LastOrDefault picks the largest value below the current one; with
                // no such entry it yields a default pair whose Value of 0 leads to None below.
                var prevFilter = PastEventFilter.Where(x => x.Value < currentFilter.Value).OrderBy(y => y.Value).LastOrDefault();

                // Enum.Parse throws when the key name has no member in FilterSearchItemType, so
                // every registered range name needs a matching item type name.
                return prevFilter.Value == 0 ? Constants.FilterSearchItemType.None : (Constants.FilterSearchItemType)Enum.Parse(typeof(Constants.FilterSearchItemType), prevFilter.Key.ToString());
            }

            return Constants.FilterSearchItemType.None;
        }

        /// <summary>
        /// Picks the search button brush: the first brush when any of the twelve listed section
        /// models is non-null with IsOnFilter set, the second otherwise. The camera and time
        /// sections play no part here.
        /// </summary>
        public void ChangeButtonSearchBackground()
        {
            if ((FacePastEventModel != null && FacePastEventModel.IsOnFilter) ||
                (PeoplePastEventModel != null && PeoplePastEventModel.IsOnFilter) ||
                (VehiclePastEventModel != null && VehiclePastEventModel.IsOnFilter) ||
                (AIVMDPastEventModel != null && AIVMDPastEventModel.IsOnFilter) ||
                (SoundPastEventModel != null && SoundPastEventModel.IsOnFilter) ||
                (OtherPastEventModel != null && OtherPastEventModel.IsOnFilter) ||
                (CustomPastEventModel != null && CustomPastEventModel.IsOnFilter) ||
                (AnomalyPastEventModel != null && AnomalyPastEventModel.IsOnFilter) ||
                (LPRPastEventModel != null && LPRPastEventModel.IsOnFilter) ||
                (OCRPastEventModel != null && OCRPastEventModel.IsOnFilter) ||
                (ContainerPastEventModel != null && ContainerPastEventModel.IsOnFilter) ||
                (OccupancyPastEventModel != null && OccupancyPastEventModel.IsOnFilter))
            {
                SearchButtonColor = (Brush)new BrushConverter().ConvertFrom("#6464E6");
            }
            else
            {
                SearchButtonColor = (Brush)new BrushConverter().ConvertFrom("#585780");
            }
        }

        // Number of AlarmResults already turned into headers, and the id the next header takes.
        private int _TimelineShownResultCount;
        /// <summary>
        /// GetPastEventTimelineInfor sets both after a full build;
        /// GetPastEventTimelineInforByScrollChanged reads them to pick its slice and number its
        /// headers, then moves them forward.
        /// </summary>
        private int _TimelineNextHeaderId = 1;

        /// <summary>
        /// True only when the response, its ResultBody and a non-empty WholeBody are all present
        /// and WholeBody reads yes in any letter case; a null at any level gives false instead of
        /// throwing.
        /// </summary>
        private bool SettingPeopleSearchExactlyPhotoButton(ThumbnailResponse thumbnailResponse)
        {
            return thumbnailResponse != null && thumbnailResponse.ResultBody != null && !string.IsNullOrEmpty(thumbnailResponse.ResultBody.WholeBody) &&
                thumbnailResponse.ResultBody.WholeBody.ToLower().Equals("yes");
        }
        /// <summary>
        /// Chooses between a full rebuild and an append. A non-scroll call, or a scroll call while
        /// _IsContinueSearchTimeline is set, rebuilds headers and then rows and clears the flag;
        /// any other scroll call appends the newly loaded results.
        /// </summary>
        private void GetPastEventTimelineAlarm(bool scrollFlag)
        {
            try
            {
                if (!scrollFlag || (scrollFlag && _IsContinueSearchTimeline))
                {
                    GetPastEventTimelineInfor();
                    // The row builders are async void, so each returns here at its first await and
                    // finishes later. The flag on the next line may be cleared while rows are
                    // still filling, and the catch below only sees exceptions thrown before that
                    // first await; each builder logs its own.
                    GetPastEventAlarmByTimeline();
                    _IsContinueSearchTimeline = false;
                }
                else
                {
                    // Any exception from the header append, including one from the slice taken
                    // before its try block, skips the row append on the next line.
                    GetPastEventTimelineInforByScrollChanged();
                    GetPastEventAlarmTimelineByScrollChanged();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Rebuilds ListTimeHeader from scratch: results with a BitmapDetection are sorted by
        /// DateItem and get ids 1, 2, 3 and so on. A header shows the date above the time when its
        /// day differs from the last dated header, else the time alone. Example: items at 23:59 on
        /// one day and 00:01 and 00:05 on the next give date plus time, date plus time, then time
        /// only. With no results the headers and counters stay as they were.
        /// </summary>
        private void GetPastEventTimelineInfor()
        {
            TimeHeader timeHeader = new TimeHeader();
            var id = 1;
            // A far-future sentinel makes the first item's day differ, so the first header always
            // carries the date.
            _CurrentHeaderDate = new DateTime(2999, 12, 31);

            // Only results with a bitmap get a header; OrderBy is stable, so results with equal
            // DateItem keep their list order.
            var sortedAlarms = PastEventResultModel.AlarmResults.Where(x => x.BitmapDetection != null).OrderBy(x => x.DateItem).ToList();
            var listTimeHeader = new List<TimeHeader>();
            try
            {
                if (PastEventResultModel.AlarmResults.Count > 0)
                {
                    // The collection is emptied first, so a failure part way through leaves the
                    // timeline with no headers and not stale ones.
                    PastEventResultModel.ListTimeHeader = new ObservableCollection<TimeHeader>();
                    foreach (var item in sortedAlarms)
                    {
                        timeHeader = new TimeHeader
                        {
                            Id = id,
                            DateItem = item.DateItem,
                        };
                        if (!CompareDate(_CurrentHeaderDate, item.DateItem))
                        {
                            timeHeader.Header = item.DateItem.ToString("yyyy/MM/dd") + Environment.NewLine + item.DateItem.ToLongTimeString();
                            _CurrentHeaderDate = item.DateItem;
                        }
                        else
                        {
                            timeHeader.Header = item.DateItem.ToLongTimeString();
                        }

                        listTimeHeader.Add(timeHeader);
                        id++;
                    }
                    // The count covers all results, including those without a bitmap, so the next
                    // append starts past every result seen here, not just those given headers.
                    _TimelineShownResultCount = PastEventResultModel.AlarmResults.Count;
                    _TimelineNextHeaderId = id;
                    // Ids are set before this call and are not renumbered after it.
                    listTimeHeader = Utilities.GroupTimeBySameTime(listTimeHeader);
                    PastEventResultModel.ListTimeHeader = new ObservableCollection<TimeHeader>(listTimeHeader);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                timeHeader = null;
                id = 0;
                sortedAlarms = null;
            }
        }

        /// <summary>
        /// Builds one row per camera in ListCamera, with one cell per header in ListTimeHeader, so
        /// all rows line up column by column. Each cell holds the matching result for that camera
        /// and time, or a blank AlarmItemViewModel when none matches. A loading indicator is shown
        /// before and hidden after. ListCamera and ListTimeHeader must be filled before this runs.
        /// </summary>
        private async void GetPastEventAlarmByTimeline()
        {
            try
            {
                if (PastEventResultModel.AlarmResults != null && PastEventResultModel.AlarmResults.Count > 0)
                {
                    await Application.Current.Dispatcher.InvokeAsync(() =>
                    {
                        DraroDex.Plugins.OSS.Common.Utitlity.CallBack.ShowDataLoadingCB();
                    }, DispatcherPriority.Loaded);
                    // Rows go into this fresh collection in ListCamera order, because each publish
                    // is awaited before the next camera starts.
                    PastEventResultModel.ListAlarmModelResult = new ObservableCollection<AlarmlModel>();

                    var background1 = (Brush)new BrushConverter().ConvertFrom("#111");
                    var background2 = (Brush)new BrushConverter().ConvertFrom("#292929");
                    var totalCnt = PastEventResultModel.AlarmResults.Count;

                    for (var camIndex = 0; camIndex <= PastEventResultModel.ListCamera.Count - 1; camIndex++)
                    {
                        _AlarmModel = new AlarmlModel() { Camera = PastEventResultModel.ListCamera[camIndex], ListAlarm = new ObservableCollection<AlarmItemViewModel>() };
                        var listAlarmItems = new List<AlarmItemViewModel>();
                        foreach (var time in PastEventResultModel.ListTimeHeader)
                        {
                            _AlarmItemViewModel = new AlarmItemViewModel();

                            // A result matches when camera id, server id and time agree and it is
                            // either a Face result with face URLs or has a BitmapDetection. The
                            // time test uses the header's DateItem after ToLocalTime, which leaves
                            // a Local-kind value unchanged but shifts a Utc or Unspecified one by
                            // the local offset.
                            var tmpAlarmModel = PastEventResultModel.AlarmResults.FirstOrDefault(x => x.CameraID == PastEventResultModel.ListCamera[camIndex].CameraID && x.ServerID == PastEventResultModel.ListCamera[camIndex].ServerID && x.DateItem == time.DateItem.ToLocalTime()
                            && ((x.SystemType == Constants.SystemType.Face.ToString() && x.FaceDetails != null && x.FaceDetails.FaceURL != null && x.FaceDetails.FaceURL.Count > 0) || (x.BitmapDetection != null)));
                            if (tmpAlarmModel != null)
                            {
                                // When several headers share a timestamp, the first match may
                                // already sit in this row; the search then takes the next matching
                                // result not yet used, so each of those headers gets a different
                                // result. If every match is used, the first one is kept.
                                if (listAlarmItems.Contains(tmpAlarmModel))
                                {
                                    var similarAlarms = PastEventResultModel.AlarmResults.Where(x => x.CameraID == PastEventResultModel.ListCamera[camIndex].CameraID && x.ServerID == PastEventResultModel.ListCamera[camIndex].ServerID && x.DateItem == time.DateItem.ToLocalTime()
                                    && ((x.SystemType == Constants.SystemType.Face.ToString() && x.FaceDetails != null && x.FaceDetails.FaceURL != null && x.FaceDetails.FaceURL.Count > 0) || (x.BitmapDetection != null))).ToList();

                                    foreach (var sAlarm in similarAlarms)
                                    {
                                        if (!listAlarmItems.Contains(sAlarm))
                                        {
                                            tmpAlarmModel = sAlarm;
                                            break;
                                        }
                                    }
                                }
                                // The cell is the result object itself, so IndexDisplay and
                                // ItemBackground below are written onto the shared item in
                                // AlarmResults.
                                _AlarmItemViewModel = tmpAlarmModel;
                            }
                            // Blank cells also take the header id, so striping covers empty
                            // columns too.
                            _AlarmItemViewModel.IndexDisplay = time.Id;

                            // Stripes columns by header id: an even id such as 4 takes background1
                            // and an odd id such as 5 takes background2, so every row shades the
                            // same column alike.
                            if (_AlarmItemViewModel.IndexDisplay % 2 == 0)
                            {
                                _AlarmItemViewModel.ItemBackground = background1;
                            }
                            else
                            {
                                _AlarmItemViewModel.ItemBackground = background2;
                            }
                            listAlarmItems.Add(_AlarmItemViewModel);
                        }

                        // _AlarmModel is a field captured by this callback; awaiting it before the
                        // loop moves on keeps the next camera from replacing it first.
                        await Dispatcher.CurrentDispatcher.InvokeAsync(() =>
                        {
                            var listAlarmItemDisplay = listAlarmItems.Where(x => x.BitmapItem != null).ToList();
                            _AlarmModel.ListAlarm = new ObservableCollection<AlarmItemViewModel>(listAlarmItems);
                            PastEventResultModel.ListAlarmModelResult.Add(_AlarmModel);
                        }, DispatcherPriority.Background);
                    }
                }
                else
                {
                    // A null or empty result list clears every timeline collection instead of
                    // building rows.
                    ClearDataTimeline();
                }
                await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    DraroDex.Plugins.OSS.Common.Utitlity.CallBack.HiddenLoadingCB();
                }, DispatcherPriority.Loaded);
                // Called whether or not rows were built, so an empty result also resets the scroll
                // position.
                DraroDex.Plugins.OSS.Common.Utitlity.CallBack.ScrollToTopCB();
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Appends headers for results loaded since the last build, continuing ids from
        /// _TimelineNextHeaderId and day tracking from _CurrentHeaderDate, so a batch that stays on
        /// the last shown day gets time-only headers. The new headers are grouped on their own and
        /// placed after the existing ones in a fresh collection.
        /// </summary>
        private void GetPastEventTimelineInforByScrollChanged()
        {
            TimeHeader timeHeader = new TimeHeader();
            var listTimeHeader = new List<TimeHeader>();
            // The append path assumes new results were added to the end of AlarmResults after
            // the results already placed. Otherwise the wrong slice is used.
            var lastTimeHeaderId = _TimelineNextHeaderId;
            // For example, with 50 results loaded and 30 already placed, this gives
            // 20. GetRange(30, 20) then takes the new results.
            var totalAlarmResultGetMore = PastEventResultModel.AlarmResults.Count - _TimelineShownResultCount;

            var startIndex = _TimelineShownResultCount;
            // The slice is taken outside the try, so if AlarmResults has shrunk below the shown
            // count, the negative count makes GetRange throw to the caller.
            var newAlarms = PastEventResultModel.AlarmResults.ToList().GetRange(startIndex, totalAlarmResultGetMore).Where(x => x.BitmapDetection != null).OrderBy(x => x.DateItem).ToList();
            try
            {
                foreach (var item in newAlarms)
                {
                    timeHeader = new TimeHeader
                    {
                        Id = lastTimeHeaderId,
                        DateItem = item.DateItem,
                    };
                    if (!CompareDate(_CurrentHeaderDate, item.DateItem))
                    {
                        timeHeader.Header = item.DateItem.ToString("yyyy/MM/dd") + Environment.NewLine + item.DateItem.ToLongTimeString();
                        _CurrentHeaderDate = item.DateItem;
                    }
                    else
                    {
                        timeHeader.Header = item.DateItem.ToLongTimeString();
                    }
                    listTimeHeader.Add(timeHeader);
                    lastTimeHeaderId++;
                }
                _TimelineNextHeaderId = lastTimeHeaderId;
                // This equals AlarmResults.Count at the time of the slice; with no new results
                // both counters stay as they were and the same headers are republished.
                _TimelineShownResultCount = startIndex + totalAlarmResultGetMore;

                listTimeHeader = Utilities.GroupTimeBySameTime(listTimeHeader);
                var timeHeaderResult = PastEventResultModel.ListTimeHeader.ToList();
                timeHeaderResult.AddRange(listTimeHeader);
                PastEventResultModel.ListTimeHeader = new ObservableCollection<TimeHeader>(timeHeaderResult);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                timeHeader = null;
                lastTimeHeaderId = 0;
                newAlarms = null;
            }
        }

        /// <summary>
        /// Extends every existing row with cells for the headers added by the append, using the
        /// same match, reuse and striping rules as the full build. It starts at the first row's
        /// cell count, which relies on each row holding exactly one cell per earlier header.
        /// Example: rows of 30 cells and 45 headers fill header indexes 30 to 44, adding 15 cells
        /// to each row. With no rows yet, indexing the first row throws and the method logs it.
        /// </summary>
        private async void GetPastEventAlarmTimelineByScrollChanged()
        {
            try
            {
                if (PastEventResultModel.AlarmResults != null && PastEventResultModel.AlarmResults.Count > 0)
                {
                    await Application.Current.Dispatcher.InvokeAsync(() =>
                    {
                        DraroDex.Plugins.OSS.Common.Utitlity.CallBack.ShowDataLoadingCB();
                    }, DispatcherPriority.Loaded);
                    var background1 = (Brush)new BrushConverter().ConvertFrom("#111");
                    var background2 = (Brush)new BrushConverter().ConvertFrom("#292929");
                    var totalCnt = PastEventResultModel.ListAlarmModelResult[0].ListAlarm.Count;
                    foreach (var listAlarmItem in PastEventResultModel.ListAlarmModelResult)
                    {
                        for (var index = totalCnt; index <= PastEventResultModel.ListTimeHeader.Count - 1; index++)
                        {
                            _AlarmItemViewModel = new AlarmItemViewModel();
                            var time = PastEventResultModel.ListTimeHeader[index];
                            var tmpAlarmModel = PastEventResultModel.AlarmResults.FirstOrDefault(x => x.CameraID == listAlarmItem.Camera.CameraID && x.ServerID == listAlarmItem.Camera.ServerID && x.DateItem == time.DateItem.ToLocalTime()
                            && ((x.SystemType == Constants.SystemType.Face.ToString() && x.FaceDetails != null && x.FaceDetails.FaceURL != null && x.FaceDetails.FaceURL.Count > 0) || (x.BitmapDetection != null)));
                            if (tmpAlarmModel != null)
                            {
                                // The used-check covers the whole row, earlier batches included,
                                // so a result placed before is not placed again while another
                                // match is free.
                                if (listAlarmItem.ListAlarm.Contains(tmpAlarmModel))
                                {
                                    var similarAlarms = PastEventResultModel.AlarmResults.Where(x => x.CameraID == listAlarmItem.Camera.CameraID && x.ServerID == listAlarmItem.Camera.ServerID && x.DateItem == time.DateItem.ToLocalTime()
                                    && ((x.SystemType == Constants.SystemType.Face.ToString() && x.FaceDetails != null && x.FaceDetails.FaceURL != null && x.FaceDetails.FaceURL.Count > 0) || (x.BitmapDetection != null))).ToList();

                                    foreach (var sAlarm in similarAlarms)
                                    {
                                        if (!listAlarmItem.ListAlarm.Contains(sAlarm))
                                        {
                                            tmpAlarmModel = sAlarm;
                                            break;
                                        }
                                    }
                                }
                                _AlarmItemViewModel = tmpAlarmModel;
                            }
                            _AlarmItemViewModel.IndexDisplay = time.Id;
                            if (_AlarmItemViewModel.IndexDisplay % 2 == 0)
                            {
                                _AlarmItemViewModel.ItemBackground = background1;
                            }
                            else
                            {
                                _AlarmItemViewModel.ItemBackground = background2;
                            }
                            // Cells go straight into the bound collection, one change notification
                            // each, not into a new collection as in the full build.
                            listAlarmItem.ListAlarm.Add(_AlarmItemViewModel);
                        }

                        // After each row, awaiting an Input-priority operation lets the dispatcher
                        // first run queued work of higher priority, such as rendering the row just
                        // filled, before the next row starts.
                        var frame = new DispatcherFrame();
                        await Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Input, new DispatcherOperationCallback(parameter =>
                        {
                            frame.Continue = false;
                            return null;
                        }), null);
                        Dispatcher.PushFrame(frame);
                    }
                }
                // Called even when there are no results, and before the loading indicator is
                // hidden.
                DraroDex.Plugins.OSS.Common.Utitlity.CallBack.ScrollToCenterCB();
                await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    DraroDex.Plugins.OSS.Common.Utitlity.CallBack.HiddenLoadingCB();
                }, DispatcherPriority.Loaded);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// True when both values fall on the same calendar day; time of day and DateTimeKind are
        /// ignored, so 08:00 and 23:59 of one day match.
        /// </summary>
        private bool CompareDate(DateTime date1, DateTime date2)
        {
            bool result = false;
            int valueDate = DateTime.Compare(date1.Date, date2.Date);
            if (valueDate == 0)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Empties the cameras, headers and rows and zeroes both counts. AlarmResults is replaced
        /// only when it exists, so a null list stays null. The timeline counters and
        /// _CurrentHeaderDate are left alone; GetPastEventTimelineInfor resets the date on every
        /// call and the counters once it builds from a non-empty list.
        /// </summary>
        private void ClearDataTimeline()
        {
            try
            {
                if (PastEventResultModel != null)
                {
                    PastEventResultModel.ListCamera = new ObservableCollection<AICameraInfo>();
                    PastEventResultModel.ListTimeHeader = new ObservableCollection<TimeHeader>();
                    PastEventResultModel.ListAlarmModelResult = new ObservableCollection<AlarmlModel>();
                    if (PastEventResultModel.AlarmResults != null)
                    {
                        PastEventResultModel.AlarmResults = new ObservableCollection<AlarmItemViewModel>();
                    }

                    if (PastEventResultModel.ListAlarmModelResult != null)
                    {
                        PastEventResultModel.ListAlarmModelResult = new ObservableCollection<AlarmlModel>();
                    }

                    PastEventResultModel.ResultCount = 0;
                    PastEventResultModel.TotalResultCount = 0;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Refreshes ListCamera from GetSupportedCamera, which sets the timeline rows; does nothing
        /// while PastEventResultModel is null.
        /// </summary>
        public void GetCameraForTimeline()
        {
            if (PastEventResultModel != null)
            {
                PastEventResultModel.ListCamera = new ObservableCollection<AICameraInfo>();
                PastEventResultModel.ListCamera = GetSupportedCamera();
            }
        }

        /// <summary>
        /// Returns the checked cameras whose capabilities share at least one name with the event
        /// types in play. With every filter off, all eleven listed types count; otherwise only the
        /// types whose filter model is on. Example: with only People on, a checked camera listing
        /// People and LPR is kept, while one listing only LPR is dropped. A null CameraSearchModel
        /// gives an empty list.
        /// </summary>
        public ObservableCollection<AICameraInfo> GetSupportedCamera()
        {
            var listSupportedCameras = new ObservableCollection<AICameraInfo>();
            try
            {
                if (CameraSearchModel == null)
                {
                    return listSupportedCameras;
                }

                var listSupportedCapabilities = new List<string>();

                // All filters off is treated as no filtering, so a camera of any of these types
                // qualifies.
                if (IsAllFilterOff())
                {
                    listSupportedCapabilities.Add(Constants.SystemType.People.ToString().ToLower());
                    listSupportedCapabilities.Add(Constants.SystemType.Face.ToString().ToLower());
                    listSupportedCapabilities.Add(Constants.SystemType.Vehicle.ToString().ToLower());
                    listSupportedCapabilities.Add(Constants.SystemType.Sound.ToString().ToLower());
                    listSupportedCapabilities.Add(Constants.SystemType.Aivmd.ToString().ToLower());
                    listSupportedCapabilities.Add(Constants.SystemType.Anomaly.ToString().ToLower());
                    listSupportedCapabilities.Add(Constants.SystemType.Occupancy.ToString().ToLower());
                    listSupportedCapabilities.Add(Constants.SystemType.LPR.ToString().ToLower());
                    listSupportedCapabilities.Add(Constants.SystemType.Genesis.ToString().ToLower());
                    listSupportedCapabilities.Add(Constants.SystemType.Container.ToString().ToLower());
                    listSupportedCapabilities.Add(Constants.SystemType.Custom.ToString().ToLower());
                }
                else
                {
                    // Only these eleven filters add names here; if none of them is on, the list
                    // stays empty and no camera qualifies.
                    if (PeoplePastEventModel != null && PeoplePastEventModel.IsOnFilter)
                    {
                        listSupportedCapabilities.Add(Constants.SystemType.People.ToString().ToLower());
                    }
                    if (FacePastEventModel != null && FacePastEventModel.IsOnFilter)
                    {
                        listSupportedCapabilities.Add(Constants.SystemType.Face.ToString().ToLower());
                    }
                    if (VehiclePastEventModel != null && VehiclePastEventModel.IsOnFilter)
                    {
                        listSupportedCapabilities.Add(Constants.SystemType.Vehicle.ToString().ToLower());
                    }
                    if (SoundPastEventModel != null && SoundPastEventModel.IsOnFilter)
                    {
                        listSupportedCapabilities.Add(Constants.SystemType.Sound.ToString().ToLower());
                    }
                    if (AIVMDPastEventModel != null && AIVMDPastEventModel.IsOnFilter)
                    {
                        listSupportedCapabilities.Add(Constants.SystemType.Aivmd.ToString().ToLower());
                    }
                    if (AnomalyPastEventModel != null && AnomalyPastEventModel.IsOnFilter)
                    {
                        listSupportedCapabilities.Add(Constants.SystemType.Anomaly.ToString().ToLower());
                    }
                    if (LPRPastEventModel != null && LPRPastEventModel.IsOnFilter)
                    {
                        listSupportedCapabilities.Add(Constants.SystemType.LPR.ToString().ToLower());
                    }
                    // The OCR filter contributes the Genesis capability name.
                    if (OCRPastEventModel != null && OCRPastEventModel.IsOnFilter)
                    {
                        listSupportedCapabilities.Add(Constants.SystemType.Genesis.ToString().ToLower());
                    }
                    if (OccupancyPastEventModel != null && OccupancyPastEventModel.IsOnFilter)
                    {
                        listSupportedCapabilities.Add(Constants.SystemType.Occupancy.ToString().ToLower());
                    }
                    if (ContainerPastEventModel != null && ContainerPastEventModel.IsOnFilter)
                    {
                        listSupportedCapabilities.Add(Constants.SystemType.Container.ToString().ToLower());
                    }
                    if (CustomPastEventModel != null && CustomPastEventModel.IsOnFilter)
                    {
                        listSupportedCapabilities.Add(Constants.SystemType.Custom.ToString().ToLower());
                    }
                }

                foreach (var cam in CameraSearchModel.CameraModels)
                {
                    var result = false;
                    // Capabilities are compared in lower case on both sides, since the list above
                    // uses lower-case names. A null Capability throws, and the camera list found so
                    // far is returned; a null IsChecked counts as unchecked.
                    var capabilites = cam.Capability.ConvertAll(x => x.ToLower());
                    if (capabilites.Intersect(listSupportedCapabilities).Any())
                    {
                        result = true;
                    }
                    if (cam.IsChecked.GetValueOrDefault() && result)
                    {
                        // ServerName takes the same ServerId value as ServerID.
                        listSupportedCameras.Add(new AICameraInfo()
                        {
                            CameraID = cam.CameraId,
                            CameraIP = cam.CameraIP,
                            CameraName = cam.CameraName,
                            ServerName = cam.ServerId,
                            ServerID = cam.ServerId
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
            return listSupportedCameras;
        }

        /// <summary>
        /// Enables the mode selector only when exactly one search filter is on, and keeps TimeLine
        /// only in that case with TimeLine selected. Example: two filters on with TimeLine selected
        /// gives List and a disabled selector; one filter on with TimeLine selected gives TimeLine.
        /// </summary>
        private void SetDisplayMode()
        {
            // Counts the entries whose value is true in the filter status map.
            var countItemSearchFilter = GetFilterControlStatusPastEvent().Where(x => x.Value).Count();
            var cbItemDisplayMode = (PastEventResultModel.ModeDisplayItemSelected.ModeDisplayType == Constants.ModeDisplayType.TimeLine);
            PastEventResultModel.IsEnabledDisplayMode = (countItemSearchFilter == 1);
            if (countItemSearchFilter == 1 && cbItemDisplayMode)
            {
                PastEventResultModel.DisplayModeType = Constants.ModeDisplayType.TimeLine;
            }
            else
            {
                PastEventResultModel.DisplayModeType = Constants.ModeDisplayType.List;
            }
        }
        /// <summary>
        /// Brings the selector back in line when the display is List but the selector still shows
        /// TimeLine: it shows the centred search button, disables the selector and selects the
        /// first mode entry. IsChangeDisplayMode is true only around that assignment, so anything
        /// that reads it while handling the selection change sees true.
        /// </summary>
        private void ChangedDisplayTimeLineMode()
        {
            if (PastEventResultModel.DisplayModeType == Constants.ModeDisplayType.List)
            {
                var cbItemDisplayMode = (PastEventResultModel.ModeDisplayItemSelected.ModeDisplayType == Constants.ModeDisplayType.TimeLine);
                if (cbItemDisplayMode == true)
                {
                    PastEventResultModel.ShowSearchButtonCenter = true;
                    PastEventResultModel.IsEnabledDisplayMode = false;
                    PastEventResultModel.IsChangeDisplayMode = true;
                    PastEventResultModel.ModeDisplayItemSelected = PastEventResultModel.ListModeDisplayItems[0];
                    PastEventResultModel.IsChangeDisplayMode = false;
                }
            }
        }
    }
}
