/*
 * Runs the thumbnail search for this view model in two modes. In the server path,
 * GetThumbnailFromAnotherThread asks each AI server session in _SessionIDByAIServer for results
 * and tags every item with its server name. It hands the merged list to CacheThumbnail, which
 * appends _PendingThumbnails, sorts by shot time and fills _LocalCacheThumbnails group by group
 * until the token is cancelled. In local mode, SearchThumbnailLocalMode filters the records in
 * DraroDexFactory.LocalThumbnail by date and section, and SetLocalModeThumbnails rebuilds the
 * shared DraroDexFactory.ThumbnailItemResults list from them. That list is then sorted and
 * returned one 100-item page at a time. _IsGettingAdvancedThumbnail is raised while the server
 * path runs and lowered when it finishes, returns early or logs an exception.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Request.ThumbnailRequest;
using DraroDex.Plugins.OSS.Domain.Response.Common;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.Views;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Application = System.Windows.Application;
using BitmapEncoder = System.Windows.Media.Imaging.BitmapEncoder;
using PngBitmapEncoder = System.Windows.Media.Imaging.PngBitmapEncoder;
using System.Reflection;
using DraroDex.Plugins.OSS.Models;

namespace DraroDex.Plugins.OSS.ViewModels
{
    public partial class ThumbnailSearchViewModel : AIPluginViewModel, IDisposable
    {

        #region Method

        /// <summary>
        /// Runs the search-button check through the UI dispatcher, so it executes on the UI thread
        /// whichever thread raises the size change. Any exception, including one from the
        /// dispatcher call, is only logged and not rethrown.
        /// </summary>
        private void RecordingSearchSizeChanged()
        {
            try
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    IsCheckEnableSearchButton();
                });
            }
            catch (Exception ex)
            {
                ex.Message.WriteLogException(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Takes a cancellation token and gathers results from every server session when
        /// IsSearchAIThumbnail() holds, then caches them. When it does not hold, CacheThumbnail
        /// still runs with an empty list, so only the pending thumbnails end up cached.
        /// </summary>
        private void GetThumbnailFromAnotherThread(CancellationToken token)
        {
            // Raised before any request is made. It is lowered again at the early return on the
            // C0005 detail and once more after the try/catch, so a logged exception does not leave
            // it set.
            _IsGettingAdvancedThumbnail = true;
            try
            {
                var searchItemResult = new List<ThumbnailItemResult>();

                // Get Data from AG
                if (IsSearchAIThumbnail())
                {
                    // Reset before a fresh round of server queries. Nothing in this method adds to
                    // it afterwards.
                    ResultSearch.AIThumbnailResultCount = 0;

                    foreach (var ssIDByAIServer in _SessionIDByAIServer)
                    {
                        var aiServerName = ssIDByAIServer.Key;
                        var sessionID = ssIDByAIServer.Value;

                        // The response is checked before its status is read. A null response or a
                        // null StatusBody skips this server, and the loop moves on to the next
                        // session.
                        var responeseObj = SearchResultThumbnailRequest(token,
                            new SearchThumbnailResultRequest(), aiServerName, sessionID, true);

                        if (responeseObj == null || responeseObj.StatusBody == null) continue;
                        switch (responeseObj.StatusBody.Status)
                        {
                            // On success a null ResultBody also skips the server. Otherwise each
                            // item is stamped with aiServerName before it joins the merged list,
                            // so later steps can tell which server produced it.
                            case TRUE:
                                if (responeseObj.ResultBody == null) continue;

                                foreach (var thumbnailItemResult in responeseObj.ResultBody.SearchResult)
                                {
                                    thumbnailItemResult.MultiAIServerName = aiServerName;
                                }

                                searchItemResult.AddRange(responeseObj.ResultBody.SearchResult);
                                break;
                            // Failure status. A C0005 detail ends the whole method, while any
                            // other failure only stops work on this server.
                            case FALSE:
                                if (responeseObj.StatusBody.Details != null)
                                {
                                    // When any detail carries code C0005, the method sets
                                    // _SessionExpiredTime, shows the SearchSessionTimeOut message
                                    // and waits for it on the UI thread. It then returns without
                                    // caching, so results already gathered from earlier servers
                                    // are dropped.
                                    if (responeseObj.StatusBody.Details.Any(a => "C0005".Equals(a.Code)))
                                    {
                                        _SessionExpiredTime = true;
                                        Application.Current.Dispatcher.Invoke(() =>
                                        {
                                            Utilities.ShowDialog(new MessageBoxView(Resources.SearchSessionTimeOut, string.Empty,
                                                Constants.MessageLayoutType.OKLayout));
                                        });
                                        _IsGettingAdvancedThumbnail = false;
                                        return;
                                    }
                                }

                                // Other failures clear both flags but only break out of the
                                // switch. The loop still queries the remaining servers, and
                                // CacheThumbnail still runs afterwards.
                                _IsGettingThumbnail = false;
                                _IsGettingAdvancedThumbnail = false;
                                break;

                            // Any other status value skips this server. Inside the foreach,
                            // continue moves on to the next session.
                            default:
                                continue;
                        }
                    }
                }
                
                // Cache thumbnail
                CacheThumbnail(token, searchItemResult);
            }
            catch (Exception ex)
            {
                // Exceptions from the requests or from caching are logged by message and method
                // name only. Execution then falls through to lower the flag below.
                ex.Message.WriteLogException(MethodBase.GetCurrentMethod().Name);
            }
            // Reached after a normal finish and after a logged exception, but not after the early
            // return above, which lowers the flag itself.
            _IsGettingAdvancedThumbnail = false;
        }

        /// <summary>
        /// Rebuilds _LocalCacheThumbnails from searchResult plus any pending thumbnails. It also
        /// changes the caller's list, because metaDataItems is the same list object and the pending
        /// items are appended to it in place.
        /// </summary>
        private void CacheThumbnail(CancellationToken token, List<ThumbnailItemResult> searchResult)
        {
            // Cleared first, so the cache holds only groups fetched by this call. If the token is
            // cancelled, it keeps just the groups fetched before that point.
            _LocalCacheThumbnails.Clear();
            // Get metadata -> xu ly truong hop pending
            var metaDataItems = searchResult;
            // Concat with Pending thumbnail
            metaDataItems.AddRange(_PendingThumbnails);

            // Sort
            switch (ResultSearch.SortItemSelected.SortType)
            {
                // Ordering is by the ShotDatetime value as stored on each item. For any other
                // SortType no reordering happens, and the list keeps arrival order: server results
                // in server order, then the pending items.
                case Constants.SortType.Descending:
                    metaDataItems =
                        metaDataItems.OrderByDescending(a => a.ShotDatetime).ToList();
                    break;
                case Constants.SortType.Ascending:
                    metaDataItems =
                        metaDataItems.OrderBy(a => a.ShotDatetime).ToList();
                    break;
            }

            // Cleared only after AddRange has copied the pending references into metaDataItems.
            // They therefore stay in this round's results and are not appended again on the next
            // call.
            _PendingThumbnails.Clear();

            // Each group from SeparateListThumbnail is fetched by GetThumbnailMultiThread and
            // stored as one entry of _LocalCacheThumbnails, in the order the groups are returned.
            foreach (var resultList in SeparateListThumbnail(metaDataItems))
            {
                // Cancellation is checked only between groups, so a group already being fetched
                // runs to completion. On cancel, both flags are cleared and the cache keeps the
                // groups fetched so far.
                if (token.IsCancellationRequested)
                {
                    _IsGettingAdvancedThumbnail = false;
                    _IsGettingThumbnail = false;
                    return;
                }
                // list multi-server
                var listResult = GetThumbnailMultiThread(resultList);
                _LocalCacheThumbnails.Add(listResult);
            }
        }

        /// <summary>
        /// Searches the local records in four categories, rebuilds the shared result list through
        /// SetLocalModeThumbnails, sorts it and returns the page chosen by PageNumber.
        /// DateTime.Parse throws FormatException for an unparseable record date or request date,
        /// and nothing in this method catches it.
        /// </summary>
        public List<ThumbnailItemResult> SearchThumbnailLocalMode(ThumbnailSearchRequest request)
        {
            LocalModeThumbnail localModeThumbnail = new LocalModeThumbnail();
            foreach (var people in DraroDexFactory.LocalThumbnail.LocalModePeople)
            {
                // Date bounds are inclusive: a record is skipped only when strictly earlier than
                // DateFrom or strictly later than DateTo. An empty or null bound sets no limit on
                // that side.
                if (!string.IsNullOrEmpty(request.DateFrom))
                {
                    if (DateTime.Parse(people.GeneralInfo.ShotDateTime) < DateTime.Parse(request.DateFrom))
                    {
                        continue;
                    }
                }

                if (!string.IsNullOrEmpty(request.DateTo))
                {
                    if (DateTime.Parse(people.GeneralInfo.ShotDateTime) > DateTime.Parse(request.DateTo))
                    {
                        continue;
                    }
                }

                // People are considered when no section is set at all, or when SectionPeople is
                // set. For example, a request that sets only SectionVehicle returns no people,
                // because SectionPeople is null while another section is not.
                if (((request.SectionPeople == null && request.SectionVehicle == null && request.SectionFace == null && request.SectionLPR == null) || request.SectionPeople != null))
                {
                    // A null attribute list matches anything; otherwise the record's value must
                    // appear in that list. DayNight is compared case-insensitively through
                    // ToLower. FaceRecognition passes when empty or "yes" and never looks at the
                    // record, so any other value excludes every person.
                    if (request.SectionPeople == null
                        || ((request.SectionPeople.Age == null || request.SectionPeople.Age.Contains(people.Attribute.Age))
                            && (request.SectionPeople.Gender == null || request.SectionPeople.Gender.Contains(people.Attribute.Gender))
                            && (request.SectionPeople.HairStyle == null || request.SectionPeople.HairStyle.Contains(people.Attribute.HairStyle))
                            && (request.SectionPeople.HatTypes == null || request.SectionPeople.HatTypes.Contains(people.Attribute.HatStyle))
                            && (request.SectionPeople.HairColor == null || request.SectionPeople.HairColor.Contains(people.Attribute.HairColor))
                            && (request.SectionPeople.UpperGarment == null || request.SectionPeople.UpperGarment.Contains(people.Attribute.UpperGarment))
                            && (request.SectionPeople.UpperColor == null || request.SectionPeople.UpperColor.Contains(people.Attribute.UpperColor))
                            && (request.SectionPeople.LowerGarment == null || request.SectionPeople.LowerGarment.Contains(people.Attribute.LowerGarment))
                            && (request.SectionPeople.LowerColor == null || request.SectionPeople.LowerColor.Contains(people.Attribute.LowerColor))
                            && (request.SectionPeople.Sunglasses == null || request.SectionPeople.Sunglasses.Contains(people.Attribute.Sunglasses))
                            && (request.SectionPeople.FaceMask == null || request.SectionPeople.FaceMask.Contains(people.Attribute.FaceMask))
                            && (request.SectionPeople.Bread == null || request.SectionPeople.Bread.Contains(people.Attribute.Beard))
                            && (request.SectionPeople.Bag == null || request.SectionPeople.Bag.Contains(people.Attribute.Bag))
                            && (request.SectionPeople.BagColor == null || request.SectionPeople.BagColor.Contains(people.Attribute.BagColor))
                            && (request.SectionPeople.ShoesColor == null || request.SectionPeople.ShoesColor.Contains(people.Attribute.ShoesColor))
                            && (string.IsNullOrEmpty(request.SectionPeople.DayNight) || request.SectionPeople.DayNight.ToLower().Equals(people.GeneralInfo.DayNight.ToLower()))
                            && (request.SectionPeople.Direction == null || request.SectionPeople.Direction.Contains(people.GeneralInfo.Direction))
                            && (string.IsNullOrEmpty(request.SectionPeople.FaceRecognition) || request.SectionPeople.FaceRecognition.ToLower().Equals("yes"))))
                    {
                        // The record joins the people matches only when it passed the date bounds,
                        // the section gate and every attribute filter above.
                        localModeThumbnail.LocalModePeople.Add(people);
                    }
                }
            }

            // Vehicles use the same date bounds and the same section gate, keyed on
            // SectionVehicle. Their attribute filters are type and colour by list membership,
            // day/night ignoring case, and direction by list membership.
            foreach (var vehicle in DraroDexFactory.LocalThumbnail.LocalModeVehicles)
            {
                if (!string.IsNullOrEmpty(request.DateFrom))
                {
                    if (DateTime.Parse(vehicle.GeneralInfo.ShotDateTime) < DateTime.Parse(request.DateFrom))
                    {
                        continue;
                    }
                }

                if (!string.IsNullOrEmpty(request.DateTo))
                {
                    if (DateTime.Parse(vehicle.GeneralInfo.ShotDateTime) > DateTime.Parse(request.DateTo))
                    {
                        continue;
                    }
                }

                if (((request.SectionPeople == null && request.SectionVehicle == null && request.SectionFace == null && request.SectionLPR == null) ||
                    request.SectionVehicle != null))
                {
                    if (request.SectionVehicle == null
                        || ((request.SectionVehicle.VehicleType == null || request.SectionVehicle.VehicleType.Contains(vehicle.Attribute.VehicleType))
                            && (request.SectionVehicle.VehicleColor == null || request.SectionVehicle.VehicleColor.Contains(vehicle.Attribute.VehicleColor))
                            && (string.IsNullOrEmpty(request.SectionVehicle.DayNight) || request.SectionVehicle.DayNight.ToLower().Equals(vehicle.GeneralInfo.DayNight.ToLower()))
                            && (request.SectionVehicle.Direction == null || request.SectionVehicle.Direction.Contains(vehicle.GeneralInfo.Direction))))
                    {
                        localModeThumbnail.LocalModeVehicles.Add(vehicle);
                    }
                }
            }

            // LPR records are filtered only by date and by whether SectionLPR is set. The contents
            // of SectionLPR are never examined, so every LPR record in range is included.
            foreach (var lpr in DraroDexFactory.LocalThumbnail.LocalModeLPRs)
            {
                if (!string.IsNullOrEmpty(request.DateFrom))
                {
                    if (DateTime.Parse(lpr.GeneralInfo.ShotDateTime) < DateTime.Parse(request.DateFrom))
                    {
                        continue;
                    }
                }

                if (!string.IsNullOrEmpty(request.DateTo))
                {
                    if (DateTime.Parse(lpr.GeneralInfo.ShotDateTime) > DateTime.Parse(request.DateTo))
                    {
                        continue;
                    }
                }

                if (((request.SectionPeople == null && request.SectionVehicle == null && request.SectionFace == null && request.SectionLPR == null) ||
                       request.SectionLPR != null))
                {
                    localModeThumbnail.LocalModeLPRs.Add(lpr);
                }
            }

            // Faces follow the same rule as LPR records: date bounds plus the presence of
            // SectionFace, with no attribute matching.
            foreach (var face in DraroDexFactory.LocalThumbnail.LocalModeFaces)
            {
                if (!string.IsNullOrEmpty(request.DateFrom))
                {
                    if (DateTime.Parse(face.GeneralInfo.ShotDateTime) < DateTime.Parse(request.DateFrom))
                    {
                        continue;
                    }
                }

                if (!string.IsNullOrEmpty(request.DateTo))
                {
                    if (DateTime.Parse(face.GeneralInfo.ShotDateTime) > DateTime.Parse(request.DateTo))
                    {
                        continue;
                    }
                }

                if (((request.SectionPeople == null && request.SectionVehicle == null && request.SectionFace == null && request.SectionLPR == null) ||
                       request.SectionFace != null))
                {
                    localModeThumbnail.LocalModeFaces.Add(face);
                }
            }

            // Empties and refills the shared list in category order: people, vehicles, LPR, then
            // faces. That order survives if the sort below matches neither case.
            SetLocalModeThumbnails(localModeThumbnail);

            // Sorting builds a new list and reassigns DraroDexFactory.ThumbnailItemResults. Code
            // holding the earlier list object keeps the unsorted contents.
            switch (ResultSearch.SortItemSelected.SortType)
            {
                case Constants.SortType.Descending:
                    DraroDexFactory.ThumbnailItemResults = DraroDexFactory.ThumbnailItemResults.OrderByDescending(x => x.ShotDatetime).ToList();
                    break;
                case Constants.SortType.Ascending:
                    DraroDexFactory.ThumbnailItemResults = DraroDexFactory.ThumbnailItemResults.OrderBy(x => x.ShotDatetime).ToList();
                    break;
            }

            // PageNumber is 1-based, with 100 items per page. For example, PageNumber 3 skips 200
            // and takes indices 200–299; with only 250 results it returns 50, and past the end it
            // returns an empty list. PageNumber 0 gives Skip(-100), which skips nothing and
            // returns the first page.
            return DraroDexFactory.ThumbnailItemResults.Skip((PageNumber-1)*100).Take(100).ToList();
        }

        /// <summary>
        /// Replaces the contents of DraroDexFactory.ThumbnailItemResults with one
        /// ThumbnailItemResult per local record. A null argument leaves the list empty. Each item
        /// copies the record's GeneralInfo fields, gets fixed server fields and a per-category
        /// SourceType, and points ThumbnailKey at a PNG under SampleData\Thumbs in the current
        /// working directory.
        /// </summary>
        public void SetLocalModeThumbnails(LocalModeThumbnail localModeThumbnail)
        {
            // The existing list object is emptied in place rather than replaced. Other holders of
            // the same reference see the new contents.
            if (DraroDexFactory.ThumbnailItemResults.Count > 0)
            {
                DraroDexFactory.ThumbnailItemResults.Clear();
            }

            if (localModeThumbnail != null)
            {
              
                // People become items with SourceType "people". ShotDateTime is copied as the raw
                // string, and later sorting works on that value. For a thumbnail file name abc,
                // ThumbnailKey becomes the current directory followed by
                // \SampleData\Thumbs\abc.png.
                foreach (var people in localModeThumbnail.LocalModePeople)
                {
                    DateTime dt = DateTime.Now.AddDays(-1);
                    DateTime.TryParseExact(people.GeneralInfo.ShotDateTime, "yyyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out dt);

                    ThumbnailItemResult item = new ThumbnailItemResult()
                    {
                        CameraId = people.GeneralInfo.CameraID,
                        DegreeOfSimilarity = people.GeneralInfo.DegreeOfSimilarity,
                        FaceCoordinateX = people.GeneralInfo.FaceCoordinateX,
                        FaceCoordinateY = people.GeneralInfo.FaceCoordinateY,
                        FaceHeight = people.GeneralInfo.FaceHeight,
                        FaceWidth = people.GeneralInfo.FaceWidth,
                        ShotDatetime = people.GeneralInfo.ShotDateTime,
                        UpperBodyCoordinateX = people.GeneralInfo.UpperBodyCoordinateX,
                        UpperBodyCoordinateY = people.GeneralInfo.UpperBodyCoordinateY,
                        UpperBodyHeight = people.GeneralInfo.UpperBodyHeight,
                        UpperBodyWidth = people.GeneralInfo.UpperBodyWidth,
                        MultiAIServerName = "Local Server",
                        ServerId = "9999",
                        SystemType = "multi-AI",
                        SourceType = "people",
                        PlaybackStartFrom = people.GeneralInfo.StartFrom,
                        DemoVideoFileName = people.GeneralInfo.VideoFileName,
                        DemoThumbFileName = people.GeneralInfo.ThumbnailFileName,
                        ServerIp = "10.10.10.10",
                        ThumbnailKey = $"{Environment.CurrentDirectory}\\SampleData\\Thumbs\\{people.GeneralInfo.ThumbnailFileName}.png"
                    };
                    // Each Add locks on the list instance itself. This serializes the add with any
                    // other code that locks the same object.
                    lock (DraroDexFactory.ThumbnailItemResults)
                    {
                        DraroDexFactory.ThumbnailItemResults.Add(item);
                    }
                }

                // Vehicles map the same way, with SourceType "vehicle". The face and upper-body
                // geometry fields are copied from GeneralInfo as they are.
                foreach (var vehicle in localModeThumbnail.LocalModeVehicles)
                {
                    DateTime dt = DateTime.Now.AddDays(-1);
                    DateTime.TryParseExact(vehicle.GeneralInfo.ShotDateTime, "yyyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out dt);

                    ThumbnailItemResult item = new ThumbnailItemResult()
                    {
                        CameraId = vehicle.GeneralInfo.CameraID,
                        DegreeOfSimilarity = vehicle.GeneralInfo.DegreeOfSimilarity,
                        FaceCoordinateX = vehicle.GeneralInfo.FaceCoordinateX,
                        FaceCoordinateY = vehicle.GeneralInfo.FaceCoordinateY,
                        FaceHeight = vehicle.GeneralInfo.FaceHeight,
                        FaceWidth = vehicle.GeneralInfo.FaceWidth,
                        ShotDatetime = vehicle.GeneralInfo.ShotDateTime,
                        UpperBodyCoordinateX = vehicle.GeneralInfo.UpperBodyCoordinateX,
                        UpperBodyCoordinateY = vehicle.GeneralInfo.UpperBodyCoordinateY,
                        UpperBodyHeight = vehicle.GeneralInfo.UpperBodyHeight,
                        UpperBodyWidth = vehicle.GeneralInfo.UpperBodyWidth,
                        MultiAIServerName = "Local Server",
                        ServerId = "9999",
                        SystemType = "multi-AI",
                        SourceType = "vehicle",
                        PlaybackStartFrom = vehicle.GeneralInfo.StartFrom,
                        DemoVideoFileName = vehicle.GeneralInfo.VideoFileName,
                        DemoThumbFileName = vehicle.GeneralInfo.ThumbnailFileName,
                        ServerIp = "10.10.10.10",
                        ThumbnailKey = $"{Environment.CurrentDirectory}\\SampleData\\Thumbs\\{vehicle.GeneralInfo.ThumbnailFileName}.png"
                    };
                    lock (DraroDexFactory.ThumbnailItemResults)
                    {
                        DraroDexFactory.ThumbnailItemResults.Add(item);
                    }
                }

                // LPR records map the same way, with SourceType "lpr".
                foreach (var lpr in localModeThumbnail.LocalModeLPRs)
                {
                    DateTime dt = DateTime.Now.AddDays(-1);
                    DateTime.TryParseExact(lpr.GeneralInfo.ShotDateTime, "yyyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out dt);

                    ThumbnailItemResult item = new ThumbnailItemResult()
                    {
                        CameraId = lpr.GeneralInfo.CameraID,
                        DegreeOfSimilarity = lpr.GeneralInfo.DegreeOfSimilarity,
                        FaceCoordinateX = lpr.GeneralInfo.FaceCoordinateX,
                        FaceCoordinateY = lpr.GeneralInfo.FaceCoordinateY,
                        FaceHeight = lpr.GeneralInfo.FaceHeight,
                        FaceWidth = lpr.GeneralInfo.FaceWidth,
                        ShotDatetime = lpr.GeneralInfo.ShotDateTime,
                        UpperBodyCoordinateX = lpr.GeneralInfo.UpperBodyCoordinateX,
                        UpperBodyCoordinateY = lpr.GeneralInfo.UpperBodyCoordinateY,
                        UpperBodyHeight = lpr.GeneralInfo.UpperBodyHeight,
                        UpperBodyWidth = lpr.GeneralInfo.UpperBodyWidth,
                        MultiAIServerName = "Local Server",
                        ServerId = "9999",
                        SystemType = "multi-AI",
                        SourceType = "lpr",
                        PlaybackStartFrom = lpr.GeneralInfo.StartFrom,
                        DemoVideoFileName = lpr.GeneralInfo.VideoFileName,
                        DemoThumbFileName = lpr.GeneralInfo.ThumbnailFileName,
                        ServerIp = "10.10.10.10",
                        ThumbnailKey = $"{Environment.CurrentDirectory}\\SampleData\\Thumbs\\{lpr.GeneralInfo.ThumbnailFileName}.png"
                    };
                    lock (DraroDexFactory.ThumbnailItemResults)
                    {
                        DraroDexFactory.ThumbnailItemResults.Add(item);
                    }
                }

                // Faces map the same way, with SourceType "face", and are appended last, after
                // people, vehicles and LPR records.
                foreach (var face in localModeThumbnail.LocalModeFaces)
                {
                    DateTime dt = DateTime.Now.AddDays(-1);
                    DateTime.TryParseExact(face.GeneralInfo.ShotDateTime, "yyyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out dt);

                    ThumbnailItemResult item = new ThumbnailItemResult()
                    {
                        CameraId = face.GeneralInfo.CameraID,
                        DegreeOfSimilarity = face.GeneralInfo.DegreeOfSimilarity,
                        FaceCoordinateX = face.GeneralInfo.FaceCoordinateX,
                        FaceCoordinateY = face.GeneralInfo.FaceCoordinateY,
                        FaceHeight = face.GeneralInfo.FaceHeight,
                        FaceWidth = face.GeneralInfo.FaceWidth,
                        ShotDatetime = face.GeneralInfo.ShotDateTime,
                        UpperBodyCoordinateX = face.GeneralInfo.UpperBodyCoordinateX,
                        UpperBodyCoordinateY = face.GeneralInfo.UpperBodyCoordinateY,
                        UpperBodyHeight = face.GeneralInfo.UpperBodyHeight,
                        UpperBodyWidth = face.GeneralInfo.UpperBodyWidth,
                        MultiAIServerName = "Local Server",
                        ServerId = "9999",
                        SystemType = "multi-AI",
                        SourceType = "face",
                        PlaybackStartFrom = face.GeneralInfo.StartFrom,
                        DemoVideoFileName = face.GeneralInfo.VideoFileName,
                        DemoThumbFileName = face.GeneralInfo.ThumbnailFileName,
                        ServerIp = "10.10.10.10",
                        ThumbnailKey = $"{Environment.CurrentDirectory}\\SampleData\\Thumbs\\{face.GeneralInfo.ThumbnailFileName}.png"
                    };
                    lock (DraroDexFactory.ThumbnailItemResults)
                    {
                        DraroDexFactory.ThumbnailItemResults.Add(item);
                    }
                }
            }
        }
        #endregion
    }
}
