/*
 * Turns search hits into thumbnail objects batch by batch and files them into the result list
 * shown by the view. FillThumbnailFromSearchResult sorts the hits by shot time and passes each
 * list produced by SeparateListThumbnail to GetThumbnailMultiThread. That method queues one
 * thread-pool job per hit through OpenThreadGetThumbnail and gathers the built thumbnails in
 * _LocalMultiThreadThumbnails. Each batch is then merged on the UI thread by UpdateListThumbnail
 * into hour groups or a single relevance group, stopping once a result cap is reached. The flags
 * _IsGettingAdvancedThumbnail and _IsGettingThumbnail are shared across these steps and threads:
 * clearing the first stops further jobs, and clearing the second marks a batch's jobs as finished.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Common.Logs;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Request;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.ThumbnailRequest;
using DraroDex.Plugins.OSS.Domain.Response;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.Views;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;

namespace DraroDex.Plugins.OSS.ViewModels
{
    public partial class ThumbnailSearchViewModel : AIPluginViewModel, IDisposable
    {
        /// <summary>
        /// Runs the whole load for one search, processing batch by batch until the token is
        /// cancelled. _IsGettingAdvancedThumbnail stays true for the duration. It is reset after
        /// the try/catch, so it is also cleared when an exception has been logged.
        /// </summary>
        public void FillThumbnailFromSearchResult(CancellationToken token, List<ThumbnailItemResult> aiThumbnailItem)
        {
            _IsGettingAdvancedThumbnail = true;
            try
            {
                _PendingThumbnails.Clear();

                // A null input leaves this list empty, so no batch runs and only the index pass
                // below executes.
                var searchResult = new List<ThumbnailItemResult>();
                if (aiThumbnailItem != null)
                {
                    searchResult.AddRange(aiThumbnailItem);
                }

                // ShotDatetime is text in the fixed-width form yyyy-MM-dd HH:mm:ss.fff, so string
                // order matches time order. After a display-mode change the hits are always
                // ordered oldest first; otherwise the selected sort decides. Relevance matches
                // neither case, so the incoming order is kept.
                if (_IsChangedDisplayModeSearch)
                {
                    searchResult = searchResult.OrderBy(a => a.ShotDatetime).ToList();
                }
                else
                {
                    switch (ResultSearch.SortItemSelected.SortType)
                    {
                        case Constants.SortType.Descending:
                            searchResult = searchResult.OrderByDescending(a => a.ShotDatetime).ToList();
                            break;
                        case Constants.SortType.Ascending:
                            searchResult = searchResult.OrderBy(a => a.ShotDatetime).ToList();
                            break;
                    }
                }

                // Each batch is built and merged before the next one starts, so results appear
                // step by step. Once a loader has hit a cap it clears _IsGettingAdvancedThumbnail.
                // Later batches then return no thumbnails, because OpenThreadGetThumbnail stops
                // before queuing anything.
                foreach (var itemList in SeparateListThumbnail(searchResult))
                {
                    if (token.IsCancellationRequested)
                    {
                        break;
                    }
                    var resultThumbnail = GetThumbnailMultiThread(itemList);
                    // An empty batch result skips the UI update, which also keeps the loaders from
                    // reading the first element of an empty list.
                    if (resultThumbnail != null && resultThumbnail.Count > 0)
                    {
                        UpdateListThumbnail(token, resultThumbnail);

                        // Update count text result
                        UpdateResultSearchContent(ResultSearch.ResultCount,
                                                  ResultSearch.TotalDataResult);
                    }
                }

                // Renumbers ItemIndex over every group in display order, giving one contiguous
                // sequence from 0; for example, groups of 2 and 3 items get 0,1 and 2,3,4.
                if (ResultSearch.ListThumbnailResult != null)
                {
                    int indexItem = 0;
                    foreach (var itemThumbnail in from x in ResultSearch.ListThumbnailResult select x.ListThumbnail)
                    {
                        if (itemThumbnail != null)
                        {
                            foreach (var itemSub in itemThumbnail)
                            {
                                itemSub.ItemIndex = indexItem;
                                indexItem += 1;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
            _IsGettingAdvancedThumbnail = false;
        }

        /// <summary>
        /// Merges one batch into ResultSearch.ListThumbnailResult. Dispatcher.Invoke is
        /// synchronous, so the worker thread that calls this waits until the UI thread has finished
        /// the merge, and the bound collection is changed only on the UI thread.
        /// </summary>
        private void UpdateListThumbnail(CancellationToken token, List<BaseThumbnail> baseThumbnail)
        {
            try
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (ResultSearch.ListThumbnailResult != null)
                    {
                        var sortSearchByDate = ResultSearch.SortItemSelected.SortType;
                        var totalItemLoad = 0;
                        // The total cap is re-read from the current user for every batch, so a
                        // changed setting applies from the next batch on.
                        _NumberMaxResultConfig = DraroDexFactory.CurrentUser.MaxSearchResult.Value;
                        // Sort types other than these three leave totalItemLoad at 0, so
                        // ResultCount is unchanged.
                        switch (sortSearchByDate)
                        {
                            case Constants.SortType.Descending:
                            case Constants.SortType.Ascending:
                                totalItemLoad = LoadThumbnailByDescendingOrAcendingSort(token, baseThumbnail);
                                break;
                            case Constants.SortType.Relevance:
                                totalItemLoad = LoadThumbnailByRelevanceSort(token, baseThumbnail);
                                break;
                        }

                        ResultSearch.ResultCount += totalItemLoad;

                        AutoResponsiveListView();
                    }
                });
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Groups thumbnails by the hour of DateThumbnailItem and returns how many were added. The
        /// list must be non-empty, because its first element seeds the current group key. Example
        /// with an empty result list and items at 10:15, 10:40 and 11:05: the first item creates
        /// group 10:00, the second joins it as the current group, and the third finds no 11:00
        /// group, so it opens one after checking that 10:00 is not full. The method returns 3.
        /// </summary>
        private int LoadThumbnailByDescendingOrAcendingSort(CancellationToken token, List<BaseThumbnail> thumbnailObjects)
        {
            // Formatting with HH:00 and parsing back drops minutes, seconds and fractions, so
            // 10:47:12.500 becomes 10:00 on the same day.
            var dateKey = DateTime.ParseExact(thumbnailObjects[0].DateThumbnailItem.ToString("yyyy-MM-dd HH:00", CultureInfo.InvariantCulture),
                                               "yyyy-MM-dd HH:00",
                                               CultureInfo.InvariantCulture);

            var itemPartial = ResultSearch.ListThumbnailResult.FirstOrDefault(a => a.DateItem.Equals(dateKey));
            var totalResultLoad = 0;
            // Counts what is already shown, so the total cap also covers earlier batches.
            var totalItemThumbnailResult = ResultSearch.ListThumbnailResult.Sum(a => a.ListThumbnail.Count);
            foreach (var item in thumbnailObjects)
            {
                if (token.IsCancellationRequested)
                {
                    break;
                }
                // This total cap is skipped while _IsContinueSearch is set. Every stop in this
                // loop sets _ExceedSearchMaxConfig and clears both loading flags, which halts
                // further thread-pool work.
                if (totalItemThumbnailResult >= _NumberMaxResultConfig && !_IsContinueSearch)
                {
                    _ExceedSearchMaxConfig = true;
                    _IsGettingAdvancedThumbnail = false;
                    _IsGettingThumbnail = false;
                    break;
                }

                var dateKeyTmp = DateTime.ParseExact(item.DateThumbnailItem.ToString("yyyy-MM-dd HH:00", CultureInfo.InvariantCulture),
                                                     "yyyy-MM-dd HH:00",
                                                     CultureInfo.InvariantCulture);
                if (itemPartial != null && dateKey.Equals(dateKeyTmp))
                {
                    // Per-group cap from Utilities.GetMaxSearhResult, separate from the total cap
                    // above.
                    if (itemPartial.ListThumbnail.Count >= Utilities.GetMaxSearhResult())
                    {
                        _ExceedSearchMaxConfig = true;
                        _IsGettingAdvancedThumbnail = false;
                        _IsGettingThumbnail = false;
                        break;
                    }
                    itemPartial.ListThumbnail.Add(item);
                }
                else
                {
                    // An item whose hour differs from the current group may still belong to an
                    // older group, so existing groups are searched before a new one is made.
                    var partialThumbnailItem = ResultSearch.ListThumbnailResult.FirstOrDefault(x => x.DateItem.Equals(dateKeyTmp));
                    if (partialThumbnailItem != null)
                    {
                        if (partialThumbnailItem.ListThumbnail.Count >= Utilities.GetMaxSearhResult())
                        {
                            _ExceedSearchMaxConfig = true;
                            _IsGettingAdvancedThumbnail = false;
                            _IsGettingThumbnail = false;
                            break;
                        }
                        partialThumbnailItem.ListThumbnail.Add(item);
                    }
                    else
                    {
                        // Before a new hour group is opened, the current group's size is checked
                        // against the per-group cap, and the load stops if that group is full.
                        if (itemPartial != null && itemPartial.ListThumbnail.Count >= Utilities.GetMaxSearhResult())
                        {
                            _ExceedSearchMaxConfig = true;
                            _IsGettingAdvancedThumbnail = false;
                            _IsGettingThumbnail = false;
                            break;
                        }
                        // The new group becomes the current one, so following items of the same
                        // hour take the first branch.
                        dateKey = dateKeyTmp;
                        itemPartial = new ThumbnailSearchItem
                        {
                            DateItem = dateKey
                        };
                        itemPartial.ListThumbnail.Add(item);
                        ResultSearch.ListThumbnailResult.Add(itemPartial);
                    }
                }
                // Only items actually added reach here; every break skips both counters.
                totalItemThumbnailResult++;
                totalResultLoad++;
            }

            // Same renumbering as at the end of FillThumbnailFromSearchResult, so indices are
            // already contiguous while later batches are still loading.
            if (ResultSearch.ListThumbnailResult != null)
            {
                int indexItem = 0;
                foreach (var itemThumbnail in from x in ResultSearch.ListThumbnailResult select x.ListThumbnail)
                {
                    if (itemThumbnail != null)
                    {
                        foreach (var itemSub in itemThumbnail)
                        {
                            itemSub.ItemIndex = indexItem;
                            indexItem += 1;
                        }
                    }
                }
            }

            return totalResultLoad;
        }

        /// <summary>
        /// Keeps every thumbnail in one group: the first group in the list, or a new one with
        /// DateItem set to DateTime.MinValue. Items are appended in arrival order, and the method
        /// returns how many were added.
        /// </summary>
        private int LoadThumbnailByRelevanceSort(CancellationToken token, List<BaseThumbnail> thumbnailObjects)
        {
            ThumbnailSearchItem itemPartial = null;
            if (ResultSearch.ListThumbnailResult.Count > 0)
            {
                itemPartial = ResultSearch.ListThumbnailResult[0];
            }

            var totalResultLoad = 0;
            var totalItemThumbnailResult = ResultSearch.ListThumbnailResult.Sum(a => a.ListThumbnail.Count);
            foreach (var item in thumbnailObjects)
            {
                if (token.IsCancellationRequested)
                {
                    break;
                }
                // Unlike the date loader, this total cap applies even when _IsContinueSearch is
                // set.
                if (totalItemThumbnailResult >= _NumberMaxResultConfig)
                {
                    _ExceedSearchMaxConfig = true;
                    _IsGettingAdvancedThumbnail = false;
                    _IsGettingThumbnail = false;
                    break;
                }

                if (itemPartial != null)
                {
                    if (itemPartial.ListThumbnail.Count >= Utilities.GetMaxSearhResult())
                    {
                        _ExceedSearchMaxConfig = true;
                        _IsGettingAdvancedThumbnail = false;
                        _IsGettingThumbnail = false;
                        break;
                    }
                    itemPartial.ListThumbnail.Add(item);
                }
                else
                {
                    // From the next item on, itemPartial is set, so the first branch is taken for
                    // the rest of the batch.
                    itemPartial = new ThumbnailSearchItem
                    {
                        DateItem = DateTime.MinValue
                    };
                    itemPartial.ListThumbnail.Add(item);

                    if (itemPartial.ListThumbnail.Count >= Utilities.GetMaxSearhResult())
                    {
                        _ExceedSearchMaxConfig = true;
                        _IsGettingAdvancedThumbnail = false;
                        _IsGettingThumbnail = false;
                        break;
                    }
                    ResultSearch.ListThumbnailResult.Add(itemPartial);
                }

                totalItemThumbnailResult++;
                totalResultLoad++;
            }

            if (ResultSearch.ListThumbnailResult != null)
            {
                int indexItem = 0;
                foreach (var itemThumbnail in from x in ResultSearch.ListThumbnailResult select x.ListThumbnail)
                {
                    if (itemThumbnail != null)
                    {
                        foreach (var itemSub in itemThumbnail)
                        {
                            itemSub.ItemIndex = indexItem;
                            indexItem += 1;
                        }
                    }
                }
            }

            return totalResultLoad;
        }

        /// <summary>
        /// Queues one thread-pool job per hit and blocks until the queued jobs finish. The jobs
        /// capture toProcess and decrement it atomically. The job that brings it to zero clears
        /// _IsGettingThumbnail and signals resetEvent, which releases WaitOne below. With an empty
        /// list nothing is queued and the flag is cleared at once.
        /// </summary>
        private void OpenThreadGetThumbnail(List<ThumbnailItemResult> searchResult)
        {
            var toProcess = searchResult.Count;
            if (toProcess <= 0)
            {
                _IsGettingThumbnail = false;
                return;
            }

            _IsGettingThumbnail = true;

            using (var resetEvent = new ManualResetEvent(false))
            {
                for (var i = 0; i < toProcess; i++)
                {
                    // Stops queuing when cancelled, or when a cap or request error has cleared
                    // _IsGettingAdvancedThumbnail. The counter started at the full count and
                    // cannot reach zero for jobs that were never queued, so the flag is cleared
                    // here. Leaving the using block closes the event, and jobs already queued see
                    // this through IsClosed before calling Set.
                    if (_CancelTokenSource.IsCancellationRequested || !_IsGettingAdvancedThumbnail)
                    {
                        _IsGettingThumbnail = false;
                        return;
                    }
                    var item = searchResult[i];
                    // The loop index travels as the key, so each result is stored under its
                    // position in the batch.
                    var dictionaryEntry = new DictionaryEntry
                    {
                        Key = i,
                        Value = item
                    };
                    // The token is passed as the job state and unboxed inside, so each job checks
                    // cancellation on the token read when it was queued.
                    ThreadPool.QueueUserWorkItem(x =>
                    {
                        var token = (CancellationToken)x;
                        if (!token.IsCancellationRequested && _IsGettingAdvancedThumbnail)
                        {
                            GetThumbnailMultiThread(dictionaryEntry, resetEvent.SafeWaitHandle.IsClosed);
                        }
                        // The decrement runs whether or not the job did any work, so skipped jobs
                        // still count toward completion.
                        if (Interlocked.Decrement(ref toProcess) == 0)
                        {
                            _IsGettingThumbnail = false;
                            if (resetEvent.SafeWaitHandle.IsClosed)
                            {
                                return;
                            }
                            resetEvent.Set();
                        }
                    }, _CancelTokenSource.Token);
                }
                // Blocks the calling thread until the last job has signalled.
                resetEvent.WaitOne();
            }
        }

        /// <summary>
        /// Builds the thumbnails for one batch and returns them. The shared dictionary is cleared
        /// first, so only this batch's results are returned. OpenThreadGetThumbnail already blocks,
        /// and the polling loop also waits until _IsGettingThumbnail is cleared.
        /// </summary>
        private List<BaseThumbnail> GetThumbnailMultiThread(List<ThumbnailItemResult> searchResult)
        {
            var resultThumbnail = new List<BaseThumbnail>();
            _LocalMultiThreadThumbnails.Clear();
            OpenThreadGetThumbnail(searchResult);
            while (_IsGettingThumbnail)
            {
                Thread.Sleep(500);
            }
            // Hits whose thumbnail came back null or threw an exception have no entry, so the list
            // can be shorter than the batch.
            resultThumbnail.AddRange(_LocalMultiThreadThumbnails.Values);
            // Request logs that the jobs gathered through the ref parameter are written after the
            // batch, then cleared so the next batch starts empty.
            if (_LogGetThumbnailForMultiThread != null)
            {
                foreach (var item in _LogGetThumbnailForMultiThread.Values)
                {
                    WriteLogFile.LogInfo(item.ToString());
                }
                _LogGetThumbnailForMultiThread.Clear();
            }
            return resultThumbnail;
        }

        /// <summary>
        /// Worker body for one queued hit. It does nothing once loading has stopped, or if the wait
        /// handle was already closed when the job ran. Otherwise it builds the thumbnail and stores
        /// it; exceptions are logged, so one failing hit does not stop the others.
        /// </summary>
        private void GetThumbnailMultiThread(DictionaryEntry dictionaryEntry, bool safeWaitHandleClosed)
        {
            try
            {
                if (!_IsGettingAdvancedThumbnail || safeWaitHandleClosed)
                {
                    return;
                }
                var item = (ThumbnailItemResult)dictionaryEntry.Value;
                BaseThumbnail baseThumbnail = CreateAIThumbnail(item);
                if (baseThumbnail != null)
                {
                    // The key is the unique batch index, so each hit adds at most one entry.
                    _LocalMultiThreadThumbnails.TryAdd((int)dictionaryEntry.Key, baseThumbnail);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Builds one display thumbnail. It parses the shot time and chooses the plate-key or
        /// main-key request by source type and display options. It then fetches the image from the
        /// API, or builds a local-mode response, and returns null when loading was cancelled or a
        /// request error was flagged.
        /// </summary>
        private BaseThumbnail CreateAIThumbnail(ThumbnailItemResult item)
        {
            // On parse failure dateTime is DateTime.MinValue; the null provider means the current
            // culture is used.
            DateTime.TryParseExact(item.ShotDatetime, "yyyy-MM-dd HH:mm:ss.fff", null, DateTimeStyles.None, out var dateTime);


            // The value before conversion is kept and later stored as DateToUTC; the converted
            // value is what the thumbnail is created with.
            DateTime ServertimeUTC = dateTime;
            dateTime = Utilities.ConvertUTCTimeToServerTime(dateTime);


            var thumbnailKey = string.Empty;
            var multiAIServerName = string.Empty;

            // A key that already contains a doubled backslash is used as is; otherwise each single
            // backslash is doubled. The plate key below is always doubled, with no such check.
            if (item.ThumbnailKey != null)
            {
                // Encode character "\" to "\\"
                thumbnailKey = !item.ThumbnailKey.Contains("\\\\")
                                ? item.ThumbnailKey.ToString().Replace("\\", "\\\\")
                                : item.ThumbnailKey;
            }
            if (item.MultiAIServerName != null)
            {
                multiAIServerName = item.MultiAIServerName;
            }
            // Matches SourceType against the enum names ignoring case; an unknown or null type
            // leaves None.
            var systemType = Constants.SystemType.None;
            foreach (Constants.SystemType item1 in Enum.GetValues(typeof(Constants.SystemType)))
            {
                if (item.SourceType != null && item.SourceType.ToLower().Equals(item1.ToString().ToLower()))
                {
                    systemType = item1;
                    break;
                }
            }

            // With a null SourceType no request is made, and the thumbnail is created without an
            // image.
            ThumbnailResponse thumbnailResponse = null;
            if (item.SourceType != null)
            {
                // thumbnailRequest carries the plate key and stays null when there is none;
                // thumbnailRequestPlate carries the main key. The three plate branches below
                // require a non-empty plate key, so they never send the null request.
                GetThumbnailRequest thumbnailRequest = null;
                if (item.ThumbnailKeyPlate != null)
                {
                    thumbnailRequest = new GetThumbnailRequest
                    {
                        ThumbnailKey = item.ThumbnailKeyPlate.ToString().Replace("\\", "\\\\"),
                        ThumbnailInfo = "on"
                    };
                }

                var thumbnailRequestPlate = new GetThumbnailRequest
                {
                    ThumbnailKey = thumbnailKey,
                    ThumbnailInfo = "on"
                };

                // LPR, Genesis and Container hits use the plate key only when their display option
                // is on and a plate key exists. Every other case, including those types with the
                // option off, falls to the main-key request.
                if (item.SourceType.ToLower().Equals(Constants.SystemType.LPR.ToString().ToLower()) && _IsThumbnailDisplayOptionPlateImage && !string.IsNullOrEmpty(item.ThumbnailKeyPlate))
                {
                    if (!DraroDexFactory.IsLocalMode)
                    {
                        thumbnailResponse = RequestApi.GetInstance().GetThumbnailMultiThread(thumbnailRequest, ref _LogGetThumbnailForMultiThread, multiAIServerName, systemType);

                    }
                    else
                    {
                        // Local mode skips the API and builds a response marked successful. true
                        // is passed in every plate branch and false in the main-key branch.
                        thumbnailResponse = new ThumbnailResponse
                        {
                            StatusBody = new Domain.Response.Common.Body
                            {
                                Status = TRUE,
                                Details = Utilities.GetSuccessStatusBodyInfo()
                            },
                            ResultBody = CreateResultBodyLocalMode(item, true)
                        };
                    }
                }
                else if (item.SourceType.ToLower().Equals(Constants.SystemType.Genesis.ToString().ToLower()) && OCR_ThumbnailDisplayOptions &&
                         !string.IsNullOrEmpty(item.ThumbnailKeyPlate))
                {
                    if (!DraroDexFactory.IsLocalMode)
                    {
                        thumbnailResponse = RequestApi.GetInstance().GetThumbnailMultiThread(thumbnailRequest, ref _LogGetThumbnailForMultiThread, multiAIServerName, systemType);

                    }
                    else
                    {
                        thumbnailResponse = new ThumbnailResponse
                        {
                            StatusBody = new Domain.Response.Common.Body
                            {
                                Status = TRUE,
                                Details = Utilities.GetSuccessStatusBodyInfo()
                            },
                            ResultBody = CreateResultBodyLocalMode(item, true)
                        };
                    }
                }
                else if (item.SourceType.ToLower().Equals(Constants.SystemType.Container.ToString().ToLower()) && Container_ThumbnailDisplayOptions &&
                         !string.IsNullOrEmpty(item.ThumbnailKeyPlate))
                {
                    if (!DraroDexFactory.IsLocalMode)
                    {
                        thumbnailResponse = RequestApi.GetInstance().GetThumbnailMultiThread(thumbnailRequest, ref _LogGetThumbnailForMultiThread, multiAIServerName, systemType);

                    }
                    else
                    {
                        thumbnailResponse = new ThumbnailResponse
                        {
                            StatusBody = new Domain.Response.Common.Body
                            {
                                Status = TRUE,
                                Details = Utilities.GetSuccessStatusBodyInfo()
                            },
                            ResultBody = CreateResultBodyLocalMode(item, true)
                        };
                    }
                }
                else
                {
                    if (!DraroDexFactory.IsLocalMode)
                    {
                        thumbnailResponse = RequestApi.GetInstance().GetThumbnailMultiThread(thumbnailRequestPlate, ref _LogGetThumbnailForMultiThread, multiAIServerName, systemType);

                    }
                    else
                    {
                        thumbnailResponse = new ThumbnailResponse
                        {
                            StatusBody = new Domain.Response.Common.Body
                            {
                                Status = TRUE,
                                Details = Utilities.GetSuccessStatusBodyInfo()
                            },
                            ResultBody = CreateResultBodyLocalMode(item, false)
                        };
                    }
                }
            }

            // && binds tighter than ||, so this reads as (source present and cancelled) or a
            // flagged request error. Clearing _IsGettingAdvancedThumbnail makes the remaining
            // queued jobs skip their work and stops queuing for later batches.
            if (_CancelTokenSource != null && _CancelTokenSource.IsCancellationRequested ||
                BaseClientApi.HasExceptionErrorRequest)
            {
                _IsGettingAdvancedThumbnail = false;
                return null;
            }
            BaseThumbnail thumbnailItem;
            // A response without image text is treated as no response, so the item is still
            // created, just without an image.
            if (thumbnailResponse != null && thumbnailResponse.ResultBody != null &&
                !string.IsNullOrEmpty(thumbnailResponse.ResultBody.ThumbnailImage))
            {
                thumbnailItem = CreateThumbnailItem(item, dateTime, thumbnailResponse, item.ServerId);
            }
            else
            {
                thumbnailItem = CreateThumbnailItem(item, dateTime, null, item.ServerId);
            }

            if (thumbnailItem != null)
            {
                // DateToUTC gets the unconverted parse result, and the visibility flags are copied
                // from the static settings at build time.
                thumbnailItem.ServerId = item.ServerId;
                thumbnailItem.ServerIp = item.ServerIp;

                thumbnailItem.DateToUTC = ServertimeUTC;
                thumbnailItem.IsDemoVideo = CallBack.CheckExistsVideoDemo(thumbnailItem);
                thumbnailItem.IsVisibleThumbnailInfo = AIPluginViewModel.IsVisibleThumbnailInfo;
                thumbnailItem.IsPositionTopOfInformation = AIPluginViewModel.IsPositionTopOfInformation;
            }
            return thumbnailItem;
        }
    }
}
