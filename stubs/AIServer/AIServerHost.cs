// Stand-in for the AI analytics server that the DraroDex plug-in calls over HTTP: the listener,
// Basic authentication, routing and the reply envelope
// {"status_body":{"status","details"},"result_body":{...}}.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AIServer
{
    public sealed class AIServerHost : IDisposable
    {
        /// <summary>
        /// A versioned route carries the web API version the plug-in picked from system/info
        /// (for example "v3.0"); v1.1 routes and system/info carry their own.
        /// </summary>
        private static readonly Regex Versioned = new Regex(@"^v\d+\.\d+/(.+)$");

        private readonly AIStore _store;
        private readonly HttpListener _listener = new HttpListener();
        private Thread _thread;

        public AIServerHost(AIStore store, int port)
        {
            _store = store;
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/ai/");
        }

        public void Start()
        {
            _listener.Start();
            _thread = new Thread(Loop) { IsBackground = true, Name = "AIServer" };
            _thread.Start();
        }

        private void Loop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            try
            {
                // The body is read before anything is answered, so a client that sent it before
                // the challenge gets its reply on a clean connection.
                var body = ReadBody(context.Request);
                if (!Authorized(context.Request.Headers["Authorization"]))
                {
                    context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"AI server\"");
                    context.Response.StatusCode = 401;
                    context.Response.Close();
                    return;
                }
                JObject reply;
                try
                {
                    reply = Envelope(Route(context.Request, JObject.Parse(body)), null);
                }
                catch (AIServerError e)
                {
                    reply = Envelope(null, e);
                }
                catch (JsonException e)
                {
                    reply = Envelope(null, new AIServerError("E0002", "bad request body: " + e.Message));
                }
                Write(context.Response, 200, reply);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                try
                {
                    Write(context.Response, 500, Envelope(null, new AIServerError("S0001", "Internal Server Error")));
                }
                catch (Exception)
                {
                    // The client has gone; nothing is left to answer.
                }
            }
        }

        /// <summary>
        /// Basic credentials that match the configured user.
        /// </summary>
        private bool Authorized(string header)
        {
            if (header == null || !header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
                return false;
            string pair;
            try
            {
                pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
            }
            catch (FormatException)
            {
                return false;
            }
            var colon = pair.IndexOf(':');
            return colon > 0 && pair.Substring(0, colon) == _store.UserName && pair.Substring(colon + 1) == _store.Password;
        }

        private static void Write(HttpListenerResponse response, int status, JObject reply)
        {
            var bytes = new UTF8Encoding(false).GetBytes(reply.ToString(Formatting.None));
            response.StatusCode = status;
            response.ContentType = "application/json;charset=UTF-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        private JObject Envelope(JObject result, AIServerError error)
        {
            var srvId = (string)_store.Servers.FirstOrDefault()?["srv_id"] ?? "1";
            var details = new JArray();
            if (error != null)
                details.Add(new JObject { ["srv_id"] = srvId, ["code"] = error.Code, ["message"] = error.Message });
            var reply = new JObject { ["status_body"] = new JObject { ["status"] = error == null ? "true" : "false", ["details"] = details } };
            if (result != null)
                reply["result_body"] = result;
            return reply;
        }

        /// <summary>
        /// Dispatches METHOD + path (below /ai/) to the store.
        /// </summary>
        private JObject Route(HttpListenerRequest request, JObject body)
        {
            var path = request.Url.AbsolutePath.Substring("/ai/".Length).TrimEnd('/');
            var query = request.QueryString;
            var method = request.HttpMethod;

            var m = Versioned.Match(path);
            if (m.Success && !path.StartsWith("v1.1/", StringComparison.Ordinal))
                path = m.Groups[1].Value;
            var parts = path.Split('/');

            switch (method + " " + path)
            {
                case "GET system/info":
                    return _store.SystemInfo();
                case "GET servers/info":
                    return _store.ServersInfo(query["status"]);
                case "GET cameras/info":
                    return _store.CamerasInfo(query.GetValues("srv_id") ?? new string[0]);
                case "POST thumbnail/search":
                    return new JObject { ["search_session_id"] = _store.SearchThumbnails(body) };
                case "POST ai-alarm/search":
                    return new JObject { ["search_session_id"] = _store.SearchAlarms(body) };
                case "GET thumbnail":
                    return _store.Thumbnail(query["thumbnail-key"], !string.IsNullOrEmpty(query["info"]));
                case "POST matchinglist/list":
                    return _store.MatchingListQuery(body);
                case "POST matchinglist":
                    return new JObject { ["matching_list_id"] = _store.AddMatchingList(body) };
                case "POST v1.1/alarm/check":
                    _store.CheckAlarm(body);
                    return null;
                case "POST v1.1/attribute":
                    return _store.AttributesOf(body);
                case "GET v1.1/matchinglist/lpr/groupname":
                    return _store.GroupList(query["app-type"]);
                case "POST v1.1/matchinglist/lpr/groupname":
                    return new JObject { ["group_id"] = _store.AddGroup(body) };
                case "POST v1.1/licenseplate/list":
                    return _store.PlateList(body);
                case "POST v1.1/licenseplate":
                    return new JObject { ["plate_list_id"] = _store.AddPlates(body) };
                case "POST v1.1/ai-app/info":
                    return _store.AIAppInfo();
            }

            if (method == "GET" && parts.Length == 3 && parts[0] == "thumbnail" && parts[1] == "search")
                return _store.Page("thumbnail", parts[2], Int(query["result-from"], 1), Int(query["result-count"], 50));
            if (method == "GET" && parts.Length == 3 && parts[0] == "ai-alarm" && parts[1] == "search")
                return _store.Page("alarm", parts[2], Int(query["result-from"], 1), Int(query["result-count"], 50));
            if (method == "POST" && parts.Length == 3 && parts[0] == "search" && parts[2] == "cancel")
            {
                _store.Cancel(parts[1]);
                return null;
            }
            if (method == "PUT" && parts.Length == 2 && parts[0] == "matchinglist")
                return new JObject { ["matching_list_id"] = _store.UpdateMatchingList(parts[1], body) };
            if (method == "DELETE" && parts.Length == 4 && parts[0] == "matchinglist")
            {
                _store.DeleteMatchingList(parts[1], parts[3]);
                return null;
            }
            if (parts.Length == 5 && path.StartsWith("v1.1/matchinglist/lpr/groupname/", StringComparison.Ordinal))
            {
                if (method == "PUT")
                    _store.UpdateGroup(parts[4], body);
                else if (method == "DELETE")
                    _store.DeleteGroup(parts[4]);
                else
                    throw new AIServerError("E0405", "method not allowed: " + method);
                return null;
            }
            if (parts.Length == 3 && path.StartsWith("v1.1/licenseplate/", StringComparison.Ordinal) && parts[2] != "list")
            {
                if (method == "PUT")
                    _store.UpdatePlate(parts[2], body);
                else if (method == "DELETE")
                    _store.DeletePlate(parts[2]);
                else
                    throw new AIServerError("E0405", "method not allowed: " + method);
                return null;
            }
            throw new AIServerError("E0404", "no route " + method + " " + path);
        }

        private static int Int(string s, int fallback)
        {
            return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : fallback;
        }

        private static string ReadBody(HttpListenerRequest request)
        {
            if (!request.HasEntityBody)
                return "{}";
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                var text = reader.ReadToEnd();
                return string.IsNullOrWhiteSpace(text) ? "{}" : text;
            }
        }

        public void Dispose()
        {
            if (_listener.IsListening)
                _listener.Stop();
            _listener.Close();
        }
    }
}
