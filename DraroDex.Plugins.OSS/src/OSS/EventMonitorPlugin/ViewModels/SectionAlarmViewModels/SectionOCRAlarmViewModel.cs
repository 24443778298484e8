/*
 * Builds the OCR watchlist alarm list for this section by asking each configured server for its
 * OCR matching lists, through either a queued message round trip or a direct API call, and turning
 * each returned list into an OCRAlarmEventItem. Optional attributes are copied onto items and into
 * tooltip rows only when the matching OCR attribute setting is checked, and GetDetaiOCRMatching
 * builds those rows. AlarmEventList is the shared state the later methods read: checked items
 * become a preset's matching list ids, and preset ids are mapped back to item names for a tooltip,
 * flagging ids that are no longer present.
 */
using static DraroDex.Plugins.OSS.Common.Constants;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Classes;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Request;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.MatchingRequest;
using DraroDex.Plugins.OSS.Domain.Response.MatchingResponse;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels
{
    public class SectionOCRAlarmViewModel : SectionAlarmEvent
    {
        private string _OCRNameFilter;

        /// <summary>
        /// Raises change notification under the name "OCRNameFilter" on every set, even when the
        /// value is unchanged; the constructor seeds it from the current user's OCR filter display
        /// name.
        /// </summary>
        public string OCRNameFilter
        {
            get { return _OCRNameFilter; }
            set { _OCRNameFilter = value; OnPropertyChanged("OCRNameFilter"); }
        }

        /// <summary>
        /// Cleared at the start of each build; each entry is a copy of AlarmEventList taken after
        /// that server's items were added, so it also holds the items of servers handled before it.
        /// </summary>
        private ConcurrentDictionary<string, List<AlarmEventItem>> _OCRAlarmByServer = new ConcurrentDictionary<string, List<AlarmEventItem>>();

        #region Constructor
        public SectionOCRAlarmViewModel()
        {
            // Every item built in CreateOCRAlarmEvent gets this same Genesis alarm type.
            SectionEventType = Constants.SystemType.Genesis;
            OCRNameFilter = DraroDexFactory.CurrentUser.OCRFilterDisplayName;
        }
        #endregion

        #region Method
        /// <summary>
        /// Create list alarm event from data response
        /// </summary>
        public void CreateOCRAlarmEvent()
        {
            // Any exception inside stops the loop over the remaining servers, so items already
            // added stay in the list while later servers contribute nothing.
            try
            {
                if (AlarmEventList == null)
                {
                    AlarmEventList = new ObservableCollection<AlarmEventItem>();
                }
                // The existing collection is cleared rather than replaced, so the instance
                // published to AIPluginViewModel.OCRAlarmEventItems on an earlier run is the one
                // that changes.
                _OCRAlarmByServer.Clear();
                AlarmEventList.Clear();

                // With no server map the list stays empty, but handlers are still attached after
                // the try block.
                if (RequestApi.GetInstance().ClientAPIByServer != null)
                {
                    // Get attribute OCR watchlist
                    List<AttributeSettingItem> ocrAttributeSettingItems = DraroDex.Plugins.OSS.ViewModels.AIPluginViewModel.AttributeSettings.Where(x => x.Type == (int)AttributeSettingItem.ChildItemType.OCRWatchlist).ToList();

                    //Create response body
                    GetMatchingRequests requestRequests = null;
                    // wlResponse is declared outside the loop and reset for each server.
                    SectionOCRGetResponse wlResponse = null;

                    foreach (KeyValuePair<string, DefaultClientApi> clientApi in RequestApi.GetInstance().ClientAPIByServer)
                    {
                        // A fresh request is made for each server and no fields are set on it
                        // before it is sent.
                        requestRequests = new GetMatchingRequests();
                        wlResponse = null;
                        String serverName = clientApi.Key;

                        // Create unique request id for looping all servers to make sure getting a exactly right response.
                        var messageId = Guid.NewGuid();

                        // In plugin mode the message is registered in DraroDexMessage, sent
                        // through the callback, and then waited on with 30 passed as the wait
                        // limit.
                        if (Utilities.GetNetworkCommunicationMode() == (int)NetwordCommunicationMode.Plugin)
                        {
                            var message = new iAGMessage
                            {
                                MessageId = messageId,
                                ApiName = "GetOCRWatchlist",
                                Request = requestRequests,
                                ServerName = serverName
                            };
                            DraroDexFactory.DraroDexMessage.Add(message);
                            DraroDexFactory.SendRequestTo3rdServerCB(message);
                            Utilities.WaitForReceiveRespone(message, 30);
                            // The lookup is by the per-request id, so a reply that arrives for
                            // another server's request cannot be taken as this one's. The message
                            // stays in DraroDexMessage when no response arrives within the
                            // wait.
                            var resceiveMessage = Utilities.GetProgressingMessage(messageId);
                            // If no reply or no response body is found, wlResponse stays null and
                            // this server adds no items, though it still gets a snapshot entry
                            // below.
                            if (resceiveMessage != null && resceiveMessage.Response != null)
                            {
                                // The response object is turned into a string and deserialized,
                                // and only a successful reply removes the message from
                                // DraroDexMessage.
                                wlResponse = JsonConvert.DeserializeObject<SectionOCRGetResponse>(resceiveMessage.Response.ToString());
                                DraroDexFactory.DraroDexMessage.Remove(message);
                            }
                        }
                        else
                        {
                            // Outside plugin mode the watchlist is fetched with a direct API call
                            // for this server.
                            wlResponse = RequestApi.GetInstance().GetOCRWatchlist(requestRequests, serverName);
                        }
                        // Status must be exactly the string "true"; a value such as "True" is
                        // skipped. A null StatusBody throws and lands in the catch, ending the
                        // loop.
                        if (wlResponse != null
                            && "true".Equals(wlResponse.StatusBody.Status)
                            && wlResponse.ResultBody != null && wlResponse.ResultBody.MatchingList != null)
                        {
                            foreach (SectionOCRGetResponseItem child in wlResponse.ResultBody.MatchingList)
                            {
                                // These fields are copied on every item regardless of the
                                // attribute settings; the blocks after it add optional attributes.
                                OCRAlarmEventItem item = new OCRAlarmEventItem
                                {
                                    AlarmType = Constants.SystemType.Genesis,
                                    IsCheckedEvent = false,
                                    EventItemName = child.MatchingName,
                                    MatchingListId = child.matchingListId,
                                    Cameras = child.Cameras,
                                    MatchingListName = child.MatchingName,
                                    Matchingstatus = child.MatchingStatus,
                                    Remarks = child.Remarks,
                                    MatchingType = child.MatchingType,
                                    TargetGroups = child.TargetGroups,
                                    MatchingRule = child.MatchingRule
                                };

                                // Display for matching state
                                if (ocrAttributeSettingItems.Any(x => "countrystates".Equals(x.Name) && x.IsChecked))
                                {
                                    // IssuingEntity is stored as the state code, and both are kept
                                    // only when the "countrystates" setting is checked.
                                    item.CountryCode = child.CountryCode;
                                    item.StateCode = child.IssuingEntity;
                                }
                                if (ocrAttributeSettingItems.Any(x => "movingdirection".Equals(x.Name) && x.IsChecked))
                                {
                                    item.Diretion = child.Direction;
                                }
                                if (ocrAttributeSettingItems.Any(x => "vehiclespeed".Equals(x.Name) && x.IsChecked))
                                {
                                    item.Speed = child.Speed;
                                }
                                if (ocrAttributeSettingItems.Any(x => "type".Equals(x.Name) && x.IsChecked))
                                {
                                    item.VehicleType = child.VehicleType;
                                }
                                if (ocrAttributeSettingItems.Any(x => "color".Equals(x.Name) && x.IsChecked))
                                {
                                    item.VehicleColor = child.VehicleColor;
                                }
                                if (ocrAttributeSettingItems.Any(x => "brandmodel".Equals(x.Name) && x.IsChecked))
                                {
                                    item.VehicleBrand = child.VehicleBrand;
                                    item.VehicleModel = child.VehicleModel;
                                }


                                // Day/night is copied on every item, with no attribute setting to
                                // gate it.
                                item.DayNight = child.DayNight;
                                if (!string.IsNullOrEmpty(child.ExpireDate))
                                {
                                    // Convert.ToDateTime parses with the current culture; a string
                                    // it cannot parse throws and stops the whole build through the
                                    // outer catch.
                                    item.ExpiredDate = Convert.ToDateTime(child.ExpireDate);
                                }
                                // Yields null if building the rows failed, which leaves the
                                // tooltip flag below unset unless there is an image.
                                item.ItemContentTooltips = GetDetaiOCRMatching(child, serverName, ocrAttributeSettingItems);
                                // GetDetaiOCRMatching always adds a server-name row unless it
                                // fails, so the tooltip is shown for every item whose rows were
                                // built.
                                if ((item.ItemContentTooltips != null && item.ItemContentTooltips.Count > 0) || item.BitmapWatchlistItem != null)
                                {
                                    item.IsShowTooltip = true;
                                }
                                AlarmEventList.Add(item);
                            }
                        }

                        // TryAdd leaves an existing entry for the same server name in place.
                        _OCRAlarmByServer.TryAdd(serverName, AlarmEventList.ToList());
                        // The same collection instance is published after each server, so readers
                        // see it grow as servers are processed.
                        DraroDex.Plugins.OSS.ViewModels.AIPluginViewModel.OCRAlarmEventItems = AlarmEventList;

                    }
                }
            }
            catch (Exception e)
            {
                // Only the message is logged; items added before the failure remain in
                // AlarmEventList.
                Utilities.WriteLogException(e.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);

            }
            // Handlers are attached whether the build finished, failed part way, or found no
            // servers.
            AddHandlerForAlarmEventItem();
        }

        /// <summary>
        /// Removal is passed straight to the base ClearFilterDataItem.
        /// </summary>
        public void RemoveFilterDataItem(FilterDataItem filterDataItem)
        {
            ClearFilterDataItem(filterDataItem);
        }

        /// <summary>
        /// Reset value to default
        /// </summary>
        public override void ResetValueToDefault()
        {
            // No OCR-specific state is reset here; OCRNameFilter and the per-server snapshots keep
            // their values.
            base.ResetValueToDefault();
        }

        /// <summary>
        /// Builds the tooltip detail items of an OCR matching list.
        /// </summary>
        /// <param name="item">The OCR matching list.</param>
        /// <param name="serverName">The server name.</param>
        /// <param name="attributeSettings">The OCR attribute settings.</param>
        /// <returns>The detail items, or null on error.</returns>
        public ObservableCollection<DetailOCRMatchingItem> GetDetaiOCRMatching(SectionOCRGetResponseItem item, String serverName, List<AttributeSettingItem> attributeSettings)
        {
            // Stays null only if the exception is thrown, since the try block replaces it first.
            ObservableCollection<DetailOCRMatchingItem> ocrMatchingItemList = null;
            try
            {
                // The server-name row is added unconditionally, so a successful call always
                // returns at least one row.
                ocrMatchingItemList = new ObservableCollection<DetailOCRMatchingItem>();
                //Server Name
                ocrMatchingItemList.Add(new DetailOCRMatchingItem
                {
                    Title = Properties.Resources.ServerName + ":",
                    Content = serverName
                });
                // Matching status
                if (!string.IsNullOrEmpty(item.MatchingStatus))
                {
                    // Only the exact value "enable" shows the on text; any other non-empty status,
                    // such as "Enable", shows the off text.
                    ocrMatchingItemList.Add(new DetailOCRMatchingItem
                    {
                        Title = string.Format("{0}:", Properties.Resources.MatchingStatus),
                        Content = "enable".Equals(item.MatchingStatus) ? Properties.Resources.DisplayTextFaceOn : Properties.Resources.DisplayTextFaceOff,
                        Attributes = new List<string> { "Matching_Status" }
                    });
                }

                // State
                if (attributeSettings.Any(x => "countrystates".Equals(x.Name) && x.IsChecked)
                    && !string.IsNullOrEmpty(item.CountryCode) && DraroDex.Plugins.OSS.ViewModels.AIPluginViewModel.Countries != null)
                {
                    // Both codes are lowered before comparing, so the match ignores case.
                    var country = DraroDex.Plugins.OSS.ViewModels.AIPluginViewModel.Countries.FirstOrDefault(x => item.CountryCode.ToLower().Equals(x.ValueText.ToLower()));
                    var countryCode = string.Empty;
                    // An unknown country code adds no row at all, even with the setting checked.
                    if (country != null)
                    {
                        countryCode = country.DisplayText;
                        // The issuing entity is appended only for codes in CountryCodeSupport; for
                        // example a country shown as "X" with entity "Y" gives "X/ Y", otherwise
                        // just "X".
                        if (AppConstant.CountryCodeSupport.Any(x => x.Equals(item.CountryCode.ToLower())) && !string.IsNullOrEmpty(item.IssuingEntity))
                        {
                            countryCode = country.DisplayText + "/ " + item.IssuingEntity;
                        }

                        ocrMatchingItemList.Add(new DetailOCRMatchingItem
                        {
                            Title = Properties.Resources.CountryState + ":",
                            Content = countryCode
                        });
                    }
                }
                //Moving Directon
                if (attributeSettings.Any(x => "movingdirection".Equals(x.Name) && x.IsChecked) && !string.IsNullOrEmpty(item.Direction))
                {
                    // The direction value is shown through its translation rather than as
                    // received.
                    ocrMatchingItemList.Add(new DetailOCRMatchingItem
                    {
                        Title = Properties.Resources.MovingDirectionText + ":",
                        Content = Utilities.GetTranslationWord(item.Direction)
                    });
                }

                // A watchlist with no matching type is treated as not being a plate list.
                bool isPlateNoMatching = !"platelist".Equals(item.MatchingType?.ToLower());
                //Vehicle Speed
                int speed;
                // Speed must parse as a whole number; "12.5" fails int.TryParse and adds no row.
                if (attributeSettings.Any(x => "vehiclespeed".Equals(x.Name) && x.IsChecked) && !string.IsNullOrEmpty(item.Speed) && int.TryParse(item.Speed, out speed))
                {
                    // isPlateNoMatching is true when the type is not "platelist" (case ignored,
                    // null included), so plate lists never show a speed row.
                    if (isPlateNoMatching)
                    {
                        // Speed from server is m/s
                        string vehicleSpeedUnit = Utilities.VIGetRegistryValue("VehicleSpeedUnit");
                        // An empty or missing registry value falls back to mph.
                        if (string.IsNullOrEmpty(vehicleSpeedUnit))
                        {
                            vehicleSpeedUnit = "mph"; // Default MPH
                        }
                        // The server value is converted from m/s to the chosen unit before
                        // display.
                        var speedConvert = Utilities.ConvertVehicleSpeed(item.Speed, "m/s", vehicleSpeedUnit);
                        // Math.Round rounds halves to even, so 22.5 becomes 22 and 23.5 becomes
                        // 24, shown as "22 mph" or "24 mph".
                        speedConvert = Convert.ToInt32(Math.Round(speedConvert));
                        ocrMatchingItemList.Add(new DetailOCRMatchingItem
                        {
                            Title = Properties.Resources.VehicleSpeedUnitTitle + ":",
                            Content = string.Format("{0} {1}", speedConvert, vehicleSpeedUnit)
                        });
                    }
                }
                // Watchlist Group
                if (!isPlateNoMatching && item.TargetGroups != null && item.TargetGroups.Any() && !string.IsNullOrEmpty(item.TargetGroups[0]))
                {
                    // Only plate lists show a group row, and only the first target group is used.
                    ocrMatchingItemList.Add(new DetailOCRMatchingItem
                    {
                        Title = Properties.Resources.Group + ":",
                        Content = item.TargetGroups[0] ?? ""
                    });
                }


                //Vehicle
                bool typeEnable = attributeSettings.Any(x => "type".Equals(x.Name) && x.IsChecked);
                // Type and color share one Vehicle row; the part whose setting is off is left as
                // an empty string.
                bool colorEnable = attributeSettings.Any(x => "color".Equals(x.Name) && x.IsChecked);
                if (typeEnable || colorEnable)
                {
                    // The row is added if either value is present, even when that value belongs to
                    // the disabled part; for example type on, color off and only a color given
                    // yields a row with empty content.
                    if (!string.IsNullOrEmpty(item.VehicleType) || !string.IsNullOrEmpty(item.VehicleColor))
                    {
                        ocrMatchingItemList.Add(new DetailOCRMatchingItem
                        {
                            Title = Properties.Resources.Vehicle + ":",
                            Content = typeEnable ? Utilities.GetVehicleTypeName(item.VehicleType) : string.Empty,
                            ColorContent = colorEnable ? Utilities.GetColorByName(item.VehicleColor) : string.Empty
                        });
                    }
                }

                // Brand and model each get their own row and are added independently when
                // non-empty.
                if (attributeSettings.Any(x => "brandmodel".Equals(x.Name) && x.IsChecked))
                {
                    if (!string.IsNullOrEmpty(item.VehicleBrand))
                    {
                        ocrMatchingItemList.Add(new DetailOCRMatchingItem
                        {
                            Title = string.Format("{0}:", Properties.Resources.LPRVehicleBrandTitle),
                            Content = item.VehicleBrand
                        });
                    }
                    if (!string.IsNullOrEmpty(item.VehicleModel))
                    {
                        ocrMatchingItemList.Add(new DetailOCRMatchingItem
                        {
                            Title = string.Format("{0}:", Properties.Resources.LPRVehicleModelTitle),
                            Content = item.VehicleModel
                        });
                    }
                }


            }
            catch (Exception e)
            {
                Utilities.WriteLogException(e.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                // Any failure discards the rows built so far, returning null instead of a partial
                // list.
                ocrMatchingItemList = null;
            }
            return ocrMatchingItemList;
        }

        /// <summary>
        /// Attaches handlers, then decodes watchlist images only for items that have base64 data
        /// and no bitmap yet, so a repeated call does not decode again.
        /// </summary>
        public void InitOCRAlarmEventPastEventTab()
        {
            AddHandlerForAlarmEventItem();
            if (AlarmEventList != null)
            {
                foreach (AlarmEventItem item in AlarmEventList)
                {
                    if (!string.IsNullOrEmpty(item.base64Watchlist) && item.BitmapWatchlistItem == null)
                    {
                        item.BitmapWatchlistItem = BaseViewModel.Base64ToImage(item.base64Watchlist);
                    }
                }
            }
        }

        /// <summary>
        /// Add new preset registered OCR search.
        /// </summary>
        /// <param name="alarmPresetData">The alarm preset data.</param>
        public void AddNewPresetRegisteredOCRSearch(AlarmPresetData alarmPresetData)
        {
            // The preset's id list is always replaced: with the ids of checked items in list
            // order, or with an empty list when there are no items.
            List<string> matchingListID = new List<string>();
            alarmPresetData.OCRAlarmPreset.MatchingListID = new List<string>();
            if (AlarmEventList != null && AlarmEventList.Count > 0)
            {
                alarmPresetData.OCRAlarmPreset.MatchingListID.Clear();

                // Prepare for saving preset
                foreach (AlarmEventItem a in AlarmEventList.Where(a => a.IsCheckedEvent).ToList())
                {
                    matchingListID.Add(a.MatchingListId);
                }
            }
            // Duplicate matching list ids among checked items are kept as they are.
            alarmPresetData.OCRAlarmPreset.MatchingListID = matchingListID;
        }


        /// <summary>
        /// Restores the preset OCR search.
        /// </summary>
        /// <param name="alarmPresetData">The alarm preset data.</param>
        public void RestorePresetOCRSearch(AlarmPresetData alarmPresetData)
        {
            // Restore filter OCR watchlist from configuration
            this.PresetFilterItemSelectionChanged(alarmPresetData.OCRAlarmPreset.MatchingListID);
        }

        /// <summary>
        /// Sets the tooltip alarm OCR preset setting.
        /// </summary>
        /// <param name="ocrAlarmPreset">The OCR alarm preset.</param>
        /// <param name="ocrAlarmConfigurationHasChanged">if set to <c>true</c> [OCR alarm configuration has changed].</param>
        /// <returns></returns>
        internal string SetTooltipAlarmOCRPresetSetting(OCRAlarmItemPreset ocrAlarmPreset, ref bool ocrAlarmConfigurationHasChanged)
        {
            List<string> tooltipItems = new List<string>();
            // With no loaded items the result is an empty string and the change flag is left
            // untouched, whatever ids the preset holds.
            if (AlarmEventList != null && AlarmEventList.Count > 0)
            {
                foreach (string matchingListID in ocrAlarmPreset.MatchingListID)
                {
                    // The flag is only ever set to true, never reset, so the caller's starting
                    // value survives when every id is found.
                    if (AlarmEventList.FirstOrDefault(x => x.MatchingListId == matchingListID) == null)
                    {
                        ocrAlarmConfigurationHasChanged = true;
                    }

                    // Every item with a matching id adds its name, so ids ["a","b"] with one item
                    // "North" for "a" give "North" and set the flag for "b".
                    foreach (AlarmEventItem a in AlarmEventList)
                    {
                        if (matchingListID == a.MatchingListId)
                        {
                            tooltipItems.Add(a.EventItemName);
                        }
                    }
                }
            }

            // Returning tooltip item caption.
            return String.Join(", ", tooltipItems);
        }
        #endregion

    }
}
