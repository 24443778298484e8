/*
 * Builds the container watchlist section of the alarm filter and keeps it in the inherited
 * AlarmEventList. CreateContainerAlarmEvent asks each known server for its container watchlists,
 * either by a message round trip or by a direct API call. It turns every returned entry into a
 * ContainerAlarmEventItem whose tooltip rows come from GetDetaiContainerMatching. The other
 * methods then work on that list: they load watchlist images for the past-event tab, save the
 * checked matching list IDs into a preset, restore a preset's selection through the base class,
 * and turn a preset back into a readable list of names.
 */
using static DraroDex.Plugins.OSS.Common.Constants;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Common;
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
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels
{
    public class SectionContainerAlarmViewModel : SectionAlarmEvent
    {
        #region Variables
        /// <summary>
        /// Holds a copy of AlarmEventList for each server, keyed by server name; only
        /// CreateContainerAlarmEvent fills it, and it clears it at the start of each run.
        /// </summary>
        private ConcurrentDictionary<string, List<AlarmEventItem>> _ContainerAlarmByServer = new ConcurrentDictionary<string, List<AlarmEventItem>>();
        #endregion Variables

        /// <summary>
        /// Makes sure AlarmEventList exists before the first fetch, so that
        /// CreateContainerAlarmEvent and the preset methods can add to it or read it.
        /// </summary>
        public SectionContainerAlarmViewModel()
        {
            if (AlarmEventList == null)
                AlarmEventList = new ObservableCollection<AlarmEventItem>();
        }

        /// <summary>
        /// Rebuilds the list from scratch on every call. Because the catch sits outside the server
        /// loop, one exception stops work for every remaining server, and the entries added before
        /// it stay in the list.
        /// </summary>
        public void CreateContainerAlarmEvent()
        {
            try
            {
                if (AlarmEventList == null)
                    AlarmEventList = new ObservableCollection<AlarmEventItem>();
                _ContainerAlarmByServer.Clear();
                AlarmEventList.Clear();
                if (RequestApi.GetInstance().ClientAPIByServer != null)
                {
                    foreach (var serverItem in RequestApi.GetInstance().ClientAPIByServer)
                    {

                        var serverName = serverItem.Key;
                        var request = new GetMatchingRequests();
                        SectionContainerGetResponse matchingApi = null;
                        Guid MessageId = Guid.NewGuid();
                        // In RabbitMQ mode the request travels as a message tagged with a fresh
                        // MessageId, and the reply is looked up by that ID. Every other mode calls
                        // the API directly for this server.
                        if (Utilities.GetNetworkCommunicationMode() == (int)MessageServiceMode.RabbitMQ)
                        {
                            iAGMessage aGMessage = new iAGMessage
                            {
                                MessageId = MessageId,
                                ApiName = "GetContainerWatchlist",
                                Request = request,
                                ServerName = serverName
                            };
                            // The message is registered in DraroDexMessage before it is sent.
                            // WaitForReceiveRespone is given a limit of 30, and
                            // GetProgressingMessage then fetches the reply by MessageId.
                            DraroDexFactory.DraroDexMessage.Add(aGMessage);
                            DraroDexFactory.SendRequestTo3rdServerCB(aGMessage);
                            Utilities.WaitForReceiveRespone(aGMessage, 30);
                            var result = Utilities.GetProgressingMessage(MessageId);
                            if (result != null && result.Response != null)
                            {
                                // The response is turned into a string and parsed as JSON. If no
                                // reply came back, matchingApi stays null and this server
                                // contributes no entries.
                                matchingApi = Newtonsoft.Json.JsonConvert.DeserializeObject<SectionContainerGetResponse>(result.Response.ToString());
                                // The message is removed from the pending list only when a
                                // response arrived; on timeout it stays in DraroDexMessage.
                                DraroDexFactory.DraroDexMessage.Remove(aGMessage);

                            }
                        }
                        else
                        {
                            matchingApi = RequestApi.GetInstance().GetContainerWatchlist(request, serverName);
                        }



                        if (matchingApi != null)
                        {
                            // Status must be exactly the string "true", so "True" or null yields
                            // nothing. A null MatchingList also yields nothing, but the server
                            // still gets a dictionary entry below.
                            if ("true".Equals(matchingApi.StatusBody.Status) && matchingApi.ResultBody?.MatchingList != null)
                            {
                                foreach (var item1 in matchingApi.ResultBody.MatchingList)
                                {
                                    // BitmapWatchlistItem starts out null;
                                    // InitContainerAlarmEventPastEventTab can fill it later from
                                    // base64Watchlist.
                                    var workItem = new ContainerAlarmEventItem
                                    {
                                        AlarmType = Constants.SystemType.Container,
                                        IsCheckedEvent = false,
                                        EventItemName = item1.MatchingListName,
                                        MatchingListId = item1.MatchingListId,
                                        Cameras = item1.Cameras,
                                        MatchingListName = item1.MatchingListName,
                                        Matchingstatus = item1.MatchingStatus,
                                        Remarks = item1.Remarks,
                                        MatchingType = item1.MatchingType,
                                        TargetGroups = item1.TargetGroups,
                                        MatchingRule = item1.MatchingRule,
                                        DayNight = null,
                                        BitmapWatchlistItem = null,
                                        SizeCode = item1.SizeCode
                                    };

                                    // A missing or empty ExpireDate leaves ExpiredDate unset. A
                                    // string that Convert.ToDateTime cannot parse throws, which
                                    // jumps to the catch and skips every later entry and server.
                                    if (!string.IsNullOrEmpty(item1.ExpireDate))
                                    {
                                        workItem.ExpiredDate = Convert.ToDateTime(item1.ExpireDate);
                                    }

                                    workItem.ItemContentTooltips = GetDetaiContainerMatching(item1, serverName);

                                    // GetDetaiContainerMatching always adds the server-name row,
                                    // so the list has at least one row and the tooltip is turned
                                    // on for every item built here.
                                    if ((workItem.ItemContentTooltips != null && workItem.ItemContentTooltips.Count > 0) ||
                                        workItem.BitmapWatchlistItem != null)
                                    {
                                        workItem.IsShowTooltip = true;
                                    }

                                    AlarmEventList.Add(workItem);
                                }
                            }
                        }
                        // The copy is taken from the shared list after this server's entries are
                        // appended, so it also holds entries from servers handled earlier in the
                        // loop. For example, with server A returning 2 items and server B
                        // returning 3, A maps to 2 items and B to 5.
                        _ContainerAlarmByServer.TryAdd(serverName, AlarmEventList.ToList());
                        AIPluginViewModel.ContainerAlarmEventItems = AlarmEventList;
                    }
                }

                
            }
            catch (Exception ex)
            {
                // Only the exception message and the method name are logged, and the exception is
                // not rethrown.
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
            // This call sits outside the try, so handlers are attached even after a failure, over
            // whatever entries were added.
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
        /// Builds the tooltip rows: the server name first, then the status, then either the group
        /// row for a plate list or the container detail rows. For example, MatchingType "PlateList"
        /// with TargetGroups ["G1"] gives the rows server and G1. The same type with an empty
        /// TargetGroups list falls through to the size code and owner rows.
        /// </summary>
        public ObservableCollection<DetailContainerMatchingItem> GetDetaiContainerMatching(SectionContainerResponseItem item, string serverName)
        {
            var lstItem = new List<DetailContainerMatchingItem>()
            {
                new DetailContainerMatchingItem
                {
                    Title = Resources.ServerName + ":",
                    Content = serverName
                }
            };

            if (!String.IsNullOrEmpty(item.MatchingStatus))
            {
                // Only the exact value "enable" shows the on text; any other non-empty status
                // shows the off text.
                lstItem.Add(new DetailContainerMatchingItem
                {
                    Title = $"{Resources.MatchingStatus}:",
                    Content = "enable".Equals(item.MatchingStatus) ? Resources.DisplayTextFaceOn : Resources.DisplayTextFaceOff,
                    Attributes = new List<string>() { "Matching_Status" }
                });
            }
            // A watchlist with no matching type is treated as not being a plate list.
            if ("platelist".Equals(item.MatchingType?.ToLower()) && item.TargetGroups != null && item.TargetGroups.Any() && !String.IsNullOrEmpty(item.TargetGroups[0]))
            {
                lstItem.Add(new DetailContainerMatchingItem
                {
                    Title = Resources.Group + ":",
                    Content = item.TargetGroups[0] ?? ""
                });
            }
            else
            {
                //// Size Code
                if (item.SizeCode != null)
                    lstItem.Add(new DetailContainerMatchingItem
                    {
                        Title = Resources.ConainerSizeCodeTitle + ":",
                        Content = item.SizeCode ?? ""
                    });

                //// Owner Country
                if (item.OwnerCountryCode != null)
                {
                    // The owner country code is matched against ValueText in
                    // AIPluginViewModel.Countries. An unknown code still adds a row, with empty
                    // content.
                    var selectedCountry = AIPluginViewModel.Countries.Where(x => x.ValueText == item.OwnerCountryCode)?.FirstOrDefault();
                    var ownerCountryDisplayText = selectedCountry == null ? string.Empty : selectedCountry.DisplayText;
                    lstItem.Add(new DetailContainerMatchingItem
                    {
                        Title = Resources.ContainerOwnerCountryTitle + ":",
                        Content = ownerCountryDisplayText ?? ""
                    });

                }

                //// Owner City
                if (item.OwnerCity != null)
                    lstItem.Add(new DetailContainerMatchingItem
                    {
                        Title = Resources.ContainerOwnerCityTitle + ":",
                        Content = item.OwnerCity ?? ""
                    });
                //// Owner Company
                if (item.OwnerCompany != null)
                    lstItem.Add(new DetailContainerMatchingItem
                    {
                        Title = Resources.ContainerOwnerCompanyTitle + ":",
                        Content = item.OwnerCompany ?? ""
                    });
            }

            return new ObservableCollection<DetailContainerMatchingItem>(lstItem);
        }

        /// <summary>
        /// Attaches the handlers, then decodes an image only for items that have base64 data and no
        /// bitmap yet, so repeated calls do not decode an image twice.
        /// </summary>
        public void InitContainerAlarmEventPastEventTab()
        {
            AddHandlerForAlarmEventItem();
            if (AlarmEventList != null)
            {
                foreach (var containerItem in AlarmEventList)
                {
                    if (!string.IsNullOrEmpty(containerItem.base64Watchlist) && containerItem.BitmapWatchlistItem == null)
                    {

                        containerItem.BitmapWatchlistItem = BaseViewModel.Base64ToImage(containerItem.base64Watchlist);
                    }

                }
            }
        }

        /// <summary>
        /// Replaces MatchingListID with the IDs of the checked items, in list order. When
        /// AlarmEventList is null or empty, the preset gets an empty list, so any earlier selection
        /// is dropped.
        /// </summary>
        public void AddNewPresetRegisteredContainerSearch(AlarmPresetData alarmPresetData)
        {
            List<string> containerMatchingItem = new List<string>();
            alarmPresetData.ContainerAlarmPreset.MatchingListID = new List<string>();
            if (AlarmEventList != null && AlarmEventList.Count > 0)
            {
                alarmPresetData.ContainerAlarmPreset.MatchingListID.Clear();
                foreach (var item in AlarmEventList.Where(a => a.IsCheckedEvent).ToList())
                {
                    containerMatchingItem.Add(item.MatchingListId);
                }
            }
            alarmPresetData.ContainerAlarmPreset.MatchingListID = containerMatchingItem;
        }

        public void RestorePresetContainerSearch(AlarmPresetData alarmPresetData)
        {
            PresetFilterItemSelectionChanged(alarmPresetData.ContainerAlarmPreset.MatchingListID);
        }

        /// <summary>
        /// Returns the names of the items that match the preset IDs, joined by ", " in preset
        /// order. The flag is only ever set to true, when a stored ID has no item, so otherwise the
        /// caller's value is kept. For example, preset ["a","c"] against a list holding only "a"
        /// named Gate returns "Gate" and sets the flag. An empty list returns "" and leaves the
        /// flag untouched.
        /// </summary>
        internal string SetTooltipAlarmContainerPresetSetting(ContainerAlarmItemPreset ContainerAlarmPreset, ref bool ContainerAlarmConfigurationHasChanged)
        {
            List<string> source = new List<string>();
            if (AlarmEventList != null && AlarmEventList.Count > 0)
            {
                foreach (var item in ContainerAlarmPreset.MatchingListID)
                {
                    if (AlarmEventList.FirstOrDefault(x => x.MatchingListId == item) == null)
                    {
                        ContainerAlarmConfigurationHasChanged = true;
                    }
                    foreach (var container in AlarmEventList)
                    {
                        if (item == container.MatchingListId)
                        {
                            source.Add(container.EventItemName);
                        }
                    }
                }
            }
            return string.Join(", ", source);
        }
    }
}
