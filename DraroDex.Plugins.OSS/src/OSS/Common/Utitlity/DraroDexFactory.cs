/*
 * Holds the plugin's shared state as static members: maps, user management entries, server
 * connections, the logged-in user, media info and cached server responses. The Set methods
 * validate their input field by field. On the first failure they set ErrorCode, show a modal
 * dialog naming the field, and return with the stored value unchanged. Most other methods only
 * raise a static event, which does nothing when no handler is subscribed, so host code must
 * subscribe before the plugin calls them. Every member is process-wide; apart from the media
 * element queue, nothing here is synchronized between threads.
 */
using DraroDex.Plugins.OSS.Common.Logs;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Response.MatchingResponse;
using DraroDex.Plugins.OSS.Domain.Response.Models;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.Views;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DraroDex.Plugins.OSS.Common.Utitlity
{
    public static class DraroDexFactory
    {
        /// <summary>
        /// The save events are raised only by the matching methods ending in CB further down; each
        /// is a plain multicast event, so every subscriber runs in subscription order.
        /// </summary>
        public delegate void OnHandleSaveServerConnectionsEventHandler();
        public static event OnHandleSaveServerConnectionsEventHandler OnHandleSaveServerConnectionsEvent;
        public delegate void OnHandleSaveCurentUserEventHandler();
        public static event OnHandleSaveCurentUserEventHandler OnHandleSaveCurrentUserEvent;
        public delegate void OnHandleSaveUserManagementEventHandler();
        public static event OnHandleSaveUserManagementEventHandler OnHandleSaveUserManagementEvent;
        /// <summary>
        /// SavePresetCB forwards its optional workSpace unchanged, so handlers receive null when
        /// the caller gives no workspace.
        /// </summary>
        public delegate void OnHandleSavePresetEventHandler(string workSpace = null);
        public static event OnHandleSavePresetEventHandler OnHandleSavePresetEvent;

        public delegate void OnHandleRightClickEventHandler(MediaInfo mediaInfo, string actionName);
        public static event OnHandleRightClickEventHandler OnHandleRightClickEvent;

        public delegate void OnHandleSendRequestTo3rdServerHandler(iAGMessage message);
        public static event OnHandleSendRequestTo3rdServerHandler OnHandleSendRequestTo3rdServerEvent;

        /// <summary>
        /// GetSnapshotImage ignores the bool result, so only the ref string carries data back. With
        /// several subscribers, each sees the string the previous one left, and the multicast
        /// return value is that of the last handler.
        /// </summary>
        public delegate bool OnHandleGetSnapshotEventHandler(string cameraId, ref string imageBase64);
        public static event OnHandleGetSnapshotEventHandler OnHandleGetSnapshotEvent;

        /// <summary>
        /// List map setting
        /// </summary>
        public static List<Map> Maps { get; set; } = new List<Map>();

        /// <summary>
        /// List user configure setting
        /// </summary>
        public static List<UserMng> UserMngs { get; set; } = new List<UserMng>();

        /// <summary>
        /// LIst server connection setting
        /// </summary>
        public static List<ServerConnection> ServerConnections { get; set; } = new List<ServerConnection>();

        /// <summary>
        /// Current log in user.
        /// </summary>
        public static User CurrentUser { get; set; }

        /// <summary>
        /// Media element
        /// </summary>
        public static ConcurrentQueue<UIElement> MediaElement { get; set; } = new ConcurrentQueue<UIElement>();

        /// <summary>
        /// Media info
        /// </summary>
        public static MediaInfo MediaInfo { get; set; }

        /// <summary>
        /// Error code 
        /// </summary>
        public static string ErrorCode { get; set; }

        public static bool IsLocalMode { get; set; }

        /// <summary>
        /// Flag to indicate whether saving user configuration succeeded
        /// </summary>
        public static bool IsSaveUserConfigSuccess { get; set; } = false;

        /// <summary>
        /// Flag to indicate whether saving current user succeeded
        /// </summary>
        public static bool IsSaveCurrentUserSuccess { get; set; } = false;

        /// <summary>
        /// Flag to indicate whether server connection succeeded
        /// </summary>
        public static bool IsServerConnectionSuccess { get; set; } = false;

        /// <summary>
        /// iAG message
        /// </summary>
        public static List<iAGMessage> DraroDexMessage { get; set; } = new List<iAGMessage>();

        /// <summary>
        /// Set Maps
        /// </summary>
        /// <param name="listMap"></param>
        public static void SetMaps(List<Map> listMap)
        {
            // Validation runs only for a non-empty list, but the assignment at the end runs for
            // every input that is not rejected. SetMaps(null) therefore sets Maps to null, and
            // SetMaps of an empty list stores that empty list.
            if (listMap != null && listMap.Count > 0)
            {
                // Checks run map by map in the order below. The first failing field of the first
                // bad map aborts the whole call, so even the valid maps before it are not stored.
                foreach (Map map in listMap)
                {
                    // ERR0001 is used here and elsewhere for a missing or null value. The second
                    // MessageBoxView argument is the field name shown to the user.
                    if (string.IsNullOrEmpty(map.MapID))
                    {
                        ErrorCode = "ERR0001";
                        // FirstOrDefault over the dictionary yields the matching KeyValuePair. A
                        // code with no entry yields the default pair, with a null key and a null
                        // value.
                        Utilities.ShowDialog(
                            new MessageBoxView(
                                MessageMng.MessageDic.FirstOrDefault(x => x.Key == ErrorCode), "MapID", Constants.MessageLayoutType.OKLayout));
                        return;
                    }

                    // The length checks run only after the matching empty check, so Length is
                    // never read on null. A MapID of 128 characters passes, and one of 129 gets
                    // ERR0002.
                    if (map.MapID.Length > 128)
                    {
                        ErrorCode = "ERR0002";
                        Utilities.ShowDialog(
                            new MessageBoxView(
                                MessageMng.MessageDic.FirstOrDefault(x => x.Key == ErrorCode), "MapID", Constants.MessageLayoutType.OKLayout));
                        return;
                    }

                    if (string.IsNullOrEmpty(map.MapName))
                    {
                        ErrorCode = "ERR0001";
                        Utilities.ShowDialog(
                            new MessageBoxView(
                                MessageMng.MessageDic.FirstOrDefault(x => x.Key == ErrorCode), "MapName", Constants.MessageLayoutType.OKLayout));
                        return;
                    }

                    // MapName allows up to 256 characters, twice the MapID limit.
                    if (map.MapName.Length > 256)
                    {
                        ErrorCode = "ERR0002";
                        Utilities.ShowDialog(
                            new MessageBoxView(
                                MessageMng.MessageDic.FirstOrDefault(x => x.Key == ErrorCode), "MapName", Constants.MessageLayoutType.OKLayout));
                        return;
                    }

                    // MapData and CameraMaps are only checked for null; empty contents pass.
                    if (map.MapData == null)
                    {
                        ErrorCode = "ERR0001";
                        Utilities.ShowDialog(
                            new MessageBoxView(
                                MessageMng.MessageDic.FirstOrDefault(x => x.Key == ErrorCode), "MapData", Constants.MessageLayoutType.OKLayout));
                        return;
                    }

                    if (map.CameraMaps == null)
                    {
                        ErrorCode = "ERR0001";
                        Utilities.ShowDialog(
                            new MessageBoxView(
                                MessageMng.MessageDic.FirstOrDefault(x => x.Key == ErrorCode), "Camera on maps", Constants.MessageLayoutType.OKLayout));
                        return;
                    }

                }
            }

            // Stores the caller's list reference rather than a copy, so later changes made through
            // either reference are seen by GetMaps.
            Maps = listMap;
        }

        /// <summary>
        /// Get Maps
        /// </summary>
        /// <returns></returns>
        public static List<Map> GetMaps()
        {
            return Maps;
        }

        /// <summary>
        /// Get Media Info
        /// </summary>
        /// <returns></returns>
        public static MediaInfo GetMediaInfo()
        {
            // MediaInfo must have been assigned before this is called, because the debug line
            // reads its members before the value is returned.
            Logger.WriteDebug($"MediaInfo.ItemDate: {MediaInfo.ItemDate} - MediaInfo.PlayDate: {MediaInfo.PlayDate}");
            return MediaInfo;
        }

        /// <summary>
        /// OnHandleCloseRecordingEventHandler
        /// </summary>
        public delegate void OnHandleCloseRecordingEventHandler();
        public static event OnHandleCloseRecordingEventHandler OnHandleCloseRecordingEvent;
        /// <summary>
        /// close playback callback
        /// </summary>
        public static void ClosePlaybackCB()
        {
            // shutdown player
            OnHandleCloseRecordingEvent?.Invoke();
        }

        /// <summary>
        /// set media element
        /// </summary>
        public static void SetMediaElement(UIElement mediaPlayer)
        {
            // A null player is rejected with ERR0005 and nothing is queued. Non-null players are
            // queued in call order.
            if (mediaPlayer == null)
            {
                ErrorCode = "ERR0005";
                Utilities.ShowDialog(
                    new MessageBoxView(
                        MessageMng.MessageDic.FirstOrDefault(x => x.Key == ErrorCode), "Media player", Constants.MessageLayoutType.OKLayout));
                return;
            }

            // ConcurrentQueue lets callers on different threads enqueue without extra locking.
            MediaElement.Enqueue(mediaPlayer);
        }

        /// <summary>
        /// OnHandleOpenRecordingEventHandler
        /// </summary>
        public delegate void OnHandleOpenRecordingEventHandler();
        public static event OnHandleOpenRecordingEventHandler OnHandleOpenRecordingEvent;
        /// <summary>
        /// open playback callback
        /// </summary>
        public static void OpenPlaybackCB()
        {
            OnHandleOpenRecordingEvent?.Invoke();
        }

        /// <summary>
        /// get snapshot image
        /// </summary>
        /// <param name="cameraId"></param>
        /// <param name="imageBase64"></param>
        public static void GetSnapshotImage(string cameraId, ref string imageBase64)
        {
            // When no handler is subscribed, imageBase64 comes back exactly as the caller passed
            // it.
            OnHandleGetSnapshotEvent?.Invoke(cameraId, ref imageBase64);
        }

        /// <summary>
        /// get current thumbnail
        /// </summary>
        /// <returns></returns>
        public static BaseThumbnail GetCurrentThumbnail()
        {
            // CurrentThumb starts as a new BaseThumbnail, so this returns null only if something
            // has assigned null to it.
            return CurrentThumb;
        }

        /// <summary>
        /// Set ServerConnections
        /// </summary>
        /// <param name="serverConnections"></param>
        public static void SetServerConnections(List<ServerConnection> serverConnections)
        {

            // Unlike SetMaps, a null list is rejected here with ERR0001 and the stored connections
            // are kept.
            if (serverConnections == null)
            {
                ErrorCode = "ERR0001";
                Utilities.ShowDialog(
                    new MessageBoxView(
                        MessageMng.MessageDic.FirstOrDefault(x => x.Key == ErrorCode), "ServerConnection", Constants.MessageLayoutType.OKLayout));
                return;
            }

            // An empty list skips the whole block, so ServerConnections keeps its previous
            // entries. Passing an empty list does not clear them.
            if (serverConnections.Count > 0)
            {
                foreach (ServerConnection server in serverConnections)
                {
                    if (string.IsNullOrEmpty(server.IPAddress))
                    {
                        ErrorCode = "ERR0001";
                        Utilities.ShowDialog(
                            new MessageBoxView(
                                MessageMng.MessageDic.FirstOrDefault(x => x.Key == ErrorCode), "IPAddress", Constants.MessageLayoutType.OKLayout));
                        return;
                    }

                    if (server.IPAddress.Length > 128)
                    {
                        ErrorCode = "ERR0002";
                        Utilities.ShowDialog(
                            new MessageBoxView(
                                MessageMng.MessageDic.FirstOrDefault(x => x.Key == ErrorCode), "IPAddress", Constants.MessageLayoutType.OKLayout));
                        return;
                    }

                    // The port must lie in the TCP/UDP range 1 to 65535. For example, 0 or 70000
                    // gives ERR0004.
                    if (server.Port < 1 || server.Port > 65535)
                    {
                        ErrorCode = "ERR0004";
                        Utilities.ShowDialog(
                            new MessageBoxView(
                                MessageMng.MessageDic.FirstOrDefault(x => x.Key == ErrorCode), "Port", Constants.MessageLayoutType.OKLayout));
                        return;
                    }

                    if (string.IsNullOrEmpty(server.UserName))
                    {
                        ErrorCode = "ERR0001";
                        Utilities.ShowDialog(
                            new MessageBoxView(
                                MessageMng.MessageDic.FirstOrDefault(x => x.Key == ErrorCode), "UserName", Constants.MessageLayoutType.OKLayout));
                        return;
                    }

                    // Server user names are limited to 32 characters, while current user and user
                    // management names allow 128.
                    if (server.UserName.Length > 32)
                    {
                        ErrorCode = "ERR0002";
                        Utilities.ShowDialog(
                            new MessageBoxView(
                                MessageMng.MessageDic.FirstOrDefault(x => x.Key == ErrorCode), "UserName", Constants.MessageLayoutType.OKLayout));
                        return;
                    }
                }

                // The input is copied before the stored list is cleared. A caller may pass the
                // very list returned by GetServerConnections; without the copy, Clear would empty
                // the input too and nothing would be re-added.
                serverConnections = new List<ServerConnection>(serverConnections);
                if (ServerConnections.Count > 0)
                {
                    ServerConnections.Clear();
                }

                foreach (ServerConnection server in serverConnections)
                {
                    // Each server is tested only against entries added earlier in this loop, so an
                    // input entry that IsServerExist matches to an earlier one is dropped and the
                    // first occurrence kept.
                    if (!AIServerHelper.IsServerExist(ServerConnections, server))
                    {
                        // The stored list is cleared and refilled in place rather than replaced.
                        // References obtained earlier from GetServerConnections therefore see the
                        // new contents.
                        ServerConnections.Add(server);
                    }
                }
            }
        }

        /// <summary>
        /// Get ServerConnections
        /// </summary>
        /// <returns></returns>
        public static List<ServerConnection> GetServerConnections()
        {
            return ServerConnections;
        }

        /// <summary>
        /// Save server connections
        /// </summary>
        public static void SaveServerConnectionsCB()
        {
            OnHandleSaveServerConnectionsEvent?.Invoke();
        }

        ///send message to 3rd server
        public static void SendRequestTo3rdServerCB(iAGMessage message)
        {
            OnHandleSendRequestTo3rdServerEvent?.Invoke(message);
        }

        /// <summary>
        /// Set CurrentUser
        /// </summary>
        /// <param name="userlogin"></param>
        public static void SetCurrentUser(User userlogin)
        {
            // Checks run in this order: a null user, then an empty name, then a name longer than
            // 128, then StartPlaybackTime. Each failure returns before any default is applied or
            // the registry is touched.
            if (userlogin == null)
            {
                ErrorCode = "ERR0001";
                Utilities.ShowDialog(new MessageBoxView(MessageMng.MessageDic.FirstOrDefault(x => x.Key == ErrorCode), "User login", Constants.MessageLayoutType.OKLayout));
                return;
            }

            if (string.IsNullOrEmpty(userlogin.UserName))
            {
                ErrorCode = "ERR0001";
                Utilities.ShowDialog(
                    new MessageBoxView(
                        MessageMng.MessageDic.FirstOrDefault(x => x.Key == ErrorCode), "User Name", Constants.MessageLayoutType.OKLayout));
                return;
            }

            if (userlogin.UserName.Length > 128)
            {
                ErrorCode = "ERR0002";
                Utilities.ShowDialog(
                    new MessageBoxView(
                        MessageMng.MessageDic.FirstOrDefault(x => x.Key == ErrorCode), "User Name", Constants.MessageLayoutType.OKLayout));
                return;
            }

            // StartPlaybackTime must be between 0 and 59 inclusive; 60 or -1 gives ERR0003.
            if (userlogin.StartPlaybackTime > 59 || userlogin.StartPlaybackTime < 0)
            {
                ErrorCode = "ERR0003";
                Utilities.ShowDialog(
                    new MessageBoxView(
                        MessageMng.MessageDic.FirstOrDefault(x => x.Key == ErrorCode), "StartPlaybackTime", Constants.MessageLayoutType.OKLayout));
                return;
            }

            // 5000 is the fallback, used only when neither the user nor the registry supplies a
            // value.
            int maxSearchResult = 5000;
            // A value on the user wins and is written to the registry. Otherwise a non-empty
            // registry value is used; otherwise 5000 is written there. For example: user value
            // absent and registry "2000" gives 2000; both absent gives 5000, and the registry now
            // holds 5000.
            if (!userlogin.MaxSearchResult.HasValue)
            {

                if (!string.IsNullOrEmpty(Utilities.VIGetRegistryValue("MaxSearchResult")))
                {
                    // int.Parse throws FormatException if the registry text is not a valid
                    // integer. The registry is read a second time here to get the value.
                    maxSearchResult = int.Parse(Utilities.VIGetRegistryValue("MaxSearchResult"));
                }
                else
                {
                    Utilities.VISetRegistryValue("MaxSearchResult", maxSearchResult, "");
                }
            }
            else
            {
                // An explicit value is persisted so that later logins without a value pick it up
                // from the registry.
                maxSearchResult = userlogin.MaxSearchResult.Value;
                Utilities.VISetRegistryValue("MaxSearchResult", maxSearchResult, "");
            }

            // From here on MaxSearchResult always has a value for the stored user.
            userlogin.MaxSearchResult = maxSearchResult;

            // Watchlist flags left unset default to true, while an explicit false is kept. The
            // same rule holds for all four flags below.
            if (!userlogin.AllowLPRWatchlist.HasValue)
            {
                userlogin.AllowLPRWatchlist = true;
            }

            if (!userlogin.AllowVehicleWatchlist.HasValue)
            {
                userlogin.AllowVehicleWatchlist = true;
            }
            if (!userlogin.AllowOCRWatchlist.HasValue)
            {
                userlogin.AllowOCRWatchlist = true;
            }

            if (!userlogin.AllowContainerWatchlist.HasValue)
            {
                userlogin.AllowContainerWatchlist = true;
            }

            // A null or empty display option becomes "WholeImage".
            if (string.IsNullOrEmpty(userlogin.ThumbnailDisplayOptions))
            {
                userlogin.ThumbnailDisplayOptions = "WholeImage";
            }
            // The caller's object, already filled with defaults, is stored by reference. On any
            // earlier failure CurrentUser keeps the previous user.
            CurrentUser = userlogin;
        }

        /// <summary>
        /// Save current user setting callback
        /// </summary>
        public static void SaveCurrentUserCB()
        {
            OnHandleSaveCurrentUserEvent?.Invoke();
        }

        /// <summary>
        /// Get CurrentUser
        /// </summary>
        /// <returns></returns>
        public static User GetCurrentUser()
        {
            return CurrentUser;
        }

        /// <summary>
        /// SetUserMngConfig
        /// </summary>
        /// <param name="listUserConfig"></param>
        public static void SetUserMngConfig(List<UserMng> listUserConfig)
        {
            // Only a null list is rejected. An empty list passes the loop and replaces UserMngs
            // with an empty list.
            if (listUserConfig == null)
            {
                ErrorCode = "ERR0001";
                Utilities.ShowDialog(
                    new MessageBoxView(
                        MessageMng.MessageDic.FirstOrDefault(x => x.Key == ErrorCode), "List user configure", Constants.MessageLayoutType.OKLayout));
                return;
            }

            // The first entry whose name is empty or longer than 128 characters aborts the call,
            // leaving UserMngs unchanged.
            foreach (UserMng user in listUserConfig)
            {
                if (string.IsNullOrEmpty(user.UserName))
                {
                    ErrorCode = "ERR0001";
                    Utilities.ShowDialog(
                        new MessageBoxView(
                            MessageMng.MessageDic.FirstOrDefault(x => x.Key == ErrorCode), "UserName", Constants.MessageLayoutType.OKLayout));
                    return;
                }

                if (user.UserName.Length > 128)
                {
                    ErrorCode = "ERR0002";
                    Utilities.ShowDialog(
                        new MessageBoxView(
                            MessageMng.MessageDic.FirstOrDefault(x => x.Key == ErrorCode), "UserName", Constants.MessageLayoutType.OKLayout));
                    return;
                }

            }

            // Stores the caller's list reference, not a copy.
            UserMngs = listUserConfig;
        }

        /// <summary>
        /// GetUserMngConfig
        /// </summary>
        /// <returns></returns>
        public static List<UserMng> GetUserMngConfig()
        {
            return UserMngs;
        }

        /// <summary>
        /// Save user management callback
        /// </summary>
        public static void SaveUserMngConfigCB()
        {
            OnHandleSaveUserManagementEvent?.Invoke();
        }

        /// <summary>
        /// Save preset callback
        /// </summary>
        /// <param name="workSpace"></param>
        public static void SavePresetCB(string workSpace = null)
        {
            OnHandleSavePresetEvent?.Invoke(workSpace);
        }

        /// <summary>
        /// Right click on thumbnail
        /// </summary>
        /// <param name="mediaInfo"></param>
        public static void RightClickOnThumbnailCB(MediaInfo mediaInfo, string actionName)
        {
            // mediaInfo must be non-null, because it is read for logging before any handler runs.
            Logger.WriteDebug($"MediaInfo.ItemDate: {mediaInfo.ItemDate} - MediaInfo.PlayDate: {mediaInfo.PlayDate}");
            OnHandleRightClickEvent?.Invoke(mediaInfo, actionName);
        }

        /// <summary>
        /// SystemInfoResponse
        /// </summary>
        public static List<SystemInfoResponse> SystemInfoResponse { get; set; } = new List<SystemInfoResponse>();

        /// <summary>
        /// ServerInfoResponse
        /// </summary>
        public static ServerInfoResponse ServerInfoResponse { get; set; } = null;

        /// <summary>
        /// Camera information response
        /// </summary>
        public static CameraInfoResponse CameraInfoResponse { get; set; } = null;

        /// <summary>
        /// Camera application response
        /// </summary>
        public static AIAppResponse AIAppResponse { get; set; } = null;

        /// <summary>
        /// CamerasInfos
        /// </summary>
        public static List<Camera> Cameras { get; set; } = new List<Camera>();

        /// <summary>
        /// CameraItems
        /// </summary>
        public static List<CamerasInfoItem> CamerasInfoItems { get; set; } = new List<CamerasInfoItem>();

        /// <summary>
        /// LocalThumbnail
        /// </summary>
        public static LocalModeThumbnail LocalThumbnail { get; set; } = new LocalModeThumbnail();

        /// <summary>
        /// Current thumbnail
        /// </summary>
        public static BaseThumbnail CurrentThumb { get; set; } = new BaseThumbnail();

        /// <summary>
        /// ThumbnailItemResults
        /// </summary>
        public static List<ThumbnailItemResult> ThumbnailItemResults { get; set; } = new List<ThumbnailItemResult>();

        /// <summary>
        /// ClosePlugin
        /// </summary>
        public static void ClosePlugin()
        {
            // Only calls CODHelper.ShutdownCod; none of the static state in this class is reset.
            CODHelper.ShutdownCod();
        }

        /// <summary>
        /// Attribute Setting
        /// </summary>
        public delegate void OnHandleOpenAttributeSettingWindowHandler();
        public static event OnHandleOpenAttributeSettingWindowHandler OnHandleOpenAttributeSettingWindow;
        public static void OpenAttributeSettingWindow()
        {
            OnHandleOpenAttributeSettingWindow?.Invoke();
        }

        /// <summary>
        /// The handler reports its outcome through saveResult. With no subscriber, the caller gets
        /// back whatever value it passed in.
        /// </summary>
        public delegate void OnHandleSaveAttributeSettingHandler(AttributeSetting attributeSettings, ref bool saveResult);
        public static event OnHandleSaveAttributeSettingHandler OnHandleSaveAttributeSetting;
        public static void SaveAttributeSetting(AttributeSetting attributeSettings, ref bool saveResult)
        {
            OnHandleSaveAttributeSetting?.Invoke(attributeSettings, ref saveResult);
        }
    }
}
