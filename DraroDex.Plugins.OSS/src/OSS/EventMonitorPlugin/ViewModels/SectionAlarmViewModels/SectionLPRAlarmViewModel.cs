/*
 * Rebuilds the list of LPR watchlist alarm items for the event monitor. It asks each server in
 * RequestApi's ClientAPIByServer for its matching lists, either through a proxy message queue or
 * by a direct call. Each list becomes an LPRAlarmEventItem whose optional fields are filled only
 * when the matching type-3 attribute setting is checked, and GetDetaiLPRMatching builds its
 * tooltip rows from the same settings. The finished collection is handed to AIPluginViewModel. The
 * preset methods save the MatchingListIds of checked items, restore them, and turn them back into
 * a list of names.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Classes;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.MatchingRequest;
using DraroDex.Plugins.OSS.Domain.Response.MatchingResponse;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.ContainerMap;
using DraroDex.Plugins.OSS.ViewModels;
using Newtonsoft.Json;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels
{
	public class SectionLPRAlarmViewModel : SectionAlarmEvent
	{
		#region      Properties variable

		/// <summary>
		/// Keyed by server name and cleared on every rebuild. Each value is a copy of
		/// AlarmEventList taken after that server is done, so it also holds the items of servers
		/// handled before it.
		/// </summary>
		private ConcurrentDictionary<string, List<AlarmEventItem>> _LPRAlarmByServer = new ConcurrentDictionary<string, List<AlarmEventItem>>();

		#endregion

		#region   Constructors

		public SectionLPRAlarmViewModel()
		{
			SectionEventType = Constants.SystemType.LPR;
		}

		#endregion

		#region   Instance methods

		/// <summary>
		/// Rebuilds the alarm list from scratch. AlarmEventList is cleared in place rather than
		/// replaced, so bindings to the existing collection see the change.
		/// </summary>
		public void CreateLPRAlarmEvent()
		{
			try
			{
				if (AlarmEventList == null)
				{
					AlarmEventList = new ObservableCollection<AlarmEventItem>();
				}

				_LPRAlarmByServer.Clear();

				AlarmEventList.Clear();
				// With no server map the list stays empty, but handlers are still attached after
				// the try block.
				if (RequestApi.GetInstance().ClientAPIByServer != null)
				{
                // Filtered once per rebuild and passed on to GetDetaiLPRMatching, so items and
                // tooltips are gated by the same checked settings.
                List<AttributeSettingItem> attributeSettings = AIPluginViewModel.AttributeSettings.Where(x => x.Type == 3).ToList();
                foreach (var client in RequestApi.GetInstance().ClientAPIByServer)
				{
					string serverName = client.Key;
					var request = new GetMatchingRequests();
					SectionLPRGetResponse response = null;
					// In proxy mode the request is queued in DraroDexMessage and sent. The method
					// then waits with a limit of 30 and reads the reply back by its messageId.
					if (Utilities.GetNetworkCommunicationMode() == (int)Constants.NetworkCommunicationMode.Proxy)
					{
						Guid messageId = Guid.NewGuid();
						iAGMessage iMessage = new iAGMessage()
						{
							MessageId = messageId,
							Request = request,
							ServerName = serverName,
							ApiName = "GetLPRWatchlist",
						};

						DraroDexFactory.DraroDexMessage.Add(iMessage);
						DraroDexFactory.SendRequestTo3rdServerCB(iMessage);
						Utilities.WaitForReceiveRespone(iMessage, 30);
						var message = Utilities.GetProgressingMessage(messageId);
						if (message != null && message.Response != null)
						{
							response = JsonConvert.DeserializeObject<SectionLPRGetResponse>(message.Response.ToString());
							// The message is removed from the shared queue only when a response
							// arrived; a missing or null reply leaves it in DraroDexMessage.
							DraroDexFactory.DraroDexMessage.Remove(iMessage);
						}
					}
					else
					{
						response = RequestApi.GetInstance().GetLPRWatchlist(request, serverName);
					}

					// Status must equal "true" exactly, since the comparison is case-sensitive. A
					// failed or empty reply adds no items, but a copy is still stored for that
					// server below.
					if (response != null && "true".Equals(response.StatusBody.Status) && response.ResultBody != null && response.ResultBody.MatchingList != null)
					{
						foreach (SectionLPRGetResponseItem item in response.ResultBody.MatchingList)
						{
							var alarmEventItem = new LPRAlarmEventItem
							{
								AlarmType = Constants.SystemType.LPR,
								IsCheckedEvent = false,
								EventItemName = item.MatchingName,
								MatchingListId = item.matchingListId,
								Cameras = item.Cameras,
								MatchingListName = item.MatchingName,
								Matchingstatus = item.MatchingStatus,
								Remarks = item.Remarks,
								MatchingType = item.MatchingType,
								TargetGroups = item.TargetGroups,
								MatchingRule = item.MatchingRule
							};
							// Each optional attribute is copied only when its setting is checked;
							// otherwise the field keeps its default.
							if (attributeSettings.Any(x => "countrystates".Equals(x.Name) && x.IsChecked))
							{
								alarmEventItem.CountryCode = item.CountryCode;
								alarmEventItem.StateCode = item.IssuingEntity;
							}
							if (attributeSettings.Any(x => "movingdirection".Equals(x.Name) && x.IsChecked))
							{
								alarmEventItem.Diretion = item.Direction;
							}
							if (attributeSettings.Any(x => "vehiclespeed".Equals(x.Name) && x.IsChecked))
							{
								alarmEventItem.Speed = item.Speed;
							}
							if (attributeSettings.Any(x => "type".Equals(x.Name) && x.IsChecked))
							{
								alarmEventItem.VehicleType = item.VehicleType;
							}
							if (attributeSettings.Any(x => "color".Equals(x.Name) && x.IsChecked))
							{
								alarmEventItem.VehicleColor = item.VehicleColor;
							}
							if (attributeSettings.Any(x => "brandmodel".Equals(x.Name) && x.IsChecked))
							{
								alarmEventItem.VehicleBrand = item.VehicleBrand;
								alarmEventItem.VehicleModel = item.VehicleModel;
							}

							// DayNight is copied whatever the settings are.
							alarmEventItem.DayNight = item.DayNight;
							// Convert.ToDateTime throws on text it cannot parse. The outer catch
							// then stops the whole rebuild, and later items and servers are
							// skipped.
							if (!string.IsNullOrEmpty(item.ExpireDate))
							{
								alarmEventItem.ExpiredDate = Convert.ToDateTime(item.ExpireDate);
							}

							(alarmEventItem).ItemContentTooltips = GetDetaiLPRMatching(item, serverName, attributeSettings);
							// && binds tighter than ||, so the tooltip shows when there are
							// tooltip rows or when a watchlist bitmap exists.
							if ((alarmEventItem).ItemContentTooltips != null && (alarmEventItem).ItemContentTooltips.Count > 0 || (alarmEventItem).BitmapWatchlistItem != null)
							{
								alarmEventItem.IsShowTooltip = true;
							}

							AlarmEventList.Add(alarmEventItem);
						}
					}
					// TryAdd keeps the first value if the same server name comes up again.
					_LPRAlarmByServer.TryAdd(serverName, AlarmEventList.ToList());
					// The same collection reference is assigned on every pass, so
					// AIPluginViewModel always sees the live list.
					AIPluginViewModel.LPRAlarmEventItems = AlarmEventList;
				}
				}
			}
			catch (Exception ex)
			{
				// Only the message is logged; items added before the failure stay in the list.
				Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
			}
			// Runs after the catch, so handlers are attached even when fetching fails.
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
		/// Builds the rows in a fixed order: server name, status, country/state, direction, speed,
		/// group, vehicle, brand, model. Returns null if any step throws, and the caller's null
		/// check covers that.
		/// </summary>
		public ObservableCollection<DetailLPRMatchingItem> GetDetaiLPRMatching(SectionLPRGetResponseItem item, string serverName, List<AttributeSettingItem> attributeSettings)
		{
			ObservableCollection<DetailLPRMatchingItem> itemContentTooltips = null;
			try
			{
				itemContentTooltips = new ObservableCollection<DetailLPRMatchingItem>();

				itemContentTooltips.Add(new DetailLPRMatchingItem()
				{
					Title = $"{Properties.Resources.ServerName}:",
					Content = $"{serverName}"
				});
				// Only the exact value "enable" shows the on text; any other non-empty status
				// shows off.
				if (!string.IsNullOrEmpty(item.MatchingStatus))
				{
					itemContentTooltips.Add(new DetailLPRMatchingItem()
					{
						Title = $"{Properties.Resources.MatchingStatus}:",
						Content = "enable".Equals(item.MatchingStatus) ? Properties.Resources.DisplayTextFaceOn : Properties.Resources.DisplayTextFaceOff,
						Attributes = new List<string>() { "Matching_Status" }
					});
				}
				// Countries are matched on ValueText without regard to case, and no row is added
				// if none matches. The issuing entity is added only for codes in
				// CountryCodeSupport, which is compared with the lower-cased code. For example, a
				// DisplayText of "X" and an entity of "Y" give "X/ Y".
				if (attributeSettings.Any(x => "countrystates".Equals(x.Name) && x.IsChecked) && !string.IsNullOrEmpty(item.CountryCode) && AIPluginViewModel.Countries != null)
				{
					Country country =
						AIPluginViewModel.Countries.FirstOrDefault(x =>
							item.CountryCode.ToLower().Equals(x.ValueText.ToLower()));
					string countryState = string.Empty;
					if (country != null)
					{
						countryState = country.DisplayText;
						if (AppConstant.CountryCodeSupport.Any(x => x.Equals(item.CountryCode.ToLower())) && !string.IsNullOrEmpty(item.IssuingEntity))
						{
							countryState = country.DisplayText + "/ " + item.IssuingEntity;
						}
						itemContentTooltips.Add(new DetailLPRMatchingItem()
						{
							Title = $"{Properties.Resources.CountryState}:",
							Content = $"{countryState}",
						});
					}
				}

				if (attributeSettings.Any(x => "movingdirection".Equals(x.Name) && x.IsChecked) && !string.IsNullOrEmpty(item.Direction))
				{
					itemContentTooltips.Add(new DetailLPRMatchingItem()
					{
						Title = $"{Properties.Resources.MovingDirectionText}:",
						Content = $"{Utilities.GetTranslationWord(item.Direction)}",
					});
				}
				// Any type other than "platelist", or none, counts as a vehicle list.
				bool isVehicleListType = !"platelist".Equals(item.MatchingType?.ToLower());
				// Speed must parse as an int to get a row, and the row is shown only for
				// vehicle-list types. It is converted from m/s to the unit stored in the registry,
				// or to mph if none is stored. Math.Round rounds halves to even, so 12.5 becomes
				// 12 and 12.6 becomes 13.
				if (attributeSettings.Any(x => "vehiclespeed".Equals(x.Name) && x.IsChecked) && !string.IsNullOrEmpty(item.Speed) && int.TryParse(item.Speed, out var speed))
				{
					if (isVehicleListType)
					{
						string speedUnit = Utilities.VIGetRegistryValue("VehicleSpeedUnit");
						if (string.IsNullOrEmpty(speedUnit))
						{
							speedUnit = "mph";
						}
						var vehicleSpeed = Utilities.ConvertVehicleSpeed(item.Speed, "m/s", speedUnit);
						vehicleSpeed = Convert.ToInt32(Math.Round(vehicleSpeed));
						itemContentTooltips.Add(new DetailLPRMatchingItem()
						{
							Title = $"{Properties.Resources.VehicleSpeedUnitTitle}:",
							Content = $"{vehicleSpeed} {speedUnit}",

						});
					}
				}
				// Group rows appear only for plate lists, and only the first target group is
				// shown.
				if (!isVehicleListType && item.TargetGroups != null && item.TargetGroups.Any() && !string.IsNullOrEmpty(item.TargetGroups[0]))

				{
					itemContentTooltips.Add(new DetailLPRMatchingItem()
					{
						Title = $"{Properties.Resources.Group}:",
						Content = $"{item.TargetGroups[0]}",
					});
				}

				// Type and color share a single Vehicle row. An unchecked setting leaves its part
				// empty, so with only color checked, Content is empty.
				bool isConfigVehicleType =
					attributeSettings.Any(x => "type".Equals(x.Name) && x.IsChecked);
				bool isConfigVehicleColor =
					attributeSettings.Any(x => "color".Equals(x.Name) && x.IsChecked);
				if (isConfigVehicleType || isConfigVehicleColor)
				{
					if (!string.IsNullOrEmpty(item.VehicleType) || !string.IsNullOrEmpty(item.VehicleColor))
					{
						itemContentTooltips.Add(new DetailLPRMatchingItem()
						{
							Title = $"{Properties.Resources.Vehicle}:",
							Content = isConfigVehicleType ? Utilities.GetVehicleTypeName(item.VehicleType) : string.Empty,
							ColorContent = isConfigVehicleColor ? Utilities.GetColorByName(item.VehicleColor) : string.Empty,
						});
					}
				}

				if (attributeSettings.Any(x => "brandmodel".Equals(x.Name) && x.IsChecked))
				{
					if (!string.IsNullOrEmpty(item.VehicleBrand))
					{
						itemContentTooltips.Add(new DetailLPRMatchingItem()
						{
							Title = $"{Properties.Resources.LPRVehicleBrandTitle}:",
							Content = $"{item.VehicleBrand}",
						});
					}
					if (!string.IsNullOrEmpty(item.VehicleModel))
					{
						itemContentTooltips.Add(new DetailLPRMatchingItem()
						{
							Title = $"{Properties.Resources.LPRVehicleModelTitle}:",
							Content = $"{item.VehicleModel}",
						});
					}
				}
			}
			catch (Exception ex)
			{
				Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
				// Callers get null, not a half-filled list, after a failure.
				itemContentTooltips = null;
			}
			return itemContentTooltips;
		}


		/// <summary>
		/// Initialize the data when the event goes into the past event tab
		/// </summary>
		public void InitLPRAlarmEventPastEventTab()
		{
			// Handlers are attached first. Only items that still lack a bitmap are decoded, so
			// calling this again does not decode the same images twice.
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

		#region   public method for the preset register search

		/// <summary>
		/// Overwrites the preset's MatchingListID with the ids of checked items. The result is an
		/// empty list when nothing is loaded or checked.
		/// </summary>
		public void AddNewPresetRegisteredLPRSearch(AlarmPresetData alarmPresetData)
		{
			List<string> listPlate = new List<string>();
			alarmPresetData.LPRAlarmPreset.MatchingListID = new List<string>();
			if (AlarmEventList != null && AlarmEventList.Count > 0)
			{
				alarmPresetData.LPRAlarmPreset.MatchingListID.Clear();
				foreach (AlarmEventItem item in AlarmEventList.Where(a => a.IsCheckedEvent).ToList())
				{
					listPlate.Add(item.MatchingListId);
				}
			}
			alarmPresetData.LPRAlarmPreset.MatchingListID = listPlate;
		}

		public void RestorePresetLPRSearch(AlarmPresetData alarmPresetData)
		{
			// Re-selects items through the base class, using the ids saved by
			// AddNewPresetRegisteredLPRSearch.
			PresetFilterItemSelectionChanged(alarmPresetData.LPRAlarmPreset.MatchingListID);
		}


		#endregion

		#region   Internal methods

		/// <summary>
		/// The flag is only ever set to true, never reset, and stays untouched when AlarmEventList
		/// is empty, which also returns "". For example, saved ids "a" and "b" with only "a" loaded
		/// under the name "Plate A" return "Plate A" and set the flag. Every item sharing an id
		/// adds its name, so names can repeat.
		/// </summary>
		internal string SetTooltipAlarmLPRPresetSetting(LPRAlarmItemPreset lprAlarmPreset, ref bool lprAlarmConfigurationHasChanged)
		{
			List<string> eventListString = new List<string>();
			if (AlarmEventList != null && AlarmEventList.Count > 0)
			{
				foreach (var rightAlarmPreset in lprAlarmPreset.MatchingListID)
				{
					if (AlarmEventList.FirstOrDefault(x => x.MatchingListId == rightAlarmPreset) == null)
					{
						lprAlarmConfigurationHasChanged = true;
					}

					foreach (var eventItem in AlarmEventList)
					{
						if (rightAlarmPreset == eventItem.MatchingListId)
						{
							eventListString.Add(eventItem.EventItemName);
						}
					}
				}
			}

			return string.Join(", ", eventListString);
		}

		#endregion

		#endregion
	}
}
