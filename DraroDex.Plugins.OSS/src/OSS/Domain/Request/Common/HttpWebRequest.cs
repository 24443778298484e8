/*
 * Sends single HTTP requests with System.Net.HttpWebRequest and returns each reply body as text.
 * GetWebRequest builds every request the same way: fresh connection, no proxy, no cache, a timeout
 * and credentials. It also rewrites global ServicePointManager and proxy settings on each call.
 * The verb methods then set the method and content type, write a UTF-8 JSON body where there is
 * one, and read the whole reply before closing it. None of them catch exceptions, so network
 * errors and HTTP error statuses reach callers such as the BaseClientApi wrappers.
 */
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;

namespace DraroDex.Plugins.OSS.Domain.Request.Common
{
    /// <summary>
    /// Get,Post,Put Method
    /// </summary>
    public class HttpWebRequest:BaseHttpRequest
    {
        #region Public properties
        /// <summary>
        /// 
        /// </summary>
        protected  byte[] m_bodyBuffer;
        #endregion

      
      
        #region Public Constructors
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="schema"></param>
        /// <param name="server"></param>
        /// <param name="port"></param>
        /// <param name="path"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="method"></param>
        /// <param name="bodyBuffer"></param>
        public  HttpWebRequest( string schema, string server, int port,string path, string userName, string password, string method, byte[] bodyBuffer ) 
        :base(schema,server,port,path,userName,password,method)
        {
            m_bodyBuffer = bodyBuffer;
        }
        #endregion

      

        #region Method

        /// <summary>
        /// 
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        private System.Net.HttpWebRequest GetWebRequest(string uri, int timeout = 20000)
        {
            // The cast needs an http or https URI; WebRequest.Create returns another type for
            // other schemes, and the cast then throws InvalidCastException.
            var httpRequest =(System.Net.HttpWebRequest) WebRequest.Create(uri);

            // Compressed replies are unpacked before reading, so ReadToEnd always sees plain text.
            httpRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

            // Each request opens its own connection instead of reusing a pooled one.
            httpRequest.KeepAlive = false;
            // Clearing WebRequest.DefaultWebProxy is process-wide: every later WebRequest in the
            // process goes direct unless it sets its own proxy.
            WebRequest.DefaultWebProxy = null;
            httpRequest.Proxy = WebRequest.DefaultWebProxy;

            // ServicePointManager values apply only to service points created afterwards, so the
            // same values are set again on this request's own ServicePoint below, which may
            // already exist.
            ServicePointManager.UseNagleAlgorithm = false;
            ServicePointManager.Expect100Continue = false;
            ServicePointManager.SetTcpKeepAlive(false, 0, 0);
            ServicePointManager.DefaultConnectionLimit = 1000;
            // The idle time is 2000 ms, 2 seconds, and the limit allows 1000 parallel connections
            // per endpoint.
            ServicePointManager.MaxServicePointIdleTime = 2000;

            httpRequest.ServicePoint.UseNagleAlgorithm = false;
            httpRequest.ServicePoint.Expect100Continue = false;
            httpRequest.ServicePoint.SetTcpKeepAlive(false, 0, 0);
            httpRequest.ServicePoint.MaxIdleTime = 2000;
            httpRequest.ServicePoint.ConnectionLimit = 1000;

            httpRequest.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.BypassCache);
            // timeout is in milliseconds and covers both GetRequestStream and GetResponse.
            httpRequest.Timeout = timeout;

            // Both a user name and a password are needed for NetworkCredential. If either is
            // empty, the process's default credentials are sent instead, so ("admin", "") does not
            // send "admin".
            httpRequest.Credentials = string.IsNullOrEmpty(m_userName) || string.IsNullOrEmpty(m_password)
                                          ? CredentialCache.DefaultCredentials
                                          : new NetworkCredential(m_userName, m_password);

            return httpRequest;
        }

