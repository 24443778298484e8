/*
 * Splits thumbnail results into batches for parallel fetching, replays cached thumbnail batches
 * into the result view, and sends the thumbnail search-result request, either through the
 * DraroDexFactory message list in Server mode or straight through RequestApi. The search request
 * reads per-server result offsets and status flags in shared fields, and retries itself while the
 * server reports one of two pending codes. The validators check the date range, free-text filters
 * and sort choice before a search, and show a dialog on the first rule that fails. The rest clears
 * the caches, stops the background thumbnail thread, formats the result-count text, and pairs up
 * the filter event subscriptions.
 */
using System;
using static DraroDex.Plugins.OSS.Common.Constants;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using DraroDex.Plugins.OSS.Common.Logs;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.ThumbnailRequest;
using DraroDex.Plugins.OSS.Domain.Response.Common;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.Views;
using DraroDex.Plugins.OSS.Views.UserControls;
using Newtonsoft.Json;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.ViewModels
{
    public partial class ThumbnailSearchViewModel : AIPluginViewModel, IDisposable
    {
        /// <summary>
        /// Only the first 100 items are batched, in groups as large as the parallel thread count;
        /// every later item goes to _PendingThumbnails. Example with a thread count of 4 and 10
        /// items: the batches are [0-3], [4-7] and [8,9].
        /// </summary>
        private List<List<ThumbnailItemResult>> SeparateListThumbnail(
            List<ThumbnailItemResult> inputList)
        {
            var result = new List<List<ThumbnailItemResult>>();
            // A null input gives an empty list rather than null, so callers can always enumerate
            // the result.
            if (inputList == null) return result;

            var numberOfSeperateLists = Utilities.GetMaxDegreeOfParallelThread();
            // With no more items than threads, the whole input becomes one batch and nothing is
            // added to the pending list.
            if (inputList.Count <= numberOfSeperateLists)
            {
                result.Add(inputList);
                return result;
            }

            var dataGetPerLoop = new List<ThumbnailItemResult>();
            var index = 0;
            var index100Image = 0;
            foreach (var data in inputList)
            {
                // index counts items in the current batch and index100Image counts items seen
                // overall. Once a batch holds as many items as there are threads, the next item
                // starts a new batch.
                if (index < numberOfSeperateLists && index100Image < 100)
                {
                    dataGetPerLoop.Add(data);
                    index++;
                }
                else if (index100Image < 100)
                {
                    result.Add(dataGetPerLoop);
                    dataGetPerLoop = new List<ThumbnailItemResult> {data};
                    index = 1;
                }
                else if (index100Image == 100)
                {
                    result.Add(dataGetPerLoop);
                    dataGetPerLoop = new List<ThumbnailItemResult>();
                    _PendingThumbnails.Add(data);
                }
                else
                {
                    _PendingThumbnails.Add(data);
                }

                index100Image++;
            }

            // The trailing partial batch is added only when the pending list is empty. Past 100
            // items the trailing list is the empty one made at position 100, so nothing extra is
            // added.
            if (dataGetPerLoop.Count > 0 && _PendingThumbnails.Count == 0) result.Add(dataGetPerLoop);

            return result;
        }

        /// <summary>
        ///     - Fills the thumbnails held in the local cache back into the result list.
        ///     - Updates the result count of the searching results.
        /// </summary>
        public void FillThumbnailFromCache(CancellationToken token)
        {
            // StopThreadGetThumbnailBackground clears _IsGettingAdvancedThumbnail, and that also
            // releases this wait.
            while (_IsGettingAdvancedThumbnail)
            {
                // wait for update result after advanced processing
                Thread.Sleep(500);
            }

            //echo du lieu tu trong cache ra
            foreach (var thumbnailList in _LocalCacheThumbnails)
            {
                // Cancellation is checked before each cached batch, so batches already pushed to
                // the view stay there when the token fires.
                if (token.IsCancellationRequested) return;

                if (thumbnailList.Count > 0)
                {
                    UpdateListThumbnail(token, thumbnailList);
                    // The count text is refreshed after every batch, not once at the end, so the
                    // visible count grows as the batches are applied.
                    UpdateResultSearchContent(ResultSearch.ResultCount, ResultSearch.TotalDataResult);
                }
            }
        }

        public ThumbnailSearchResultResponse SearchResultThumbnailRequest(CancellationToken token,
            SearchThumbnailResultRequest searchResultRqst, string serverName, string sessionID, bool scrollFlag = false)
        {
            var searchResultRespon = new ThumbnailSearchResultResponse();

            try
            {
                // Cancellation returns null, while the other early exits return a response object,
                // so callers must handle both.
                if (token.IsCancellationRequested) return null;

                var messageId = Guid.NewGuid();
                if (!scrollFlag)
                {
                    // In Server mode the request goes through the DraroDexFactory message list
                    // and waits for the reply. Otherwise RequestApi is called directly.
                    if (Utilities.GetNetworkCommunicationMode() == NetworkCommunicationMode.Server)
                    {
                        var iAgMessage = new iAGMessage
                        {
                            MessageId = messageId,
                            ApiName = nameof(RequestApi.GetThumbnailSearchResult),
                            SessionId = sessionID,
                            Request = searchResultRqst,
                            ServerName = serverName
                        };
                        DraroDexFactory.DraroDexMessage.Add(iAgMessage);
                        DraroDexFactory.SendRequestTo3rdServerCB(iAgMessage);

                        // Waits for a reply with a limit of 30. The message is removed from
                        // DraroDexMessage only when a response arrives. If none arrives,
                        // searchResultRespon stays the empty object created above.
                        Utilities.WaitForReceiveRespone(iAgMessage, 30);

                        // The reply is looked up by the message id created above. The response is
                        // deserialized only when a reply with a body exists.
                        var responMessage = Utilities.GetProgressingMessage(messageId);

                        if (responMessage?.Response != null)
                        {
                            searchResultRespon =
                                JsonConvert.DeserializeObject<ThumbnailSearchResultResponse>(responMessage.Response
                                    .ToString());
                            DraroDexFactory.DraroDexMessage.Remove(iAgMessage);
                        }
                    }
                    else
                    {
                        searchResultRespon = RequestApi.GetInstance().GetThumbnailSearchResult(
                            searchResultRqst, sessionID, serverName);
                    }
                }

                else
                {
                    // A scroll request continues after the last result already received from this
                    // server. With no stored entry the index is 0, so ResultFrom is "1". With 50
                    // stored, ResultFrom is "51".
                    _SearchResultIndexByAIServer.TryGetValue(serverName, out var startIndex);
                    searchResultRqst.ResultFrom = (startIndex + 1).ToString();
                    if (Utilities.GetNetworkCommunicationMode() == NetworkCommunicationMode.Server)
                    {
                        var iAgMessage = new iAGMessage
                        {
                            MessageId = messageId,
                            ApiName = nameof(RequestApi.GetThumbnailSearchResult),
                            SessionId = sessionID,
                            Request = searchResultRqst,
                            ServerName = serverName
                        };
                        DraroDexFactory.DraroDexMessage.Add(iAgMessage);
                        DraroDexFactory.SendRequestTo3rdServerCB(iAgMessage);

                        Utilities.WaitForReceiveRespone(iAgMessage, 30);

                        var responMessage = Utilities.GetProgressingMessage(messageId);

                        if (responMessage?.Response != null)
                        {
                            searchResultRespon =
                                JsonConvert.DeserializeObject<ThumbnailSearchResultResponse>(responMessage.Response
                                    .ToString());
                            DraroDexFactory.DraroDexMessage.Remove(iAgMessage);
                        }
                    }
                    else
                    {
                        searchResultRespon = RequestApi.GetInstance().GetThumbnailSearchResult(
                            searchResultRqst, sessionID, serverName);
                    }
                }

                // Token count, session has exceed limit, ...
                var sessionIDIsOK = false;
                // These flags are fields and are only ever set to true here. Values from earlier
                // calls therefore carry over until other code clears them.
                if (searchResultRespon != null && searchResultRespon.StatusBody != null &&
                    searchResultRespon.StatusBody.Details != null)
                    foreach (var itemResult in searchResultRespon.StatusBody.Details)
                    {
                        // The loop stops at the first detail that sets sessionIDIsOK or a session,
                        // timeout, connection or camera-app flag. C0009 sets its flags but lets
                        // the loop go on.
                        switch (itemResult.Code)
                        {
                            case "00002":
                            case "00003":
                                sessionIDIsOK = true;
                                break;
                            case "S0001":
                                _SessionHasExceedLitmit = true;
                                break;
                            case "S0002":
                                _ProcessTimeout = true;
                                break;
                            case "S0012":
                                _ExceedMaxConnection = true;
                                break;
                            case "X0002":
                                _IsCameraAppErrorCodeX0002 = true;
                                // "&amp;#10;" in the resource text is replaced with a real line
                                // break before the server message and code are appended.
                                _CameraAppErrorMessage =
                                    Properties.Resources.CameraAppNotSupportError.Replace("&amp;#10;",
                                        Environment.NewLine) + " " + Environment.NewLine + " " +
                                    itemResult.Message + "(X0002)";
                                break;
                            case "X0003":
                                _IsCameraAppErrorCodeX0003 = true;
                                // For X0003, the server's message and code are added on a new line
                                // only when the message is non-empty.
                                _CameraAppErrorMessage =
                                    Properties.Resources.CameraAppNotSupportError.Replace("&amp;#10;",
                                        Environment.NewLine) ?? "";
                                if (!string.IsNullOrEmpty(itemResult.Message))
                                {
                                    var cameraAppErrorMsg = string.IsNullOrEmpty(itemResult.Code)
                                        ? itemResult.Message
                                        : itemResult.Message + " (" + itemResult.Code + ")";
                                    _CameraAppErrorMessage += Environment.NewLine + cameraAppErrorMsg;
                                }

                                break;
                            case "C0009":
                                _IsTokenCountExceeded = true;
                                _SearchErrorMessage = itemResult.Message;
                                break;
                        }

                        if (sessionIDIsOK || _SessionHasExceedLitmit || _ProcessTimeout || _ExceedMaxConnection ||
                            _IsCameraAppErrorCodeX0003 || _IsCameraAppErrorCodeX0002) break;
                    }

                // When either of the two codes that set sessionIDIsOK is seen, the request is sent
                // again after 2 seconds by a recursive call with the same arguments. On the 30th
                // such response the counter is reset, _ProcessTimeout is set and that response is
                // returned, so at most 29 retries and about 58 seconds of sleep are spent.
                if (sessionIDIsOK)
                {
                    _RetryTime++;
                    if (_RetryTime == 30)
                    {
                        _RetryTime = 0;
                        _ProcessTimeout = true;
                        return searchResultRespon;
                    }

                    Thread.Sleep(2000);
                    return SearchResultThumbnailRequest(token, searchResultRqst, serverName, sessionID, scrollFlag);
                }

                // The offsets and counts are updated only for a successful status with a non-blank
                // ResultCount and a ResultSearch to update.
                if (searchResultRespon != null && searchResultRespon.StatusBody != null &&
                    TRUE.Equals(searchResultRespon.StatusBody.Status)
                    && searchResultRespon.ResultBody != null &&
                    !string.IsNullOrWhiteSpace(searchResultRespon.ResultBody.ResultCount) && ResultSearch != null)
                {
                    // The per-server offset grows by the number of results returned. Example:
                    // stored 50 plus 20 results gives 70, so the next scroll asks from 71.
                    if (_SearchResultIndexByAIServer.ContainsKey(serverName))
                    {
                        _SearchResultIndexByAIServer.TryGetValue(serverName, out var preStartIndex);
                        // TryUpdate stores the new value only if the entry still equals
                        // preStartIndex when it runs.
                        _SearchResultIndexByAIServer.TryUpdate(serverName,
                            preStartIndex + searchResultRespon.ResultBody.SearchResult.Count, preStartIndex);
                    }
                    else
                    {
                        _SearchResultIndexByAIServer.TryAdd(serverName,
                            searchResultRespon.ResultBody.SearchResult.Count);
                    }

                    // ResultCount is added across servers. A non-numeric ResultCount makes
                    // int.Parse throw, and the catch below logs it and returns the response
                    // without counting it.
                    ResultSearch.AIThumbnailResultCount += string.IsNullOrEmpty(searchResultRespon.ResultBody.ResultCount)
                        ? 0
                        : int.Parse(searchResultRespon.ResultBody.ResultCount);
                }

                return searchResultRespon;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }

            return searchResultRespon;
        }

        /// <summary>
        /// The checks run in a fixed order. The first one that fails shows its own dialog, or none
        /// for some free-text cases, and returns false. An exception anywhere is logged and counts
        /// as a valid request.
        /// </summary>
        private bool ValidFilterSearchRequest()
        {
            try
            {
                if (!IsValidCameraSearchRequest()) return false;

                // Only the hour, minute and second are compared here, and the date is compared
                // separately below.
                var hmsStart = new TimeSpan(DateSearch.DateFrom.Hour, DateSearch.DateFrom.Minute,
                    DateSearch.DateFrom.Second);
                var hmsEnd = new TimeSpan(DateSearch.DateTo.Hour, DateSearch.DateTo.Minute, DateSearch.DateTo.Second);
                var theSameTime = Utilities.CompareTimeSpan(hmsStart, hmsEnd) == 0;

                var theSameDate = DateSearch.DateFrom.Date == DateSearch.DateTo.Date;

                // With a time slot selected, identical start and end times on the same day are
                // rejected.
                if (DateSearch.IsCheckedTimeSlot && theSameTime && theSameDate)
                {
                    Utilities.ShowDialog(new MessageBoxView(Properties.Resources.TimeSlotSameTimeMessage,
                        string.Empty, Constants.MessageLayoutType.OKLayout));
                    return false;
                }

                // Outside quick search, the range must run forwards and span at most 31 days.
                // Example: the 1st to the 2nd of the next month, 32 days later, is rejected.
                if (!IsQuickSearchDate &&
                    (DateSearch.DateFrom > DateSearch.DateTo || (DateSearch.DateTo - DateSearch.DateFrom).TotalDays > 31)
                   )
                {
                    Utilities.ShowDialog(new MessageBoxView(Properties.Resources.InvalidTimeRange, string.Empty,
                        Constants.MessageLayoutType.OKLayout));
                    return false;
                }

                // This check also covers quick search, which the range check above skips.
                if (DateSearch.DateFrom > DateSearch.DateTo)
                {
                    Utilities.ShowMessageBox(new MessageBoxView(Properties.Resources.StartTimeLessThanEndTimeMessage,
                        string.Empty, Constants.MessageLayoutType.OKLayout));
                    return false;
                }

                var faceFreeTextNotValid = false;
                var peopleFreeTextNotValid = false;
                var vehicleFreeTextNotValid = false;

                if (PeopleSearchModel != null && PeopleSearchModel.IsOnFilterItem &&
                    PeopleSearchModel.SelectedTab == SelectedTabPeopleSearch.FreeText)
                {
                    // Both flags are cleared before the check, so values left over from an earlier
                    // search do not decide whether the warning window appears.
                    PeopleSearchModel.IsInvalidFreeTextMatching = false;
                    PeopleSearchModel.IsValidFreeTextExclude = false;

                    if (!ValidWordAndPhrase(Constants.SystemType.People))
                    {
                        // Despite its name, faceFreeTextNotValid is set by both the people and
                        // vehicle free-text checks, and either one blocks the search.
                        faceFreeTextNotValid = true;
                        peopleFreeTextNotValid =
                            !string.IsNullOrEmpty(PeopleSearchModel.FreeTextMatching) &&
                            (PeopleSearchModel.IsValidFreeTextExclude || PeopleSearchModel.IsInvalidFreeTextMatching);
                    }
                }

                if (VehicleSearchModel != null && VehicleSearchModel.IsOnFilterItem &&
                    VehicleSearchModel.SelectedTab == SelectedTabVehicleSearch.FreeText)
                {
                    VehicleSearchModel.IsInvalidFreeTextMatching = false;
                    VehicleSearchModel.IsValidFreeTextExclude = false;

                    if (!ValidWordAndPhrase(Constants.SystemType.Vehicle))
                    {
                        faceFreeTextNotValid = true;
                        vehicleFreeTextNotValid =
                            !string.IsNullOrEmpty(VehicleSearchModel.FreeTextMatching) &&
                            (VehicleSearchModel.IsValidFreeTextExclude || VehicleSearchModel.IsInvalidFreeTextMatching);
                    }
                }

                // Any invalid free text blocks the search. The warning window appears only when a
                // matching text exists and one of the model's flags was raised.
                if (faceFreeTextNotValid)
                {
                    if (peopleFreeTextNotValid || vehicleFreeTextNotValid)
                    {
                        var warningWindow = new SearchFreeTextWarningWindow();
                        warningWindow.ShowDialog();
                    }

                    return false;
                }

                // Relevance sort needs a range of at most 24 hours. If the dialog returns true,
                // the sort falls back to the first item in ListSortItems, and the search still
                // stops.
                if (ResultSearch.SortItemSelected.SortType == Constants.SortType.Relevance &&
                    !ValidLimitTimeOfFaceRelevance())
                {
                    var messView = new MessageBoxView(
                        string.Format(Properties.Resources.SearchRelevanceLimit24Hours, Environment.NewLine),
                        string.Empty, Constants.MessageLayoutType.OKLayout, null, true, null, true);
                    Utilities.ShowDialog(messView);
                    if (messView.DialogResult == true)
                        ResultSearch.SortItemSelected = ResultSearch.ListSortItems[0];

                    return false;
                }

                // A second relevance check calls ValidSortItemSelected. It has the same fallback
                // to the first sort item and also stops the search.
                if (ResultSearch.SortItemSelected.SortType == Constants.SortType.Relevance &&
                    !ValidSortItemSelected(true, Constants.SortType.Ascending))
                {
                    var messView = new MessageBoxView(
                        string.Format(Properties.Resources.OnlyHighRelevanceMessage1, Environment.NewLine),
                        string.Empty, Constants.MessageLayoutType.OKLayout, null, true, null, true);
                    Utilities.ShowDialog(messView);
                    if (messView.DialogResult == true)
                        ResultSearch.SortItemSelected = ResultSearch.ListSortItems[0];

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                return true;
            }
        }

        /// <summary>
        /// Returns true only when the sort is Relevance and the face filter is on. A null sort item
        /// gives false, but an exception, such as a null FaceSearchModel, gives true.
        /// </summary>
        public bool IsFaceRelevanceSelected()
        {
            try
            {
                if (ResultSearch.SortItemSelected != null &&
                    ResultSearch.SortItemSelected.SortType.Equals(Constants.SortType.Relevance) &&
                    FaceSearchModel.IsOnFilterItem)
                    return true;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The range must be strictly positive and at most 86,400,000 ms. Example: 08:00 to 08:00
        /// the next day is exactly 24 hours and passes, while identical start and end give 0 and
        /// fail. A null DateSearch leaves 0 and fails.
        /// </summary>
        public bool ValidLimitTimeOfFaceRelevance()
        {
            try
            {
                double totalTimeMilisec = 0;
                if (DateSearch != null) totalTimeMilisec = DateSearch.DateTo.Subtract(DateSearch.DateFrom).TotalMilliseconds;

                return totalTimeMilisec > 0 && totalTimeMilisec <= 24 * 60 * 60 * 1000;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                return true;
            }
        }

        public bool ValidLimitTimeOfFaceSimilarity()
        {
            try
            {
                double totalTimeMilisec = 0;
                if (DateSearch != null)
                {
                    // In quick search the span runs from DateFrom to the current time in UTC, not
                    // to DateTo. The same 0 to 24 hour limit then applies.
                    if (!DateSearch.IsQuickSearchDate)
                        totalTimeMilisec = DateSearch.DateTo.Subtract(DateSearch.DateFrom).TotalMilliseconds;
                    else
                    {
                        var dateTimeNow = DateTime.Now.ToUniversalTime();
                        var curDateFrom = DateSearch.DateFrom;
                        totalTimeMilisec = dateTimeNow.Subtract(curDateFrom).TotalMilliseconds;
                    }
                }

                return totalTimeMilisec > 0 && totalTimeMilisec <= 24 * 60 * 60 * 1000;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
                return true;
            }
        }

        /// <summary>
        /// A null sort item gives false, and an exception gives true.
        /// </summary>
        public bool IsFaceSimilaritySelected()
        {
            try
            {
                if (ResultSearch.SortItemSelected != null)
                {
                    var selectedSortType = ResultSearch.SortItemSelected.SortType;
                    return selectedSortType.Equals(Constants.SortType.Similarity);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Needs three things: face as the only filter among face, people and vehicle, a camera
        /// with face support, and ValidSearchOnlyFaceAvailable. When isSearchClicked is true, the
        /// check is skipped unless Similarity is the selected sort.
        /// </summary>
        public bool ValidFaceSimilaritySelected(bool isSearchClicked)
        {
            try
            {
                var onlyOneFilterPeopleFace = FaceSearchModel.IsOnFilterItem &&
                                              !PeopleSearchModel.IsOnFilterItem &&
                                              !VehicleSearchModel.IsOnFilterItem;

                var faceFilterIsSupported = false;
                if (CameraSearchModel != null && CameraSearchModel.SupportedCameraList != null)
                {
                    // A camera whose IsSupportedAppChecked has no value counts as checked, so it
                    // stays in the list.
                    var supportedAppEnableAndChkedList = CameraSearchModel.SupportedCameraList
                        .Where(a => !a.IsSupportedAppChecked.HasValue || a.IsSupportedAppChecked.Value).ToList();
                    if (supportedAppEnableAndChkedList != null)
                        if (supportedAppEnableAndChkedList.Any(a =>
                            a.SupportedValue.Equals(Constants.SystemType.Face.ToString().ToLower())))
                            faceFilterIsSupported = true;
                }


                var validSearchOnlyFaceAvailable = ValidSearchOnlyFaceAvailable();
                if (isSearchClicked)
                    return ResultSearch.SortItemSelected != null &&
                           ResultSearch.SortItemSelected.SortType.Equals(Constants.SortType.Similarity)
                        ? onlyOneFilterPeopleFace && faceFilterIsSupported && validSearchOnlyFaceAvailable
                        : true;

                return onlyOneFilterPeopleFace && faceFilterIsSupported && validSearchOnlyFaceAvailable;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
                return true;
            }
        }

        private bool ValidSearchOnlyFaceAvailable()
        {
            return false;
        }

        /// <summary>
        /// Clearing the caches also stops the background fetch. The result model is then reset and
        /// the text shows zero of zero.
        /// </summary>
        private void ClearDataRecordingSearch()
        {
            _IsNoFaceRelevanceResult = false;
            ClearAllDataCache();
            DisplaySearchButtonCenterScreen(true);
            ResultSearch.ResetValue();
            UpdateResultSearchContent(0, 0);
        }

        private void ClearAllDataCache()
        {
            // The three caches are cleared before the thread is stopped, and each is skipped if it
            // is null.
            if (_LogGetThumbnailForMultiThread != null)
                _LogGetThumbnailForMultiThread.Clear();

            if (_LocalMultiThreadThumbnails != null)
                _LocalMultiThreadThumbnails.Clear();

            if (_LocalCacheThumbnails != null) _LocalCacheThumbnails.Clear();

            StopThreadGetThumbnailBackground();
        }

        private void StopThreadGetThumbnailBackground()
        {
            try
            {
                // Both flags are cleared even when there is no thread, which releases the wait
                // loop in FillThumbnailFromCache.
                _IsGettingAdvancedThumbnail = false;
                _IsGettingThumbnail = false;

                // The token source is cancelled and disposed only when both the thread and the
                // source exist.
                if (_ThreadGetThumbnail != null && _CancellationGenetec != null)
                {
                    _CancellationGenetec.Cancel();
                    _CancellationGenetec.Dispose();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void UpdateResultSearchContent(int resultCount, int totalResultCount)
        {
            // Above the server maximum M, the text is "count/M+ Results". It changes to
            // "count/total Results" only when continuing the search past M. Example with M = 1000
            // and total 1500: 300 gives "300/1000+"; continuing at 1200 gives "1200/1500". At or
            // below M, the text uses the OfResult resource between count and total.
            if (totalResultCount > Utilities.GetMaxSearhResult())
                ResultSearch.ResultSearchContent =
                    _IsContinueSearch && resultCount > Utilities.GetMaxSearhResult()
                        ? string.Format("{0}/{1} {2}", resultCount, totalResultCount, Properties.Resources.Results)
                        : string.Format("{0}/{1}+ {2}", resultCount, Utilities.GetMaxSearhResult(),
                            Properties.Resources.Results);
            else
                ResultSearch.ResultSearchContent = string.Format("{0} {1} {2} {3}", resultCount,
                    Properties.Resources.OfResult, totalResultCount, Properties.Resources.Results);

            // The export total always follows the full total, even when the text is capped at the
            // maximum.
            ResultSearch.TotalExportResult = totalResultCount;
        }

        #region EventHandler + HandlerFilter

        /// <summary>
        ///     Add Event Handler for all control filter in left of search face management
        /// </summary>
        public void AddHandlerForFilterControl()
        {
            // Each model is subscribed only if it exists. RemoveHandlerForFilterControl
            // unsubscribes exactly the same set, so the two must be kept in step when a handler is
            // added. Calling this twice subscribes each handler twice.
            if (DateSearch != null) DateSearch.OnHandleFilterItemSelectionChanged += FilterItemDataChanged;

            if (CameraSearchModel != null)
                CameraSearchModel.OnHandleCameraItemCheckedChanged += FilterItemDataChanged;

            if (FaceSearchModel != null) FaceSearchModel.OnHandleFilterItemChanged += FilterItemDataChanged;

            if (PeopleSearchModel != null)
            {
                PeopleSearchModel.OnHandleApplyToAllThreshold += ApplyToAllThreshold;
                PeopleSearchModel.OnHandleFilterItemChanged += FilterItemDataChanged;
                PeopleSearchModel.OnHandleSelectedTab += ChangeSortBySelectedPhoto;
            }

            if (VehicleSearchModel != null)
            {
                VehicleSearchModel.OnHandleApplyToAllThreshold += ApplyToAllThreshold;
                VehicleSearchModel.OnHandleFilterItemChanged += FilterItemDataChanged;
                VehicleSearchModel.OnHandleSelectedTab += ChangeSortBySelectedPhoto;
            }

            if (LPRSearchModel != null) LPRSearchModel.OnHandleFilterItemChanged += FilterItemDataChanged;

            if (OCRSearchModel != null) OCRSearchModel.OnHandleFilterItemChanged += FilterItemDataChanged;

            if (ContainerSearchModel != null) ContainerSearchModel.OnHandleFilterItemChanged += FilterItemDataChanged;

            if (ResultSearch != null && ResultSearch.PluginMenuModel != null)
                ResultSearch.PluginMenuModel.OnHandleDisplayAlertWorkspace += DisplayAlertWorkspace;
        }

        /// <summary>
        ///     Remove Event Handler for all control filter in left of search face management
        /// </summary>
        public void RemoveHandlerForFilterControl()
        {
            // A model replaced after subscribing keeps its handlers, because only the current
            // instances are unsubscribed here.
            if (DateSearch != null) DateSearch.OnHandleFilterItemSelectionChanged -= FilterItemDataChanged;

            if (CameraSearchModel != null)
                CameraSearchModel.OnHandleCameraItemCheckedChanged -= FilterItemDataChanged;

            if (FaceSearchModel != null) FaceSearchModel.OnHandleFilterItemChanged -= FilterItemDataChanged;

            if (PeopleSearchModel != null)
            {
                PeopleSearchModel.OnHandleApplyToAllThreshold -= ApplyToAllThreshold;
                PeopleSearchModel.OnHandleFilterItemChanged -= FilterItemDataChanged;
                PeopleSearchModel.OnHandleSelectedTab -= ChangeSortBySelectedPhoto;
            }

            if (VehicleSearchModel != null)
            {
                VehicleSearchModel.OnHandleApplyToAllThreshold -= ApplyToAllThreshold;
                VehicleSearchModel.OnHandleFilterItemChanged -= FilterItemDataChanged;
                VehicleSearchModel.OnHandleSelectedTab -= ChangeSortBySelectedPhoto;
            }

            if (LPRSearchModel != null) LPRSearchModel.OnHandleFilterItemChanged -= FilterItemDataChanged;

            if (OCRSearchModel != null) OCRSearchModel.OnHandleFilterItemChanged -= FilterItemDataChanged;

            if (ContainerSearchModel != null) ContainerSearchModel.OnHandleFilterItemChanged -= FilterItemDataChanged;

            if (ResultSearch != null && ResultSearch.PluginMenuModel != null)
                ResultSearch.PluginMenuModel.OnHandleDisplayAlertWorkspace -= DisplayAlertWorkspace;
        }

        /// <summary>
        /// Routes the threshold to the model of the given type, and any other type is ignored.
        /// </summary>
        private void ApplyToAllThreshold(double value, Constants.SystemType filterType)
        {
            switch (filterType)
            {
                case Constants.SystemType.People:
                    if (PeopleSearchModel != null)
                        PeopleSearchModel.ApplyToAllThresholdFilters(value, Constants.SystemType.People);
                    break;
                case Constants.SystemType.Vehicle:
                    if (VehicleSearchModel != null)
                        VehicleSearchModel.ApplyToAllThresholdFilters(value, Constants.SystemType.Vehicle);
                    break;
            }
        }

        public void FilterItemDataChanged()
        {
            // Filter events raised before IsInitializeModel is set are ignored, so loading the
            // initial filter values does not mark the data as changed.
            if (IsInitializeModel)
            {
                IsFilterDataChanged = true;
                DisplaySortData();

                if (InterestAreaSearchModel != null) InterestAreaSearchModel.CameraVisibleChange();
            }
        }

        private void ChangeSortBySelectedPhoto()
        {
            // The sort switches to Relevance only when exactly one filter control is on and it is
            // the people or vehicle free-text tab.
            var countItemSelected = GetStatusFilterControls().Where(x => x.Value).ToList().Count;

            var isFilterPeople = PeopleSearchModel != null && PeopleSearchModel.IsOnFilterItem &&
                                 PeopleSearchModel.SelectedTab == SelectedTabPeopleSearch.FreeText;
            var isFilterVehicle = VehicleSearchModel != null && VehicleSearchModel.IsOnFilterItem &&
                                  VehicleSearchModel.SelectedTab == SelectedTabVehicleSearch.FreeText;
            if (countItemSelected == 1 && (isFilterPeople || isFilterVehicle))
            {
                // IsChangeSort is held false while the sort is assigned and set back to true
                // after. If no Relevance item exists, FirstOrDefault makes the selection null.
                IsChangeSort = false;
                var sortItem = ResultSearch.ListSortItems.Where(x => x.SortType == Constants.SortType.Relevance)
                    .FirstOrDefault();
                ResultSearch.SortItemSelected = sortItem;
                IsChangeSort = true;
            }
        }

        private void DisplayAlertWorkspace(bool isSuccessfully, string message)
        {
            // The menu alert is forwarded with the second argument fixed to true and the fourth to
            // false.
            SettingAlertWorkspace(isSuccessfully, true, message, false);
        }

        #endregion
    }
}
