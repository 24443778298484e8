/*
 * Wraps the HTTP endpoints of one or more AI servers behind synchronous calls. Each call builds a
 * URL, sends a request through a per-server DefaultClientApi and deserializes the JSON reply with
 * Newtonsoft. InitialDefaultClientAPI must run first: it fills the static server-name maps from
 * AIServerHelper.ReadyAIServerConnections, and every other call finds its client by server name
 * through GetDefaultClientAPI. The maps are static, so every RequestApi instance and every thread
 * sees the same clients. Most methods catch exceptions, log them and return null, so null stands
 * equally for no client, no reply, a rejected status or an exception.
 */
using DraroDex.Plugins.OSS.Common.Logs;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Request.AlarmRequest;
using DraroDex.Plugins.OSS.Domain.Request.MatchingRequest;
using DraroDex.Plugins.OSS.Domain.Request.MatchingRequest.SetMatchingRequest;
using DraroDex.Plugins.OSS.Domain.Request.LicensePlateRequest;
using DraroDex.Plugins.OSS.Domain.Request.Models;
using DraroDex.Plugins.OSS.Domain.Request.ThumbnailRequest;
using DraroDex.Plugins.OSS.Domain.Response.Common;
using DraroDex.Plugins.OSS.Domain.Response.LicensePlateResponse;
using DraroDex.Plugins.OSS.Domain.Response.MatchingResponse;
using DraroDex.Plugins.OSS.Domain.Response.Models;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AlarmResponse = DraroDex.Plugins.OSS.Domain.Response.AlarmResponse;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.Domain.Request.Common
{
    /// <summary>
    /// Holds no instance fields, so an instance from GetInstance and one made with new RequestApi()
    /// both work on the same static maps.
    /// </summary>
    public class RequestApi
    {
        /// <summary>
        /// Created eagerly when the type is first used, so GetInstance normally hands back this
        /// object without creating another.
        /// </summary>
        private static RequestApi _Instance = new RequestApi();

        /// <summary>
        /// Maps a server name to its IP address. It is rebuilt together with _ClientAPIByServer in
        /// InitialDefaultClientAPI, and both keep the first entry when two connections share a
        /// server name.
        /// </summary>
        public static ConcurrentDictionary<string, string> ServerIpByServerName { get; } = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// Maps a server name to the client that talks to that server; it is the lookup table
        /// behind every request method. Being a concurrent dictionary, it can be read from the
        /// parallel tasks in GetSystemInfo without a lock.
        /// </summary>
        private static readonly ConcurrentDictionary<string, DefaultClientApi> _ClientAPIByServer = new ConcurrentDictionary<string, DefaultClientApi>();
        public static string Salt { get; set; }
        /// <summary>
        /// Path segment handed to every DefaultClientApi built in InitialDefaultClientAPI.
        /// </summary>
        private const string Directory = "ai";
        /// <summary>
        /// Value assigned to TimeOut on each new client. The POST calls below pass their own
        /// timeout argument instead: 20000, 60000, or the caller's value in SetLicensePlateList.
        /// </summary>
        private const int Timeout = 30000;

        /// <summary>
        /// Instance view of the static map, so clearing or refilling it in InitialDefaultClientAPI
        /// is seen through every instance.
        /// </summary>
        public ConcurrentDictionary<string, DefaultClientApi> ClientAPIByServer => _ClientAPIByServer;

        /// <summary>
        /// Returns the shared instance and creates one only if the static field is null.
        /// </summary>
        public static RequestApi GetInstance()
        {
            if (_Instance == null)
            {
                _Instance = new RequestApi();
            }
            return _Instance;
        }

        /// <summary>
        /// True only for a non-null status whose Version is non-empty and not the single dash "-".
        /// For example, Version "2.1" passes, while null, "" and "-" all fail.
        /// </summary>
        public bool CheckValidServerConnectionStatus(ServerConnectionStatus connectionStatus)
        {
            if (connectionStatus != null && !string.IsNullOrEmpty(connectionStatus.Version) && connectionStatus.Version != "-")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds both server maps from the connection list, clearing them first so that a server
        /// no longer listed loses its client. The work runs synchronously and the returned task is
        /// already complete. It completes with true when every connection was processed. It
        /// completes with false when an exception stopped the loop, such as a non-numeric port in
        /// int.Parse or a null Version; the servers handled before the failure stay in the maps.
        /// </summary>
        public Task<bool> InitialDefaultClientAPI()
        {
            try
            {
                _ClientAPIByServer.Clear();

                ServerIpByServerName.Clear();

                foreach (ServerConnectionModel serverConnection in AIServerHelper.ReadyAIServerConnections)
                {
                    string ipAddress = serverConnection.IPAddress;

                    // Lower-cased before it reaches the client. A null Version throws here, which
                    // ends the whole rebuild through the catch below.
                    string version = serverConnection.Version.ToLower();
                    string username = serverConnection.Username;
                    string password = serverConnection.Password;

                    // The two flags are complements, so exactly one branch below runs, and the
                    // port always comes from HttpPort or HttpsPort rather than the 8080 starting
                    // value.
                    bool isHttp = !serverConnection.HttpsCheck;
                    bool isHttps = serverConnection.HttpsCheck;

                    string protocal = string.Empty;
                    int port = 8080;

                    // Example: HttpsCheck false with HttpPort "80" gives protocol "http" and port
                    // 80, while HttpsCheck true with HttpsPort "443" gives "https" and 443. The
                    // chosen port string must parse as an int or the rebuild stops.
                    if (isHttp)
                    {
                        //----------- http -------------
                        port = int.Parse(serverConnection.HttpPort);
                        protocal = "http";
                    }
                    else if (isHttps)
                    {
                        //----------- https -------------
                        port = int.Parse(serverConnection.HttpsPort);
                        protocal = "https";
                    }

                    if (!string.IsNullOrEmpty(protocal))
                    {
                        // One client per connection, built from the fixed "ai" directory, the
                        // stored credentials and the lower-cased version, with TimeOut set to the
                        // class default.
                        var clientApi = new DefaultClientApi(protocal, ipAddress, port, Directory, username, password, version)
                        {
                            TimeOut = Timeout
                        };

                        // TryAdd leaves an existing key untouched, so for a repeated server name
                        // both maps keep the first connection's client and IP.
                        _ClientAPIByServer.TryAdd(serverConnection.ServerName, clientApi);
                        ServerIpByServerName.TryAdd(serverConnection.ServerName, ipAddress);
                    }

                }

                return Task.FromResult(true);
            }
            catch (Exception ex)
            {
                // Logs the full exception and falls through to return false; entries added before
                // the failure are not removed.
                Logger.WriteException(ex, MethodInfo.GetCurrentMethod().Name);
            }

            return Task.FromResult(false);
        }

        /// <summary>
        /// Fetches one thumbnail record by key from the named server. The record is returned only
        /// when the reply's Status is exactly the string "true"; any other status, an empty reply,
        /// no client or an exception gives null. Exceptions here are logged by message only through
        /// Utilities.
        /// </summary>
        public ThumbnailResponse GetThumbnailBase64(GetThumbnailRequest itemRequest, string serverName = null, Constants.SystemType thumbnailType = Constants.SystemType.Vehicle)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }

                // Example: key "k1" gives the interface URL for "thumbnail?thumbnail-key=k1", and
                // a ThumbnailInfo of "x" then adds "&info=x" as given.
                var url = clientAPI.GetInterfaceUrl(string.Format("thumbnail?thumbnail-key={0}", itemRequest.ThumbnailKey), isProtected: true, isUsingExternal: false);

                if (!string.IsNullOrEmpty(itemRequest.ThumbnailInfo))
                {
                    url += $"&info={itemRequest.ThumbnailInfo}";
                }

                // Returns the raw reply text; an empty or null reply skips parsing and ends in
                // null.
                var strResult = clientAPI.GetMethodWithQueryParameter(url);
                if (!string.IsNullOrEmpty(strResult))
                {
                    ThumbnailResponse objResults = null;

                    // Vehicle replies come in two shapes. If the raw text holds a vehicle_color or
                    // vehicle_type key followed directly by an array, the reply is read as
                    // VehicleThumbnailResponse and converted; otherwise it is read straight into
                    // ThumbnailResponse. The match is textual, so a space between the colon and
                    // the bracket does not count as an array.
                    if (thumbnailType == Constants.SystemType.Vehicle)
                    {
                        if (strResult.Contains("vehicle_color\":[") || strResult.Contains("vehicle_type\":["))
                        {
                            var objThumbnailResponse = JsonConvert.DeserializeObject<VehicleThumbnailResponse>(strResult);
                            objResults = objThumbnailResponse?.ConvertToDetectInfoThumbnailResponse();
                        }
                        else
                        {
                            objResults = JsonConvert.DeserializeObject<ThumbnailResponse>(strResult);
                        }
                    }
                    else
                    {
                        objResults = JsonConvert.DeserializeObject<ThumbnailResponse>(strResult);
                    }

                    strResult = null;

                    // "true".Equals succeeds only when Status is the exact string "true"; "True"
                    // or a non-string value fails.
                    if (objResults != null && objResults.StatusBody != null && "true".Equals(objResults.StatusBody.Status))
                    {
                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Sends the same request as GetThumbnailBase64, with three differences. The caller's log
        /// dictionary is passed by reference into the client call, and exceptions are logged in
        /// full through Logger. thumbnailType defaults to None, so the vehicle model is used only
        /// when the caller passes Vehicle.
        /// </summary>
        public ThumbnailResponse GetThumbnailMultiThread(GetThumbnailRequest itemRequest, ref ConcurrentDictionary<string, StringBuilder> _logGetThumbnailForMultiThread, string serverName = null, Constants.SystemType thumbnailType = Constants.SystemType.None)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }

                var url = clientAPI.GetInterfaceUrl(string.Format("thumbnail?thumbnail-key={0}", itemRequest.ThumbnailKey), isProtected: true, isUsingExternal: false);

                if (!string.IsNullOrEmpty(itemRequest.ThumbnailInfo))
                {
                    url += $"&info={itemRequest.ThumbnailInfo}";
                }

                var strResult = clientAPI.GetMethodWithQueryParameter(url, ref _logGetThumbnailForMultiThread);
                if (!string.IsNullOrEmpty(strResult))
                {
                    ThumbnailResponse objResults = null;

                    if (thumbnailType == Constants.SystemType.Vehicle)
                    {
                        // Here a recommended_size array also selects the vehicle model. A reply
                        // holding "recommended_size":[ but no color or type array takes this path,
                        // while GetThumbnailBase64 reads the same reply as a plain
                        // ThumbnailResponse.
                        if (strResult.Contains("vehicle_color\":[") || strResult.Contains("vehicle_type\":[") || strResult.Contains("recommended_size\":["))
                        {
                            var objThumbnailResponse = JsonConvert.DeserializeObject<VehicleThumbnailResponse>(strResult);
                            objResults = objThumbnailResponse?.ConvertToDetectInfoThumbnailResponse();
                        }
                        else
                        {
                            objResults = JsonConvert.DeserializeObject<ThumbnailResponse>(strResult);
                        }
                    }
                    else
                    {
                        objResults = JsonConvert.DeserializeObject<ThumbnailResponse>(strResult);
                    }

                    if (objResults != null && objResults.StatusBody != null && "true".Equals(objResults.StatusBody.Status))
                    {
                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Fills the typed vehicle fields from the raw VehicleTypeObject and VehicleColorObject by
        /// turning each into a string with ToString and deserializing it again. Vehicle produces
        /// lists, LPR produces single objects, and other types change nothing. A null response or
        /// null ResultBody also changes nothing.
        /// </summary>
        private void SetThumbnailResponse(ThumbnailResponse thumbnailResponse, Constants.SystemType thumbnailType = Constants.SystemType.Vehicle)
        {
            if (thumbnailResponse == null || (thumbnailResponse != null && thumbnailResponse.ResultBody == null))
            {
                return;
            }

            var detectInfoThumbnailResponse = thumbnailResponse.ResultBody;

            if (thumbnailType == Constants.SystemType.Vehicle)
            {
                // Each field is parsed in its own try, so a malformed type value is logged and
                // does not stop the color value from being parsed.
                try
                {
                    if (detectInfoThumbnailResponse.VehicleTypeObject != null)
                    {
                        detectInfoThumbnailResponse.VehicleTypes = JsonConvert.DeserializeObject<List<VehicleTypeThumbnailResponse>>(detectInfoThumbnailResponse.VehicleTypeObject.ToString());
                    }
                }
                catch (Exception ex)
                {
                    Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
                }

                try
                {
                    if (detectInfoThumbnailResponse.VehicleColorObject != null)
                    {
                        detectInfoThumbnailResponse.VehicleColors = JsonConvert.DeserializeObject<List<VehicleColorThumbnailResponse>>(detectInfoThumbnailResponse.VehicleColorObject.ToString());
                    }
                }
                catch (Exception ex)
                {
                    Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
                }
            }
            else if (thumbnailType == Constants.SystemType.LPR)
            {
                try
                {
                    if (detectInfoThumbnailResponse.VehicleTypeObject != null)
                    {
                        detectInfoThumbnailResponse.VehicleType = JsonConvert.DeserializeObject<VehicleTypeThumbnailResponse>(detectInfoThumbnailResponse.VehicleTypeObject.ToString());
                    }
                }
                catch (Exception ex)
                {
                    Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
                }

                try
                {
                    if (detectInfoThumbnailResponse.VehicleColorObject != null)
                    {
                        detectInfoThumbnailResponse.VehicleColor = JsonConvert.DeserializeObject<VehicleColorThumbnailResponse>(detectInfoThumbnailResponse.VehicleColorObject.ToString());
                    }
                }
                catch (Exception ex)
                {
                    Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
                }
            }
        }

        /// <summary>
        /// Accepts a reply only when it is non-null, its StatusBody Status is exactly "true" and
        /// its ResultBody is non-null. The single-server GetSystemInfo repeats the same test
        /// inline.
        /// </summary>
        public bool CheckResponseHasValue(SystemInfoResponse response)
        {
            if (response != null && response.StatusBody != null &&
                "true".Equals(response.StatusBody.Status) &&
                response.ResultBody != null)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Queries system/info on every registered server in parallel, one task per client, and
        /// returns the replies that pass CheckResponseHasValue. A server with an empty or rejected
        /// reply is simply absent, and with no registered servers the list is empty. The list order
        /// is not tied to server order, because the results are collected in a ConcurrentBag.
        /// </summary>
        public List<SystemInfoResponse> GetSystemInfo()
        {
            ConcurrentBag<SystemInfoResponse> results = new ConcurrentBag<SystemInfoResponse>();

            List<Task> task = new List<Task>();

            try
            {
                if (ClientAPIByServer == null)
                {
                    return null;
                }

                using (var cts = new CancellationTokenSource())
                {

                    // ToArray takes a snapshot of the clients, so changes to the map during the
                    // loop do not affect which servers are queried.
                    foreach (var clientAPI in ClientAPIByServer.Select(x => x.Value).ToArray())
                    {
                        if (clientAPI == null)
                        {
                            return null;
                        }

                        // Each foreach iteration has its own clientAPI variable, so every task
                        // captures its own client rather than the last one.
                        task.Add(Task.Factory.StartNew(() =>
                        {
                            var url = clientAPI.GetInterfaceUrl("system/info", isProtected: false, isUsingExternal: true);

                            // Sent with an empty body; an empty reply ends this task without
                            // adding a result.
                            var strResult = clientAPI.GetMethodWithBodyRequest(url, string.Empty);

                            if (string.IsNullOrEmpty(strResult))
                            {
                                return;
                            }

                            var response = JsonConvert.DeserializeObject<SystemInfoResponse>(strResult);

                            if (CheckResponseHasValue(response))
                            {
                                results.Add(response);
                            }

                            return;

                        }, cts.Token));

                    }
                }

                // WaitAll waits for every task, even when some fail, and then throws an
                // AggregateException. The catch logs it, and the replies already collected are
                // still returned.
                Task.WaitAll(task.ToArray());
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodInfo.GetCurrentMethod().Name);
            }

            return results.ToList();
        }

        /// <summary>
        /// Single-server variant keyed by the exact server name. The indexer throws for an unknown
        /// or null name, and the catch turns that into a logged null, as it does for an empty reply
        /// or a rejected status.
        /// </summary>
        public SystemInfoResponse GetSystemInfo(string aiServerSelected)
        {
            try
            {
                if (ClientAPIByServer != null)
                {
                    var clientAPI = ClientAPIByServer[aiServerSelected];

                    if (clientAPI != null)
                    {
                        var url = clientAPI.GetInterfaceUrl("system/info", isProtected: false, isUsingExternal: true);

                        var strResult = clientAPI.GetMethodWithBodyRequest(url, "");

                        if (!string.IsNullOrEmpty(strResult))
                        {
                            var response = JsonConvert.DeserializeObject<SystemInfoResponse>(strResult);

                            if (response != null && response.StatusBody != null &&
                                "true".Equals(response.StatusBody.Status) &&
                                response.ResultBody != null)
                            {
                                return response;
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Lists servers from servers/info and adds a status filter only when Status is non-empty;
        /// for example, Status "online" gives "servers/info?status=online". The reply is returned
        /// only when its Status is exactly "true".
        /// </summary>
        public ServerInfoResponse GetServersList(ServerInfoRequest itemRequest, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }

                var url = clientAPI.GetInterfaceUrl($"servers/info", isProtected: true, isUsingExternal: false);
                if (!string.IsNullOrEmpty(itemRequest.Status))
                {
                    url += $"?status={itemRequest.Status}";
                }

                var strResult = clientAPI.GetMethodWithQueryParameter(url);
                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<ServerInfoResponse>(strResult);

                    if (objResults != null && objResults.StatusBody != null && "true".Equals(objResults.StatusBody.Status))
                    {

                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Appends one srv_id parameter per entry to the cameras/info URL, the first after "?" and
        /// the rest after "&amp;". For example, SrvId ["3","7"] gives
        /// "cameras/info?srv_id=3&amp;srv_id=7", and a null or empty list sends no filter. The
        /// reply is returned only when its Status is exactly "true".
        /// </summary>
        public CameraInfoResponse GetCameraList(CameraInfoRequest itemRequest, string serverName = null)
        {
            StringBuilder sReqUrl = new StringBuilder();

            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }
                sReqUrl.Append(clientAPI.GetInterfaceUrl($"cameras/info", isProtected: true, isUsingExternal: false));
                if (itemRequest.SrvId != null && itemRequest.SrvId.Count > 0)
                {
                    sReqUrl.Append("?srv_id=").Append(itemRequest.SrvId[0]);
                    for (int i = 1; i <= itemRequest.SrvId.Count - 1; i++)
                    {
                        sReqUrl.Append("&srv_id=").Append(itemRequest.SrvId[i]);
                    }
                }

                var strResult = clientAPI.GetMethodWithQueryParameter(sReqUrl.ToString());
                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<CameraInfoResponse>(strResult);

                    if (objResults != null && objResults.StatusBody != null && "true".Equals(objResults.StatusBody.Status))
                    {

                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Starts a thumbnail search by posting the request JSON. Two replies count as usable:
        /// Status "true" with a ResultBody, or Status "false" whose Details hold an entry with code
        /// "S0012"; every other reply gives null. A "false" reply with null Details throws inside
        /// the check and also ends in null through the catch.
        /// </summary>
        public ThumbnailSearchResponse GetThumbnailSearchSession(ThumbnailSearchRequest itemRequest, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }


                var url = clientAPI.GetInterfaceUrl($"thumbnail/search", isProtected: true, isUsingExternal: false);

                var strResult = clientAPI.PostMethodWithBodyRequest(url, itemRequest.ToJson(), 20000);
                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<ThumbnailSearchResponse>(strResult);

                    if (objResults != null && objResults.StatusBody != null && (("true".Equals(objResults.StatusBody.Status)
                        && objResults.ResultBody != null) || ("false".Equals(objResults.StatusBody.Status)
                        && objResults.StatusBody.Details.Any() && objResults.StatusBody.Details.Any(x => "S0012".Equals(x.Code)))))
                    {
                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Reads one page of a search session; for example, session "s1" with ResultFrom 0 and
        /// ResultCount 50 gives "thumbnail/search/s1?result-from=0&amp;result-count=50". Any reply
        /// with a StatusBody is returned whatever its Status, so the caller must inspect the status
        /// itself.
        /// </summary>
        public ThumbnailSearchResultResponse GetThumbnailSearchResult(SearchThumbnailResultRequest itemRequest, string search_sessionId, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }
                var url = clientAPI.GetInterfaceUrl(string.Format("thumbnail/search/{0}?result-from={1}&result-count={2}", search_sessionId, itemRequest.ResultFrom, itemRequest.ResultCount), isProtected: true, isUsingExternal: false);

                // Sent with an empty body; the paging values travel only in the query string.
                var strResult = clientAPI.GetMethodWithBodyRequest(url, "");
                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<ThumbnailSearchResultResponse>(strResult);

                    if (objResults != null && objResults.StatusBody != null)
                    {

                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Posts an empty body to search/{id}/cancel for the session id held in the request. The
        /// reply is returned only when its Status is exactly "true".
        /// </summary>
        public BaseResponse CancelThumbnailSearchResult(CancelSearchThumbnailRequest itemRequest, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }
                var url = clientAPI.GetInterfaceUrl($"search/{itemRequest.search_session_id}/cancel", isProtected: true, isUsingExternal: false);

                var strResult = clientAPI.PostMethodWithBodyRequest(url, "", 20000);
                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<BaseResponse>(strResult);

                    if (objResults != null && objResults.StatusBody != null && "true".Equals(objResults.StatusBody.Status))
                    {
                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Lists people watchlist entries through matchinglist/list. The caller's request is
        /// changed in place: SectionPeople is replaced with a new empty SectionPeopleGetRequest and
        /// SrvId is set to "9999", so the posted JSON always carries those values. The reply is
        /// returned only with Status "true", a ResultBody and a MatchingList.
        /// </summary>
        public SectionPeopleGetResponse GetPeopleWatchlist(GetMatchingRequests itemRequest, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }
                itemRequest.SectionPeople = new SectionPeopleGetRequest();

                var url = clientAPI.GetInterfaceUrl("matchinglist/list", isProtected: true, isUsingExternal: false);
                itemRequest.SrvId = "9999";

                var strResult = clientAPI.PostMethodWithBodyRequest(url, itemRequest.ToJson(), 20000);
                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<SectionPeopleGetResponse>(strResult);

                    if (objResults != null && objResults.StatusBody != null &&
                        ("true".Equals(objResults.StatusBody.Status)) && objResults.ResultBody != null && objResults.ResultBody.MatchingList != null)
                    {
                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Uses the same endpoint as the watchlist methods, but leaves the caller's face section as
        /// given and only overwrites SrvId. It passes 60000 instead of 20000 as the timeout
        /// argument and returns any reply that has a StatusBody, whether or not the call succeeded.
        /// </summary>
        public SectionFaceGetResponse GetMatchingFaceList(GetMatchingRequests itemRequest, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }
                var url = clientAPI.GetInterfaceUrl("matchinglist/list", isProtected: true, isUsingExternal: false);
                itemRequest.SrvId = "9999";

                var strResult = clientAPI.PostMethodWithBodyRequest(url, itemRequest.ToJson(), 60000);
                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<SectionFaceGetResponse>(strResult);

                    if (objResults != null && objResults.StatusBody != null)
                    {
                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Deletes one matching list by section and id under the fixed "9999" segment; for example,
        /// section "face" and id "12" give "matchinglist/face/9999/12". The reply is returned only
        /// when its Status is exactly "true".
        /// </summary>
        public DeleteMatchingResponse DeleteMatchingList(string section, string matchingListID, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }


                var url = clientAPI.GetInterfaceUrl($"matchinglist/{section}/{"9999"}/{matchingListID}", isProtected: true, isUsingExternal: false);

                var strResult = clientAPI.DeleteMethodWithQueryParameter(url);
                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<DeleteMatchingResponse>(strResult);

                    if (objResults != null && objResults.StatusBody != null && "true".Equals(objResults.StatusBody.Status))
                    {

                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Replaces a matching list through PutMethodWithBodyRequest on matchinglist/{id}, after
        /// setting SrvID to "9999" on the caller's request. There is no status check: any reply
        /// that deserializes to an object is returned, so a failure reported by the server reaches
        /// the caller as a non-null response.
        /// </summary>
        public SetMatchingResponse UpdateMatchingList(SetMatchingRequests itemRequest, string matchingListID, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }

                var url = clientAPI.GetInterfaceUrl($"matchinglist/{matchingListID}", isProtected: true, isUsingExternal: false);
                itemRequest.SrvID = "9999";

                var strResult = clientAPI.PutMethodWithBodyRequest(url, itemRequest.ToJson());
                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<SetMatchingResponse>(strResult);

                    if (objResults != null)
                    {
                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Creates a matching list by posting to matchinglist with SrvID set to "9999". Like
        /// UpdateMatchingList, it returns any reply that deserializes, without a status check.
        /// </summary>
        public SetMatchingResponse SetMatchingList(SetMatchingRequests itemRequest, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }


                var url = clientAPI.GetInterfaceUrl("matchinglist", isProtected: true, isUsingExternal: false);
                itemRequest.SrvID = "9999";

                var strResult = clientAPI.PostMethodWithBodyRequest(url, itemRequest.ToJson(), 20000);
                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<SetMatchingResponse>(strResult);

                    if (objResults != null)
                    {
                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Async form of UpdateMatchingList. The blocking client call, including ToJson, runs on a
        /// thread-pool task that is awaited, so the caller's thread is not held during the request.
        /// Result and null rules match the synchronous version.
        /// </summary>
        public async Task<SetMatchingResponse> UpdateMatchingListAsync(SetMatchingRequests itemRequest, string matchingListID, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }

                var url = clientAPI.GetInterfaceUrl($"matchinglist/{matchingListID}", isProtected: true, isUsingExternal: false);
                itemRequest.SrvID = "9999";
          
                string strResult = string.Empty;
                // strResult is written inside the lambda and read after the await. The await
                // completes only when the lambda has finished, so the value is set before it is
                // checked.
                await Task.Run(() =>
                {
                    strResult = clientAPI.PutMethodWithBodyRequest(url, itemRequest.ToJson());
                });
                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<SetMatchingResponse>(strResult);

                    if (objResults != null)
                    {
                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Async form of SetMatchingList, with the same body, timeout argument and result rules;
        /// only the client call runs on the thread pool.
        /// </summary>
        public async Task<SetMatchingResponse> SetMatchingListAsync(SetMatchingRequests itemRequest, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }

                var url = clientAPI.GetInterfaceUrl("matchinglist", isProtected: true, isUsingExternal: false);
                itemRequest.SrvID = "9999";
             
                string strResult = string.Empty;
                await Task.Run(() =>
                {
                    strResult = clientAPI.PostMethodWithBodyRequest(url, itemRequest.ToJson(), 20000);
                });
                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<SetMatchingResponse>(strResult);

                    if (objResults != null)
                    {
                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Checks whether a matching list with the given id exists by sending a "list" search with
        /// one condition, matching_list_id equal to the id. The answer comes from ResultCount: "1"
        /// or more gives true, "0" gives false. The method runs synchronously and returns a plain
        /// bool. Without a client for the server name it returns true; a rejected status, an empty
        /// reply, a non-numeric count or an exception gives false.
        /// </summary>
        public bool IsMatchingListIdExistAsync(string serverName, string matchingListId)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return true;
                }

                GetMatchingRequests itemRequest = new GetMatchingRequests();

                itemRequest.SectionFace = new SectionFaceGetRequest();
                itemRequest.SectionFace.SearchType = "list";

                itemRequest.SectionFace.Cond = new List<SectionFaceItemGetRequest>();

                SectionFaceItemGetRequest itemFaceGetRequest = null;
                // With an empty id no condition is added, so the search is unfiltered and the
                // count covers every list the query returns.
                if (!string.IsNullOrEmpty(matchingListId))
                {
                    itemFaceGetRequest = new SectionFaceItemGetRequest
                    {
                        ColumnSearch = "matching_list_id",
                        Comp = "equal",
                        OptionSearch = "and",
                        Value = matchingListId
                    };

                    itemRequest.SectionFace.Cond.Add(itemFaceGetRequest);
                }

                var url = clientAPI.GetInterfaceUrl("matchinglist/list", isProtected: true, isUsingExternal: false);

                itemRequest.SrvId = "9999";

                var strResult = clientAPI.PostMethodWithBodyRequest(url, itemRequest.ToJson(), 20000);
                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<SectionFaceGetResponse>(strResult);
                    strResult = null;

                    if (objResults != null && objResults.StatusBody != null &&
                        ("true".Equals(objResults.StatusBody.Status)) && !string.IsNullOrEmpty(objResults.ResultBody.ResultCount))
                    {
                        // int.Parse throws on a count that is not an integer, and the catch turns
                        // that into false.
                        return int.Parse(objResults.ResultBody.ResultCount) > 0 ? true : false;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return false;
        }

        /// <summary>
        /// Resolves a server name to its client. A null or empty name, or a name absent from the
        /// map, yields null. Every request method left with its default serverName of null
        /// therefore stops at once, so callers must pass a name.
        /// </summary>
        private DefaultClientApi GetDefaultClientAPI(string serverName)
        {
            if (!string.IsNullOrEmpty(serverName))
            {
                _ClientAPIByServer.TryGetValue(serverName, out DefaultClientApi clientAPI);

                return clientAPI;
            }
            return null;
        }

        /// <summary>
        /// Posts the attribute request to v1.1/attribute and returns whatever deserializes, with no
        /// status check. Only no client, an empty reply or an exception gives null.
        /// </summary>
        public VehicleAttributeFromResponse GetVehicleAttributeThumbnail(ThumbnailAttributeRequest itemRequest, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }
                var url = clientAPI.GetInterfaceUrl("v1.1/attribute", isProtected: false, isUsingExternal: true);

                var strResult = clientAPI.PostMethodWithBodyRequest(url, itemRequest.ToJson(), 20000);
                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<VehicleAttributeFromResponse>(strResult);

                    return objResults;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Vehicle counterpart of GetPeopleWatchlist. SectionVehicle is replaced with a new empty
        /// request and SrvId is set to "9999" on the caller's object. The reply needs Status
        /// "true", a ResultBody and a MatchingList.
        /// </summary>
        public SectionVehicleGetResponse GetVehicleWatchlist(GetMatchingRequests itemRequest, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }
                itemRequest.SectionVehicle = new SectionVehicleGetRequest();

                var url = clientAPI.GetInterfaceUrl("matchinglist/list", isProtected: true, isUsingExternal: false);
                itemRequest.SrvId = "9999";

                var strResult = clientAPI.PostMethodWithBodyRequest(url, itemRequest.ToJson(), 20000);
                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<SectionVehicleGetResponse>(strResult);

                    if (objResults != null && objResults.StatusBody != null && "true".Equals(objResults.StatusBody.Status) &&
                        objResults.ResultBody != null && objResults.ResultBody.MatchingList != null)
                    {
                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Makes the same call to v1.1/attribute as GetVehicleAttributeThumbnail, but reads the
        /// reply into the people attribute model, again without a status check.
        /// </summary>
        public PeopleAttributeFromResponse GetPeopleAttributeThumbnail(ThumbnailAttributeRequest itemRequest, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }
                var url = clientAPI.GetInterfaceUrl("v1.1/attribute", isProtected: false, isUsingExternal: true);

                var strResult = clientAPI.PostMethodWithBodyRequest(url, itemRequest.ToJson(), 20000);
                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<PeopleAttributeFromResponse>(strResult);

                    return objResults;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Starts an alarm search by posting the request to ai-alarm/search. The session reply is
        /// returned only when its Status is exactly "true".
        /// </summary>
        public AlarmResponse.SearchSessionResponse GetAlarmSearchSession(AlarmSearchRequest itemRequest, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }


                var url = clientAPI.GetInterfaceUrl($"ai-alarm/search", isProtected: true, isUsingExternal: false);

                var strResult = clientAPI.PostMethodWithBodyRequest(url, itemRequest.ToJson(), 20000);
                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<AlarmResponse.SearchSessionResponse>(strResult);
                    strResult = null;

                    if (objResults != null && objResults.StatusBody != null && "true".Equals(objResults.StatusBody.Status))
                    {

                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Reads one page of alarm results, with ResultFrom and ResultCount placed in the query as
        /// for thumbnail search. It sends through GetMethodWithQueryParameter rather than the
        /// body-request call, and returns any reply with a StatusBody regardless of its status.
        /// </summary>
        public AlarmResponse.AlarmsResultResponse GetAlarmSearchResult(AlarmSearchResultRequest itemRequest, string search_sessionId, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }
                var url = clientAPI.GetInterfaceUrl(string.Format("ai-alarm/search/{0}?result-from={1}&result-count={2}", search_sessionId, itemRequest.ResultFrom, itemRequest.ResultCount), isProtected: true, isUsingExternal: false);

                var strResult = clientAPI.GetMethodWithQueryParameter(url);
                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<AlarmResponse.AlarmsResultResponse>(strResult);
                    strResult = null;

                    if (objResults != null && objResults.StatusBody != null)
                    {

                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Lists groups from v1.1/matchinglist/lpr/groupname, filtered by app type. The reply is
        /// returned only when its Status is exactly "true".
        /// </summary>
        public LPRGroupGetResponse GetLPRGroup(string appType, string serverName = null)
        {
            try
            {
                string strResult = null;
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }

                // The URL keeps a literal {0} placeholder, which string.Format fills below with
                // the lower-cased appType; for example, "LPR" becomes "app-type=lpr".
                string url = clientAPI.GetInterfaceUrl("v1.1/matchinglist/lpr/groupname?app-type={0}", isProtected: false, isUsingExternal: true);

                // A null appType sends no request, leaves strResult null and so ends in a null
                // result.
                if (appType != null)
                {
                    strResult = clientAPI.GetMethodWithQueryParameter(string.Format(url, appType.ToLower()));
                }

                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<LPRGroupGetResponse>(strResult);

                    if (objResults != null && objResults.StatusBody != null && "true".Equals(objResults.StatusBody.Status))
                    {

                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Deletes the group with this id at v1.1/matchinglist/lpr/groupname/{id}. Whatever reply
        /// deserializes is returned with no status check.
        /// </summary>
        public BaseResponse DeleteLPRGroup(string groupID, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }


                var url = clientAPI.GetInterfaceUrl($"v1.1/matchinglist/lpr/groupname/{groupID}", isProtected: false, isUsingExternal: true);

                var strResult = clientAPI.DeleteMethodWithQueryParameter(url);
                if (!string.IsNullOrEmpty(strResult))
                {
                    return JsonConvert.DeserializeObject<BaseResponse>(strResult);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Sends the group request to the same id-specific groupname path through
        /// PutMethodWithBodyRequest. The deserialized reply is returned as is, so the caller checks
        /// its status.
        /// </summary>
        public BaseResponse UpdateLPRGroup(LPRGroupSetRequest itemRequest, string groupID, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }

                var url = clientAPI.GetInterfaceUrl($"v1.1/matchinglist/lpr/groupname/{groupID}", isProtected: false, isUsingExternal: true);

                var strResult = clientAPI.PutMethodWithBodyRequest(url, itemRequest.ToJson());
                if (!string.IsNullOrEmpty(strResult))
                {
                    return JsonConvert.DeserializeObject<BaseResponse>(strResult);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Creates a group by posting to v1.1/matchinglist/lpr/groupname. The deserialized reply is
        /// returned without a status check.
        /// </summary>
        public LPRGroupSetResponse SetLPRGroup(LPRGroupSetRequest itemRequest, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }
                var url = clientAPI.GetInterfaceUrl("v1.1/matchinglist/lpr/groupname", isProtected: false, isUsingExternal: true);

                var strResult = clientAPI.PostMethodWithBodyRequest(url, itemRequest.ToJson(), 20000);
                if (!string.IsNullOrEmpty(strResult))
                {
                    return JsonConvert.DeserializeObject<LPRGroupSetResponse>(strResult);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// LPR counterpart of GetPeopleWatchlist. It replaces SectionLPR with a new empty request
        /// and sets SrvId to "9999". The reply is returned only with Status "true", a ResultBody
        /// and a MatchingList.
        /// </summary>
        public SectionLPRGetResponse GetLPRWatchlist(GetMatchingRequests itemRequest, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }
                itemRequest.SectionLPR = new SectionLPRGetRequest();

                var url = clientAPI.GetInterfaceUrl("matchinglist/list", isProtected: true, isUsingExternal: false);
                itemRequest.SrvId = "9999";

                var strResult = clientAPI.PostMethodWithBodyRequest(url, itemRequest.ToJson(), 20000);
                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<SectionLPRGetResponse>(strResult);

                    if (objResults != null && objResults.StatusBody != null && "true".Equals(objResults.StatusBody.Status) &&
                        objResults.ResultBody != null && objResults.ResultBody.MatchingList != null)
                    {
                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Sends the same container request as GetContainerWatchlist, with the same change to the
        /// caller's object and the same acceptance rule.
        /// </summary>
        public SectionContainerGetResponse GetContainerRWatchlist(GetMatchingRequests itemRequest, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }
                itemRequest.SectionContainer = new SectionContainerGetRequest();

                var url = clientAPI.GetInterfaceUrl("matchinglist/list", isProtected: true, isUsingExternal: false);
                itemRequest.SrvId = "9999";

                var strResult = clientAPI.PostMethodWithBodyRequest(url, itemRequest.ToJson(), 20000);
                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<SectionContainerGetResponse>(strResult);

                    if (objResults != null && objResults.StatusBody != null && "true".Equals(objResults.StatusBody.Status) &&
                        objResults.ResultBody != null && objResults.ResultBody.MatchingList != null)
                    {
                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Posts a fixed body whose LPR section sets Brand, Model and AllList to "on" to
        /// v1.1/ai-app/info. The deserialized reply is returned without a status check.
        /// </summary>
        public AIAppResponse GetDataAIAppInfo(string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }

                var objRequestBodyData = new AIAppRequest
                {
                    SectionLPR = new AIAppSectionLPR
                    {
                        Brand = "on",
                        Model = "on",
                        AllList = "on"
                    }
                };

                var url = clientAPI.GetInterfaceUrl("v1.1/ai-app/info", isProtected: false, isUsingExternal: true);

                var strResult = clientAPI.PostMethodWithBodyRequest(url, objRequestBodyData.ToJson(), 20000);
                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<AIAppResponse>(strResult);

                    return objResults;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// OCR form of GetLPRGroup. It uses the same groupname URL with the lower-cased appType in
        /// place of {0} and returns null for a null appType; only the response type differs.
        /// </summary>
        public OCRGroupGetResponse GetOCRGroup(string appType, string serverName = null)
        {
            try
            {
                string strResult = null;
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }

                string url = clientAPI.GetInterfaceUrl("v1.1/matchinglist/lpr/groupname?app-type={0}", isProtected: false, isUsingExternal: true);

                if (appType != null)
                {
                    strResult = clientAPI.GetMethodWithQueryParameter(string.Format(url, appType.ToLower()));
                }

                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<OCRGroupGetResponse>(strResult);

                    if (objResults != null && objResults.StatusBody != null && "true".Equals(objResults.StatusBody.Status))
                    {

                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Uses the same delete path as DeleteLPRGroup, so these groups are addressed through the
        /// lpr/groupname endpoint as well. The reply is returned unchecked.
        /// </summary>
        public BaseResponse DeleteOCRGroup(string groupID, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }


                var url = clientAPI.GetInterfaceUrl($"v1.1/matchinglist/lpr/groupname/{groupID}", isProtected: false, isUsingExternal: true);

                var strResult = clientAPI.DeleteMethodWithQueryParameter(url);
                if (!string.IsNullOrEmpty(strResult))
                {
                    return JsonConvert.DeserializeObject<BaseResponse>(strResult);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Same PutMethodWithBodyRequest call as UpdateLPRGroup, with an OCR group request as the
        /// body. The reply is returned unchecked.
        /// </summary>
        public BaseResponse UpdateOCRGroup(OCRGroupSetRequest itemRequest, string groupID, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }

                var url = clientAPI.GetInterfaceUrl($"v1.1/matchinglist/lpr/groupname/{groupID}", isProtected: false, isUsingExternal: true);

                var strResult = clientAPI.PutMethodWithBodyRequest(url, itemRequest.ToJson());
                if (!string.IsNullOrEmpty(strResult))
                {
                    return JsonConvert.DeserializeObject<BaseResponse>(strResult);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Same post to the groupname path as SetLPRGroup, reading the reply into the OCR response
        /// type.
        /// </summary>
        public OCRGroupSetResponse SetOCRGroup(OCRGroupSetRequest itemRequest, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }
                var url = clientAPI.GetInterfaceUrl("v1.1/matchinglist/lpr/groupname", isProtected: false, isUsingExternal: true);

                var strResult = clientAPI.PostMethodWithBodyRequest(url, itemRequest.ToJson(), 20000);
                if (!string.IsNullOrEmpty(strResult))
                {
                    return JsonConvert.DeserializeObject<OCRGroupSetResponse>(strResult);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// OCR counterpart of GetPeopleWatchlist. SectionOCR is reset and SrvId is set to "9999" on
        /// the caller's request before it is posted, and the same three checks decide the result.
        /// </summary>
        public SectionOCRGetResponse GetOCRWatchlist(GetMatchingRequests itemRequest, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }
                itemRequest.SectionOCR = new SectionOCRGetRequest();

                var url = clientAPI.GetInterfaceUrl("matchinglist/list", isProtected: true, isUsingExternal: false);
                itemRequest.SrvId = "9999";

                var strResult = clientAPI.PostMethodWithBodyRequest(url, itemRequest.ToJson(), 20000);
                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<SectionOCRGetResponse>(strResult);

                    if (objResults != null && objResults.StatusBody != null && "true".Equals(objResults.StatusBody.Status) &&
                        objResults.ResultBody != null && objResults.ResultBody.MatchingList != null)
                    {
                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Container watchlist query. SectionContainer is reset to a new empty request and SrvId is
        /// set to "9999" on the caller's object. The reply needs Status "true", a ResultBody and a
        /// MatchingList.
        /// </summary>
        public SectionContainerGetResponse GetContainerWatchlist(GetMatchingRequests itemRequest, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }
                itemRequest.SectionContainer = new SectionContainerGetRequest();

                var url = clientAPI.GetInterfaceUrl("matchinglist/list", isProtected: true, isUsingExternal: false);
                itemRequest.SrvId = "9999";

                var strResult = clientAPI.PostMethodWithBodyRequest(url, itemRequest.ToJson(), 20000);
                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<SectionContainerGetResponse>(strResult);

                    if (objResults != null && objResults.StatusBody != null && "true".Equals(objResults.StatusBody.Status) &&
                        objResults.ResultBody != null && objResults.ResultBody.MatchingList != null)
                    {
                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Container form of GetLPRGroup on the same groupname URL. A null appType returns null
        /// without any request.
        /// </summary>
        public ContainerGroupGetResponse GetContainerGroup(string appType, string serverName = null)
        {
            try
            {
                string strResult = null;
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }

                string url = clientAPI.GetInterfaceUrl("v1.1/matchinglist/lpr/groupname?app-type={0}", isProtected: false, isUsingExternal: true);

                if (appType != null)
                {
                    strResult = clientAPI.GetMethodWithQueryParameter(string.Format(url, appType.ToLower()));
                }

                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<ContainerGroupGetResponse>(strResult);

                    if (objResults != null && objResults.StatusBody != null && "true".Equals(objResults.StatusBody.Status))
                    {

                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Deletes a container group through the shared lpr/groupname/{id} path and returns the
        /// reply unchecked.
        /// </summary>
        public BaseResponse DeleteContainerGroup(string groupID, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }


                var url = clientAPI.GetInterfaceUrl($"v1.1/matchinglist/lpr/groupname/{groupID}", isProtected: false, isUsingExternal: true);

                var strResult = clientAPI.DeleteMethodWithQueryParameter(url);
                if (!string.IsNullOrEmpty(strResult))
                {
                    return JsonConvert.DeserializeObject<BaseResponse>(strResult);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Updates a container group on the shared groupname path. The deserialized reply is
        /// returned unchecked.
        /// </summary>
        public BaseResponse UpdateContainerGroup(ContainerGroupSetRequest itemRequest, string groupID, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }

                var url = clientAPI.GetInterfaceUrl($"v1.1/matchinglist/lpr/groupname/{groupID}", isProtected: false, isUsingExternal: true);

                var strResult = clientAPI.PutMethodWithBodyRequest(url, itemRequest.ToJson());
                if (!string.IsNullOrEmpty(strResult))
                {
                    return JsonConvert.DeserializeObject<BaseResponse>(strResult);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Creates a container group on the shared groupname path and returns the deserialized
        /// reply unchecked.
        /// </summary>
        public ContainerGroupSetResponse SetContainerGroup(ContainerGroupSetRequest itemRequest, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }
                var url = clientAPI.GetInterfaceUrl("v1.1/matchinglist/lpr/groupname", isProtected: false, isUsingExternal: true);

                var strResult = clientAPI.PostMethodWithBodyRequest(url, itemRequest.ToJson(), 20000);
                if (!string.IsNullOrEmpty(strResult))
                {
                    return JsonConvert.DeserializeObject<ContainerGroupSetResponse>(strResult);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Posts the list request to v1.1/licenseplate/list. The reply is returned only with Status
        /// "true", a ResultBody and a non-null LicensePlateList.
        /// </summary>
        public GetLicensePlateResponse GetLicensePlateList(GetLicensePlateRequest itemRequest, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }
                var url = clientAPI.GetInterfaceUrl("v1.1/licenseplate/list", isProtected: true, isUsingExternal: true);

                var strResult = clientAPI.PostMethodWithBodyRequest(url, itemRequest.ToJson(), 20000);

                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<GetLicensePlateResponse>(strResult);

                    if (objResults != null && objResults.StatusBody != null && "true".Equals(objResults.StatusBody.Status) &&
                        objResults.ResultBody != null && objResults.ResultBody.LicensePlateList != null)
                    {
                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Same request and endpoint as GetLicensePlateList, but a reply is accepted without
        /// LicensePlateList. A successful reply whose ResultBody carries no list therefore still
        /// comes back.
        /// </summary>
        public GetLicensePlateResponse ExportCSVWatchlistFile(GetLicensePlateRequest itemRequest, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }
                var url = clientAPI.GetInterfaceUrl("v1.1/licenseplate/list", isProtected: true, isUsingExternal: true);

                var strResult = clientAPI.PostMethodWithBodyRequest(url, itemRequest.ToJson(), 20000);

                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<GetLicensePlateResponse>(strResult);

                    if (objResults != null && objResults.StatusBody != null && "true".Equals(objResults.StatusBody.Status) &&
                        objResults.ResultBody != null)
                    {
                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Posts new plates to v1.1/licenseplate with a timeout argument the caller may change from
        /// the 20000 default. Any reply that deserializes is returned, without a status check.
        /// </summary>
        public LicensePlateResultResponse SetLicensePlateList(SetLicensePlateRequest itemRequest, string serverName = null, int timeout = 20000)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }
                var url = clientAPI.GetInterfaceUrl("v1.1/licenseplate", isProtected: true, isUsingExternal: true);

                var strResult = clientAPI.PostMethodWithBodyRequest(url, itemRequest.ToJson(), timeout);

                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<LicensePlateResultResponse>(strResult);

                    if (objResults != null)
                    {
                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Updates the plate entry with the given id at v1.1/licenseplate/{id}. Any deserialized
        /// reply is returned, so the caller must check its status.
        /// </summary>
        public BaseResponse UpdateLicensePlateList(SetLicensePlateRequest itemRequest, string itemRequestID, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }

                var url = clientAPI.GetInterfaceUrl($"v1.1/licenseplate/{itemRequestID}", isProtected: true, isUsingExternal: true);

                var strResult = clientAPI.PutMethodWithBodyRequest(url, itemRequest.ToJson());

                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<BaseResponse>(strResult);

                    if (objResults != null)
                    {
                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Deletes the plate entry at v1.1/licenseplate/{id}. Unlike the update, the reply is
        /// returned only when its Status is exactly "true".
        /// </summary>
        public BaseResponse DeleteLicensePlateList(string plateListID, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }

                var url = clientAPI.GetInterfaceUrl($"v1.1/licenseplate/{plateListID}", isProtected: true, isUsingExternal: true);

                var strResult = clientAPI.DeleteMethodWithQueryParameter(url);

                if (!string.IsNullOrEmpty(strResult))
                {
                    var objResults = JsonConvert.DeserializeObject<BaseResponse>(strResult);

                    if (objResults != null && objResults.StatusBody != null && "true".Equals(objResults.StatusBody.Status))
                    {

                        return objResults;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Posts the check request to v1.1/alarm/check and returns the deserialized reply without a
        /// status check.
        /// </summary>
        public BaseResponse AlarmCheck(AlarmCheckRequest itemRequest, string serverName = null)
        {
            try
            {
                var clientAPI = GetDefaultClientAPI(serverName);

                if (clientAPI == null)
                {
                    return null;
                }
                var url = clientAPI.GetInterfaceUrl("v1.1/alarm/check", isProtected: false, isUsingExternal: true);

                var strResult = clientAPI.PostMethodWithBodyRequest(url, itemRequest.ToJson(), 20000);

                // Only a null reply is skipped here; an empty string still goes to the
                // deserializer.
                if (strResult != null)
                {
                    var objResults = JsonConvert.DeserializeObject<BaseResponse>(strResult);

                    return objResults;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodInfo.GetCurrentMethod().Name);
            }
            return null;
        }
    }
}
