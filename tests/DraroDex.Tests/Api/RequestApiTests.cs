/*
 * Drives the RequestApi client against a shared seeded AI server through the "AIServer" xUnit
 * collection, so these tests never run in parallel with other classes in that collection. Most
 * searches follow one cycle: open a session, read pages from it, then cancel it. Several tests
 * add, update and delete server data and then undo it, or check against a baseline, so later tests
 * see the seed again. Across all calls, success shows as StatusBody.Status "true" or a non-null
 * response, and failure as "false" or a null response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DraroDex.Plugins.OSS;
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Domain.Request.AlarmRequest;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.LicensePlateRequest;
using DraroDex.Plugins.OSS.Domain.Request.MatchingRequest;
using DraroDex.Plugins.OSS.Domain.Request.MatchingRequest.SetMatchingRequest;
using DraroDex.Plugins.OSS.Domain.Request.Models;
using DraroDex.Plugins.OSS.Domain.Request.ThumbnailRequest;
using Xunit;

namespace DraroDex.Tests.Api
{
    /// <summary>
    /// The plug-in's own API client (RequestApi over DefaultClientApi) against the AI server
    /// stand-in and its seed: routes, JSON shapes, sessions and Basic auth end to end.
    /// </summary>
    [Collection("AIServer")]
    public class RequestApiTests
    {
        /// <summary>
        /// The fixture's address whose credentials the server accepts; every call below names it
        /// except the parameterless GetSystemInfo.
        /// </summary>
        private const string Server = AIServerFixture.Server;
        /// <summary>
        /// Every test reaches the client through GetInstance rather than building its own.
        /// </summary>
        private static RequestApi Api => RequestApi.GetInstance();
        private static readonly List<CameraSectionItem> Entrance = new List<CameraSectionItem> { new CameraSectionItem { ServerId = "1", CameraId = "1" } };
        private static readonly List<CameraSectionItem> Parking = new List<CameraSectionItem> { new CameraSectionItem { ServerId = "1", CameraId = "2" } };

        [Fact]
        public void SystemServerAndCameraInfo()
        {
            // Only the server with the right password answers system/info.
            var systems = Api.GetSystemInfo();
            Assert.Single(systems);
            Assert.Contains("3.0", systems[0].ResultBody.WebAPIVersion);
            Assert.Equal("3.2.1.7", Api.GetSystemInfo(Server).ResultBody.MultiAISoftVersion);

            // Servers come grouped by system type, so the test picks the "multi-AI" group and
            // expects exactly one server in it.
            var servers = Api.GetServersList(new ServerInfoRequest { Status = "online" }, Server);
            Assert.Equal("ai-sample-01", servers.ResultBody.SystemTypes.Single(x => x.SystemType == "multi-AI").ServerItems.Single().Hostname);

            var cameras = Api.GetCameraList(new CameraInfoRequest { SrvId = new List<string> { "1" } }, Server).ResultBody.SystemTypes[0].ServerItems[0].Cameras;
            Assert.Equal(new[] { "Entrance", "Parking", "Dock" }, cameras.Select(c => c.CameraName));
            Assert.Contains("lpr", cameras[1].AICapability);
        }

        [Fact]
        public void ThumbnailSearchPagesResultsAndCancelEndsTheSession()
        {
            var request = new ThumbnailSearchRequest
            {
                DateFrom = "2025-03-01 00:00:00",
                DateTo = "2025-03-03 00:00:00",
                Sort = new SortData { SortItem = "shot-date-time", SortType = "desc" },
                SectionPeople = new SectionPeople { Cameras = Entrance, Gender = new List<string> { "male" } },
            };
            // The id from this first call is the only link between the later result and cancel
            // calls.
            var sessionId = Api.GetThumbnailSearchSession(request, Server).ResultBody.SessionId;

            // ResultFrom is 1-based and ResultCount is the page size, both sent as strings, so
            // these two calls read hit 1 and hit 2 one at a time.
            var page1 = Api.GetThumbnailSearchResult(new SearchThumbnailResultRequest { ResultFrom = "1", ResultCount = "1" }, sessionId, Server).ResultBody;
            var page2 = Api.GetThumbnailSearchResult(new SearchThumbnailResultRequest { ResultFrom = "2", ResultCount = "1" }, sessionId, Server).ResultBody;
            // The response's ResultCount is the total number of matches (2 male people on
            // Entrance), not the page size of 1.
            Assert.Equal("2", page1.ResultCount);
            // Sorting by shot time, descending, puts T-P3 ahead of T-P2.
            Assert.Equal("T-P3", page1.SearchResult.Single().ThumbnailKey);
            Assert.Equal("T-P2", page2.SearchResult.Single().ThumbnailKey);
            Assert.Contains(page2.SearchResult[0].HighScoreAttribute, a => a.AttributeItem == "upper_color" && a.AttributeValue == "blue");

            // Cancelling a live session returns a response. Afterwards the session reads as status
            // "false", and a second cancel of the same id returns null.
            Assert.NotNull(Api.CancelThumbnailSearchResult(new CancelSearchThumbnailRequest { search_session_id = sessionId }, Server));
            var afterCancel = Api.GetThumbnailSearchResult(new SearchThumbnailResultRequest { ResultFrom = "1", ResultCount = "1" }, sessionId, Server);
            Assert.Equal("false", afterCancel.StatusBody.Status);
            Assert.Null(Api.CancelThumbnailSearchResult(new CancelSearchThumbnailRequest { search_session_id = sessionId }, Server));
        }

        [Fact]
        public void FaceHitsNameTheirKindAsTheThumbnailBuilderReadsIt()
        {
            // The builder makes a thumbnail only for a hit whose source type names a kind.
            var request = new ThumbnailSearchRequest
            {
                DateFrom = "2025-03-01 00:00:00",
                DateTo = "2025-03-03 00:00:00",
                SectionFace = new SectionFace { Cameras = Entrance },
            };
            var sessionId = Api.GetThumbnailSearchSession(request, Server).ResultBody.SessionId;
            // A page size of 10 is larger than the hit count, so Single proves the face search on
            // Entrance finds only one hit.
            var hit = Api.GetThumbnailSearchResult(new SearchThumbnailResultRequest { ResultFrom = "1", ResultCount = "10" }, sessionId, Server).ResultBody.SearchResult.Single();

            Assert.Equal("T-F1", hit.ThumbnailKey);
            Assert.Equal("multi-AI", hit.SystemType);
            // Ties the server's SourceType wording to the Face value that
            // Utilities.ConvertStringToSystemTypeEnum yields.
            Assert.Equal(Constants.SystemType.Face, Utilities.ConvertStringToSystemTypeEnum(hit.SourceType));
        }

        [Fact]
        public void ThumbnailInfoReadsVehicleListsAndPlateObjects()
        {
            // A vehicle thumbnail lists its type scores; a plate thumbnail gives one object.
            var vehicle = Api.GetThumbnailBase64(new GetThumbnailRequest { ThumbnailKey = "T-V1", ThumbnailInfo = "on" }, Server, Constants.SystemType.Vehicle).ResultBody;
            Assert.Equal("1", vehicle.VehicleTypes.Single().Sedan);
            Assert.Equal("1", vehicle.VehicleColors.Single().Blue);
            Assert.False(string.IsNullOrEmpty(vehicle.ThumbnailImage));

            // For an LPR thumbnail, the plate number and the country come back as single objects,
            // not lists.
            var plate = Api.GetThumbnailBase64(new GetThumbnailRequest { ThumbnailKey = "T-L1", ThumbnailInfo = "on" }, Server, Constants.SystemType.LPR).ResultBody;
            Assert.Equal("KA01AB1234", plate.LicensePlateNumber.PlateNumber);
            Assert.Equal("in", plate.LicensePlateCountry.CountryCode);
        }

        [Fact]
        public void AlarmSearchFindsAlarmsAndAlarmCheckUpdatesTheirStatus()
        {
            var request = new AlarmSearchRequest
            {
                DateFrom = "2025-03-01 00:00:00",
                DateTo = "2025-03-03 00:00:00",
                Sort = new SortData { SortItem = "alarm-date-time", SortType = "asc" },
                SectionLPR = new SectionLPRAlarmRequest { Cameras = Parking, MatchingListID = new List<string> { "L-1" } },
            };
            // Runs the whole cycle on each call: open a session, read up to 10 hits, end the
            // session with the thumbnail cancel call. A second call therefore sees the state left
            // by AlarmCheck.
            List<DraroDex.Plugins.OSS.Domain.Response.AlarmResponse.AlarmItemResult> Search()
            {
                var session = Api.GetAlarmSearchSession(request, Server).ResultBody.SessionId;
                var result = Api.GetAlarmSearchResult(new AlarmSearchResultRequest { ResultFrom = "1", ResultCount = "10" }, session, Server).ResultBody.SearchResult;
                Api.CancelThumbnailSearchResult(new CancelSearchThumbnailRequest { search_session_id = session }, Server);
                return result;
            }

            var alarms = Search();
            // Filtered to Parking and list L-1, and sorted by alarm time ascending, which gives
            // the registered-plate alarm first.
            Assert.Equal(new[] { "registered-plate", "unregistered-plate" }, alarms.Select(a => a.AlarmType));

            // The alarm is addressed by its date-time and camera id, taken from the first search
            // result.
            var check = Api.AlarmCheck(new AlarmCheckRequest { AlarmDateTime = alarms[0].AlarmDatetime, CameraId = "2", Command = "checked", Comment = "gate opened" }, Server);
            Assert.Equal("true", check.StatusBody.Status);
            // A fresh search shows the check was stored: the confirmed flag takes the command, and
            // the comment is kept.
            var rechecked = Search()[0];
            Assert.Equal("checked", rechecked.NotificationConfirmedFlag);
            Assert.Equal("gate opened", rechecked.Comment);

            // Checking the same alarm again with the command "ignored" and no comment is answered
            // with status "false".
            Assert.Equal("false", Api.AlarmCheck(new AlarmCheckRequest { AlarmDateTime = alarms[0].AlarmDatetime, CameraId = "2", Command = "ignored" }, Server).StatusBody.Status);
        }

        [Fact]
        public void MatchingListsAreListedAddedUpdatedAndDeleted()
        {
            // Reads the seeded lists. The id property is matchingListId on LPR and OCR items but
            // MatchingListId on container items.
            Assert.Equal("VIP rule", Api.GetLPRWatchlist(new GetMatchingRequests(), Server).ResultBody.MatchingList.Single(x => x.matchingListId == "L-1").MatchingName);
            Assert.Equal(new List<string> { "Port" }, Api.GetOCRWatchlist(new GetMatchingRequests(), Server).ResultBody.MatchingList.Single().TargetGroups);
            Assert.Equal("22G1", Api.GetContainerWatchlist(new GetMatchingRequests(), Server).ResultBody.MatchingList.Single(x => x.MatchingListId == "C-1").SizeCode);

            // LPR, OCR and container rules are added through their own sections.
            var lprRule = new SectionLPRSetRequest { MatchingListName = "Night rule", MatchingType = "platelist", MatchingStatus = "enable", MatchingRule = "unregistered-plate", TargetGroupList = new List<string> { "VIP" }, Cameras = Parking };
            // SetMatchingList fills exactly one section per request and returns the new id in
            // ResultBody.MatchingListID; the following reads find the rule by that id.
            var lprId = Api.SetMatchingList(new SetMatchingRequests { SectionLPR = lprRule }, Server).ResultBody.MatchingListID;
            Assert.Equal("unregistered-plate", Api.GetLPRWatchlist(new GetMatchingRequests(), Server).ResultBody.MatchingList.Single(x => x.matchingListId == lprId).MatchingRule);
            // The OCR and container requests set only a name and one field, and are still
            // accepted.
            var ocrId = Api.SetMatchingList(new SetMatchingRequests { SectionOCR = new SectionOCRSetRequest { MatchingListName = "Gate codes", TargetGroupList = new List<string> { "Port" } } }, Server).ResultBody.MatchingListID;
            Assert.Contains(Api.GetOCRWatchlist(new GetMatchingRequests(), Server).ResultBody.MatchingList, x => x.matchingListId == ocrId);
            var containerId = Api.SetMatchingList(new SetMatchingRequests { SectionContainer = new SectionContainerSetRequest { MatchingName = "Reefers", SizeCode = "45R1" } }, Server).ResultBody.MatchingListID;
            Assert.Equal("45R1", Api.GetContainerWatchlist(new GetMatchingRequests(), Server).ResultBody.MatchingList.Single(x => x.MatchingListId == containerId).SizeCode);

            // A face entry: add, find by id, update, delete.
            var faceId = Api.SetMatchingList(new SetMatchingRequests { SectionFace = new SectionFaceSetRequest { FirstName = "Meera", LastName = "Iyer", Category = "visitor", MatchingStatus = "enable" } }, Server).ResultBody.MatchingListID;
            // Despite its name, IsMatchingListIdExistAsync returns a bool directly and is called
            // synchronously.
            Assert.True(Api.IsMatchingListIdExistAsync(Server, faceId));
            Assert.Equal("true", Api.UpdateMatchingList(new SetMatchingRequests { SectionFace = new SectionFaceSetRequest { Category = "staff" } }, faceId, Server).StatusBody.Status);
            Assert.Equal("staff", FaceEntry(faceId).Category);
            Assert.Equal("Meera", FaceEntry(faceId).FirstName);
            // Delete behaves like cancel: a response on success, then null for an id that no
            // longer exists. Between the two, the existence check turns false.
            Assert.NotNull(Api.DeleteMatchingList("face", faceId, Server));
            Assert.False(Api.IsMatchingListIdExistAsync(Server, faceId));
            Assert.Null(Api.DeleteMatchingList("face", faceId, Server));
        }

        /// <summary>
        /// Looks up one face entry with a single condition, matching_list_id equal to the id.
        /// Single fails the test if there is no matching entry or more than one.
        /// </summary>
        private static DraroDex.Plugins.OSS.Domain.Response.MatchingResponse.SectionFaceGetResponseItem FaceEntry(string id)
        {
            var query = new GetMatchingRequests
            {
                SectionFace = new SectionFaceGetRequest
                {
                    Cond = new List<SectionFaceItemGetRequest> { new SectionFaceItemGetRequest { ColumnSearch = "matching_list_id", Comp = "equal", OptionSearch = "and", Value = id } },
                },
            };
            return Api.GetMatchingFaceList(query, Server).ResultBody.MatchingList.Single();
        }

        [Fact]
        public void LicensePlatesAreListedAddedUpdatedExportedAndDeleted()
        {
            var vip = new GetLicensePlateRequest { AppType = "lpr", GroupName = "VIP", ResultFrom = "1", ResultCount = "50" };
            // Counts are compared with this baseline rather than a fixed number, so the test holds
            // whatever the VIP group held before.
            var before = Api.GetLicensePlateList(vip, Server).ResultBody.LicensePlateList.Count;

            var added = Api.SetLicensePlateList(new SetLicensePlateRequest { AppType = "lpr", GroupName = "VIP", LicensePlateNumber = "TN09ZZ4242", Country = "in", OwnerFirstName = "Kiran" }, Server);
            var id = added.ResultBody.PlateListID;
            Assert.Equal(before + 1, Api.GetLicensePlateList(vip, Server).ResultBody.LicensePlateList.Count);
            // The same number in the same group is refused.
            Assert.Equal("false", Api.SetLicensePlateList(new SetLicensePlateRequest { AppType = "lpr", GroupName = "VIP", LicensePlateNumber = "tn09zz4242" }, Server).StatusBody.Status);

            // The update sends only the last name. Reading the entry back by PlateListID shows the
            // first name from the add survives.
            Assert.Equal("true", Api.UpdateLicensePlateList(new SetLicensePlateRequest { OwnerLastName = "Das" }, id, Server).StatusBody.Status);
            var one = Api.GetLicensePlateList(new GetLicensePlateRequest { AppType = "lpr", PlateListID = id }, Server).ResultBody.LicensePlateList.Single();
            Assert.Equal("Kiran", one.OwnerFirstName);
            Assert.Equal("Das", one.OwnerLastName);

            // With GetCSVFile "on", the file arrives as Base64 of UTF-8 text. The added plate
            // appears as number, country, an empty field, first name and last name.
            var csv = Api.ExportCSVWatchlistFile(new GetLicensePlateRequest { AppType = "lpr", GroupName = "VIP", GetCSVFile = "on" }, Server).ResultBody.LicensePlateCSVFile;
            Assert.Contains("TN09ZZ4242,in,,Kiran,Das", Encoding.UTF8.GetString(Convert.FromBase64String(csv)));

            // Deleting brings the group back to its baseline count; a second delete of the same id
            // returns null.
            Assert.NotNull(Api.DeleteLicensePlateList(id, Server));
            Assert.Equal(before, Api.GetLicensePlateList(vip, Server).ResultBody.LicensePlateList.Count);
            Assert.Null(Api.DeleteLicensePlateList(id, Server));
        }

        [Fact]
        public void AttributesOfAnImageComeFromTheMatchingThumbnail()
        {
            // Takes the stored image of T-P1 and sends it back as Base64, so the attributes can
            // only come from the thumbnail whose image matches.
            var image = Api.GetThumbnailBase64(new GetThumbnailRequest { ThumbnailKey = "T-P1" }, Server, Constants.SystemType.People).ResultBody.ThumbnailImage;
            var people = Api.GetPeopleAttributeThumbnail(new ThumbnailAttributeRequest { RequestType = "people", Base64Image = image, CoordinateX = "0", CoordinateY = "0", Width = "8", Height = "8" }, Server).ResultBody;
            Assert.Equal("female", people.Gender);
            Assert.Equal(new List<string> { "red" }, people.UpperColors);

            // The key names a vehicle thumbnail while the system type says People; only the image
            // is used afterwards.
            var carImage = Api.GetThumbnailBase64(new GetThumbnailRequest { ThumbnailKey = "T-V1" }, Server, Constants.SystemType.People).ResultBody.ThumbnailImage;
            Assert.Equal("sedan", Api.GetVehicleAttributeThumbnail(new ThumbnailAttributeRequest { RequestType = "vehicle", Base64Image = carImage }, Server).ResultBody.VehicleType);
            // A people request on a vehicle image finds nobody.
            Assert.Equal("false", Api.GetPeopleAttributeThumbnail(new ThumbnailAttributeRequest { RequestType = "people", Base64Image = carImage }, Server).StatusBody.Status);
        }

        [Fact]
        public void WrongPasswordGetsNoAnswer()
        {
            const string wrong = AIServerFixture.WrongPasswordServer;
            // With wrong credentials, each call returns null rather than throwing.
            Assert.Null(Api.GetSystemInfo(wrong));
            Assert.Null(Api.GetCameraList(new CameraInfoRequest { SrvId = new List<string> { "1" } }, wrong));
            Assert.Null(Api.GetLPRWatchlist(new GetMatchingRequests(), wrong));
        }
    }
}
