/*
 * Static helpers that fetch thumbnails, registered-face lists and license-plate details from AI
 * servers, and that build request objects and UI controls from model data. Each fetch takes one of
 * two routes, chosen by Utilities.GetNetworkCommunicationMode. In Proxy mode the request is
 * wrapped in an iAGMessage, added to DraroDexFactory.DraroDexMessage and sent through
 * SendRequestTo3rdServerCB. The code then waits for the reply, finds it again by MessageId and
 * deserializes the JSON. In any other mode it calls RequestApi.GetInstance() directly. The
 * face-list fetch adds a retry loop whose counters live in static fields shared by every caller.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.LicensePlateRequest;
using DraroDex.Plugins.OSS.Domain.Request.MatchingRequest;
using DraroDex.Plugins.OSS.Domain.Request.ThumbnailRequest;
using DraroDex.Plugins.OSS.Domain.Response.LicensePlateResponse;
using DraroDex.Plugins.OSS.Domain.Response.MatchingResponse;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.Views.UserControls;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;

namespace DraroDex.Plugins.OSS.Models.Class
{
    public static class ResponseWrapper
    {
        /// <summary>
        /// Counts consecutive network-timeout retries in GetFaceRegisteredFromServer. It resets to
        /// 0 only when it reaches 15, so the count carries over between separate calls.
        /// </summary>
        static int _RetryTime = 0;
        /// <summary>
        /// Counts server-timeout retries ("S0002") in GetFaceRegisteredFromServer. It resets to 0
        /// only when it reaches 3, so like _RetryTime it persists across calls.
        /// </summary>
        static int _RetryCount = 0;
        /// <summary>
        /// Returns the base64 thumbnail text for a key. It returns an empty string when no response
        /// arrives or the response has no ResultBody or ThumbnailImage. A null key throws from
        /// SetThumbnailKeyRequest, and nothing here catches it.
        /// </summary>
        public static string GetThumbnailImageToBase64(string thumbnailKey, string serverName = null)
        {
            string result = string.Empty;

            GetThumbnailRequest request = new GetThumbnailRequest()
            {
                ThumbnailKey = SetThumbnailKeyRequest( thumbnailKey),
                ThumbnailInfo = "on"
            };
            ThumbnailResponse response = null;
            Guid MessageId = Guid.NewGuid();
            // In Proxy mode the message is registered before it is sent, so the reply can be
            // matched to it by MessageId. It is removed from DraroDexMessage only once a response
            // has been read.
            if (Utilities.GetNetworkCommunicationMode() == (int)Constants.NetworkCommunicationMode.Proxy)
            {
                iAGMessage iAGMessage = new iAGMessage()
                {
                    MessageId = MessageId,
                    ApiName = "GetThumbnailBase64",
                    Request = request,
                    ServerName = serverName
                };
                DraroDexFactory.DraroDexMessage.Add(iAGMessage);
                DraroDexFactory.SendRequestTo3rdServerCB(iAGMessage);
                Utilities.WaitForReceiveRespone(iAGMessage, 30);
                var msg = Utilities.GetProgressingMessage(MessageId);
                if (msg != null && msg.Response != null)
                {
                    response = JsonConvert.DeserializeObject<ThumbnailResponse>(msg.Response.ToString());
                    DraroDexFactory.DraroDexMessage.Remove(iAGMessage);
                }
            }
            else
            {
                // The direct route passes SystemType.Vehicle, while the Proxy route passes only
                // the ApiName "GetThumbnailBase64" and the request.
                response = RequestApi.GetInstance().GetThumbnailBase64(request, serverName, Constants.SystemType.Vehicle);
            }
            if (response != null && response.ResultBody != null && response.ResultBody.ThumbnailImage != null)
            {
                result = response.ResultBody.ThumbnailImage;
            }
            return result;
        }
        /// <summary>
        /// Escapes a path-like key by doubling every backslash, unless the key already contains a
        /// double backslash, in which case it is returned unchanged. For example, a\b becomes a\\b,
        /// while a\\b stays as it is. A null key throws, because Contains is called on it.
        /// </summary>
        public static string SetThumbnailKeyRequest(string thumbnailKey)
        {
            if(thumbnailKey.Contains("\\\\"))
            {
                return thumbnailKey;
            }
            return thumbnailKey.ToString().Replace("\\", "\\\\");
        }
        /// <summary>
        /// Fetches the registered-face list and retries when the status details report a timeout.
        /// Codes "00002" and "00003" count as network timeouts and "S0002" as a server timeout.
        /// Each retry sleeps 200 ms and then calls this method again recursively. A network timeout
        /// gives up and returns the timed-out response on the 15th count, and a server timeout on
        /// the 3rd. Any exception, including one from a nested retry, is logged and yields null.
        /// </summary>
        public static SectionFaceGetResponse GetFaceRegisteredFromServer(GetMatchingRequests request, string serverName = null)
        {
            SectionFaceGetResponse response = null;
            try
            {
                Guid MessageId = Guid.NewGuid();
                if (Utilities.GetNetworkCommunicationMode() == (int)Constants.NetworkCommunicationMode.Proxy)
                {
                    iAGMessage iAGMessage = new iAGMessage()
                    {
                        MessageId = MessageId,
                        ApiName = "GetMatchingFaceList",
                        Request = request,
                        ServerName = serverName
                    };
                    DraroDexFactory.DraroDexMessage.Add(iAGMessage);
                    DraroDexFactory.SendRequestTo3rdServerCB(iAGMessage);
                    Utilities.WaitForReceiveRespone(iAGMessage, 30);
                    var msg = Utilities.GetProgressingMessage(MessageId);
                    if (msg != null && msg.Response != null)
                    {
                        response = JsonConvert.DeserializeObject<SectionFaceGetResponse>(msg.Response.ToString());
                        DraroDexFactory.DraroDexMessage.Remove(iAGMessage);
                    }
                }
                else
                {
                    response = RequestApi.GetInstance().GetMatchingFaceList(request, serverName);
                }

                bool retry = false;
                bool isTimeoutNetwork = false;
                bool isTimeoutServer = false;
                if (response != null 
                    && response.StatusBody != null
                    && response.StatusBody.Details != null)
                {
                    // Every detail entry is checked, so one response can set both timeout flags.
                    // In that case both counters advance on that attempt.
                    foreach(var item in response.StatusBody.Details)
                    {
                        switch(item.Code)
                        {
                            case "00002":
                            case "00003":
                                retry = true;
                                isTimeoutNetwork = true;
                                break;
                            case "S0002":
                                retry = true;
                                isTimeoutServer = true;
                                break;
                        }
                    }
                }
                if (!retry)
                {
                    return response;
                }
                else
                {
                    if(isTimeoutNetwork)
                    {
                        // Example: a call starting with _RetryTime at 0 that keeps getting "00002"
                        // recurses until the counter hits 15. It then resets the counter and hands
                        // back the last timed-out response to the caller.
                        _RetryTime = _RetryTime + 1;
                        if(_RetryTime == 15)
                        {
                            _RetryTime = 0;
                            return response;
                        }
                    }
                    if(isTimeoutServer)
                    {
                        _RetryCount = _RetryCount + 1;
                        if(_RetryCount == 3)
                        {
                            _RetryCount = 0;
                            return response;
                        }
                    }

                    // The retry re-sends the same request object and server name, so the request
                    // is rebuilt per attempt only by the transport.
                    System.Threading.Thread.Sleep(200);
                    return GetFaceRegisteredFromServer(request, serverName);
                }
            }
            catch (Exception ex)
            {
                response = null;
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
            return response;
        }
        /// <summary>
        /// Awaits RequestApi's default client setup and passes its boolean result straight through.
        /// </summary>
        public async static Task<bool> InitAIServerConnection()
        {
            return await RequestApi.GetInstance().InitialDefaultClientAPI() ;
        }
        /// <summary>
        /// Returns an empty string in every case.
        /// </summary>
        public static string GetCurrentLoginUser()
        {
            return string.Empty;
        }
        /// <summary>
        /// Builds a new AnalysisInformationControl. The body height is set before the camera and
        /// thumbnail data are loaded into it.
        /// </summary>
        public static AnalysisInformationControl LoadAnalysisInformation(AICameraInfo cameraInfo, ThumbnailResponse thumnailInfo, string sourceType, double analyisActualHeight)
        {
            AnalysisInformationControl analyInforControl = new AnalysisInformationControl();
            analyInforControl.SetActualHeightBody(analyisActualHeight);
            analyInforControl.LoadAnalysisInforamation(cameraInfo, thumnailInfo, sourceType);
            return analyInforControl;
        }
        /// <summary>
        /// Copies a FaceRegisteredItem into a SectionFaceSetRequest. Each entry in ImageIdList
        /// becomes an ImageIDListRequest whose Image is that entry's Base64ThumbnailResponse, and a
        /// null list adds no images. Any exception, such as a null item, is logged and the method
        /// returns null.
        /// </summary>
        public static SectionFaceSetRequest CreateParameterSearchFaceRegisteredRequest(FaceRegisteredItem item)
        {
            SectionFaceSetRequest request;
            try
            {
                request = new SectionFaceSetRequest()
                {
                    MatchingListId = item.MatchingListId,
                    ExpireDate = item.ExpiredDate,
                    DeleteType = item.DeleteType,
                    MatchingStatus = item.MatchingStatus
                };
                if (item.ImageIdList != null)
                {
                    foreach (var img in item.ImageIdList)
                    {
                        ImageIDListRequest imageReq = new ImageIDListRequest()
                        {
                            FaceCoordinateX = img.FaceCoordinateX,
                            FaceCoordinateY = img.FaceCoordinateY,
                            FaceWidth = img.FaceWidth,
                            FaceHeight = img.FaceHeight,
                            ImageId = img.ImageId,
                            ImageRepresentive = img.ImageRepresentive,
                            Image = img.Base64ThumbnailResponse

                        };
                        request.ImageIDList.Add(imageReq);
                    }
                }
                request.LastName = item.LastName;
                request.FirstName = item.FirstName;
                request.Age = item.Age;
                request.Gender = item.Gender;
                request.Remarks = item.Remarks;
                request.Similarity = item.Similarity;
                request.Category = item.Category;
            }
            catch (Exception ex)
            {
                request = null;
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
            return request;
        }
        /// <summary>
        /// Keeps only the attributes named upper_garment, upper_color, lower_garment or
        /// lower_color, in their original order. A null list gives an empty list. An exception,
        /// such as a null AttributeItem, is logged, and the items collected before it are still
        /// returned.
        /// </summary>
        public static List<HighScoreAttribute> GetAttributesSimilarLessMissResult(List<HighScoreAttribute> attributes)
        {
            List<HighScoreAttribute> result = new List<HighScoreAttribute>();
            try
            {
                if (attributes == null)
                {
                    return result;
                }
                foreach (var item in attributes)
                {
                    if (item.AttributeItem.Equals("upper_garment") ||
                            item.AttributeItem.Equals("upper_color") ||
                            item.AttributeItem.Equals("lower_garment") ||
                            item.AttributeItem.Equals("lower_color"))
                    {
                        result.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
            return result;
        }
        /// <summary>
        /// When serverName is given, only that server is queried. Otherwise each key in
        /// ClientAPIByServer is tried in the dictionary's enumeration order, and the first non-null
        /// plate is returned. It returns null when every server yields nothing or an exception is
        /// logged.
        /// </summary>
        public static LicensePlateDetailResponse GetLicensePlateItemInformation(GetLicensePlateRequest request, string serverName = null)
        {
            try
            {
                if (!string.IsNullOrEmpty(serverName))
                {
                    return GetLicensePlateInformation(request, serverName);
                }
                foreach (var item in RequestApi.GetInstance().ClientAPIByServer)
                {
                    var lpItem = GetLicensePlateInformation(request, item.Key);
                    if (lpItem != null)
                    {
                        return lpItem;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
            return null;
        }
        /// <summary>
        /// Returns the first plate in LicensePlateList only when StatusBody.Status equals the exact
        /// lowercase string "true". A value such as "True", a missing body, an empty list or an
        /// exception yields null.
        /// </summary>
        static LicensePlateDetailResponse GetLicensePlateInformation(GetLicensePlateRequest request, string serverName)
        {
            try
            {
                GetLicensePlateResponse response = null;
                if (Utilities.GetNetworkCommunicationMode() == (int)Constants.NetworkCommunicationMode.Proxy)
                {
                    Guid MessageId = Guid.NewGuid();
                    iAGMessage iAGMessage = new iAGMessage()
                    {
                        MessageId = MessageId,
                        Request = request,
                        ServerName = serverName,
                        ApiName = "GetLicensePlateList"
                    };
                    DraroDexFactory.DraroDexMessage.Add(iAGMessage);
                    DraroDexFactory.SendRequestTo3rdServerCB(iAGMessage);
                    Utilities.WaitForReceiveRespone(iAGMessage, 30);
                    var msg = Utilities.GetProgressingMessage(MessageId);
                    if (msg != null && msg.Response != null)
                    {
                        response = JsonConvert.DeserializeObject<GetLicensePlateResponse>(msg.Response.ToString());
                        DraroDexFactory.DraroDexMessage.Remove(iAGMessage);
                    }
                }
                else
                {
                    response = RequestApi.GetInstance().GetLicensePlateList(request, serverName);
                }

                if (response != null && response.StatusBody != null)
                {
                    if ("true".Equals(response.StatusBody.Status))
                    {
                        if (response.ResultBody != null && response.ResultBody.LicensePlateList != null)
                        {
                            return response.ResultBody.LicensePlateList.FirstOrDefault();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }

            return null;
        }
    }
}
