/*
 * Builds the vehicle alarm filter list by asking every connected server for its vehicle
 * watchlists. In proxy mode the request goes through a queued message and a wait for its response;
 * otherwise it is a direct API call. Each matching list becomes an unchecked item that carries its
 * camera, status and remark data. The vehicle type, color and direction are copied only when the
 * matching attribute setting is checked. Each item also gets an optional thumbnail and a tooltip
 * detail list built by GetDetaiVehicleMatching. Presets store the MatchingListId values of the
 * checked items, and the tooltip builder reports through a ref flag when a stored ID is missing
 * from the current list.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Domain.Classes;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.MatchingRequest;
using DraroDex.Plugins.OSS.Domain.Response.MatchingResponse;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.ViewModels.FeatureParam;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels
{
    public class SectionVehicleAlarmViewModel : SectionAlarmEvent
    {
        /// <summary>
        /// Maps each server name to a snapshot of AlarmEventList taken right after that server's
        /// lists were added.
        /// </summary>
        private ConcurrentDictionary<string, List<AlarmEventItem>> _VehicleAlarmByServer =
            new ConcurrentDictionary<string, List<AlarmEventItem>>();

        public SectionVehicleAlarmViewModel()
        {
            SectionEventType = SystemType.Vehicle;
        }

        /// <summary>
        /// Errors from any server are caught once around the whole loop, so the first exception
        /// stops processing of all later lists and servers. Items already added stay in the list.
        /// </summary>
        public void CreateVehicleAlarmEvent()
        {
            try
            {
                if (AlarmEventList == null)
                {
                    AlarmEventList = new ObservableCollection<AlarmEventItem>();
                }

                // Both the per-server map and the visible list are emptied before the rebuild, so
                // the result never mixes old and new data.
                _VehicleAlarmByServer.Clear();
                AlarmEventList.Clear();
                if (RequestApi.GetInstance().ClientAPIByServer != null)
                {
                    // Only attribute settings of type 2 are consulted below, both for copying
                    // fields and for the tooltip details.
                    var attributeSettings = AIPluginViewModel.AttributeSettings.Where(x => x.Type == 2).ToList();
                    foreach (var item in RequestApi.GetInstance().ClientAPIByServer)
                    {
                        var serverName = item.Key;
                        var getMatchingRequests = new GetMatchingRequests();
                        SectionVehicleGetResponse getMatchingResponses = null;
                        // Proxy mode sends the request as a message: it is registered in
                        // DraroDexMessage, sent, and then the progressing message with the same
                        // MessageId is read back.
                        if (Utilities.GetNetworkCommunicationMode() == (int)Constants.NetworkCommunicationMode.Proxy)
                        {
                            Guid messageId = Guid.NewGuid();
                            var Request = new iAGMessage
                            {
                                MessageId = messageId,
                                Request = getMatchingRequests,
                                ServerName = serverName,
                                ApiName = "GetVehicleWatchlist"

                            };
                            DraroDexFactory.DraroDexMessage.Add(Request);
                            DraroDexFactory.SendRequestTo3rdServerCB(Request);
                            // Blocks with a limit of 30. If no response is found afterwards,
                            // getMatchingResponses stays null and this server adds no items.
                            Utilities.WaitForReceiveRespone(Request, 30);
                            var progressingMessage = Utilities.GetProgressingMessage(messageId);
                            if (progressingMessage != null && progressingMessage.Response != null)
                            {
                                getMatchingResponses = Newtonsoft.Json.JsonConvert.DeserializeObject<SectionVehicleGetResponse>(progressingMessage.Response.ToString());
                                // The message is removed from the pending list only on this path,
                                // where a response was read.
                                DraroDexFactory.DraroDexMessage.Remove(Request);
                            }
                        }
                        else
                        {
                            // Direct mode calls the server API synchronously with the same empty
                            // request object.
                            getMatchingResponses = RequestApi.GetInstance().GetVehicleWatchlist(getMatchingRequests, serverName);
                        }

                        // Items are added only when the status body says exactly "true" and a
                        // matching list is present. Any other reply still leads to a snapshot
                        // entry for this server.
                        if (getMatchingResponses != null && "true".Equals(getMatchingResponses.StatusBody.Status) && getMatchingResponses.ResultBody != null &&
                            getMatchingResponses.ResultBody.MatchingList != null)
                        {
                            foreach (var matching in getMatchingResponses.ResultBody.MatchingList)
                            {
                                var vehicleAlarmEvent = new VehicleAlarmEventItem()
                                {
                                    AlarmType = SystemType.Vehicle,
                                    IsCheckedEvent = false,
                                    EventItemName = matching.MatchingListName,
                                    MatchingListId = matching.matchingListId,
                                    Cameras = matching.Cameras,
                                    MatchingListName = matching.MatchingListName,
                                    Matchingstatus = matching.MatchingStatus,
                                    Remarks = matching.Remarks
                                };
                                // Each optional field is copied only when its attribute setting is
                                // checked. Otherwise the item keeps that property's default value.
                                if (attributeSettings.Any(x => "type".Equals(x.Name) && x.IsChecked))
                                {
                                    vehicleAlarmEvent.VehicleType = matching.VehicleType;
                                }

                                if (attributeSettings.Any(x => "color".Equals(x.Name) && x.IsChecked))
                                {
                                    vehicleAlarmEvent.VehicleColor = matching.VehicleColor;
                                }

                                if (attributeSettings.Any(x => "movingdirection".Equals(x.Name) && x.IsChecked))
                                {
                                    vehicleAlarmEvent.Diretion = matching.Direction;
                                }

                                // DayNight is copied regardless of attribute settings.
                                vehicleAlarmEvent.DayNight = matching.DayNight;

                                // An empty ExpireDate leaves ExpiredDate unset. A string that
                                // DateTime.Parse rejects throws and ends the whole build through
                                // the outer catch.
                                if (!string.IsNullOrEmpty(matching.ExpireDate))
                                {
                                    vehicleAlarmEvent.ExpiredDate = DateTime.Parse(matching.ExpireDate);
                                }

                                // Only the first image's thumbnail is fetched. The base64 text is
                                // kept next to the bitmap so the bitmap can be rebuilt later in
                                // InitVehicleAlarmEventPastEventTab.
                                if (matching.VehicleImageList != null && matching.VehicleImageList.Any())
                                {
                                    var watchlistBase64Image =
                                        ResponseWrapper.GetThumbnailImageToBase64(
                                            matching.VehicleImageList.FirstOrDefault().ThumbnailKey, serverName);
                                    if (!string.IsNullOrEmpty(watchlistBase64Image))
                                    {
                                        vehicleAlarmEvent.BitmapWatchlistItem =
                                            Base64ToImage(watchlistBase64Image);
                                        vehicleAlarmEvent.base64Watchlist = watchlistBase64Image;
                                    }
                                }

                                vehicleAlarmEvent.ItemContentTooltips =
                                    GetDetaiVehicleMatching(matching, serverName, attributeSettings);
                                // A non-null detail list always contains the server row, so the
                                // tooltip is turned off only when GetDetaiVehicleMatching returned
                                // null and there is no thumbnail.
                                if ((vehicleAlarmEvent.ItemContentTooltips != null && vehicleAlarmEvent.ItemContentTooltips.Count > 0) ||
                                    vehicleAlarmEvent.BitmapWatchlistItem != null)
                                {
                                    vehicleAlarmEvent.IsShowTooltip = true;
                                }

                                AlarmEventList.Add(vehicleAlarmEvent);
                            }
                        }

                        // The snapshot holds the whole list as it stands, including items from
                        // servers processed earlier. For example, with servers A then B, B's entry
                        // also contains A's items.
                        _VehicleAlarmByServer.TryAdd(serverName, AlarmEventList.ToList());
                    }
                }
            }
            catch (Exception ex)
            {
                // After logging, execution falls through, so handlers are still attached to
                // whatever items were added before the failure.
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }

            // Runs on both the success and the failure path.
            AddHandlerForAlarmEventItem();
        }

        public void RemoveFilterDataItem(FilterDataItem filterDataItem)
        {
            ClearFilterDataItem(filterDataItem);
        }

        public override void ResetValueToDefault()
        {
            base.ResetValueToDefault();
        }

        /// <summary>
        /// Builds the tooltip rows in a fixed order: server name, then matching status, then an
        /// optional vehicle row. Any exception is logged and the method returns null instead of a
        /// partial list.
        /// </summary>
        public ObservableCollection<DetailVehicleMatchingItem> GetDetaiVehicleMatching(SectionVehicleGetResponseItem item, string serverName, List<AttributeSettingItem> attributeSettings)
        {
            ObservableCollection<DetailVehicleMatchingItem> detailVehicleMatchingItems = null;
            try
            {
                detailVehicleMatchingItems = new ObservableCollection<DetailVehicleMatchingItem>();
                // The server row is always added first, so a non-null result has at least one row.
                detailVehicleMatchingItems.Add(
                    new DetailVehicleMatchingItem() { Title = Resources.ServerName + ":", Content = serverName });
                // "enable" shows the on text, and any other non-empty status shows the off text.
                // An empty status adds no row.
                if (!string.IsNullOrEmpty(item.MatchingStatus))
                {
                    detailVehicleMatchingItems.Add(new DetailVehicleMatchingItem()
                    {
                        Title = $"{Resources.MatchingStatus}:",
                        Content = "enable".Equals(item.MatchingStatus)
                            ? Resources.DisplayTextFaceOn
                            : Resources.DisplayTextFaceOff,
                        Attributes = new List<string>() { "Matching_Status" }
                    });
                }

                // The vehicle row needs a non-empty type or color, and it is added only if at
                // least one of those also has its attribute setting checked (tracked by vehicle
                // and color below).
                if (!string.IsNullOrEmpty(item.VehicleColor) || !string.IsNullOrEmpty(item.VehicleType))
                {
                    var detailVehicle = new DetailVehicleMatchingItem()
                    {
                        Title = $"{Resources.Vehicle}:",
                        ColorContent = null,
                        Attributes = new List<string>()
                    };
                    var vehicle = false;
                    var color = false;
                    if (attributeSettings.Any(x => "type".Equals(x.Name) && x.IsChecked) &&
                        !string.IsNullOrEmpty(item.VehicleType))
                    {
                        vehicle = true;
                        using (var vehicleParam = new VehicleParam())
                        {
                            // The type is looked up in a freshly created VehicleParam's list. The
                            // display name comes from the entry found, and the disposable param is
                            // released afterwards.
                            var selectVehicleType =
                                new List<DraroDex.Plugins.OSS.ViewModels.FeatureItem.VehicleTypeItem>(vehicleParam.VehicleTypeList)
                                    .FirstOrDefault(a => a.VehicleType.Equals(item.VehicleType));
                            var vehicleTypeName = selectVehicleType.VehicleType;
                            detailVehicle.Content = Utilities.GetVehicleTypeName(vehicleTypeName);
                            detailVehicle.Attributes.Add("vehicle_type");
                        }
                    }

                    if (attributeSettings.Any(x => "color".Equals(x.Name) && x.IsChecked) &&
                        !string.IsNullOrEmpty(item.VehicleColor))
                    {
                        color = true;
                        // Color is kept separately in ColorContent, while Content stays null
                        // unless a type was set above.
                        detailVehicle.ColorContent = Utilities.GetColorByName(item.VehicleColor);
                    }

                    if (vehicle || color)
                    {
                        detailVehicleMatchingItems.Add(detailVehicle);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                detailVehicleMatchingItems = null;
            }

            return detailVehicleMatchingItems;
        }

        /// <summary>
        /// Attaches handlers and then rebuilds missing bitmaps from the stored base64 text. Items
        /// that already have a bitmap, or that have no base64 text, are left unchanged.
        /// </summary>
        public void InitVehicleAlarmEventPastEventTab()
        {
            AddHandlerForAlarmEventItem();
            if (AlarmEventList != null)
            {
                foreach (var alarmItem in AlarmEventList)
                {
                    if (!string.IsNullOrEmpty(alarmItem.base64Watchlist) && alarmItem.BitmapWatchlistItem == null)
                    {
                        alarmItem.BitmapWatchlistItem = BaseViewModel.Base64ToImage(alarmItem.base64Watchlist);
                    }
                }
            }
        }

        /// <summary>
        /// The preset always ends up with a new list holding the MatchingListId of each checked
        /// item in list order. This list is empty when there are no items or none are checked.
        /// </summary>
        public void AddNewPresetRegisteredVehicleSearch(AlarmPresetData alarmPresetData)
        {
            List<string> matchingListID = new List<string>();
            alarmPresetData.VehicleAlarmPreset.MatchingListID = new List<string>();
            if (AlarmEventList != null && AlarmEventList.Count > 0)
            {
                alarmPresetData.VehicleAlarmPreset.MatchingListID.Clear();
                foreach (var eventItem in AlarmEventList.Where(a => a.IsCheckedEvent).ToList())
                {
                    matchingListID.Add(eventItem.MatchingListId);
                }
            }

            alarmPresetData.VehicleAlarmPreset.MatchingListID = matchingListID;
        }

        public void RestorePresetVehicleSearch(AlarmPresetData alarmPresetData)
        {
            PresetFilterItemSelectionChanged(alarmPresetData.VehicleAlarmPreset.MatchingListID);
        }

        /// <summary>
        /// The ref flag is only ever set to true here, never reset, so the caller must start it as
        /// false. Nothing is checked when the list is null or empty.
        /// </summary>
        internal string SetTooltipAlarmVehiclePresetSetting(VehicleAlarmItemPreset vehicleAlarmPreset, ref bool vehicleAlarmConfigurationHasChanged)
        {
            var eventName = new List<string>();
            if (AlarmEventList != null && AlarmEventList.Count > 0)
            {
                foreach (var matchingListID in vehicleAlarmPreset.MatchingListID)
                {
                    // A stored ID with no matching item means that watchlist has disappeared since
                    // the preset was saved. It is flagged and contributes no name to the tooltip.
                    if (AlarmEventList.FirstOrDefault(x => x.MatchingListId == matchingListID) == null)
                    {
                        vehicleAlarmConfigurationHasChanged = true;
                    }
                    foreach (var eventItem in AlarmEventList)
                    {
                        if (matchingListID == eventItem.MatchingListId)
                        {
                            eventName.Add(eventItem.EventItemName);
                        }

                    }
                }
            }

            // Names follow the preset's ID order, and an ID matched by several items adds every
            // one of their names.
            return string.Join(", ", eventName);
        }
    }
}
