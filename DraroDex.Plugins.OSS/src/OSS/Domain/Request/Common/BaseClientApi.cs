/*
 * Wraps the inherited GET, DELETE, POST and PUT calls with logging and error capture, and builds
 * endpoint URLs from the server settings plus a version segment. Every public request method
 * follows the same path. It builds a log header, calls IgnoreSSL and runs the inherited request.
 * It then appends the reply, re-serialized through BaseResponse when it parses, writes the entry
 * and returns the raw reply text. Any exception is logged and turned into a null return. Most
 * wrappers also set the static HasExceptionErrorRequest flag, which all instances share and which
 * this class only ever sets to true.
 */
using DraroDex.Plugins.OSS.Common.Logs;
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using DraroDex.Plugins.OSS.Domain.Response.Common;
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Request.Common
{
    /// <summary>
    /// 
    /// </summary>
    public abstract class BaseClientApi : HttpWebRequest
    {
        /// <summary>
        /// 
        /// </summary>
        public static bool HasExceptionErrorRequest { get; set; }

        #region Public Constructors
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="schema"></param>
        /// <param name="ipServer"></param>
        /// <param name="port"></param>
        /// <param name="path"></param>
        /// <param name="user"></param>
        /// <param name="pass"></param>
        /// <param name="version"></param>
        protected BaseClientApi(string schema, string ipServer, int port, string path, string user, string pass, string version) : base(
            schema,
            ipServer,
            port,
            path,
            user,
            pass,
            "GET",
            null)
        {
            // The base request is always created as a GET with no body. m_version is read only by
            // GetInterfaceUrl, which puts it between m_path and the route key.
            m_version = version;
        }
        #endregion

        /// <summary>
        /// 
        /// </summary>
        /// <param name="version"></param>
        public void UpdateAIServerVersion(string version)
        {
            // Only URLs built by GetInterfaceUrl after this call carry the new version segment;
            // URL strings built earlier keep the old one.
            m_version = version;
        }

        #region Public Methods
        /// <summary>
        /// 
        /// </summary>
        /// <param name="strUri"></param>
        /// <returns></returns>
        public string GetMethodWithQueryParameter(string strUri)
        {
            // Each entry starts with a separator line, the local time and the verb with the URI.
            // RemoveUriParam replaces any query string with a placeholder, so
            // "thumbnail?thumbnail-key=abc" is logged as "thumbnail{request_param}".
            var logger = new StringBuilder();
            logger.AppendLine("====================================================================");
            logger.AppendLine($"{DateTime.Now}");
            logger.Append("GET ").AppendLine(RemoveUriParam(strUri));
            logger.AppendLine("Request:");
            try
            {
                IgnoreSSL();
                logger.Append("Response:").AppendLine();
                // HTTP error statuses and network failures make the inherited call throw
                // WebException, so they land in the catch below. A normal reply, even an empty
                // one, comes back as a string.
                var response = GetRequestWithQueryParameter(strUri);
                logger.Append(GetResponseStatusBody(response)).AppendLine();
                // The entry is written only after a reply arrives. On an exception the partly
                // built text is dropped and only the exception is logged.
                Logger.WriteInfo(logger.ToString());
                return response;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodInfo.GetCurrentMethod().Name);
                HasExceptionErrorRequest= true;
                // null means the request threw, which callers can tell apart from an empty body
                // returned as an empty string.
                return null;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="strUri"></param>
        /// <returns></returns>
        public string GetMethodWithQueryParameter(string strUri, ref ConcurrentDictionary<string, StringBuilder> _logGetThumbnailForMultiThread)
        {

            // Builds the same header as the single-threaded overload, but the finished entry is
            // handed back instead of being written here.
            var logger = new StringBuilder();

            logger.AppendLine("====================================================================");
            logger.AppendLine($"{DateTime.Now}");
            logger.Append("GET ").AppendLine(RemoveUriParam(strUri));
            logger.AppendLine("Request:");

            try
            {
                IgnoreSSL();
                var response = GetRequestWithQueryParameter(strUri);
                logger.Append("Response:").AppendLine();
                logger.Append(GetResponseStatusBody(response)).AppendLine();
                // The entry is stored in the caller's dictionary keyed by the URI. If that URI is
                // already a key, TryAdd returns false and this entry is dropped, so repeated
                // fetches of one URI keep only the first log.
                _logGetThumbnailForMultiThread.TryAdd(strUri, logger);

                return response;
            }
            catch (Exception ex)
            {
                // On failure the exception is logged at once and nothing is added to the
                // dictionary.
                Logger.WriteException(ex, MethodInfo.GetCurrentMethod().Name);
                return null;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="strUri"></param>
        /// <returns></returns>
        public string DeleteMethodWithQueryParameter(string strUri)
        {
            var logger = new StringBuilder();
            logger.AppendLine("====================================================================");
            logger.AppendLine($"{DateTime.Now}");
            // Same logging and error handling as the GET wrapper; only the verb and the inherited
            // call differ.
            logger.Append("DELETE ").AppendLine(RemoveUriParam(strUri));
            logger.AppendLine("Request:");
            try
            {
                IgnoreSSL();
                logger.Append("Response:").AppendLine();
                var response = DeleteRequestWithQueryParameter(strUri);
                logger.Append(GetResponseStatusBody(response)).AppendLine();
                Logger.WriteInfo(logger.ToString());
                return response;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodInfo.GetCurrentMethod().Name);
                HasExceptionErrorRequest = true;
                return null;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="strUri"></param>
        /// <param name="strJsonData"></param>
        /// <param name="x_mddb_id"></param>
        /// <returns></returns>
        public string GetMethodWithBodyRequest(string strUri, string strJsonData, string x_mddb_id = null)
        {
            var logger = new StringBuilder();
            logger.AppendLine("====================================================================");
            logger.AppendLine($"{DateTime.Now}");
            logger.AppendLine(RemoveUriParam(strUri));
            logger.Append("GET ").AppendLine("Request:");

            // Only a placeholder is logged in place of the JSON body.
            logger.AppendLine("{ get request}");
            try
            {
                IgnoreSSL();
                logger.AppendLine("Response:");
                // A non-empty strJsonData is sent as the body of the GET; an empty or null one
                // sends a plain GET.
                var response = GetRequestWithBody(strUri, strJsonData);
                logger.AppendLine(GetResponseStatusBody(response));
                Logger.WriteInfo(logger.ToString());
                return response;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodInfo.GetCurrentMethod().Name);
                HasExceptionErrorRequest = true;
                return null;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="strUri"></param>
        /// <param name="strJsonData"></param>
        /// <returns></returns>
        public string PostMethodWithBodyRequest(string strUri, string strJsonData, int timeout = 20000)
        {
            var logger = new StringBuilder();
            logger.AppendLine("====================================================================");
            logger.AppendLine($"{DateTime.Now}");
            // Unlike the GET and DELETE wrappers, the URI is logged as given, query string
            // included, and the body appears only as a placeholder.
            logger.Append("POST ").AppendLine(strUri);
            logger.AppendLine("Request:");
            logger.AppendLine("{ post request }");
            try
            {
                IgnoreSSL();
                // m_method is inherited state. It stays "POST" on this instance until
                // PutMethodWithBodyRequest sets "PUT"; the verb actually sent is set separately
                // inside PostRequestWithBody.
                m_method = "POST";
                logger.AppendLine("Response:");
                // timeout is in milliseconds and is passed through to the request; the default
                // 20000 is 20 seconds.
                var response = PostRequestWithBody(strUri, strJsonData, timeout);
                logger.AppendLine(GetResponseStatusBody(response));

                Logger.WriteInfo(logger.ToString());
                return response;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodInfo.GetCurrentMethod().Name);
                HasExceptionErrorRequest = true;
            }
            // Reached only from the catch, since the try block always returns.
            return null;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="strUri"></param>
        /// <param name="strJsonData"></param>
        /// <returns></returns>
        public string PutMethodWithBodyRequest(string strUri, string strJsonData)
        {
            var logger = new StringBuilder();
            logger.AppendLine("====================================================================");
            logger.AppendLine($"{DateTime.Now}");
            logger.Append("PUT ").AppendLine(strUri);
            logger.AppendLine("Request:");
            logger.AppendLine("{ put request }");
            try
            {
                IgnoreSSL();
                m_method = "PUT";

                logger.AppendLine("Response:");
                // PutRequestWithBody takes no timeout, so PUT always uses GetWebRequest's
                // 20-second default.
                var response = PutRequestWithBody(strUri, strJsonData);
                logger.AppendLine(GetResponseStatusBody(response));

                Logger.WriteInfo(logger.ToString());
                return response;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodInfo.GetCurrentMethod().Name);
                HasExceptionErrorRequest = true;
            }
            return null;
        }

        /// <summary>
        /// 
        /// </summary>
        public void IgnoreSSL()
        {
            //Ignore invalid certificate
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            System.Net.ServicePointManager.ServerCertificateValidationCallback =
      (sender, certificate, chain, sslPolicyErrors) => true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="paramKey"></param>
        /// <param name="isProtected">marks the routes that need the login; every request sends the credentials, so the URL is the same</param>
        /// <param name="isUsingExternal">an external route (system/info, v1.1/...) carries its own version; the others get the server's version segment</param>
        /// <returns></returns>
        public string GetInterfaceUrl(string paramKey, bool isProtected = true, bool isUsingExternal = false)
        {
            try
            {
                if (isUsingExternal)
                    return $"{m_schema}://{m_server}:{m_port}/{m_path}/{paramKey}";
                else
                    return $"{m_schema}://{m_server}:{m_port}/{m_path}/{m_version}/{paramKey}";
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodInfo.GetCurrentMethod().Name);
                HasExceptionErrorRequest = true;
                return string.Empty;
            }
        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Convert response to status and body
        /// 
        /// </summary>
        /// <param name="responseString"></param>
        /// <returns></returns>
        private string GetResponseStatusBody(string responseString)
        {
            try
            {
                // When the reply parses as a BaseResponse, its ToJson form goes into the log.
                // Parsing and re-serializing only shape the log text; the caller still receives
                // the raw reply.
                var response = JsonConvert.DeserializeObject<BaseResponse>(responseString);
                if (response != null)
                    return response.ToJson();
            }
            catch (Exception ex)
            {
                // Text that is not JSON throws here. The error is logged at info level and the raw
                // text is kept for the log.
                Logger.WriteInfo(ex.ToString());
            }
            // Also reached when the text deserializes to null, as an empty string does.
            return responseString;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        private string RemoveUriParam(string uri)
        {
            try
            {
                // Everything from the first "?" to the end is replaced.
                // "host/api/v1/thumbnail/search/7?result-from=1&result-count=100" becomes
                // "host/api/v1/thumbnail/search/7{request_param}".
                return Regex.Replace(uri, @"(\?.+)+", "{request_param}");
            }
            catch (Exception ex)
            {
                Logger.WriteInfo(ex.ToString());
            }
            // Regex.Replace throws on a null uri, and the catch then returns that same null.
            return uri;
            
        }
        #endregion
    }
}
