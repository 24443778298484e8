/*
 * Loads stored server connections into display models, probes each server over HTTP(S) or a
 * publish/subscribe message channel, and records which ones answered. GetServerConnection rebuilds
 * the sorted AIServerConnections list. The test methods then walk that list, calling
 * TestAndUpdateServerConnection, which fetches system info, picks the highest supported API
 * version, trims the software version and asks the versioned servers/info endpoint for a web
 * access link. Servers that answer are added to ReadyAIServerConnections, which these static
 * members share. MessageItem is a separate bindable record of message fields.
 */
using static DraroDex.Plugins.OSS.Common.Constants;
using DraroDex.Plugins.OSS.Domain.Response.Models;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Properties;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace DraroDex.Plugins.OSS.Common.Utitlity
{
    public static class AIServerHelper
    {
        /// <summary>
        /// API versions accepted when choosing a server's version. They are matched as exact
        /// strings, then parsed as invariant-culture doubles to find the highest.
        /// </summary>
        public static List<string> SupportVersion = new List<string> { "1.0", "2.0", "3.0" };        

        /// <summary>
        /// GetServerConnection replaces this with a new instance, so anything holding the old
        /// collection keeps the old list.
        /// </summary>
        public static ObservableCollection<ServerConnectionModel> AIServerConnections { get; set; } = new ObservableCollection<ServerConnectionModel>();
        /// <summary>
        /// Holds servers whose system info request returned a non-empty reply. TestConnectAIServer
        /// clears it in place, while GetConnectionToServer replaces it with a new instance.
        /// </summary>
        public static ObservableCollection<ServerConnectionModel> ReadyAIServerConnections { get; set; } = new ObservableCollection<ServerConnectionModel>();

        public static void GetServerConnection()
        {
            List<ServerConnection> serverConnections = DraroDexFactory.GetServerConnections();
            // With no stored connections the method returns early, so AIServerConnections keeps
            // whatever it held before.
            if (serverConnections.Count == 0)
            {
                return;
            }
            var aiServerConnections = new List<ServerConnectionModel>();
            foreach (var serverItem in serverConnections)
            {
                // The single stored port goes to HttpsPort or HttpPort according to SSL, and the
                // other is left empty. HttpCheck and HttpsCheck are always opposite.
                var item = new ServerConnectionModel()
                {
                    ServerName = serverItem.Name,
                    IPAddress = serverItem.IPAddress,
                    HttpPort = serverItem.SSL ? string.Empty : serverItem.Port.ToString(),
                    HttpsPort = serverItem.SSL ? serverItem.Port.ToString() : string.Empty,
                    Username = serverItem.UserName,
                    Password = serverItem.Password,
                    Version = string.Empty,
                    MultiAISoftVersion = string.Empty,
                    HttpCheck = !serverItem.SSL,
                    HttpsCheck = serverItem.SSL
                };
                // A connection without a password starts with blank status, web access and
                // version.
                if (string.IsNullOrEmpty(item.Password))
                {
                    item.ConnectionStatus = string.Empty;
                    item.WebAccess = string.Empty;
                    item.Version = string.Empty;
                }
                aiServerConnections.Add(item);
            }

            //Order 
            aiServerConnections = aiServerConnections.OrderBy(a => a.ServerName.Trim().ToLower()).ToList();

            // The sort above uses the trimmed, lower-cased name, so " Alpha" and "alpha" sort
            // together. ServerName must be non-null or the sort throws.
            AIServerConnections = new ObservableCollection<ServerConnectionModel>(aiServerConnections);
        }

        public static void TestConnectAIServer()
        {
            // Clearing keeps the same collection instance, so existing bindings see the refreshed
            // list.
            ReadyAIServerConnections.Clear();
            TestConnectionToServer();
        }

        /// <summary>
        /// Returns true in every case, and failures are only logged. An exception stops testing of
        /// the servers still left in the loop.
        /// </summary>
        public static bool TestConnectionToServer()
        {
            try
            {
                GetServerConnection();

                foreach (var serverItem in AIServerConnections)
                {
                    // Servers are probed one after another on the calling thread. Each HTTP
                    // request has a 30-second timeout.
                    var isConnected = TestAndUpdateServerConnection(serverItem);
                    if (isConnected)
                    {
                        ReadyAIServerConnections.Add(serverItem);
                    }
                    else
                    {//failed
                        serverItem.ConnectionStatus = Resources.ConnectFailed;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
            return true;
        }

        public static bool TestAndUpdateServerConnection(ServerConnectionModel serverItem)
        {
            // The builder passed in is not filled by the callee. The URL actually used comes back
            // in the result.
            var url = new StringBuilder();           

            var testResult = RequestTestServerConnection(serverItem, url);
            var responseString = testResult.Result;
            url = testResult.Url;
            // The item is marked as tested whether or not the request succeeded.
            serverItem.IsTestConnected = true;
            if (!string.IsNullOrEmpty(responseString))
            {
                // A non-empty reply counts as reachable. A later parse failure throws up to the
                // loop in the calling method.
                UpdateServerConnectionData(ref serverItem, responseString, url);
                return true;
            }
            // An empty reply, including one left unset by a caught request exception, counts as
            // not connected.
            return false;
        }

        /// <summary>
        /// Parses the system info reply, which may be a single object or an array whose first
        /// element is used. It then writes version, software version, web link and status onto the
        /// server item. Connected requires a web access link, not just a valid reply.
        /// </summary>
        private static void UpdateServerConnectionData(ref ServerConnectionModel serverItem, string responseString, StringBuilder url)
        {
            var maxApiVer = "-";
            var maxAiVer = 0.0;
            var multiAiSoftVer = string.Empty;

            var webAccess = string.Empty;

            SystemInfoResponse response = null;
            var json = JToken.Parse(responseString);
            if (json.Type == JTokenType.Array)
            {
                var jArray = (JArray)json;
                if (jArray.Count > 0)
                {
                    response = jArray[0].ToObject<SystemInfoResponse>();
                }
            }
            else if (json.Type == JTokenType.Object)
            {
                response = json.ToObject<SystemInfoResponse>();
            }
            // Status is compared after lower-casing, so "True" passes here. The web link check in
            // GetWebAccessLink compares case-sensitively.
            if (response != null && response.StatusBody != null && "true".Equals(response.StatusBody.Status.ToLower()) && response.ResultBody != null)
            {
                if (response.ResultBody.WebAPIVersion != null)
                {
                    foreach (var ver in response.ResultBody.WebAPIVersion)
                    {
                        if (SupportVersion.Contains(ver))
                        {
                            // Example: versions ["1.0", "3.0", "4.0"] skip "4.0" as unsupported
                            // and leave maxApiVer "3.0". If none match, it stays "-".
                            if (maxAiVer < double.Parse(ver, CultureInfo.InvariantCulture))
                            {
                                maxApiVer = ver;
                                maxAiVer = double.Parse(ver, CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }
                if (!string.IsNullOrEmpty(response.ResultBody.MultiAISoftVersion))
                {
                    var versions = response.ResultBody.MultiAISoftVersion.Split('.');
                    if (versions.Length > 2)
                    {
                        var versionParts = new List<string>();
                        var i = 0;
                        foreach (var ver in versions)
                        {
                            if (i > 2)
                            {
                                break;
                            }
                            versionParts.Add(ver);
                            i++;
                        }
                        multiAiSoftVer = string.Join(".", versionParts);
                    }
                }

                ServerItemResult serverInfo = null;
                try
                {
                    // Appends to the URL from the system info request, giving e.g.
                    // ".../ai/v3.0/servers/info". Request errors are logged here and leave
                    // serverInfo null.
                    serverInfo = GetWebAccessLink(url.Append(string.Format("V{0}", maxApiVer).ToLower() + "/servers/info").ToString(), serverItem);
                }
                catch (Exception ex)
                {
                    Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                }
                if (serverInfo != null)
                {
                    // The link always uses https and the server's own address, adding the tool
                    // port only when the reply gives one.
                    webAccess = "https://" + serverItem.IPAddress + (string.IsNullOrEmpty(serverInfo.HttpsPortTool) ? string.Empty : ":" + serverInfo.HttpsPortTool);
                }
            }
            serverItem.MultiAISoftVersion = multiAiSoftVer;
            serverItem.WebAccess = webAccess;
            serverItem.ConnectionStatus = !string.IsNullOrEmpty(webAccess) ? Resources.Connected : Resources.ConnectFailed;
            // Example: maxApiVer "3.0" gives Version "V3.0" when a link was found and plain "3.0"
            // otherwise.
            serverItem.Version = !string.IsNullOrEmpty(webAccess) ? "V" + maxApiVer : maxApiVer;
        }

        private static TestServerResult RequestTestServerConnection(ServerConnectionModel serverItem, StringBuilder url)
        {
            var responseString = string.Empty;
            var result = new TestServerResult();
            try
            {
                var protocol = serverItem.HttpCheck ? "http" : "https";
                // The default port applies only when the chosen port is null, not when it is an
                // empty string. Example: HttpCheck false and HttpsPort null give "8091".
                var port = (!serverItem.HttpCheck ? serverItem.HttpsPort : serverItem.HttpPort) ?? (!serverItem.HttpCheck ? "8091" : "8090");

                // Reassigning the parameter does not reach the caller, so the URL is handed back
                // through result.Url.
                url = new StringBuilder().Append(protocol).Append(":").Append("//").Append(serverItem.IPAddress).Append(":").Append(port);
                url.Append("/ai/");

                var msgId = Guid.NewGuid();
                // In publish/subscribe mode the system info request goes out as a message instead
                // of HTTP. The URL built above is still returned and later used for the HTTP
                // servers/info call.
                if (Utilities.GetNetworkCommunicationMode() == (int)ECommunicationMode.Pubsub)
                {
                    iAGMessage agm = new iAGMessage()
                    {
                        MessageId = msgId,
                        ApiName = "GetSystemInfo",
                    };
                    DraroDexFactory.DraroDexMessage.Add(agm);

                    // The request is sent and waited on only if no response is already attached to
                    // the message.
                    if (agm.Response == null)
                    {
                        DraroDexFactory.SendRequestTo3rdServerCB(agm);
                        Utilities.WaitForReceiveRespone(agm, 30);
                    }
                    // The reply is looked up by the message id generated above.
                    var msg = Utilities.GetProgressingMessage(msgId);
                    if (msg != null && msg.Response != null)
                    {
                        responseString = msg.Response.ToString();
                        // The message is removed from the pending list only when a reply arrived.
                        // Without a reply it stays in DraroDexMessage.
                        DraroDexFactory.DraroDexMessage.Remove(agm);
                        agm = null;
                    }
                }
                else
                {
                    var request = WebRequest.Create(url + "system/info");
                    request.Method = "GET";
                    request.ContentType = "application/json;charset=UTF-8";
                    request.Timeout = 30000;
                    IgnoreSSL();
                    // Stored credentials are used only when both username and password are set.
                    // Otherwise the default credentials of the running process are sent.
                    request.Credentials = string.IsNullOrEmpty(serverItem.Username) || string.IsNullOrEmpty(serverItem.Password) ? CredentialCache.DefaultCredentials : new NetworkCredential(serverItem.Username, serverItem.Password);
                    using (var stream = request.GetResponse().GetResponseStream())
                    {
                        using (var sr = new StreamReader(stream))
                        {
                            responseString = sr.ReadToEnd();
                        }
                    }
                }

                // Both fields are set only when no exception occurred. After a caught exception
                // the result keeps its initial values.
                result.Url = url;
                result.Result = responseString;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
            return result;
        }

        /// <summary>
        /// Exceptions are not caught here, and UpdateServerConnectionData logs them.
        /// </summary>
        public static ServerItemResult GetWebAccessLink(string url, ServerConnectionModel serverItem)
        {
            var responseString = string.Empty;
            var response = new ServerInfoResponse();
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "GET";
            request.KeepAlive = false;
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            request.ContentType = "application/json;charset=UTF-8";
            request.Timeout = 30000;
            IgnoreSSL();
            request.Credentials = string.IsNullOrEmpty(serverItem.Username) || string.IsNullOrEmpty(serverItem.Password) ? CredentialCache.DefaultCredentials : new NetworkCredential(serverItem.Username, serverItem.Password);
            using (var tmp = request.GetResponse())
            {
                using (var stream = tmp.GetResponseStream())
                {
                    using (var sr = new StreamReader(stream))
                    {
                        responseString = sr.ReadToEnd();
                        sr.Close();
                    }
                    stream.Close();
                }
                tmp.Close();
            }
            response = JsonConvert.DeserializeObject<ServerInfoResponse>(responseString);
            // Requires a status of exactly "true". The first system type named "multi-AI" supplies
            // the first entry of its ServerItems list.
            if (response != null && response.StatusBody != null && "true".Equals(response.StatusBody.Status) && response.ResultBody != null && response.ResultBody.SystemTypes != null)
            {
                var filtered = response.ResultBody.SystemTypes.FirstOrDefault(x => "multi-AI".Equals(x.SystemType));
                if (filtered != null)
                {
                    return filtered.ServerItems[0];
                }
            }

            return null;
        }

        /// <summary>
        /// Matches by exact IPAddress string. On the first match it copies the new connection's
        /// settings onto the stored one and returns true, so callers can update rather than add.
        /// </summary>
        public static bool IsServerExist(List<ServerConnection> serverConnections, ServerConnection server)
        {
            if (serverConnections.Count == 0)
            {
                return false;
            }
            foreach (ServerConnection item in serverConnections)
            {
                if (item.IPAddress.Equals(server.IPAddress))
                {
                    item.SSL = server.SSL;
                    item.Port = server.Port;
                    item.UserName = server.UserName;
                    item.Password = server.Password;
                    item.IPAddress = server.IPAddress;
                    return true;
                }
            }

            return false;
        }

        public static void IgnoreSSL()
        {
            // Only sets ServicePointManager's protocol, a process-wide setting that applies to
            // requests made afterwards anywhere in the process.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        }

        public static void GetConnectionToServer()
        {
            try
            {
                GetServerConnection();

                // A new instance replaces the ready list, unlike TestConnectAIServer, which clears
                // the existing one.
                ReadyAIServerConnections = new ObservableCollection<ServerConnectionModel>();

                foreach (var serverItem in AIServerConnections)
                {
                    var isConnected = TestAndUpdateServerConnection(serverItem);

                    if (isConnected)
                    {
                        ReadyAIServerConnections.Add(serverItem);
                    }
                    else
                    {//failed
                        serverItem.ConnectionStatus = Resources.ConnectFailed;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }
    }

    /// <summary>
    /// Bindable record of message fields. The IPAddress setter stores its value without raising
    /// PropertyChanged, unlike the other setters.
    /// </summary>
    public class MessageItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            // The null-conditional call skips raising the event when there are no subscribers.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private string _ServerID;

        public string ServerID
        {
            get { return _ServerID; }
            set
            {
                _ServerID = value;
                OnPropertyChanged("ServerID");
            }
        }

        private string _IPAddress;

        public string IPAddress
        {
            get { return _IPAddress; }
            set
            {
                _IPAddress = value;
            }
        }

        private string _Code;

        public string Code
        {
            get { return _Code; }
            set
            {
                _Code = value;
                OnPropertyChanged("Code");
            }
        }

        private string _Message;

        public string Message
        {
            get { return _Message; }
            set
            {
                _Message = value;
                OnPropertyChanged("Message");
            }
        }

        private string _MatchingListID;

        public string MatchingListID
        {
            get { return _MatchingListID; }
            set
            {
                _MatchingListID = value;
                OnPropertyChanged("MatchingListID");
            }
        }


        private string _CategoryID;

        public string CategoryID
        {
            get { return _CategoryID; }
            set
            {
                _CategoryID = value;
                OnPropertyChanged("CategoryID");
            }
        }
    }
}
