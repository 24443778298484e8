/*
 * Builds the summary and tooltip data shown for a saved alarm preset in the past-event filter
 * section. SetTooltipForPresetItem reads the preset's PresetData and formats the date range and
 * camera count as strings. It then walks each alarm category whose filter control is visible: it
 * copies that category's on/off state into a show flag and rebuilds the category's list of
 * SettingAlarmPresetItem entries through a per-category helper. Each helper returns a new list,
 * either empty or holding one summary item (the face helper can return two), with most of the text
 * supplied by the matching past-event model. The people, vehicle and LPR paths also pass a ref
 * flag through the model call and store the result back on the preset item.
 */
namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
    using Domain.Classes;
    using Domain.Models;
    using OSS.EventMonitorPlugin.ViewModels.AlarmItem;
    using OSS.ViewModels;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    public partial class PastEventFilterSectionViewModel : AIPluginViewModel, IDisposable
    {
        /// <summary>
        /// Fills every tooltip-related property of one preset item from its PresetData; a null item
        /// is ignored. The date range and camera text are always set, either to formatted text or
        /// to an empty string. A category whose preset is null or whose filter control is hidden is
        /// skipped entirely, so its show flag and list keep whatever values an earlier call left on
        /// the item. Anomaly and occupancy only get a show flag and no settings list.
        /// </summary>
        private void SetTooltipForPresetItem(AlarmPresetItemViewModel presetItem)
        {
            if (presetItem != null)
            {
                // The check is an exact, case-sensitive ordinal comparison with "yes", so "Yes" or
                // a null IncludeDatetime takes the else branch and clears the date text.
                if ("yes".Equals(presetItem.PresetData.IncludeDatetime))
                {
                    // The format joins the current culture's short date and long time patterns
                    // with a space, so the shown range follows the user's regional settings. For
                    // en-US this is "M/d/yyyy h:mm:ss tt".
                    var dateTimeFormat = string.Intern(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern);
                    // The result starts with a space and separates the two ends with " - ", so the
                    // text reads " <from> - <to>" after whatever label the view puts in front of
                    // it.
                    presetItem.DateTimeAlarmSettingPresetItem = string.Format(" {0} - {1}",
                        presetItem.PresetData.DateTimeAlarmPreset.DateFrom.ToString(dateTimeFormat),
                        presetItem.PresetData.DateTimeAlarmPreset.DateTo.ToString(dateTimeFormat));
                }
                else
                {
                    presetItem.DateTimeAlarmSettingPresetItem = string.Empty;
                }

                if ("yes".Equals(presetItem.PresetData.IncludeCamera))
                {
                    // Starts empty so the tooltip is cleared when the helper writes nothing into
                    // it through the ref parameter.
                    var cameraNotFound = string.Empty;
                    GetCameraTooltipOfPresetItem(presetItem.PresetData.CameraAlarmSelectPreset, ref cameraNotFound);

                    presetItem.CameraNotFoundTooltip = cameraNotFound;
                    // Shows the number of selected cameras followed by the localized Cameras
                    // resource text. For example, three selected cameras give " 3 " followed by
                    // that text.
                    presetItem.CameraAlarmSettingPresetItem = string.Format(" {0} {1}", presetItem.PresetData.CameraAlarmSelectPreset.Count, OSS.Properties.Resources.Cameras);
                }
                else
                {
                    presetItem.CameraAlarmSettingPresetItem = string.Empty;
                }

                if (presetItem.PresetData.FaceAlarmPreset != null && presetItem.PresetData.FaceAlarmPreset.IsFilterControlVisible)
                {
                    // Visibility of the face section follows the preset's stored on/off state, not
                    // just whether the filter control is visible.
                    presetItem.IsShowFaceAlarmPresetSetting = presetItem.PresetData.FaceAlarmPreset.IsFilterControlTurnOn;
                    // Clearing the existing collection empties the instance that anything else may
                    // still reference. The property is then pointed at a new collection built from
                    // the helper's result.
                    if (presetItem.FaceAlarmPresetSettingList == null)
                    {
                        presetItem.FaceAlarmPresetSettingList = new System.Collections.ObjectModel.ObservableCollection<SettingAlarmPresetItem>();
                    }
                    else
                    {
                        presetItem.FaceAlarmPresetSettingList.Clear();
                    }
                    // The face helper takes no change flag, so face settings never alter the show
                    // flag set just above.
                    var faceSettingItemList = SetAlarmFacePresetSetting(presetItem.PresetData.FaceAlarmPreset);
                    if (faceSettingItemList != null)
                    {
                        presetItem.FaceAlarmPresetSettingList = new System.Collections.ObjectModel.ObservableCollection<SettingAlarmPresetItem>(faceSettingItemList);
                    }
                }

                if (presetItem.PresetData.PeopleAlarmPreset != null && presetItem.PresetData.PeopleAlarmPreset.IsFilterControlVisible)
                {
                    // This is the initial value only. For people, the flag is seeded into the ref
                    // argument below and then overwritten with whatever the model call leaves in
                    // it.
                    presetItem.IsShowPeopleAlarmPresetSetting = presetItem.PresetData.PeopleAlarmPreset.IsFilterControlTurnOn;
                    if (presetItem.PeopleAlarmPresetSettingList == null)
                    {
                        presetItem.PeopleAlarmPresetSettingList = new System.Collections.ObjectModel.ObservableCollection<SettingAlarmPresetItem>();
                    }
                    else
                    {
                        presetItem.PeopleAlarmPresetSettingList.Clear();
                    }
                    // The people path seeds the ref flag from IsShowPeopleAlarmPresetSetting and
                    // writes the result back into that same property, so the model call can change
                    // whether the people section is shown. If the helper skips the model (no
                    // matching list or no model), the flag comes back unchanged.
                    var peopleConfigurationHasChanged = presetItem.IsShowPeopleAlarmPresetSetting;
                    var peopleSettingItemList = SetAlarmPeoplePresetSetting(presetItem.PresetData.PeopleAlarmPreset, ref peopleConfigurationHasChanged);
                    presetItem.IsShowPeopleAlarmPresetSetting = peopleConfigurationHasChanged;
                    if (peopleSettingItemList != null)
                    {
                        presetItem.PeopleAlarmPresetSettingList = new System.Collections.ObjectModel.ObservableCollection<SettingAlarmPresetItem>(peopleSettingItemList);
                    }
                }

                if (presetItem.PresetData.VehicleAlarmPreset != null && presetItem.PresetData.VehicleAlarmPreset.IsFilterControlVisible)
                {
                    presetItem.IsShowVehicleAlarmPresetSetting = presetItem.PresetData.VehicleAlarmPreset.IsFilterControlTurnOn;
                    if (presetItem.VehicleAlarmPresetSettingList == null)
                    {
                        presetItem.VehicleAlarmPresetSettingList = new System.Collections.ObjectModel.ObservableCollection<SettingAlarmPresetItem>();
                    }
                    else
                    {
                        presetItem.VehicleAlarmPresetSettingList.Clear();
                    }
                    // The vehicle path seeds the ref flag from the item's own
                    // VehicleAlarmConfigurationHasChanged and writes it back. The flag therefore
                    // carries over between calls on the same item, and this call only changes it
                    // when the model is reached.
                    var vehicleConfigurationHasChanged = presetItem.VehicleAlarmConfigurationHasChanged;
                    var vehicleSettingItemList = SetAlarmVehiclePresetSetting(presetItem.PresetData.VehicleAlarmPreset, ref vehicleConfigurationHasChanged);
                    presetItem.VehicleAlarmConfigurationHasChanged = vehicleConfigurationHasChanged;
                    if (vehicleSettingItemList != null)
                    {
                        presetItem.VehicleAlarmPresetSettingList = new System.Collections.ObjectModel.ObservableCollection<SettingAlarmPresetItem>(vehicleSettingItemList);
                    }
                }

                if (presetItem.PresetData.SoundAlarmPreset != null && presetItem.PresetData.SoundAlarmPreset.IsFilterControlVisible)
                {
                    presetItem.IsShowSoundAlarmPresetSetting = presetItem.PresetData.SoundAlarmPreset.IsFilterControlTurnOn;
                    if (presetItem.SoundAlarmPresetSettingList == null)
                    {
                        presetItem.SoundAlarmPresetSettingList = new System.Collections.ObjectModel.ObservableCollection<SettingAlarmPresetItem>();
                    }
                    else
                    {
                        presetItem.SoundAlarmPresetSettingList.Clear();
                    }
                    // The sound helper takes no ref flag, so only the list is refreshed here.
                    var soundSettingPresetItem = SetAlarmSoundPresetSetting(presetItem.PresetData.SoundAlarmPreset);
                    if (soundSettingPresetItem != null)
                    {
                        presetItem.SoundAlarmPresetSettingList = new System.Collections.ObjectModel.ObservableCollection<SettingAlarmPresetItem>(soundSettingPresetItem);
                    }
                }

                if (presetItem.PresetData.AIVMDAlarmPreset != null && presetItem.PresetData.AIVMDAlarmPreset.IsFilterControlVisible)
                {
                    presetItem.IsShowAIVMDAlarmPresetSetting = presetItem.PresetData.AIVMDAlarmPreset.IsFilterControlTurnOn;
                    if (presetItem.AIVMDAlarmPresetSettingList == null)
                    {
                        presetItem.AIVMDAlarmPresetSettingList = new System.Collections.ObjectModel.ObservableCollection<SettingAlarmPresetItem>();
                    }
                    else
                    {
                        presetItem.AIVMDAlarmPresetSettingList.Clear();
                    }
                    var aIVMDPresetItem = SetAlarmAIVMDPresetSetting(presetItem.PresetData.AIVMDAlarmPreset);
                    if (aIVMDPresetItem != null)
                    {
                        presetItem.AIVMDAlarmPresetSettingList = new System.Collections.ObjectModel.ObservableCollection<SettingAlarmPresetItem>(aIVMDPresetItem);
                    }
                }

                if (presetItem.PresetData.VCAAlarmPreset != null && presetItem.PresetData.VCAAlarmPreset.IsFilterControlVisible)
                {
                    presetItem.IsShowVCAAlarmPresetSetting = presetItem.PresetData.VCAAlarmPreset.IsFilterControlTurnOn;
                    if (presetItem.VCAAlarmPresetSettingList == null)
                    {
                        presetItem.VCAAlarmPresetSettingList = new System.Collections.ObjectModel.ObservableCollection<SettingAlarmPresetItem>();
                    }
                    else
                    {
                        presetItem.VCAAlarmPresetSettingList.Clear();
                    }
                    // The VCA helper builds its text from the preset itself rather than asking a
                    // model for it.
                    var vCAPresetItem = SetAlarmVCAPresetSetting(presetItem.PresetData.VCAAlarmPreset);
                    if (vCAPresetItem != null)
                    {
                        presetItem.VCAAlarmPresetSettingList = new System.Collections.ObjectModel.ObservableCollection<SettingAlarmPresetItem>(vCAPresetItem);
                    }
                }

                if (presetItem.PresetData.LPRAlarmPreset != null && presetItem.PresetData.LPRAlarmPreset.IsFilterControlVisible)
                {
                    presetItem.IsShowLPRAlarmPresetSetting = presetItem.PresetData.LPRAlarmPreset.IsFilterControlTurnOn;
                    if (presetItem.LPRAlarmPresetSettingList == null)
                    {
                        presetItem.LPRAlarmPresetSettingList = new System.Collections.ObjectModel.ObservableCollection<SettingAlarmPresetItem>();
                    }
                    else
                    {
                        presetItem.LPRAlarmPresetSettingList.Clear();
                    }
                    // Same pattern as vehicle: LPRAlarmConfigurationHasChanged persists on the
                    // item and is updated only when the LPR helper reaches its model.
                    var lprConfigurationHasChanged = presetItem.LPRAlarmConfigurationHasChanged;
                    var lPRPresetItem = SetAlarmLPRPresetSetting(presetItem.PresetData.LPRAlarmPreset, ref lprConfigurationHasChanged);
                    presetItem.LPRAlarmConfigurationHasChanged = lprConfigurationHasChanged;
                    if (lPRPresetItem != null)
                    {
                        presetItem.LPRAlarmPresetSettingList = new System.Collections.ObjectModel.ObservableCollection<SettingAlarmPresetItem>(lPRPresetItem);
                    }
                }

                if (presetItem.PresetData.CustomAlarmPreset != null && presetItem.PresetData.CustomAlarmPreset.IsFilterControlVisible)
                {
                    presetItem.IsShowCustomAlarmPresetSetting = presetItem.PresetData.CustomAlarmPreset.IsFilterControlTurnOn;
                    if (presetItem.CustomAlarmPresetSettingList == null)
                    {
                        presetItem.CustomAlarmPresetSettingList = new System.Collections.ObjectModel.ObservableCollection<SettingAlarmPresetItem>();
                    }
                    else
                    {
                        presetItem.CustomAlarmPresetSettingList.Clear();
                    }
                    var customPresetItem = SetAlarmCustomPresetSetting(presetItem.PresetData.CustomAlarmPreset);
                    if (customPresetItem != null)
                    {
                        presetItem.CustomAlarmPresetSettingList = new System.Collections.ObjectModel.ObservableCollection<SettingAlarmPresetItem>(customPresetItem);
                    }
                }

                // Anomaly has no settings list; only the show flag is updated from the stored
                // on/off state.
                if (presetItem.PresetData.AnomalyAlarmPreset != null && presetItem.PresetData.AnomalyAlarmPreset.IsFilterControlVisible)
                {
                    presetItem.IsShowAnomalyAlarmPresetSetting = presetItem.PresetData.AnomalyAlarmPreset.IsFilterControlTurnOn;
                }
                if (presetItem.PresetData.OCRAlarmPreset != null && presetItem.PresetData.OCRAlarmPreset.IsFilterControlVisible)
                {
                    presetItem.IsShowOCRAlarmPresetSetting = presetItem.PresetData.OCRAlarmPreset.IsFilterControlTurnOn;
                    if (presetItem.OCRAlarmPresetSettingList == null)
                    {
                        presetItem.OCRAlarmPresetSettingList = new System.Collections.ObjectModel.ObservableCollection<SettingAlarmPresetItem>();
                    }
                    else
                    {
                        presetItem.OCRAlarmPresetSettingList.Clear();
                    }
                    // The OCR helper keeps its change flag internally, so nothing about
                    // configuration change is stored on the item for OCR.
                    var oCRPresetItem = SetAlarmOCRPresetSetting(presetItem.PresetData.OCRAlarmPreset);
                    if (oCRPresetItem != null)
                    {
                        presetItem.OCRAlarmPresetSettingList = new System.Collections.ObjectModel.ObservableCollection<SettingAlarmPresetItem>(oCRPresetItem);
                    }
                }

                if (presetItem.PresetData.ContainerAlarmPreset != null && presetItem.PresetData.ContainerAlarmPreset.IsFilterControlVisible)
                {
                    presetItem.IsShowContainerAlarmPresetSetting = presetItem.PresetData.ContainerAlarmPreset.IsFilterControlTurnOn;
                    if (presetItem.ContainerAlarmPresetSettingList == null)
                    {
                        presetItem.ContainerAlarmPresetSettingList = new System.Collections.ObjectModel.ObservableCollection<SettingAlarmPresetItem>();
                    }
                    else
                    {
                        presetItem.ContainerAlarmPresetSettingList.Clear();
                    }
                    var containerPresetItem = SetAlarmContainerPresetSetting(presetItem.PresetData.ContainerAlarmPreset);
                    if (containerPresetItem != null)
                    {
                        presetItem.ContainerAlarmPresetSettingList = new System.Collections.ObjectModel.ObservableCollection<SettingAlarmPresetItem>(containerPresetItem);
                    }
                }

                // Occupancy, like anomaly, only updates its show flag and builds no list.
                if (presetItem.PresetData.OccupancyAlarmPreset != null && presetItem.PresetData.OccupancyAlarmPreset.IsFilterControlVisible)
                {
                    presetItem.IsShowOccupancyAlarmPresetSetting = presetItem.PresetData.OccupancyAlarmPreset.IsFilterControlTurnOn;
                }
            }
        }

        /// <summary>
        /// Returns an empty list unless the preset has at least one alarm type and
        /// SoundPastEventModel is set. In that case it returns a single untitled item whose text
        /// comes from the sound model's formatting of the preset.
        /// </summary>
        private List<SettingAlarmPresetItem> SetAlarmSoundPresetSetting(SoundAlarmItemPreset soundAlarmPreset)
        {
            var itemData = new List<SettingAlarmPresetItem>();

            if (soundAlarmPreset.AlarmType != null && soundAlarmPreset.AlarmType.Count > 0 && SoundPastEventModel != null)
            {
                var item = new SettingAlarmPresetItem
                {
                    Title = string.Empty,
                    ImageThumbnail = null,
                    ContentText = SoundPastEventModel.SetTooltipAlarmSoundPresetSetting(soundAlarmPreset),
                    HasContent = true
                };

                itemData.Add(item);
            }

            return itemData;
        }

        /// <summary>
        /// Same shape as the sound helper: one item with AIVMD-model text, or an empty list when
        /// there are no alarm types or no AIVMDPastEventModel.
        /// </summary>
        private List<SettingAlarmPresetItem> SetAlarmAIVMDPresetSetting(AIVMDAlarmItemPreset aIVMDAlarmPreset)
        {
            var itemData = new List<SettingAlarmPresetItem>();

            if (aIVMDAlarmPreset.AlarmType != null && aIVMDAlarmPreset.AlarmType.Count > 0 && AIVMDPastEventModel != null)
            {
                var item = new SettingAlarmPresetItem
                {
                    Title = string.Empty,
                    ImageThumbnail = null,
                    ContentText = AIVMDPastEventModel.SetTooltipAlarmAIVMDPresetSetting(aIVMDAlarmPreset),
                    HasContent = true
                };

                itemData.Add(item);
            }

            return itemData;
        }

        /// <summary>
        /// Produces one item only when the preset has at least one matching list ID and
        /// OCRPastEventModel is set; otherwise it returns an empty list.
        /// </summary>
        private List<SettingAlarmPresetItem> SetAlarmOCRPresetSetting(OCRAlarmItemPreset ocrarmPreset)
        {
            var itemData = new List<SettingAlarmPresetItem>();

            if (ocrarmPreset.MatchingListID != null && ocrarmPreset.MatchingListID.Any() && OCRPastEventModel != null)
            {
                // The model's SetTooltipAlarmOCRPresetSetting requires a ref flag. Here it starts
                // false and its final value is dropped when the method returns.
                var configurationHasChanged = false;
                var item = new SettingAlarmPresetItem
                {
                    Title = string.Empty,
                    ImageThumbnail = null,
                    ContentText = OCRPastEventModel.SetTooltipAlarmOCRPresetSetting(ocrarmPreset, ref configurationHasChanged),
                    HasContent = true
                };

                itemData.Add(item);
            }

            return itemData;
        }

        /// <summary>
        /// One item with text from the custom model when there is at least one alarm type and
        /// CustomPastEventModel is set; otherwise an empty list.
        /// </summary>
        private List<SettingAlarmPresetItem> SetAlarmCustomPresetSetting(CustomAlarmItemPreset customAlarmPreset)
        {
            var itemData = new List<SettingAlarmPresetItem>();

            if (customAlarmPreset.AlarmType != null && customAlarmPreset.AlarmType.Count > 0 && CustomPastEventModel != null)
            {
                var item = new SettingAlarmPresetItem
                {
                    Title = string.Empty,
                    ImageThumbnail = null,
                    ContentText = CustomPastEventModel.SetTooltipAlarmCustomPresetSetting(customAlarmPreset),
                    HasContent = true
                };

                itemData.Add(item);
            }

            return itemData;
        }

        /// <summary>
        /// Mirrors the OCR helper: it requires at least one matching list ID and a
        /// ContainerPastEventModel, and discards the local change flag after the model call.
        /// </summary>
        private List<SettingAlarmPresetItem> SetAlarmContainerPresetSetting(ContainerAlarmItemPreset containerAlarmPreset)
        {
            var itemData = new List<SettingAlarmPresetItem>();

            if (containerAlarmPreset.MatchingListID != null && containerAlarmPreset.MatchingListID.Any() && ContainerPastEventModel != null)
            {
                var configurationHasChanged = false;
                var item = new SettingAlarmPresetItem
                {
                    Title = string.Empty,
                    ImageThumbnail = null,
                    ContentText = ContainerPastEventModel.SetTooltipAlarmContainerPresetSetting(containerAlarmPreset, ref configurationHasChanged),
                    HasContent = true
                };

                itemData.Add(item);
            }

            return itemData;
        }

        /// <summary>
        /// Passes the caller's ref flag straight through to the LPR model, so the flag changes only
        /// when the list is non-empty and LPRPastEventModel is set. Otherwise it keeps the value
        /// the caller seeded.
        /// </summary>
        private List<SettingAlarmPresetItem> SetAlarmLPRPresetSetting(LPRAlarmItemPreset lprAlarmPreset, ref bool lprAlarmConfigurationHasChanged)
        {
            var itemData = new List<SettingAlarmPresetItem>();

            if (lprAlarmPreset.MatchingListID != null && lprAlarmPreset.MatchingListID.Any() && LPRPastEventModel != null)
            {
                var item = new SettingAlarmPresetItem
                {
                    Title = string.Empty,
                    ImageThumbnail = null,
                    ContentText = LPRPastEventModel.SetTooltipAlarmLPRPresetSetting(lprAlarmPreset, ref lprAlarmConfigurationHasChanged),
                    HasContent = true
                };

                itemData.Add(item);
            }

            return itemData;
        }

        /// <summary>
        /// Builds the text locally and produces an item only when there is at least one alarm type
        /// and AIVMDPastEventModel is set.
        /// </summary>
        private List<SettingAlarmPresetItem> SetAlarmVCAPresetSetting(VCAAlarmItemPreset vCAAlarmPreset)
        {
            var itemData = new List<SettingAlarmPresetItem>();

            if (vCAAlarmPreset.AlarmType != null && vCAAlarmPreset.AlarmType.Count > 0 && AIVMDPastEventModel != null)
            {
                var item = new SettingAlarmPresetItem
                {
                    Title = string.Empty,
                    ImageThumbnail = null,
                    ContentText = string.Join(", ", vCAAlarmPreset.AlarmType.Select(x => x.VCAIdentifer).ToList()),
                    HasContent = true
                };

                itemData.Add(item);
            }

            return itemData;
        }

        /// <summary>
        /// Requires a non-empty MatchingListID and a VehiclePastEventModel. The ref flag is handed
        /// to the model, which may update it, and the caller copies it back onto the preset item.
        /// </summary>
        private List<SettingAlarmPresetItem> SetAlarmVehiclePresetSetting(VehicleAlarmItemPreset vehicleAlarmPreset, ref bool vehicleAlarmConfigurationHasChanged)
        {
            var itemData = new List<SettingAlarmPresetItem>();

            if (vehicleAlarmPreset.MatchingListID != null && vehicleAlarmPreset.MatchingListID.Count > 0 && VehiclePastEventModel != null)
            {
                var item = new SettingAlarmPresetItem
                {
                    Title = string.Empty,
                    ImageThumbnail = null,
                    ContentText = VehiclePastEventModel.SetTooltipAlarmVehiclePresetSetting(vehicleAlarmPreset, ref vehicleAlarmConfigurationHasChanged),
                    HasContent = true
                };

                itemData.Add(item);
            }

            return itemData;
        }

        /// <summary>
        /// Same conditions as the vehicle helper, using PeoplePastEventModel. The ref flag here
        /// ends up as the people section's show flag in the caller.
        /// </summary>
        private List<SettingAlarmPresetItem> SetAlarmPeoplePresetSetting(PeopleAlarmItemPreset peopleAlarmPreset, ref bool peopleAlarmConfigurationHasChanged)
        {
            var itemData = new List<SettingAlarmPresetItem>();

            if (peopleAlarmPreset.MatchingListID != null && peopleAlarmPreset.MatchingListID.Count > 0 && PeoplePastEventModel != null)
            {
                var item = new SettingAlarmPresetItem
                {
                    Title = string.Empty,
                    ImageThumbnail = null,
                    ContentText = PeoplePastEventModel.SetTooltipAlarmPeoplePresetSetting(peopleAlarmPreset, ref peopleAlarmConfigurationHasChanged),
                    HasContent = true
                };

                itemData.Add(item);
            }

            return itemData;
        }

        /// <summary>
        /// Can return zero, one or two items, in a fixed order: the watchlist image first, then the
        /// categories line. With neither a watchlist nor categories it returns an empty list, which
        /// the caller still wraps in a new, empty collection.
        /// </summary>
        private List<SettingAlarmPresetItem> SetAlarmFacePresetSetting(FaceAlarmItemPreset faceAlarmPreset)
        {
            var itemData = new List<SettingAlarmPresetItem>();

            SettingAlarmPresetItem item;

            // Adds an image-only item with no text, holding the thumbnail converted from the
            // stored Base64 watchlist string.
            if (faceAlarmPreset.Base64Watchlist != null && !string.IsNullOrEmpty(faceAlarmPreset.Base64Watchlist))
            {
                item = new SettingAlarmPresetItem
                {
                    Title = string.Empty,
                    ImageThumbnail = BaseViewModel.Base64ToImage(faceAlarmPreset.Base64Watchlist),
                    ContentText = string.Empty,
                    HasContent = true
                };

                itemData.Add(item);
            }

            // Adds a titled text item listing the category names; for example, categories Staff
            // and Visitor give the title "Categories : " and the text "Staff, Visitor".
            if (faceAlarmPreset.Categories != null && faceAlarmPreset.Categories.Count > 0)
            {
                item = new SettingAlarmPresetItem
                {
                    Title = "Categories : ",
                    ImageThumbnail = null,
                    ContentText = string.Join(", ", faceAlarmPreset.Categories),
                    HasContent = true
                };

                itemData.Add(item);
            }

            // The list is never null, so the caller's null checks on helper results always pass
            // and the property is always replaced.
            return itemData;
        }
    }
}
