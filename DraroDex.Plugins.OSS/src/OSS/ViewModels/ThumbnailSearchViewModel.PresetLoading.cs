/*
 * Builds, persists and reloads search presets and turns the current search state into a thumbnail
 * search request. SetPresetByPresetName copies the date, camera and per-type filter settings into
 * a new UserPresetData, and LoadPreset reads saved presets from an XML file back into
 * FilterSearchModel.PresetList. IsConfigurationHasChanged decides whether a loaded preset can
 * still be used with the search sections shown now. GetFilterExportLPR and IsShowFilter help
 * describe a preset's filters. CreateThumbnailSearchRequest fills the date, time-slot and sort
 * fields, then hands the request to one builder per detection type.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Request.Models;
using DraroDex.Plugins.OSS.Domain.Request.ThumbnailRequest;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Models.Class.SearchInterest;
using DraroDex.Plugins.OSS.ViewModels.CameraSearch;
using DraroDex.Plugins.OSS.ViewModels.Container;
using DraroDex.Plugins.OSS.ViewModels.FaceSearch;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.ViewModels
{
    public partial class ThumbnailSearchViewModel : AIPluginViewModel, IDisposable
    {
        /// <summary>
        /// Appends one line per set LPR filter value to filterBuilder and returns the same builder.
        /// Nothing is added unless the LPR preset exists, its filter is turned on and it has
        /// LPRItems. Each line starts with three non-breaking-space entities as indentation, so the
        /// text is meant for HTML output.
        /// </summary>
        private StringBuilder GetFilterExportLPR(StringBuilder filterBuilder, PresetItemViewModel filterExportItem)
        {
            if (filterExportItem.PresetData.LPRPreset != null && filterExportItem.PresetData.LPRPreset.IsFilterControlTurnOn)
            {
                if (filterExportItem.PresetData.LPRPreset.LPRItems != null)
                {
                    // The HTML entity is used for indentation because plain leading spaces would
                    // collapse in HTML.
                    var space = "&nbsp;";
                    filterBuilder.Append(Environment.NewLine);
                    var lprItemsData = filterExportItem.PresetData.LPRPreset;
                    // Text values are stored as key/value items, so each field is found by its key
                    // and only the first match is used.
                    var licensePlate = lprItemsData.LPRItems.Where(x => "licenseplate".Equals(x.KeyValue)).FirstOrDefault();
                    if (licensePlate != null)
                        filterBuilder.Append(space).Append(space).Append(space).Append(Properties.Resources.LicensePlateTitle + ": ").Append(licensePlate.ValueText).Append(Environment.NewLine);
                    var country = lprItemsData.LPRItems.Where(x => "country_code".Equals(x.KeyValue)).FirstOrDefault();
                    if (country != null)
                    {
                        // The issuing-entity item is only shown next to the country. It is used
                        // only when the lower-cased country text is in
                        // AppConstant.CountryNameSupport.
                        var state = lprItemsData.LPRItems.Where(x => "issuing_entity".Equals(x.KeyValue)).FirstOrDefault();
                        // For a listed country with a state item, the output looks like
                        // "CountryState: X/ Y". Otherwise only the country text is shown, under
                        // the LPR country title.
                        if (AppConstant.CountryNameSupport.Any(x => x.Equals(country.ValueText.ToLower())) && state != null)
                            filterBuilder.Append(space).Append(space).Append(space).Append(Properties.Resources.CountryState + ": ").Append(country.ValueText + "/ " + state.ValueText).Append(Environment.NewLine);
                        else
                            filterBuilder.Append(space).Append(space).Append(space).Append(Properties.Resources.LPRCountryTitle + ": ").Append(country.ValueText).Append(Environment.NewLine);
                    }
                    // Direction codes are turned into localized labels and unknown codes are
                    // skipped. The direction line is still written when none of the codes is
                    // known, with an empty value.
                    if (lprItemsData.SelectedDirections != null && lprItemsData.SelectedDirections.Any())
                    {
                        var listDirection = new List<string>();
                        foreach (var item in lprItemsData.SelectedDirections)
                        {
                            switch (item)
                            {
                                case "towards":
                                    listDirection.Add(Properties.Resources.LPRTowardsIn);
                                    break;
                                case "away":
                                    listDirection.Add(Properties.Resources.LPRAwayOut);
                                    break;
                                case "stopped":
                                    listDirection.Add(Properties.Resources.LPRStopped);
                                    break;

                                default:
                                    break;
                            }
                        }
                        filterBuilder.Append(space).Append(space).Append(space).Append(Properties.Resources.LPRDirectionTitle + ": ").Append(string.Join(", ", listDirection)).Append(Environment.NewLine);
                    }

                    // Vehicle-type codes are turned into localized labels in the order they were
                    // selected. Unlike the direction line, this line is left out when no code maps
                    // to a label.
                    if (lprItemsData.SelectedItems != null)
                    {
                        var listVehicleType = new List<string>();
                        foreach (var item in lprItemsData.SelectedItems)
                        {
                            switch (item)
                            {
                                case "car":
                                    listVehicleType.Add(Properties.Resources.VehicleCarName);
                                    break;
                                case "van":
                                    listVehicleType.Add(Properties.Resources.VanVehicleName);
                                    break;
                                case "mini-van":
                                    listVehicleType.Add(Properties.Resources.MiniVan);
                                    break;
                                case "suv":
                                    listVehicleType.Add(Properties.Resources.VehicleSUVName);
                                    break;
                                case "truck":
                                    listVehicleType.Add(Properties.Resources.VehicleTruckName);
                                    break;
                                case "bus":
                                    listVehicleType.Add(Properties.Resources.VehicleBusName);
                                    break;
                                case "pickup":
                                    listVehicleType.Add(Properties.Resources.VehiclePickUpTruckName);
                                    break;
                                case "motorcycle":
                                    listVehicleType.Add(Properties.Resources.MotorcycleVehicleName);
                                    break;

                                default:
                                    break;
                            }
                        }
                        if (listVehicleType.Count > 0)
                            filterBuilder.Append(space).Append(space).Append(space).Append(Properties.Resources.VehicleType + ": ").Append(string.Join(", ", listVehicleType)).Append(Environment.NewLine);
                    }
                    // Each colour is written as an HTML colour image from ReportUtils, with its
                    // name's first letter upper-cased. The images are separated by non-breaking
                    // spaces.
                    if (lprItemsData.SelectedItemColors != null && lprItemsData.SelectedItemColors.Any())
                    {
                        var vehicleColorTextBuilder = new StringBuilder();
                        foreach (var colorName in lprItemsData.SelectedItemColors)
                        {
                            vehicleColorTextBuilder.Append(ReportUtils.CreateHtmlImageColor(Utilities.FirstCharToUpper(colorName), false, true)).Append(space);
                        }
                        filterBuilder.Append(space).Append(space).Append(space).Append(Properties.Resources.LPRVehicleColorTitle + ": ").Append(vehicleColorTextBuilder.ToString()).Append(Environment.NewLine);
                    }
                    var brand = lprItemsData.LPRItems.Where(x => "vehicle_brand".Equals(x.KeyValue)).FirstOrDefault();
                    if (brand != null)
                    {
                        filterBuilder.Append(space).Append(space).Append(space).Append(Properties.Resources.LPRVehicleBrandTitle + ": ").Append(brand.ValueText).Append(Environment.NewLine);
                    }
                    var model = lprItemsData.LPRItems.Where(x => "vehicle_model".Equals(x.KeyValue)).FirstOrDefault();
                    if (model != null)
                    {
                        filterBuilder.Append(space).Append(space).Append(space).Append(Properties.Resources.LPRVehicleModelTitle + ": ").Append(model.ValueText).Append(Environment.NewLine);
                    }
                    // The string flag ColorOnlyImage must be exactly "yes" to add the
                    // colour-image-only line; any other value adds nothing.
                    if ("yes".Equals(lprItemsData.ColorOnlyImage))
                    {
                        filterBuilder.Append(space).Append(space).Append(space).Append(Properties.Resources.AdditionalFilterTitle + ": ").Append(Properties.Resources.DisplayTextWithColorImageOnly).Append(Environment.NewLine);
                    }
                }
            }

            return filterBuilder;
        }
        /// <summary>
        /// Tells whether a detection type's filter should be shown for a preset. It is true when
        /// that section's preset setting is shown or its filter is turned on. Genesis is matched to
        /// the OCR preset, and any other system type gives false.
        /// </summary>
        private bool IsShowFilter(PresetItemViewModel filterExportItem, Constants.SystemType systemType)
        {
            switch (systemType)
            {
                case Constants.SystemType.Face:
                    return filterExportItem.IsShowFacePresetSetting || filterExportItem.PresetData.FacePreset.IsFilterControlTurnOn;

                case Constants.SystemType.People:
                    return filterExportItem.IsShowPeoplePresetSetting || filterExportItem.PresetData.PeoplePreset.IsFilterControlTurnOn;

                case Constants.SystemType.Vehicle:
                    return filterExportItem.IsShowVehiclePresetSetting || filterExportItem.PresetData.VehiclePreset.IsFilterControlTurnOn;

                case Constants.SystemType.LPR:
                    return filterExportItem.IsShowLPRPresetSetting || filterExportItem.PresetData.LPRPreset.IsFilterControlTurnOn;

                case Constants.SystemType.Genesis:
                    return filterExportItem.IsShowOCRPresetSetting || filterExportItem.PresetData.OCRPreset.IsFilterControlTurnOn;

                case Constants.SystemType.Container:
                    return filterExportItem.IsShowContainerPresetSetting || filterExportItem.PresetData.ContainerPreset.IsFilterControlTurnOn;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Captures the current search state as a new preset with a fresh GUID. For the latest
        /// search condition, dates and cameras are always included; otherwise they depend on
        /// FilterSearchModel's include flags. Every detection section records whether it is
        /// visible. Only visible sections whose model exists add their own settings.
        /// </summary>
        private UserPresetData SetPresetByPresetName(string presetName, bool isLastestSearchCondition)
        {
            var userPreset = new UserPresetData()
            {
                PresetID = Guid.NewGuid().ToString(),
                PresetName = presetName,
                LatestSearchCondition = isLastestSearchCondition
            };
            // The date range and the time-slot flag are copied as they are now, so later changes
            // to DateSearch do not affect the preset.
            if (FilterSearchModel.IsIncludeDateTime || isLastestSearchCondition)
            {
                userPreset.IncludeDatetime = "yes";
                userPreset.DatetimePreset.DateFrom = DateSearch.DateFrom;
                userPreset.DatetimePreset.DateTo = DateSearch.DateTo;
                userPreset.TimeSlotPreset = DateSearch.IsCheckedTimeSlot;
            }

            if (FilterSearchModel.IsIncludeCameras || isLastestSearchCondition)
            {
                userPreset.IncludeCamera = "yes";
                if (CameraSearchModel != null && CameraSearchModel.Servers != null)
                {
                    foreach (var serverItem in CameraSearchModel.Servers)
                    {
                        foreach (var cameraItem in serverItem.CameraInfo)
                        {
                            // IsChecked is cast from a nullable bool, so a camera whose checked
                            // state is null throws here instead of being skipped.
                            if ((bool)cameraItem.IsChecked)
                            {
                                var cameraSelectPreset = new CameraItemSelectPreset();
                                cameraSelectPreset.CameraID = cameraItem.CameraId;
                                cameraSelectPreset.ServerID = cameraItem.ServerId;
                                cameraSelectPreset.CameraName = cameraItem.CameraName;
                                cameraSelectPreset.ServerName = serverItem.ServerName;

                                // Interest-area cells are saved only for a camera that has at
                                // least one drawn area. Other cameras keep the preset's default
                                // cell values.
                                if (InterestAreaSearchModel != null)
                                {
                                    var interestAreaCamera = InterestAreaSearchModel.Cameras.FirstOrDefault(x => x.CameraID == cameraItem.CameraId);
                                    if (interestAreaCamera != null && interestAreaCamera.Areas != null && interestAreaCamera.Areas.Count > 0)
                                    {
                                        cameraSelectPreset.ActiveCells = interestAreaCamera.DragAreaActiveCell;
                                        cameraSelectPreset.HorizontalCells = interestAreaCamera.RatiosType;
                                    }
                                }
                                userPreset.CameraSelectPreset.Add(cameraSelectPreset);
                            }
                        }
                    }
                }
            }

            // Visibility is recorded even for hidden sections. IsConfigurationHasChanged later
            // compares it with the sections shown at load time.
            userPreset.FacePreset.IsFilterControlVisible = IsShowFaceSearch;
            if (IsShowFaceSearch && FaceSearchModel != null)
            {
                userPreset.FacePreset.IsFilterControlTurnOn = FaceSearchModel.IsOnFilterItem;
                // The preset is passed by ref, so each search model writes its section into the
                // same object. The face turn-on flag is set before this call, while the other
                // sections set theirs after.
                FaceSearchModel.AddNewPresetFaceSearch(ref userPreset);
            }

            userPreset.PeoplePreset.IsFilterControlVisible = IsShowPeopleSearch;
            if (IsShowPeopleSearch && PeopleSearchModel != null)
            {
                PeopleSearchModel.AddNewPresetPeopleSearch(ref userPreset);
                userPreset.PeoplePreset.IsFilterControlTurnOn = PeopleSearchModel.IsOnFilterItem;
            }

            userPreset.VehiclePreset.IsFilterControlVisible = IsShowVehicleSearch;
            if (IsShowVehicleSearch && VehicleSearchModel != null)
            {
                VehicleSearchModel.AddNewPresetVehicleSearch(ref userPreset);
                userPreset.VehiclePreset.IsFilterControlTurnOn = VehicleSearchModel.IsOnFilterItem;
            }

            if (InterestAreaSearchModel != null && InterestAreaSearchModel.Cameras != null)
            {
                // Region-of-interest data is added whenever the interest-area model has cameras,
                // even when cameras are not included. The include-cameras flag is passed on so the
                // model can decide.
                InterestAreaSearchModel.AddNewPresetRegionOfInterest(userPreset, FilterSearchModel.IsIncludeCameras);
            }

            userPreset.LPRPreset.IsFilterControlVisible = IsShowLPRSearch;
            if (IsShowLPRSearch && LPRSearchModel != null)
            {
                LPRSearchModel.AddNewPresetLPRSearch(ref userPreset);
                userPreset.LPRPreset.IsFilterControlTurnOn = LPRSearchModel.IsOnFilterItem;
            }
            userPreset.OCRPreset.IsFilterControlVisible = IsShowOCRSearch;

            if (IsShowOCRSearch && OCRSearchModel != null)
            {
                OCRSearchModel.AddNewPresetOCRSearch(ref userPreset);
                userPreset.OCRPreset.IsFilterControlTurnOn = OCRSearchModel.IsOnFilterItem;
            }

            userPreset.ContainerPreset.IsFilterControlVisible = IsShowContainerSearch;

            if (IsShowContainerSearch && ContainerSearchModel != null)
            {
                ContainerSearchModel.AddNewPresetContainerSearch(ref userPreset);
                userPreset.ContainerPreset.IsFilterControlTurnOn = ContainerSearchModel.IsOnFilterItem;
            }

            return userPreset;
        }

        /// <summary>
        /// Adds the current user's saved presets from PresetSetting.xml in the temporary directory
        /// to FilterSearchModel.PresetList. A missing file, no entries or no current user leaves
        /// the list unchanged. Any exception is only logged, so presets added before the failure
        /// stay in the list.
        /// </summary>
        public void LoadPreset()
        {
            try
            {
                Stream fs;
                string pathFileStr = Utilities.GetTemproraryFileDirectory() + "\\PresetSetting.xml";
                if (!File.Exists(pathFileStr))
                {
                    return;
                }
                // The file holds a list of PluginInfo records, and each record's CharData is a
                // JSON PresetSetting with presets grouped by user name.
                XmlSerializer reader = new XmlSerializer(typeof(List<PluginInfo>));
                using (fs = File.OpenRead(pathFileStr))
                {
                    var modelListTmp = (List<PluginInfo>)reader.Deserialize(fs);
                    fs.Close();
                    if (modelListTmp != null && modelListTmp.Count > 0)
                    {
                        // Without a logged-in user no preset can be matched, so loading stops
                        // before any JSON is read.
                        if (DraroDexFactory.GetCurrentUser() == null) return;
                        foreach (var model in modelListTmp)
                        {
                            var presetSettings = JsonConvert.DeserializeObject<PresetSetting>(model.CharData);
                            // The user entry is matched by exact, case-sensitive user name, and
                            // entries without a name are ignored.
                            var presetSetting =
                                presetSettings
                                .UserList
                                .FirstOrDefault(x => !string.IsNullOrEmpty(x.Username) && x.Username.Equals(DraroDexFactory.GetCurrentUser().UserName));
                            if (presetSetting != null)
                            {
                                foreach (var userPreset in presetSetting.PresetData)
                                {
                                    // Loading stops once the list already holds more than 11
                                    // presets that are not the latest search condition. This caps
                                    // named presets at 12; for example, with 12 already present,
                                    // the rest of this user's presets are not read.
                                    if (FilterSearchModel.PresetList.Count(a => !a.IsLatestSearchCondition) > 11)
                                    {
                                        break;
                                    }
                                    else if (string.IsNullOrEmpty(userPreset.PresetName))
                                    {
                                        // An unnamed preset ends the loop, so presets after it in
                                        // the same user's list are not loaded either.
                                        break;
                                    }
                                    // Names are compared trimmed and lower-cased, so " Night " and
                                    // "night" count as duplicates and only the first one loaded is
                                    // kept.
                                    if (!FilterSearchModel.PresetList.Any(a => a.PresetName.Trim().ToLower() == userPreset.PresetName.Trim().ToLower()))
                                    {
                                        var presetItemModel = new PresetItemViewModel
                                        {
                                            PresetName = userPreset.LatestSearchCondition ? Properties.Resources.LatestSearchCondition : userPreset.PresetName,
                                            PresetId = userPreset.PresetID,
                                            PresetData = userPreset,
                                            IsLatestSearchCondition = userPreset.LatestSearchCondition
                                        };
                                        // The tooltip is set before the enable check, because
                                        // IsConfigurationHasChanged reads CameraNotFoundTooltip on
                                        // the same item.
                                        FilterSearchModel.SetTooltipForPresetItem(presetItemModel);
                                        presetItemModel.IsEnablePresetSettingItem = IsConfigurationHasChanged(presetItemModel);
                                        FilterSearchModel.PresetList.Add(presetItemModel);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Returns true when the preset can be applied as it is. It returns false when the item has
        /// a camera-not-found tooltip, or when any section visible at save time is hidden now. For
        /// example, a preset saved with LPR visible is disabled while IsShowLPRSearch is false.
        /// Null visibility counts as not visible.
        /// </summary>
        public bool IsConfigurationHasChanged(PresetItemViewModel presetItem)
        {
            var isEnablePresetSettingItem = true;

            if (!string.IsNullOrEmpty(presetItem.CameraNotFoundTooltip))
            {
                isEnablePresetSettingItem = false;
            }
            else
            {
                if (presetItem.PresetData.PeoplePreset.IsFilterControlVisible.GetValueOrDefault() && !IsShowPeopleSearch
                    || presetItem.PresetData.VehiclePreset.IsFilterControlVisible.GetValueOrDefault() && !IsShowVehicleSearch
                    || presetItem.PresetData.FacePreset.IsFilterControlVisible.GetValueOrDefault() && !IsShowFaceSearch
                    || presetItem.PresetData.LPRPreset.IsFilterControlVisible.GetValueOrDefault() && !IsShowLPRSearch
                    || presetItem.PresetData.OCRPreset.IsFilterControlVisible.GetValueOrDefault() && !IsShowOCRSearch
                    || presetItem.PresetData.ContainerPreset.IsFilterControlVisible.GetValueOrDefault() && !IsShowContainerSearch)
                {
                    isEnablePresetSettingItem = false;
                }
            }

            return isEnablePresetSettingItem;
        }

        /// <summary>
        /// Fills request with the search window, optional daily time slot, sort settings and the
        /// per-type detection criteria. All times are sent in UTC as "yyyy-MM-dd HH:mm:ss",
        /// formatted with the invariant culture.
        /// </summary>
        public void CreateThumbnailSearchRequest(ref ThumbnailSearchRequest request, string serverName, bool isChangeSortSearch = false, bool isChangeDisplayModeSearch = false)
        {
            if (!IsQuickSearchDate)
            {
                request.DateFrom = DateSearch.DateFrom.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                request.DateTo = DateSearch.DateTo.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
            else
            {
                // Quick search ignores the picked dates. It runs from the start of
                // SelectedTimeRange up to the current time.
                request.DateFrom = Utilities.GetStartDateByTimeRange(SelectedTimeRange).ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                request.DateTo = DateTime.Now.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }

            if (DateSearch.IsCheckedTimeSlot)
            {
                // The time slot is built from DateSearch's dates even in quick-search mode. It
                // keeps only hour and minute in UTC as "HHmm"; for example, local 08:05 at UTC+2
                // becomes "0605", repeated daily.
                request.SectionPeriodicity = new SectionPeriodicity();
                request.SectionPeriodicity.TimeFrom = $"{DateSearch.DateFrom.ToUniversalTime().Hour.ToString("D2")}{DateSearch.DateFrom.ToUniversalTime().Minute.ToString("D2")}";
                request.SectionPeriodicity.TimeTo = $"{DateSearch.DateTo.ToUniversalTime().Hour.ToString("D2")}{DateSearch.DateTo.ToUniversalTime().Minute.ToString("D2")}";
                // nameof gives the enum member's name, "daily", as the pattern string without
                // reading the enum value.
                request.SectionPeriodicity.Pattern = nameof(PeriodicityType.daily);
            }

            // Sort and display-mode fields are set before the detection criteria and do not depend
            // on them.
            CreateSortItemSearchRequest(ref request, isChangeSortSearch, isChangeDisplayModeSearch);

            // isFilterSearch is true when no visible section has its filter turned on; every
            // builder below then runs. Any section that is shown has its model dereferenced here,
            // so a shown section must have a non-null model.
            var isFilterSearch = !(IsShowFaceSearch && FaceSearchModel.IsOnFilterItem)
                                && !(IsShowPeopleSearch && PeopleSearchModel.IsOnFilterItem)
                                && !(IsShowVehicleSearch && VehicleSearchModel.IsOnFilterItem)
                                && !(IsShowLPRSearch && LPRSearchModel.IsOnFilterItem)
                                && !(IsShowOCRSearch && OCRSearchModel.IsOnFilterItem)
                                && !(IsShowContainerSearch && ContainerSearchModel.IsOnFilterItem);
            // When some filter is on, only the types whose model has IsOnFilterItem set are added.
            // For example, with only the face filter on, just CreateFaceSearchRequest runs. This
            // check ignores visibility, so a hidden model with its flag set is still added.
            if ((FaceSearchModel != null && FaceSearchModel.IsOnFilterItem) || isFilterSearch)
            {
                CreateFaceSearchRequest(ref request, serverName);
            }

            if ((PeopleSearchModel != null && PeopleSearchModel.IsOnFilterItem) || isFilterSearch)
            {
                CreatePeopleSearchRequest(ref request, serverName);
            }

            if ((VehicleSearchModel != null && VehicleSearchModel.IsOnFilterItem) || isFilterSearch)
            {
                CreateVehicleSearchRequest(ref request, serverName);
            }

            if ((LPRSearchModel != null && LPRSearchModel.IsOnFilterItem) || isFilterSearch)
            {
                CreateLPRDetectionSearchRequest(ref request, serverName);
            }

            if ((OCRSearchModel != null && OCRSearchModel.IsOnFilterItem) || isFilterSearch)
            {
                CreateOCRDetectionSearchRequest(ref request, serverName);
            }

            if ((ContainerSearchModel != null && ContainerSearchModel.IsOnFilterItem) || isFilterSearch)
            {
                // All builders share the same request by ref, and each adds its own detection
                // type's criteria.
                CreateContainerDetectionSearchRequest(ref request, serverName);
            }
        }
    }
}
