/*
 * Runs a past-alarm search across every AI server and turns the raw results into alarm view models
 * shown in the past-event list. A new search opens one search session per server with a checked
 * camera, pulls each server's first page in parallel, merges and sorts them, and pushes them to
 * the list in batches. After each page, a background thread prefetches the next page from every
 * stored session into `_LocalCachePastAlarmModels`; a scroll request waits for that thread and
 * then drains the cache. Each batch is converted by queueing one thread-pool work item per alarm,
 * which fetches thumbnails and writes its result into `_LocalAlarmPastEventThread`, keyed by the
 * alarm's index. The flags `_IsPastEventThreadRunning` and `_IsGettingAlarmPastEvent` are polled
 * by waiting loops and checked by workers to stop early.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Common.Logs;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain;
using DraroDex.Plugins.OSS.Domain.Request.AlarmRequest;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Response.AlarmResponse;
using DraroDex.Plugins.OSS.Domain.Response.MatchingResponse;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels;
using DraroDex.Plugins.OSS;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.Views;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
    public partial class PastEventFilterSectionViewModel : AIPluginViewModel, IDisposable
    {
        #region Search past Alarm events

        /// <summary>
        /// Entry point for both a new search (scrollFlag false) and a load-more request (scrollFlag
        /// true); both paths end by refreshing the load-more button, finishing the search UI and,
        /// unless an error or the result cap was hit, starting the prefetch of the next page.
        /// </summary>
        public void SearchAlarmRequest(CancellationToken token, bool scrollFlag)
        {
            try
            {
                if (token.IsCancellationRequested)
                    return;

                // A new search clears the stored session ids, because each server's session is
                // opened again below and later pages are read only from sessions stored here.
                if (!scrollFlag)
                {
                    _SessionIDByAIServer.Clear();
                    if (IsSearchAIAlarm())
                    {
                        if (RequestApi.GetInstance().ClientAPIByServer != null)
                        {
                            // Results are collected per server in a concurrent dictionary, since
                            // each server's task runs in parallel and adds its own list.
                            var tasks = new List<Task>();
                            List<AlarmItemResult> multiAlarmResult = new List<AlarmItemResult>();
                            ConcurrentDictionary<string, List<AlarmItemResult>> alarmItemResultsByAIServer = new ConcurrentDictionary<string, List<AlarmItemResult>>();
                            foreach (var serverName in RequestApi.GetInstance().ClientAPIByServer.Select(x => x.Key))
                            {
                                tasks.Add(Task.Factory.StartNew(() =>
                                {
                                    SearchSessionResponse searchSessionResponse = null;
                                    AlarmSearchRequest alarmSearchRequest = null;
                                    // A server with no checked camera gets a task that does
                                    // nothing, so it opens no session and contributes no results.
                                    if (HasCameraChecked(serverName))
                                    {
                                        alarmSearchRequest = new AlarmSearchRequest();
                                        CreateAlarmSearchRequest(ref alarmSearchRequest, false, serverName);

                                        Guid _Id_1 = Guid.NewGuid();
                                        // In proxy mode the request goes out as a message that is
                                        // tracked by a new id; otherwise the client API for that
                                        // server is called directly.
                                        if (Utilities.GetNetworkCommunicationMode() == (int)Constants.NetworkCommunicationMode.Proxy)
                                        {
                                            iAGMessage message1 = new iAGMessage { MessageId = _Id_1, ApiName = "GetAlarmSearchSession", Request = alarmSearchRequest, ServerName = serverName };
                                            DraroDexFactory.DraroDexMessage.Add(message1);
                                            DraroDexFactory.SendRequestTo3rdServerCB(message1);
                                            // Blocks this task until a reply arrives or the wait
                                            // limit of 30 passes; the reply is then looked up by
                                            // the same message id.
                                            Utilities.WaitForReceiveRespone(message1, 30);

                                            iAGMessage progressingMessage_1 = Utilities.GetProgressingMessage(_Id_1);
                                            // The message is removed from the shared message list
                                            // only when a response came back; with no response the
                                            // search session stays unset and the server is treated
                                            // as failed.
                                            if (progressingMessage_1 != null && progressingMessage_1.Response != null)
                                            {
                                                searchSessionResponse = JsonConvert.DeserializeObject<SearchSessionResponse>(progressingMessage_1.Response.ToString());
                                                DraroDexFactory.DraroDexMessage.Remove(message1);
                                            }
                                        }
                                        else
                                        {
                                            searchSessionResponse = RequestApi.GetInstance().GetAlarmSearchSession(alarmSearchRequest, serverName);
                                        }

                                        // A session counts as open only when the status is the
                                        // string "true" and a non-empty session id came back;
                                        // anything else goes to the error branch.
                                        if (searchSessionResponse != null
                                            && searchSessionResponse.StatusBody != null
                                            && "true".Equals(searchSessionResponse.StatusBody.Status)
                                            && searchSessionResponse.ResultBody != null
                                            && !string.IsNullOrEmpty(searchSessionResponse.ResultBody.SessionId))
                                        {
                                            // Stored so the background prefetch can ask this
                                            // session for its next pages.
                                            _SessionIDByAIServer.TryAdd(serverName, searchSessionResponse.ResultBody.SessionId);

                                            if (!string.IsNullOrEmpty(serverName)
                                                && !string.IsNullOrEmpty(searchSessionResponse.ResultBody.SessionId))
                                            {
                                                // Waits 2000 ms after the session opens before
                                                // asking it for the first page of results.
                                                Thread.Sleep(2000);

                                                // Asks for the first page with the scroll flag still
                                                // false.
                                                AlarmsResultResponse multiAIAlarmResponse = SearchResultAlarmRequest(token, new AlarmSearchResultRequest(), serverName, searchSessionResponse.ResultBody.SessionId, scrollFlag);
                                                if (multiAIAlarmResponse != null
                                                && multiAIAlarmResponse.StatusBody != null
                                                && "true".Equals(multiAIAlarmResponse.StatusBody.Status)
                                                && multiAIAlarmResponse.ResultBody != null
                                                && multiAIAlarmResponse.ResultBody.SearchResult != null)
                                                {
                                                    // Each item is tagged with its server name and IP,
                                                    // which the thumbnail fetch later uses to reach the
                                                    // right server; the IP stays empty if the name has
                                                    // no known address.
                                                    foreach (var searchResultItem in multiAIAlarmResponse.ResultBody.SearchResult)
                                                    {
                                                        searchResultItem.MultiAIServerName = serverName;
                                                        var serverIp = string.Empty;
                                                        RequestApi.ServerIpByServerName.TryGetValue(serverName, out serverIp);
                                                        searchResultItem.MultiAIServerIp = serverIp;
                                                    }

                                                    alarmItemResultsByAIServer.TryAdd(serverName, multiAIAlarmResponse.ResultBody.SearchResult);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            //Check 500 Internal Server Error - Too many opened sessions
                                            if (searchSessionResponse != null && searchSessionResponse.StatusBody != null && searchSessionResponse.StatusBody.Details != null)
                                            {
                                                // Each failed server that returns details overwrites
                                                // the flag with whether its details hold code S0001
                                                // with "Internal Server Error", so the last such
                                                // server decides whether the session-limit dialog is
                                                // shown.
                                                _SessionExceedLimit = searchSessionResponse.StatusBody.Details.Where(
                                                    a => "S0001".Equals(a.Code) && "Internal Server Error".Equals(a.Message)).Any();
                                            }
                                        }
                                    }
                                }, token));
                            }
                            // Blocks until every server's task ends; a faulted or cancelled task
                            // makes WaitAll throw, which lands in the catch below and skips the
                            // completion steps.
                            Task.WaitAll(tasks.ToArray());

                            // Merges the per-server lists in dictionary order; the time ordering
                            // is applied later in FillAlarmFromSearchResult.
                            foreach (var item in alarmItemResultsByAIServer.Values)
                            {
                                if (item != null)
                                {
                                    multiAlarmResult.AddRange(item);
                                }
                            }

                            FillAlarmFromSearchResult(token, multiAlarmResult);
                        }
                    }
                }
                else
                {
                    // Load-more path: clears the expired flag, hides the button while loading and
                    // lets the view resize.
                    _SessionExpiredTime = false;
                    PastEventResultModel.IsDisplayLoadMoreButton = false;
                    // scroll event => need to update the scroll viewer height
                    OnHandleEventMonitorSizeChanged?.Invoke();

                    // When no prefetch is running and the cache is empty, the next page is fetched
                    // synchronously on this thread so there is something to drain.
                    if (!_IsPastEventThreadRunning && _LocalCachePastAlarmModels.Count == 0)
                    {
                        GetAlarmFromAnotherThread(token);
                    }

                    // A failed request shows the connection error dialog on the UI thread but
                    // still falls through to drain whatever is cached.
                    if (BaseClientApi.HasExceptionErrorRequest == true)
                    {
                        IsLoadingDataPastEventTab = false;
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            MessageBoxView MessageBoxView = new MessageBoxView(Resources.ConnectToServerErrorMessage, string.Empty);
                            MessageBoxView.ShowDialog();
                        });
                    }

                    FillAlarmFromCache(token);
                }

                // In list mode the button shows only while fewer results are shown than the server
                // total and the search was not cancelled; SearchAlarmCompleted below sets it
                // again.
                if (PastEventResultModel.ModeDisplayItemSelected.ModeDisplayType == Constants.ModeDisplayType.List)
                {
                    PastEventResultModel.IsDisplayLoadMoreButton = 
                        PastEventResultModel.ResultCount < PastEventResultModel.TotalResultCount
                            && !IsCancelRequestSearch;
                }

                // event search => need to update the scroll viewer height
                OnHandleEventMonitorSizeChanged?.Invoke();

                SearchAlarmCompleted();

                // Starts prefetching the next page right away, so a later scroll can be served
                // from the cache.
                if (!BaseClientApi.HasExceptionErrorRequest && !_ExceedSearchResultConfig)
                {
                    StartNewThreadGetAlarm(token);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Prefetches only while the list holds fewer items than the total and the search is not
        /// cancelled; otherwise it empties both caches so a scroll does not show stale batches.
        /// </summary>
        private void StartNewThreadGetAlarm(CancellationToken token)
        {
            if (PastEventResultModel != null
                && PastEventResultModel.AlarmResults != null
                && (PastEventResultModel.AlarmResults.Count < PastEventResultModel.TotalResultCount) && !IsCancelRequestSearch)
            {
                StartThreadGetAlarmBackground(token);
            }
            else
            {
                _LocalAlarmPastEventThread.Clear();
                _LocalCachePastAlarmModels.Clear();
            }
        }
        /// <summary>
        /// Runs the prefetch on a dedicated thread kept in `_SearchPastAlarmItemThread`, so the
        /// caller returns without waiting for it.
        /// </summary>
        private void StartThreadGetAlarmBackground(CancellationToken token)
        {
            _SearchPastAlarmItemThread = new Thread(() => GetAlarmFromAnotherThread(token));
            _SearchPastAlarmItemThread.Start();
        }

        /// <summary>
        /// Polls every 500 ms until the prefetch thread clears its running flag, then adds every
        /// cached batch to the list in order and empties the cache.
        /// </summary>
        private void FillAlarmFromCache(CancellationToken token)
        {
            while (_IsPastEventThreadRunning)
            {
                Thread.Sleep(500);
            }

            foreach (var alarmItems in _LocalCachePastAlarmModels)
            {
                // If cancel request => break out of the loop
                if (token.IsCancellationRequested)
                    break;

                // Empty batches are skipped, so only batches with items update the list and the
                // result counter.
                if (alarmItems.Count > 0)
                {
                    UpdateListAlarmPastEventTab(alarmItems);
                    UpdateResultSearchContent(PastEventResultModel.ResultCount, PastEventResultModel.TotalResultCount);
                }
            }

            _LocalCachePastAlarmModels.Clear();
        }
        /// <summary>
        /// Resets the search UI on the dispatcher thread: button text, loading state, load-more
        /// visibility, the filter-changed flag and the session-limit warning.
        /// </summary>
        private void SearchAlarmCompleted()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                SearchButtonName = Resources.DisplayTextSearchButton;
                IsLoadingDataPastEventTab = false;
                // For example, with 50 shown of 120 the button is visible; with 0 shown, or 120 of
                // 120, it is hidden.
                if (PastEventResultModel.ResultCount > 0 && PastEventResultModel.ResultCount < PastEventResultModel.TotalResultCount
                    && !IsCancelRequestSearch)
                {
                    PastEventResultModel.IsDisplayLoadMoreButton = true;
                }
                else
                {
                    PastEventResultModel.IsDisplayLoadMoreButton = false;
                }

                // Timeline mode never shows the load-more button, whatever the counts.
                if (PastEventResultModel.DisplayModeType == Constants.ModeDisplayType.TimeLine)
                {
                    PastEventResultModel.IsDisplayLoadMoreButton = false;
                }

                // The filter-changed mark is kept when the filters were edited during the search,
                // so the newer filters still count as changed.
                if (!IsFilterDataSearchChangedWhileSearching)
                {
                    IsFilterDataSearchChanged = false;
                }

                // Already on the dispatcher thread here, so this nested Invoke runs the dialog at
                // once.
                if (_SessionExceedLimit)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        Utilities.ShowDialog(new MessageBoxView(Resources.SessionExceedLimitMessage, string.Empty, Constants.MessageLayoutType.OKLayout
                            , Resources.SessionExceedLimitMessage2));
                    });
                }
            });
        }

        /// <summary>
        /// Fetches the next page from every stored session and caches the converted items;
        /// SearchAlarmRequest and FillAlarmFromCache watch the running flag to know when it has
        /// finished.
        /// </summary>
        private void GetAlarmFromAnotherThread(CancellationToken token)
        {
            _IsPastEventThreadRunning = true;
            try
            {
                List<AlarmItemResult> multiAlarmResult = new List<AlarmItemResult>();
                if (IsSearchAIAlarm())
                {
                    // The AI alarm total is reset to 0 before the next pages are read.
                    PastEventResultModel.TotalAIAlarm = 0;
                    foreach (var serverAndSessionID in _SessionIDByAIServer)
                    {
                        var serverName = serverAndSessionID.Key;
                        var sessionId = serverAndSessionID.Value;
                        // The scroll flag is passed as true here, so each call asks the session
                        // for its next page rather than its first.
                        AlarmsResultResponse multipleAIAlarmResponse = SearchResultAlarmRequest(token, new AlarmSearchResultRequest(), serverName, sessionId, true);
                        if (multipleAIAlarmResponse != null
                            && multipleAIAlarmResponse.StatusBody != null)
                        {
                            switch (multipleAIAlarmResponse.StatusBody.Status)
                            {
                                // Items are tagged with server name and IP like the first page, so
                                // their thumbnails are fetched from the right server.
                                case "true":
                                    if (multipleAIAlarmResponse.ResultBody != null && multipleAIAlarmResponse.ResultBody.SearchResult != null)
                                    {
                                        foreach (var searchResult in multipleAIAlarmResponse.ResultBody.SearchResult)
                                        {
                                            searchResult.MultiAIServerName = serverName;
                                            var serverIp = string.Empty;
                                            RequestApi.ServerIpByServerName.TryGetValue(serverName, out serverIp);
                                            searchResult.MultiAIServerIp = serverIp;
                                        }
                                        multiAlarmResult.AddRange(multipleAIAlarmResponse.ResultBody.SearchResult);
                                    }
                                    break;
                                case "false":
                                    //Check expired time
                                    if (multipleAIAlarmResponse.StatusBody.Details != null)
                                    {
                                        // Detail code C0005 marks the session as expired, which is
                                        // recorded in `_SessionExpiredTime`.
                                        if (multipleAIAlarmResponse.StatusBody.Details.Where(a => "C0005".Equals(a.Code)).Any())
                                        {
                                            _SessionExpiredTime = true;
                                        }
                                    }

                                    // Only this session's page ends; results from the other
                                    // sessions are still cached.
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }

                // Caches the fetched items together with any pending items left over from earlier.
                CacheAlarmItem(token, multiAlarmResult);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                // The running flag is cleared on the error path too, so the waiting loops in
                // FillAlarmFromCache do not spin forever.
                _IsPastEventThreadRunning = false;
            }
            
            _IsPastEventThreadRunning = false;
        }

        /// <summary>
        /// Rebuilds the page cache: merges the new items with the pending ones, sorts the newest
        /// first, splits them with SeparateAlarmList and converts each batch into view models.
        /// </summary>
        private void CacheAlarmItem(CancellationToken token, List<AlarmItemResult> searchResult)
        {
            _LocalCachePastAlarmModels.Clear();

            // This is the caller's list, not a copy, so the AddRange below also grows the list
            // passed in.
            var combinedResult = searchResult;
            if (_PendingAlarmItems != null)
            {
                combinedResult.AddRange(_PendingAlarmItems);
            }
            // For example, server A items at 10:05 and 09:00 and server B's at 09:30 are cached as
            // 10:05, 09:30, 09:00.
            combinedResult = combinedResult.OrderByDescending(a => a.AlarmDatetime).ToList();
            _PendingAlarmItems.Clear();

            var alarmItemResults = SeparateAlarmList(combinedResult);

            // 5. Try to get from SearchResult and save in multiple lists
            foreach (var itemList in alarmItemResults)
            {
                // Cancelling clears both running flags before returning, so the waiting loops and
                // the worker threads stop.
                if (token.IsCancellationRequested)
                {
                    _IsPastEventThreadRunning = false;
                    _IsGettingAlarmPastEvent = false;
                    return;
                }

                // Blocks until every item in this batch has been converted; only non-empty results
                // are cached.
                var alarmItemsInThread = GetAlarmMultiThread(itemList);

                if (alarmItemsInThread != null && alarmItemsInThread.Count > 0)
                {
                    _LocalCachePastAlarmModels.Add(alarmItemsInThread);                  
                }
            }
        }

        /// <summary>
        /// Shows the first page straight away: it sorts the merged results newest first, splits
        /// them into batches and adds each converted batch to the list as soon as it is ready.
        /// </summary>
        private void FillAlarmFromSearchResult(CancellationToken token, List<AlarmItemResult> aiResultItems)
        {
            // Set first because OpenThreadGetAlarmPastEventTab and its workers stop as soon as
            // this flag is false.
            _IsPastEventThreadRunning = true;
            try
            {
                List<AlarmItemResult> resultItems = new List<AlarmItemResult>();
                // Pending items from an earlier search are dropped so they are not merged into
                // this new one.
                _PendingAlarmItems.Clear();

                if (aiResultItems != null)
                {
                    resultItems.AddRange(aiResultItems);
                }

                resultItems = resultItems.OrderByDescending(a => a.AlarmDatetime).ToList();

                // 5. Try to get from SearchResult and save in multiple lists
                foreach (var itemList in SeparateAlarmList(resultItems))
                {
                    // A cancel stops further batches; batches already added stay in the list.
                    if (token.IsCancellationRequested)
                    {
                        break;
                    }

                    var alarmItemsInThread = GetAlarmMultiThread(itemList);

                    if (alarmItemsInThread != null && alarmItemsInThread.Count > 0)
                    {
                        UpdateListAlarmPastEventTab(alarmItemsInThread);
                        UpdateResultSearchContent(PastEventResultModel.ResultCount, PastEventResultModel.TotalResultCount);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the full exception text, including the stack trace, and still clears the
                // running flag below.
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }

            _IsPastEventThreadRunning = false;
        }

        /// <summary>
        /// Adds a converted batch to the visible list on the dispatcher thread, applying the cancel
        /// check, the result cap and the status filter, and counts only the items that are shown.
        /// </summary>
        private void UpdateListAlarmPastEventTab(List<AlarmItemViewModel> alarmItemResults)
        {
            if (alarmItemResults == null)
            {
                return;
            }

            // Re-sorted by item date, since the converted items come back from a dictionary rather
            // than in their original order.
            alarmItemResults = alarmItemResults.OrderByDescending(a => a.DateItem).ToList();

            Application.Current.Dispatcher.Invoke(() =>
            {
                if (PastEventResultModel != null)
                {
                    int addedCount = 0;

                    foreach (AlarmItemViewModel item in alarmItemResults)
                    {
                        // A cancel clears both running flags, which also stops the workers and
                        // waiting loops elsewhere.
                        if (IsCancelRequestSearch)
                        {
                            _IsPastEventThreadRunning = false;
                            _IsGettingAlarmPastEvent = false;
                            break;
                        }

                        // For example, with a cap of 100 and 98 items shown, two more are added
                        // and the third stops the loop; setting `_ExceedSearchResultConfig` also
                        // stops SearchAlarmRequest from starting the next prefetch.
                        if (PastEventResultModel.AlarmResults.Count >= _NumberMaxResultConfig && !_IsContinueSearch)
                        {
                            _ExceedSearchResultConfig = true;
                            _IsPastEventThreadRunning = false;
                            _IsGettingAlarmPastEvent = false;
                            break;
                        }

                        // Fills the item's details on a background task without waiting for it, so
                        // the item can be in the list before its details are set.
                        UpdateDetailAlarmItem(item);

                        // For example, with selected statuses {A}, a batch of A, B and an unknown
                        // item shows A and the unknown item, and ResultCount goes up by 2.
                        if (PastEventResultModel.SelectedStatus == null
                            || item.IsUnknownStatus
                            || (PastEventResultModel.SelectedStatus != null && PastEventResultModel.SelectedStatus.Any(x => x.Equals(item.Status))))
                        {
                            PastEventResultModel.AlarmResults.Add(item);

                            addedCount += 1;
                        }

                        // The cloned list receives every processed item, whether or not it passed
                        // the status filter.
                        PastEventResultModel.ClonedAlarmResults.Add(item);
                    }

                    PastEventResultModel.ResultCount += addedCount;
                }
            });
        }
        /// <summary>
        /// Fills in registered text and type-specific details on a pool task; callers do not await
        /// it, so it finishes after the item may already be displayed.
        /// </summary>
        private async void UpdateDetailAlarmItem(AlarmItemViewModel alarmItem)
        {
            // 6. Show alarm item on current list
            await Task.Factory.StartNew(() =>
            {
                // An empty registered text is shown as "_".
                alarmItem.RegisteredText = alarmItem.RegisteredText != null ? alarmItem.RegisteredText : "_";

                if (alarmItem is FaceAlarmViewModel)
                {
                    FaceAlarmViewModel faceAlarmViewModel = (FaceAlarmViewModel)alarmItem;
                    if (FaceAlarmDetails != null)
                    {
                        // Face alarms take their details from the first FaceAlarmDetails entry
                        // with the same matching-list id, and only when that list exists.
                        faceAlarmViewModel.SetDetailFaceAlarmItem(faceAlarmViewModel, FaceAlarmDetails.FirstOrDefault(a => a.matchingListId.Equals(alarmItem.MatchingListId)), true);
                    }
                }

                if (alarmItem is PeopleAlarmViewModel)
                {
                    PeopleAlarmViewModel pplAlarmViewModel = (PeopleAlarmViewModel)alarmItem;
                    pplAlarmViewModel.SetDetailPeopleAlarmItem(pplAlarmViewModel, GetDetailPeopleAlarmByMatchingListID(alarmItem.MatchingListId));
                }

                if (alarmItem is VehicleAlarmViewModel)
                {
                    VehicleAlarmViewModel vehicleAlarmViewModel = (VehicleAlarmViewModel)alarmItem;
                    vehicleAlarmViewModel.SetDetailVehicleAlarmItem(vehicleAlarmViewModel, GetDetailVehicleAlarmByMatchingListID(alarmItem.MatchingListId));
                }
            });
        }

        /// <summary>
        /// Returns the first vehicle alarm event with the given matching-list id, but only while
        /// the past-event tab is selected; on any other tab, or without a list, it returns null.
        /// </summary>
        private AlarmEventItem GetDetailVehicleAlarmByMatchingListID(string matchingListId)
        {
            AlarmEventItem alarmEvent = null;
            switch (SelectedTab)
            {
                case Constants.EventMonitorTabSelected.PastEventTab:
                    if (VehiclePastEventModel != null && VehiclePastEventModel.AlarmEventList != null)
                    {
                        alarmEvent = VehiclePastEventModel.AlarmEventList.FirstOrDefault(a => a.MatchingListId.Equals(matchingListId));
                    }
                    break;
                default:
                    break;
            }

            return alarmEvent;
        }

        /// <summary>
        /// Same lookup as the vehicle version, but against the people past-event list.
        /// </summary>
        private AlarmEventItem GetDetailPeopleAlarmByMatchingListID(string matchingListId)
        {
            AlarmEventItem alarmEvent = null;
            switch (SelectedTab)
            {
                case Constants.EventMonitorTabSelected.PastEventTab:
                    if (PeoplePastEventModel != null && PeoplePastEventModel.AlarmEventList != null)
                    {
                        alarmEvent = PeoplePastEventModel.AlarmEventList.FirstOrDefault(a => a.MatchingListId.Equals(matchingListId));
                    }
                    break;
                default:
                    break;
            }

            return alarmEvent;
        }

        /// <summary>
        /// Converts one batch: it clears the shared result dictionary, starts the workers, polls
        /// every 500 ms until they finish, then copies out the results and flushes the thumbnail
        /// logs the workers collected.
        /// </summary>
        private List<AlarmItemViewModel> GetAlarmMultiThread(List<AlarmItemResult> resutlAlarmList)
        {
            // Cleared first because the workers write into this shared dictionary by index, so
            // entries from the previous batch would mix in.
            _LocalAlarmPastEventThread.Clear();

            List<AlarmItemViewModel> alarmItemResults = new List<AlarmItemViewModel>();

            OpenThreadGetAlarmPastEventTab(resutlAlarmList);
            while (_IsGettingAlarmPastEvent)
            {
                Thread.Sleep(500);
            }

            // Only alarms that produced a view model are in the dictionary, so the returned list
            // can be shorter than the batch.
            alarmItemResults.AddRange(_LocalAlarmPastEventThread.Values);

            if (_LogMultiThreadGetThumbnailPastEvent != null)
            {
                foreach (StringBuilder sb in _LogMultiThreadGetThumbnailPastEvent.Values)
                {
                    WriteLogFile.LogInfo(sb.ToString());
                }
                _LogMultiThreadGetThumbnailPastEvent.Clear();
            }

            return alarmItemResults;
        }

        /// <summary>
        /// Queues one thread-pool work item per alarm and blocks until the last one signals, using
        /// an interlocked countdown and a reset event.
        /// </summary>
        private void OpenThreadGetAlarmPastEventTab(List<AlarmItemResult> searchResult)
        {
            int toProcess = searchResult.Count;
            // An empty batch clears the busy flag at once, so the polling loop in
            // GetAlarmMultiThread does not wait.
            if (toProcess <= 0)
            {
                _IsGettingAlarmPastEvent = false;
                return;                
            }
            _IsGettingAlarmPastEvent = true;

            using (ManualResetEvent resetEvent = new ManualResetEvent(false))
            {
                // Number of task to process
                for (int i = 0; i < toProcess; i++)
                {
                    // if user interupt search, stop multithread getting alarm
                    if (_CancelTokenPastEventTab.IsCancellationRequested || !_IsPastEventThreadRunning)
                    {
                        _IsGettingAlarmPastEvent = false;
                        return;
                    }

                    AlarmItemResult searchResultItem = (AlarmItemResult)searchResult[i];

                    // Declared inside the loop so each work item captures its own index and alarm,
                    // and no item sees a later one's values.
                    DictionaryEntry data = new DictionaryEntry();
                    data.Key = i;
                    data.Value = searchResultItem;

                    // The tab's cancellation token is passed as the work item's state and read
                    // back as `a`.
                    ThreadPool.QueueUserWorkItem(a =>
                    {
                        // A skipped item still decrements toProcess, so the count can reach 0
                        // and the event is set.
                        if (!((CancellationToken)a).IsCancellationRequested && _IsPastEventThreadRunning)
                        {
                            GetAlarmPastEventMultiThread(data);
                        }
                        // Worked case: with 3 items the counter goes 3, 2, 1, 0, and only the work
                        // item that brings it to 0 clears the busy flag and sets the event.
                        if (Interlocked.Decrement(ref toProcess) == 0)
                        {
                            _IsGettingAlarmPastEvent = false;
                            // No signal if the event was already disposed,
                            // since Set on a closed handle throws.
                            if (resetEvent.SafeWaitHandle.IsClosed)
                            {
                                return;
                            }
                            // Signal that all work has been done
                            resetEvent.Set();
                        }
                    }, _CancelTokenPastEventTab.Token);                  
                }
                // Blocks the calling thread until the last work item sets the event; leaving the
                // using block then disposes it.
                resetEvent.WaitOne();
            }
        }
        /// <summary>
        /// Converts one alarm on a pool thread: it picks a display type, fetches the detected and
        /// registered thumbnails from the alarm's server, builds the view model and stores it under
        /// the alarm's index.
        /// </summary>
        private void GetAlarmPastEventMultiThread(DictionaryEntry dictionaryEntry)
        {
            if (!_IsPastEventThreadRunning)
                return;

            AlarmItemResult searchResult = (AlarmItemResult)dictionaryEntry.Value;
            var aiServerName = searchResult.MultiAIServerName;

            ThumbnailResponse detectedThumbnailResponse = null;
            ThumbnailResponse registeredThumbnailResponse = null;

            // VCA and access-control alarms skip the thumbnail fetch, so they are built with null
            // thumbnail responses.
            if (!Constants.SystemType.VCA.ToString().ToLower().Equals(searchResult.AlarmType))
            {
                if (!Constants.SystemType.AccessControl.ToString().ToLower().Equals(searchResult.AlarmType))
                {
                    // The display type defaults to Vehicle, becomes LPR when the alarm type is
                    // "lpr", and then is replaced by the first SystemType value whose lower-case
                    // name appears in the lower-cased alarm name.
                    Constants.SystemType alarmTypeDisplay = Constants.SystemType.Vehicle;
                    if (Constants.SystemType.LPR.ToString().ToLower().Equals(searchResult.AlarmType))
                    {
                        alarmTypeDisplay = Constants.SystemType.LPR;
                    }

                    // Values are checked in the order Enum.GetValues yields them, and the first
                    // match wins; for example, an alarm name containing "vehicle" gives Vehicle
                    // even when the alarm type is "lpr".
                    foreach (Constants.SystemType alarmType in Enum.GetValues(typeof(Constants.SystemType)))
                    {
                        if (searchResult.AlarmName.ToLower().Contains(alarmType.ToString().ToLower()))
                        {
                            alarmTypeDisplay = alarmType;
                            break;
                        }
                    }

                    if (searchResult.DetectedThumbnail != null)
                    {
                        // All workers pass the same log dictionary by ref; GetAlarmMultiThread
                        // writes it out and clears it after the batch.
                        detectedThumbnailResponse = GetThumbailResponse(searchResult.DetectedThumbnail, ref _LogMultiThreadGetThumbnailPastEvent, aiServerName, alarmTypeDisplay);
                    }

                    if (searchResult.RegisteredThumbnail != null)
                    {
                        registeredThumbnailResponse = GetThumbailResponse(searchResult.RegisteredThumbnail, ref _LogMultiThreadGetThumbnailPastEvent, aiServerName, alarmTypeDisplay);

                    }

                }
            }

            AlarmItemViewModel alarmItem = CreateAlarmItem(searchResult, detectedThumbnailResponse, registeredThumbnailResponse);
            // after get thumbnail from server, display image whatever alarm status is unknown
            if (alarmItem != null)
            {
                // The key is the alarm's index in the batch as a string, so each alarm in a batch
                // gets its own entry in the shared dictionary.
                _LocalAlarmPastEventThread.TryAdd(dictionaryEntry.Key.ToString(), alarmItem);
            }
        }

        #endregion
    }
}