        /// <summary>
        /// Get method
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        public string GetRequestWithQueryParameter(string uri)
        {
            var responseRetValue = string.Empty;
            var httpRequest = GetWebRequest(uri);
            if (httpRequest == null)
                return responseRetValue;

            httpRequest.Method = "GET";
            httpRequest.ContentType = "application/json;charset=UTF-8";

            // GetResponse throws WebException for 4xx and 5xx statuses, so only a success reply
            // reaches the reader.
            using (var response = httpRequest.GetResponse())
            {
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    // StreamReader decodes as UTF-8 unless the body starts with a byte order mark;
                    // the charset in the reply headers is not consulted.
                    responseRetValue = reader.ReadToEnd();
                    reader.Close();
                }
                httpRequest.Abort();
                response.Close();

                return responseRetValue;
            }
        }

        /// <summary>
        /// delete
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        public string DeleteRequestWithQueryParameter(string uri)
        {
            var httpRequest = GetWebRequest(uri);
            httpRequest.Method = "DELETE";
            httpRequest.ContentType = "application/json;charset=UTF-8";

            var responseRetValue = string.Empty;
            using (var response = httpRequest.GetResponse())
            {
                using (var stream = response.GetResponseStream())
                {
                    using (var reader = new StreamReader(stream))
                    {
                        responseRetValue = reader.ReadToEnd();   
                        reader.Close();
                    }
                    stream.Close();
                }
                response.Close();
                httpRequest.Abort();
            }

            return responseRetValue;
        }

        /// <summary>
        /// Get method
        /// </summary>
        /// <param name="str"></param>
        /// <param name="strJsonData"></param>
        /// <returns></returns>
        public   string GetRequestWithBody(string str, string strJsonData)
        {
            var responseRetValue = string.Empty;

            var httpRequest = GetWebRequest(str);
            httpRequest.Method = "GET";
            httpRequest.ContentType = "application/json;charset=UTF-8";

            // The body goes out only when there is one; a GET without a body needs no unlocking.
            if (!string.IsNullOrEmpty(strJsonData))
            {
                // System.Net.HttpWebRequest refuses a request stream for GET and throws
                // ProtocolViolationException. Setting the private ContentBodyNotAllowed field of
                // the private CurrentMethod to false lifts that check for this one request object.
                var currentMethod = httpRequest.GetType().GetProperty("CurrentMethod", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(httpRequest, null);
                currentMethod.GetType().GetField("ContentBodyNotAllowed", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(currentMethod, false);

                // Disposing the writer before GetResponse flushes the UTF-8 text and closes the
                // request stream, which must happen before the reply is requested.
                using (var requestStream = new StreamWriter(httpRequest.GetRequestStream()))
                    requestStream.Write(strJsonData);
            }

            using (var response = httpRequest.GetResponse())
            {
                using (var reader = response.GetResponseStream())
                {
                    using (var streamReader = new StreamReader(reader))
                    {
                        responseRetValue = streamReader.ReadToEnd();
                        streamReader.Close();
                    }
                    reader.Close();
                }
                response.Close();
                httpRequest.Abort();
            }
            return responseRetValue;
        }

        /// <summary>
        /// Post method
        /// </summary>
        /// <param name="str"></param>
        /// <param name="strJsonData"></param>
        /// <returns></returns>
        public string PostRequestWithBody(string str, string strJsonData, int timeout =20000)
        {

            var responseRetValue = string.Empty;

            var httpRequest = GetWebRequest(str, timeout);
            if (httpRequest == null)
                return responseRetValue;

            httpRequest.Method = "POST";
            // ContentLength must be the byte count, not the character count: {"a":"é"} is 9
            // characters but 10 UTF-8 bytes. A null strJsonData makes GetBytes throw
            // ArgumentNullException.
            var byteData = Encoding.UTF8.GetBytes(strJsonData);
            httpRequest.ContentType = "application/json;charset=UTF-8";
            httpRequest.ContentLength = byteData.Length;

            // The whole body must be written and the stream closed before GetResponse. Writing a
            // different number of bytes than ContentLength makes the request fail.
            using (var requestStream = httpRequest.GetRequestStream())
            {
                requestStream.Write(byteData, 0, byteData.Length);
                requestStream.Close();
            }

            using (var response = httpRequest.GetResponse())
            {
                using (var responseStream = response.GetResponseStream())
                {
                    using (var responseReader = new StreamReader(responseStream))
                    {
                        responseRetValue = responseReader.ReadToEnd();
                        responseReader.Close();
                    }
                }
                httpRequest.Abort();
                response.Close();
            }

            return responseRetValue;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="str"></param>
        /// <param name="strJsonData"></param>
        /// <returns></returns>
        public string PutRequestWithBody(string str, string strJsonData)
        {
            var responseRetValue = string.Empty;

            // Uses GetWebRequest's default timeout of 20000 ms; callers cannot change it for PUT.
            var httpRequest = GetWebRequest(str);
            httpRequest.Method = "PUT";
            // Encodes the body the same way as the POST path, so the same byte-count rule for
            // ContentLength applies.
            var byteData = Encoding.UTF8.GetBytes(strJsonData);
            httpRequest.ContentType = "application/json;charset=UTF-8";
            httpRequest.ContentLength = byteData.Length;

            using (var requestStream = httpRequest.GetRequestStream())
            {
                requestStream.Write(byteData, 0, byteData.Length);
                requestStream.Close();
            }

            using (var response = httpRequest.GetResponse())
            {
                using (var responseStream = response.GetResponseStream())
                {
                    using (var responseReader = new StreamReader(responseStream))
                    {
                        responseRetValue = responseReader.ReadToEnd();
                        
                    }
                }
                response.Close();
                httpRequest.Abort();
            }

            return responseRetValue;
        }
        #endregion
     
    }
}
