/*
 * Backs the license-plate-recognition filter panel. It builds a flat list of selectable filter
 * entries (LPRFilterData) from the options of an LPRParam and keeps that list in step with
 * LPRParam through events. It also turns the current selections into a thumbnail search request,
 * or into a saved user preset and back again. AddHandlerLPRParamSearch has to run first, because
 * it creates LPRParam, subscribes to its three events and fills LPRFilterData; several other
 * methods dereference LPRParam. Changes flow from LPRParam events into LPRParamDataItemChanged and
 * UpdateLPRParams, while ClearFeatureItemSelected and ResetValueToDefault push deselections back
 * into LPRParam. Most public methods catch and log exceptions instead of throwing them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Request.ThumbnailRequest;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Models.Parameter;
using DraroDex.Plugins.OSS.ViewModels.FeatureItem;
using DraroDex.Plugins.OSS.ViewModels.FeatureParam;
using DraroDex.Plugins.OSS.Views;
using Application = System.Windows.Application;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// IsMouseEnter, IsOnFilterItem, IsDisplayFilterItemSelected and ResetDefaultConfig are not
    /// declared here, so they come from ParentFilterControlViewModel; this class only sets or calls
    /// them.
    /// </summary>
    public class LPRSearchViewModel : ParentFilterControlViewModel, IDisposable
    {
        #region Properties

        // Filter Data
        private ObservableCollection<LPRFilterDataItem> _LPRFilterData;
        /// <summary>
        /// Every command is built in the constructor with a CanExecute that always returns true, so
        /// none of them ever disables its bound control.
        /// </summary>
        public ICommand SectionLPRPreviewMouseLeftButtonUpCommand { get; set; }
        public ICommand LPRFilterMouseEnterCommand { get; set; }

        public ICommand LPRFilterMouseLeaveCommand { get; set; }

        public ICommand LPREventPopupKeyDownCommand { get; set; }

        public ICommand ClosePopupCommand { get; set; }

        public ICommand CloseLPRFilterDataCommand { get; set; }
        public ICommand ClearAllFilterCommand { get; set; }

        /// <summary>
        /// Plain auto-property with no change notification. ResetValueToDefault sets it to the
        /// total number of entries, while LPRParamDataItemChanged sets it to the number of entries
        /// with Selected set.
        /// </summary>
        public int SelectedFilterItemCount { get; set; }

        public ObservableCollection<LPRFilterDataItem> LPRFilterData
        {
            get => _LPRFilterData;
            // Replacing the whole collection raises PropertyChanged; additions and removals inside
            // it are reported by the ObservableCollection itself.
            set
            {
                _LPRFilterData = value;
                OnPropertyChanged(nameof(LPRFilterData));
            }
        }

        private LPRParam _LPRParam;

        /// <summary>
        /// Stays null until AddHandlerLPRParamSearch creates it. ClearFeatureItemSelected,
        /// RestorePresetLPRSearch and LPRParamDataItemChanged use it without a null check, so that
        /// call must come first.
        /// </summary>
        public LPRParam LPRParam
        {
            get => _LPRParam;
            set
            {
                _LPRParam = value;
                OnPropertyChanged(nameof(LPRParam));
            }
        }

        private bool _IsLPRPopupOpen;

        /// <summary>
        /// Open state of the filter popup; Escape, ClosePopup and ValidateLicensePlate change it.
        /// </summary>
        public bool IsLPRPopupOpen
        {
            get => _IsLPRPopupOpen;
            set
            {
                _IsLPRPopupOpen = value;
                OnPropertyChanged(nameof(IsLPRPopupOpen));
            }
        }

        #endregion

        #region Constructor
        public LPRSearchViewModel()
        {
            // The parameter is forwarded as-is; SectionLPR_PreviewMouseLeftButtonUp casts it to a
            // Button and raises Click on it.
            SectionLPRPreviewMouseLeftButtonUpCommand = new RelayCommand<Object>(param => true, SectionLPR_PreviewMouseLeftButtonUp);
            LPRFilterMouseEnterCommand = new RelayCommand<Object>(param => true, param => { IsMouseEnter = true; });
            LPRFilterMouseLeaveCommand = new RelayCommand<Object>(param => true, param => { IsMouseEnter = false; });
            LPREventPopupKeyDownCommand = new RelayCommand<Object>(param => true, LPREventPopup_KeyDown);
            ClosePopupCommand = new RelayCommand<Object>(param => true, ClosePopup);
            CloseLPRFilterDataCommand = new RelayCommand<Object>(param => true, CloseLPRFilterData);
            // Passes isDeselectAll = true to ResetValueToDefault, which forwards the flag to
            // ResetDefaultConfig before clearing the LPR selections.
            ClearAllFilterCommand = new RelayCommand<Object>((param) => true, (param) => ResetValueToDefault(true));
            // The backing field is assigned directly, so no PropertyChanged fires during
            // construction; AddHandlerLPRParamSearch later appends to this same instance.
            if (_LPRFilterData == null) 
                _LPRFilterData = new ObservableCollection<LPRFilterDataItem>();
        }

        #endregion

        #region Functionals

        /// <summary>
        /// Only check LPR Event Filter item
        /// </summary>
        public void CheckLPREventFilterStatus()
        {
            // One-way switch: this method only ever sets IsOnFilterItem to true and never turns it
            // back off.
            if (IsOnFilterItem == false)
            {
                IsOnFilterItem = true;
            }
        }

        /// <summary>
        /// Clear status LPR Event Filter item
        /// </summary>
        /// <param name="itemSelected"></param>
        public void ClearFeatureItemSelected(FilterDataItem itemSelected)
        {
            // Undoes the selection of one filter entry in LPRParam by matching its Category and
            // ValueText against LPRParam's lists. A null item or a null LPRParam throws inside the
            // try, and the exception is only logged.
            try
            {
                switch (itemSelected.Category)
                {
                    case Constants.FeatureCategory.LPRBrand:
                        // Brand entries are matched on DisplayText, because
                        // AddHandlerLPRParamSearch and UpdateLPRParams store a brand's display
                        // text as the entry's ValueText.
                        if (LPRParam.VehicleBrands.Any(p => p.DisplayText == itemSelected.ValueText))
                        {
                            LPRParam.SelectVehicleBrand = null;
                        }

                        // Key strings such as vehicle_brand mark a free-text entry, so removing
                        // one clears the typed text rather than a list selection.
                        if ("vehicle_brand".Equals(itemSelected.ValueText))
                        {
                            LPRParam.VehicleBrandText = string.Empty;
                        }

                        break;
                    case Constants.FeatureCategory.LPRModel:
                        if (LPRParam.VehicleModels.Any(p => p.ValueText == itemSelected.ValueText))
                        {
                            LPRParam.SelectVehicleModel = null;
                        }

                        if ("vehicle_model".Equals(itemSelected.ValueText))
                        {
                            LPRParam.VehicleModelText = string.Empty;
                        }

                        break;
                    case Constants.FeatureCategory.LPRType:
                        foreach (VehicleTypeItem itemLPR in LPRParam.VehicleTypeList)
                        {
                            if (itemLPR.ValueRequest.Equals(itemSelected.ValueText))
                            {
                                itemLPR.IsSelect = false;
                            }
                        }

                        break;
                    case Constants.FeatureCategory.LPRColor:

                        foreach (VehicleColorItem itemColorLPR in LPRParam.VehicleColorList)
                        {
                            if (itemColorLPR.ValueRequest.Equals(itemSelected.ValueText))
                            {
                                // With similar colors included, removing one color switches the
                                // option off for all colors. It also deselects every color whose
                                // DisplayStr appears in this color's VehicleSimilarColors, then
                                // deselects the color itself below.
                                if (LPRParam.IsIncludedSimilar)
                                {
                                    LPRParam.IsIncludedSimilar = false;

                                    foreach (var similarColor in itemColorLPR.VehicleSimilarColors)
                                    {
                                        foreach (VehicleColorItem similarColorItem in LPRParam.VehicleColorList)
                                        {
                                            if (similarColor.Equals(similarColorItem.DisplayStr))
                                            {
                                                similarColorItem.IsSelect = false;
                                            }
                                        }
                                    }
                                }

                                itemColorLPR.IsSelect = false;
                            }
                        }

                        break;
                    case Constants.FeatureCategory.Country:
                        // Removing the country also clears the state, both as a list selection and
                        // as free text, since a state is only sent together with a country.
                        if (LPRParam.Countries.Any(p => p.ValueText == itemSelected.ValueText))
                        {
                            LPRParam.SelectCountry = null;
                            LPRParam.SelectState = null;
                        }

                        if ("country_code".Equals(itemSelected.ValueText))
                        {
                            LPRParam.CountryText = string.Empty;
                            LPRParam.StateText = string.Empty;
                        }

                        break;
                    case Constants.FeatureCategory.State:
                        if (LPRParam.States.Any(p => p.ValueText == itemSelected.ValueText))
                        {
                            LPRParam.SelectState = null;
                        }

                        if ("issuing_entity".Equals(itemSelected.ValueText))
                        {
                            LPRParam.StateText = String.Empty;
                        }
                        break;
                    case Constants.FeatureCategory.OtherType:
                        // OtherType groups directions, the license plate and the color-image-only
                        // flag, so the value is tested against the direction list first and then
                        // against the two fixed keys.
                        foreach (var directionItem in LPRParam.DirectionItems)
                        {
                            if (directionItem.DirectionValue.Equals(itemSelected.ValueText))
                            {
                                directionItem.IsCheckedDirection = false;
                            }
                        }

                        switch (itemSelected.ValueText)
                        {
                            case "blackwhiteimageonly":
                                LPRParam.IsColorImageOnly = false;
                                break;
                            case "licenseplate":
                                // Clearing the plate text leaves nothing for
                                // SetParameterSearchRequest to send, because it skips blank
                                // plates.
                                LPRParam.LicensePlate = string.Empty;
                                break;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod()?.Name);
            }
        }

        public void ResetValueToDefault(bool isDeselectAll = false)
        {
            try
            {
                // When LPRParam is null, the whole block is skipped and only DisplayLPRFilterData
                // runs.
                if (LPRParam != null)
                {
                    // ResetDefaultConfig receives the same isDeselectAll flag and runs before any
                    // LPR-specific clearing.
                    ResetDefaultConfig(isDeselectAll);

                    //FilterItemCount
                    SelectedFilterItemCount = LPRFilterData.Count();

                    //Similar
                    foreach (var colorFilterItem in LPRFilterData)
                    {
                        // Similar-color inclusion is switched off on every entry, selected or not.
                        colorFilterItem.IncludeSimilarColor = false;
                    }

                    //Vehicle Type List
                    foreach (var typeLPR in LPRParam.VehicleTypeList)
                    {
                        typeLPR.IsSelect = false;
                    }

                    //VehicleColorList List
                    foreach (var colorItem in LPRParam.VehicleColorList)
                    {
                        colorItem.IsSelect = false;
                    }

                    //DirectionItems List
                    foreach (var directionItem in LPRParam.DirectionItems)
                    {
                        directionItem.IsCheckedDirection = false;
                    }

                    // Country, brand and model are reset both as list selections and as free text,
                    // so SetParameterSearchRequest has neither source to send for them afterwards.
                    LPRParam.IsColorImageOnly = false;
                    LPRParam.SelectCountry = null;
                    LPRParam.SelectState = null;
                    LPRParam.SelectVehicleBrand = null;
                    LPRParam.SelectVehicleModel = null;
                    LPRParam.LicensePlate = string.Empty;
                    LPRParam.CountryText = string.Empty;
                    LPRParam.VehicleBrandText = string.Empty;
                    LPRParam.VehicleModelText = string.Empty;
                }

                // Runs even when LPRParam is null, so IsDisplayFilterItemSelected is refreshed in
                // either case.
                DisplayLPRFilterData();
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod()?.Name);
            }
        }

        // Set state Display Filter data LPR
        private void DisplayLPRFilterData()
        {
            // IsDisplayFilterItemSelected is true only when at least one entry has Selected set; a
            // null list gives false.
            IsDisplayFilterItemSelected = LPRFilterData != null && LPRFilterData.Where(a => a.Selected).Any();
            int selectedItem = this.SelectedFilterItemCount;
            int itemCount = LPRFilterData.Count;
        }

        /// <summary>
        /// Writes the current LPRParam selections into the preset passed by reference. Nothing is
        /// written when LPRFilterData is null or empty, and the preset then keeps its earlier
        /// contents.
        /// </summary>
        public void AddNewPresetLPRSearch(ref UserPresetData userPresetData)
        {
            try
            {
                if (LPRFilterData != null && LPRFilterData.Count > 0)
                {
                    // LPRItems is cleared and refilled below. SelectedItems and SelectedItemColors
                    // are cleared here and later replaced by newly built lists.
                    userPresetData.LPRPreset.LPRItems.Clear();
                    userPresetData.LPRPreset.SelectedItems.Clear();
                    userPresetData.LPRPreset.SelectedItemColors.Clear();
                    if (LPRParam != null)
                    {
                        if (!string.IsNullOrWhiteSpace(LPRParam.LicensePlate))
                        {
                            // Each LPRItem pairs a localized title with the value and with a
                            // KeyValue that RestorePresetLPRSearch switches on.
                            userPresetData.LPRPreset.LPRItems.Add(new LPRItem()
                            {
                                DisplayText = Properties.Resources.LicensePlateTitle,
                                ValueText = LPRParam.LicensePlate,
                                KeyValue = "licenseplate"
                            });
                        }

                        if (LPRParam.SelectCountry != null)
                        {
                            // A list-selected country is stored by DisplayText, because
                            // RestorePresetLPRSearch looks countries up by DisplayText.
                            userPresetData.LPRPreset.LPRItems.Add(new LPRItem()
                            {
                                DisplayText = Properties.Resources.LPRCountryTitle,
                                ValueText = LPRParam.SelectCountry.DisplayText,
                                KeyValue = "country_code"
                            });

                            string countryCode = LPRParam.SelectCountry.ValueText.ToLower() ?? "";
                            // A state is saved only for country codes in
                            // AppConstant.CountryCodeSupport. It is always added after its
                            // country, which the restore loop relies on to resolve it.
                            if (AppConstant.CountryCodeSupport.Any(x => x.Equals(countryCode)))
                            {
                                if (LPRParam.SelectState != null)
                                {
                                    userPresetData.LPRPreset.LPRItems.Add(new LPRItem()
                                    {
                                        DisplayText = Properties.Resources.LPRStateTitle,
                                        ValueText = LPRParam.SelectState.DisplayText,
                                        KeyValue = "issuing_entity"
                                    });
                                }
                            }
                        }
                        else
                        {
                            //CountryText
                            if (!string.IsNullOrWhiteSpace(LPRParam.CountryText))
                            {
                                // Free-text country is saved under the same country_code key, but
                                // only when no country is selected from the list.
                                userPresetData.LPRPreset.LPRItems.Add(new LPRItem()
                                {
                                    DisplayText = Properties.Resources.LPRCountryTitle,
                                    ValueText = LPRParam.CountryText,
                                    KeyValue = "country_code"
                                });
                            }
                        }

                        // Directions are saved by DirectionValue, the same value
                        // RestorePresetLPRSearch compares against.
                        userPresetData.LPRPreset.SelectedDirections = LPRParam.DirectionItems.Where(p => p.IsCheckedDirection).Select(x => x.DirectionValue)
                            .ToList();

                        // IsSelect is nullable; only types and colors whose IsSelect is explicitly
                        // true are stored, by ValueRequest.
                        userPresetData.LPRPreset.SelectedItems = LPRParam.VehicleTypeList.Where(p => p.IsSelect.HasValue && p.IsSelect.Value).Select(x => x.ValueRequest)
                            .ToList();

                        userPresetData.LPRPreset.SelectedItemColors = LPRParam.VehicleColorList.Where(p => p.IsSelect.HasValue && p.IsSelect.Value).Select(x => x.ValueRequest)
                            .ToList();

                        // Brand follows the same rule as country: a list selection wins, and free
                        // text is saved only when nothing is selected.
                        if (LPRParam.SelectVehicleBrand != null)
                        {
                            //VehicleBrands
                            userPresetData.LPRPreset.LPRItems.Add(new LPRItem()
                            {
                                DisplayText = Properties.Resources.LPRVehicleBrandTitle,
                                ValueText = LPRParam.SelectVehicleBrand.DisplayText,
                                KeyValue = "vehicle_brand"
                            });
                        }
                        else
                        {
                            if (!string.IsNullOrWhiteSpace(LPRParam.VehicleBrandText))
                            {
                                userPresetData.LPRPreset.LPRItems.Add(new LPRItem()
                                {
                                    DisplayText = Properties.Resources.LPRVehicleBrandTitle,
                                    ValueText = LPRParam.VehicleBrandText,
                                    KeyValue = "vehicle_brand"
                                });
                            }
                        }


                        // Model uses the same precedence as brand, list selection first and free
                        // text otherwise.
                        if (LPRParam.SelectVehicleModel != null)
                        {
                            userPresetData.LPRPreset.LPRItems.Add(new LPRItem()
                            {
                                DisplayText = Properties.Resources.LPRVehicleModelTitle,
                                ValueText = LPRParam.SelectVehicleModel.DisplayText,
                                KeyValue = "vehicle_model"
                            });

                        }
                        else
                        {
                            if (!string.IsNullOrWhiteSpace(LPRParam.VehicleModelText))
                            {
                                userPresetData.LPRPreset.LPRItems.Add(new LPRItem()
                                {
                                    DisplayText = Properties.Resources.LPRVehicleModelTitle,
                                    ValueText = LPRParam.VehicleModelText,
                                    KeyValue = "vehicle_model"
                                });
                            }
                        }

                        //IsColorImageOnly
                        userPresetData.LPRPreset.ColorOnlyImage = LPRParam.IsColorImageOnly ? "yes" : "no";
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod()?.Name);
            }
        }

        /// <summary>
        /// Applies a saved preset back onto LPRParam. Each category is restored only when its LPR
        /// attribute setting (countrystates, brandmodel, color, type or movingdirection) is checked
        /// in AIPluginViewModel.AttributeSettings. The license plate and the color-image-only flag
        /// are restored regardless of those settings.
        /// </summary>
        public void RestorePresetLPRSearch(LPRItemPreset lprItemPreset)
        {
            try
            {
                if (lprItemPreset != null && lprItemPreset.LPRItems != null)
                {
                    // Get the data from the matching between Attribute Settings (list option) and LocalCaching data.
                    // Apply for LPR depended disabled/enabled from Attribute Setting
                    List<AttributeSettingItem> attributeSettingItems = AIPluginViewModel.AttributeSettings.Where(x => x.Type == (int)Constants.AttributeType.LPR).ToList();
                    // When the preset's filter control is off, the method returns here without
                    // touching LPRParam and without calling DisplayLPRFilterData.
                    if (!lprItemPreset.IsFilterControlTurnOn)
                        return;
                    // Only the plate, country, brand and model are cleared up front. SelectState
                    // and the free-text fields keep their current values unless the loop below
                    // overwrites them.
                    LPRParam.LicensePlate = string.Empty;
                    LPRParam.SelectCountry = null;
                    LPRParam.SelectVehicleBrand = null;
                    LPRParam.SelectVehicleModel = null;

                    foreach (LPRItem lprItem in lprItemPreset.LPRItems)
                    {
                        switch (lprItem.KeyValue)
                        {
                            case "country_code":
                                // Lookup is by DisplayText, matching how AddNewPresetLPRSearch
                                // saved it. A value that matches no entry, such as saved free
                                // text, leaves SelectCountry null.
                                if (attributeSettingItems != null && attributeSettingItems.Any(x => "countrystates".Equals(x.Name) && x.IsChecked == true))
                                    LPRParam.SelectCountry = LPRParam.Countries.FirstOrDefault(p => p.DisplayText.Equals(lprItem.ValueText));
                                break;
                            case "issuing_entity":
                                if (attributeSettingItems != null && attributeSettingItems.Any(x => "countrystates".Equals(x.Name) && x.IsChecked == true))
                                {
                                    // Relies on SelectCountry having been set by the country_code
                                    // item earlier in this loop; AddNewPresetLPRSearch writes that
                                    // item before issuing_entity.
                                    string countryCode = LPRParam.SelectCountry?.ValueText.ToLower() ?? "";
                                    if (AppConstant.CountryCodeSupport.Any(x => x.Equals(countryCode)))
                                    LPRParam.SelectState = LPRParam.States.FirstOrDefault(p => p.DisplayText.Equals(lprItem.ValueText));
                                }
                                break;
                            case "vehicle_model":
                                if (attributeSettingItems != null && attributeSettingItems.Any(x => "brandmodel".Equals(x.Name) && x.IsChecked == true))
                                    LPRParam.SelectVehicleModel = LPRParam.VehicleModels.FirstOrDefault(p => p.DisplayText.Equals(lprItem.ValueText));
                                break;
                            case "vehicle_brand":
                                if (attributeSettingItems != null && attributeSettingItems.Any(x => "brandmodel".Equals(x.Name) && x.IsChecked == true))
                                    LPRParam.SelectVehicleBrand = LPRParam.VehicleBrands.FirstOrDefault(p => p.DisplayText.Equals(lprItem.ValueText));
                                break;
                            case "licenseplate":
                                // The plate is restored without any attribute-setting check.
                                LPRParam.LicensePlate = lprItem.ValueText;
                                break;
                        }
                    }

                    if (attributeSettingItems != null)
                    {
                        // Each color is first unchecked, including its similar-color flag, and
                        // then checked again if its ValueRequest is in the preset. A preset with
                        // no colors therefore leaves every color unchecked.
                        if (attributeSettingItems.Any(x => "color".Equals(x.Name) && x.IsChecked == true) && LPRParam.VehicleColorList != null && LPRParam.VehicleColorList.Count > 0)
                        {
                            foreach (VehicleColorItem item in LPRParam.VehicleColorList)
                            {
                                item.IsSelect = false;
                                item.IsSelectSimilarColor = false;

                                var checkItem = lprItemPreset.SelectedItemColors.Any(p => p.Equals(item.ValueRequest));
                                if (checkItem)
                                {
                                    item.IsSelect = true;
                                }
                            }
                        }
                    }

                    if (attributeSettingItems != null)
                    {
                        // Vehicle types follow the same uncheck-then-match pattern as colors,
                        // using SelectedItems.
                        if (attributeSettingItems.Any(x => "type".Equals(x.Name) && x.IsChecked == true) && LPRParam.VehicleTypeList != null && LPRParam.VehicleTypeList.Count > 0)
                        {
                            foreach (VehicleTypeItem item in LPRParam.VehicleTypeList)
                            {
                                item.IsSelect = false;
                                item.IsSelectSimilarColor = false;

                                var checkItem = lprItemPreset.SelectedItems.Any(p => p.Equals(item.ValueRequest));
                                if (checkItem)
                                {
                                    item.IsSelect = true;
                                }
                            }
                        }
                    }

                    if (attributeSettingItems != null)
                    {
                        // Directions are matched on DirectionValue, the value
                        // AddNewPresetLPRSearch saved.
                        if (attributeSettingItems.Any(x => "movingdirection".Equals(x.Name) && x.IsChecked == true) && LPRParam.DirectionItems != null && LPRParam.DirectionItems.Count > 0)
                        {
                            foreach (DirectionItem item in LPRParam.DirectionItems)
                            {
                                item.IsCheckedDirection = false;

                                var checkItem = lprItemPreset.SelectedDirections.Any(p => p.Equals(item.DirectionValue));
                                if (checkItem)
                                {
                                    item.IsCheckedDirection = true;
                                }
                            }
                        }
                    }

                    //IsColorImageOnly
                    LPRParam.IsColorImageOnly = "yes".Equals(lprItemPreset.ColorOnlyImage);
                }

                // Also runs when the preset or its LPRItems is null.
                DisplayLPRFilterData();
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod()?.Name);
            }
        }

        /// <summary>
        /// Creates a fresh LPRParam, subscribes to its three events and appends one unselected
        /// entry per option to LPRFilterData. The order is: license plate, countries, states,
        /// directions, vehicle types, colors, brands, models and the color-image-only flag.
        /// LPRFilterData is not cleared first.
        /// </summary>
        public void AddHandlerLPRParamSearch()
        {
            try
            {
                LPRParam = new LPRParam(null);
                LPRParam.OnHandleDataItemChanged += LPRParamDataItemChanged;
                LPRParam.DataLPRParamChanged += DataLPRParamChanged;
                LPRParam.OnHandleValidateLicensePlateEvent += ValidateLicensePlate;

                // Single entry for the license plate; once it is selected, LPRParamDataItemChanged
                // replaces its DisplayText with the typed plate.
                LPRFilterData.Add(new LPRFilterDataItem()
                {
                    DisplayText = Properties.Resources.LicensePlateTitle,
                    ValueText = "licenseplate",
                    Category = Constants.FeatureCategory.OtherType,
                    Selected = false
                });

                foreach (DataItem itemLPRCountry in _LPRParam.Countries)
                {
                    LPRFilterData.Add(new LPRFilterDataItem()
                    {
                        DisplayText = itemLPRCountry.DisplayText,
                        ValueText = itemLPRCountry.ValueText,
                        Category = Constants.FeatureCategory.Country,
                        Selected = false
                    });
                }

                // States come from Utilities.GetStates for each supported country code, not from
                // LPRParam.
                AddStateLPRFilterData();

                foreach (DirectionItem itemLPRDirection in _LPRParam.DirectionItems)
                {
                    LPRFilterData.Add(new LPRFilterDataItem()
                    {
                        DisplayText = itemLPRDirection.DirectionText,
                        ValueText = itemLPRDirection.DirectionValue,
                        Category = Constants.FeatureCategory.OtherType,
                        Selected = false
                    });
                }

                // Type entries carry ValueRequest, which ClearFeatureItemSelected and the preset
                // methods use to find the matching VehicleTypeItem.
                foreach (VehicleTypeItem itemLPRTypeItem in _LPRParam.VehicleTypeList)
                {
                    LPRFilterData.Add(new LPRFilterDataItem()
                    {
                        DisplayText = itemLPRTypeItem.DisplayStr,
                        ValueText = itemLPRTypeItem.ValueRequest,
                        Category = Constants.FeatureCategory.LPRType,
                        Selected = false
                    });
                }

                foreach (VehicleColorItem itemLPRColorItem in _LPRParam.VehicleColorList)
                {
                    // Colors use ToolTipText as the label but ValueRequest as the value, and the
                    // value is what ClearFeatureItemSelected matches.
                    LPRFilterData.Add(new LPRFilterDataItem()
                    {
                        DisplayText = itemLPRColorItem.ToolTipText,
                        ValueText = itemLPRColorItem.ValueRequest,
                        Category = Constants.FeatureCategory.LPRColor,
                        Selected = false
                    });
                }

                //Vehicle Brand & Model
                List<DataItem> listModel = new List<DataItem>();
                foreach (DataItem itemLPRBrand in _LPRParam.VehicleBrands)
                {
                    // A brand's ValueText is its DisplayText, which is what
                    // ClearFeatureItemSelected and UpdateLPRParams compare against.
                    LPRFilterData.Add(new LPRFilterDataItem()
                    {
                        DisplayText = itemLPRBrand.DisplayText,
                        ValueText = itemLPRBrand.DisplayText,
                        Category = Constants.FeatureCategory.LPRBrand,
                        Selected = false
                    });

                    if (itemLPRBrand.Models != null && itemLPRBrand.Models.Any())
                    {
                        // Blank model names are dropped, and the models of all brands are
                        // collected into one list.
                        listModel.AddRange(itemLPRBrand.Models.Where(x => !string.IsNullOrEmpty(x))
                        .Select(x => new DataItem()
                        {
                            DisplayText = x,
                            ValueText = x,
                        }).ToList());
                    }
                }
                // Duplicates are removed case-insensitively, keeping the first spelling seen, and
                // the rest are sorted by DisplayText. For example, Civic, civic and Accord from
                // two brands give Accord, Civic.
                listModel = listModel.GroupBy(x => new { model = x.DisplayText.ToLower() }).Select(x => x.FirstOrDefault())
                    .OrderBy(x => x.DisplayText).ToList();
                foreach (DataItem lPRItemModel in listModel)
                {
                    LPRFilterData.Add(new LPRFilterDataItem()
                    {
                        DisplayText = lPRItemModel.DisplayText,
                        ValueText = lPRItemModel.ValueText,
                        Category = Constants.FeatureCategory.LPRModel,
                        Selected = false
                    });
                }

                // The blackwhiteimageonly value maps to LPRParam.IsColorImageOnly in
                // ClearFeatureItemSelected.
                LPRFilterData.Add(new LPRFilterDataItem()
                {
                    DisplayText = Properties.Resources.DisplayTextWithColorImageOnly,
                    ValueText = "blackwhiteimageonly",
                    Category = Constants.FeatureCategory.OtherType,
                    Selected = false
                });

                DisplayLPRFilterData();
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod()?.Name);
            }
        }

        private void AddStateLPRFilterData()
        {
            // Every supported country contributes its full state list, so the number of State
            // entries is the sum of those lists.
            foreach (var countryCode in AppConstant.CountryCodeSupport)
            {
                List<DataItem> states = Utilities.GetStates(countryCode);
                foreach (DataItem state in states)
                {
                    LPRFilterData.Add(new LPRFilterDataItem()
                    {
                        DisplayText = state.DisplayText,
                        ValueText = state.ValueText,
                        Category = Constants.FeatureCategory.State,
                        Selected = false
                    });
                }
            }
        }

        // When LPRParam From ChildWindow Selected. This method update _LPRFilterData items display
        private void LPRParamDataItemChanged(List<FilterDataItem> listItemChanged)
        {
            // Count Data item changed
            SelectedFilterItemCount = LPRFilterData.Where(a => a.Selected).Count();
            // Reset Included similar or additional
            foreach (var item in LPRFilterData)
            {
                // IncludeSimilarColor is cleared on every entry first, so afterwards only entries
                // found in listItemChanged can carry it.
                item.IncludeSimilarColor = false;
            }
            foreach (var item in LPRFilterData)
            {
                // Direction entries are skipped, so this handler never changes their Selected
                // state.
                if (!item.IsDirectionItem)
                {
                    // An entry matches when both Category and ValueText agree. Entries with no
                    // match are deselected, so listItemChanged acts as the full set of current
                    // selections.
                    var itemSelected = listItemChanged.FirstOrDefault(a => (a.Category == item.Category && a.ValueText.Equals(item.ValueText)));
                    if (itemSelected != null)
                    {
                        item.Selected = true;
                        item.IncludeSimilarColor = itemSelected.IncludeSimilarColor;

                        // Entries whose ValueText is a field key show the free text or plate
                        // currently held in LPRParam instead of a fixed label.
                        switch (item.ValueText)
                        {
                            case "country_code":
                                item.DisplayText = LPRParam.CountryText;
                                break;
                            case "issuing_entity":
                                item.DisplayText = LPRParam.StateText;
                                break;
                            case "vehicle_model":
                                item.DisplayText = LPRParam.VehicleModelText;
                                break;
                            case "vehicle_brand":
                                item.DisplayText = LPRParam.VehicleBrandText;
                                break;
                            case "licenseplate":
                                item.DisplayText = LPRParam.LicensePlate;
                                break;
                        }
                    }
                    else
                    {
                        item.Selected = false;
                    }
                }
            }

            // Set display Filter area
            DisplayLPRFilterData();
        }

        private void DataLPRParamChanged(List<DataItem> data, Constants.LPRDataType type)
        {
            // The type argument is not used; every incoming list is merged into the LPRBrand
            // entries.
            UpdateLPRParams(data, Constants.FeatureCategory.LPRBrand);
        }

        private void UpdateLPRParams(List<DataItem> data, Constants.FeatureCategory category)
        {
            // Runs synchronously on the UI dispatcher because LPRFilterData is a bound
            // ObservableCollection, which must be changed on the thread that owns it.
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (LPRFilterData != null) // avoid null when exit
                {
                    // Add new item
                    int index = 0;
                    LPRFilterDataItem itemFind = null;
                    itemFind = LPRFilterData.FirstOrDefault(p => p.Category == category);
                    // When the category has no entry yet, nothing happens. Otherwise the position
                    // of its first entry anchors where new entries are inserted.
                    if (itemFind != null)
                    {
                        index = LPRFilterData.IndexOf(itemFind);
                    }

                    if (itemFind != null)
                    {
                        foreach (var item in data)
                        {
                            // New values are inserted at the running index, and the index advances
                            // for every data item, whether it was inserted or not. Example: block
                            // [A, B] starting at 10 with data [A, C]. A exists, so the index
                            // becomes 11; C is inserted at 11, giving [A, C, B]; the removal below
                            // then drops B.
                            if (!LPRFilterData.Any(p => p.Category == category && p.ValueText.Equals(item.DisplayText)))
                            {
                                LPRFilterData.Insert(index,
                                    new LPRFilterDataItem()
                                    {
                                        DisplayText = item.DisplayText,
                                        ValueText = item.DisplayText,
                                        Category = category,
                                        Selected = false
                                    });
                            }

                            index = index + 1;
                        }

                        // Remove update items
                        var itemsRemove = LPRFilterData.Where(p =>
                            p.Category == category
                            && !data.Any(x => x.DisplayText == p.ValueText)).ToList();
                        if (itemsRemove != null)
                        {
                            foreach (var item in itemsRemove)
                            {
                                // Entries whose value is one of these field keys are kept even
                                // though no data item names them.
                                if (item.ValueText != "country_code" &&
                                    item.ValueText != "vehicle_brand" &&
                                    item.ValueText != "vehicle_model"
                                )
                                {
                                    LPRFilterData.Remove(item);
                                }
                            }
                        }
                    }
                }
            });
        }

        public void SetParameterSearchRequest(ref ThumbnailSearchRequest request)
        {
            try
            {
                // Returns without changes when the request, its SectionLPR or LPRParam is null.
                if (request == null || request.SectionLPR == null || LPRParam == null)
                    return;

                // Vehicle Type Items
                List<string> Items = LPRParam.VehicleTypeList
                    .Where(a => a.IsSelect.HasValue && a.IsSelect.Value)
                    .Select(a => a.ValueRequest.ToLower()).ToList();

                // A field is assigned only when there is a value, so whatever the request already
                // held is left as it was when nothing is selected. Type, color and direction
                // values are lowercased; the other fields are sent as stored.
                if (Items != null && Items.Count > 0)
                    request.SectionLPR.VehicleType = Items;

                // Color Items
                Items = LPRParam.VehicleColorList.Where(a => (a.IsSelect == null) || (a.IsSelect.HasValue && a.IsSelect.Value)).Select(a => a.ValueRequest.ToLower()).ToList();
                // Colors were gathered with an IsSelect of null counted as selected, alongside
                // true; vehicle types need an explicit true.
                if (Items != null && Items.Count > 0)
                    request.SectionLPR.VehicleColor = Items;

                // Direction Items
                Items = LPRParam.DirectionItems.Where(a => a.IsCheckedDirection).Select(a => a.DirectionValue.ToLower()).ToList();
                if (Items != null && Items.Count > 0)
                    request.SectionLPR.Direction = Items;

                // is_color_only
                if (LPRParam.IsColorImageOnly)
                    request.SectionLPR.DayNight = Constants.ColorImageOnlyParameter.color.ToString();

                // License
                if (!string.IsNullOrWhiteSpace(LPRParam.LicensePlate))
                    request.SectionLPR.LicensePlate = LPRParam.LicensePlate;

                // County
                if (LPRParam.SelectCountry != null)
                {
                    // Country and state are sent by ValueText, although the preset stores them by
                    // DisplayText.
                    request.SectionLPR.Country = LPRParam.SelectCountry.ValueText;

                    string countryCode = LPRParam.SelectCountry.ValueText.ToLower() ?? "";
                    // A state is sent only for countries in CountryCodeSupport, the same rule
                    // AddNewPresetLPRSearch applies.
                    if (AppConstant.CountryCodeSupport.Any(x => x.Equals(countryCode)))
                    {
                        if (LPRParam.SelectState != null)
                        {
                            request.SectionLPR.State = LPRParam.SelectState.ValueText;
                        }
                    }
                }
                else if (LPRParam.SelectCountry == null && !string.IsNullOrWhiteSpace(LPRParam.CountryText))
                {
                    //CountryText
                    request.SectionLPR.Country = LPRParam.CountryText;
                }

                // Vehicle Model
                if (LPRParam.SelectVehicleModel != null)
                {
                    // Model is sent by ValueText and brand by DisplayText; each falls back to free
                    // text when nothing is selected from the list.
                    request.SectionLPR.VehicleModel = LPRParam.SelectVehicleModel.ValueText;
                }
                else if (LPRParam.SelectVehicleModel == null && !string.IsNullOrWhiteSpace(LPRParam.VehicleModelText))
                {
                    request.SectionLPR.VehicleModel = LPRParam.VehicleModelText;
                }

                // Vehicle Brand
                if (LPRParam.SelectVehicleBrand != null)
                {
                    request.SectionLPR.VehicleBrand = LPRParam.SelectVehicleBrand.DisplayText;
                }
                else if (LPRParam.SelectVehicleBrand == null && !string.IsNullOrWhiteSpace(LPRParam.VehicleBrandText))
                {
                    request.SectionLPR.VehicleBrand = LPRParam.VehicleBrandText;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod()?.Name);
            }
        }
        private void SectionLPR_PreviewMouseLeftButtonUp(Object param)
        {
            // param must be a Button; any other value throws an InvalidCastException that nothing
            // here catches.
            Button buttonSender = (Button)param;
            buttonSender.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
        }

        private void LPREventPopup_KeyDown(Object param)
        {
            // Expects an ObjectEventParameter carrying the KeyEventArgs and the Button that owns
            // the popup.
            var paramObj = (ObjectEventParameter)param;
            var e = (KeyEventArgs)paramObj.EventArgs;
            var popup = (Button)paramObj.Param;
            if (e.Key == Key.Escape)
            {
                IsLPRPopupOpen = false;
                // Focus goes back to the popup's button after the popup closes.
                popup.Focus();
            }
        }

        private void ClosePopup(Object param)
        {
            IsLPRPopupOpen = false;
            // The popup is closed before the cast, so a non-Button parameter still closes it and
            // then throws.
            var popup = (Button)param;
            popup.Focus();
        }

        private void CloseLPRFilterData(Object param)
        {
            Button itemBtn = (Button)param;
            // A null parameter passes the cast and is stopped by this check; a non-Button
            // parameter throws at the cast.
            if (itemBtn != null && itemBtn.DataContext != null)
            {
                // The entry's DataContext is the FilterDataItem to clear; any other DataContext is
                // ignored.
                var item = itemBtn.DataContext as FilterDataItem;
                if (item != null) ClearFeatureItemSelected(item);
            }
        }

        private void ValidateLicensePlate(ref string value)
        {
            // Handler for LPRParam's license-plate validation event. The value is passed by
            // reference, so truncating it here changes the string the raiser passed in. Above 32
            // characters, the popup is closed, a message is started without being awaited, the
            // text is cut to its first 32 characters (40 becomes 32), and the popup is reopened.
            if (!string.IsNullOrEmpty(value) && value.Length > 32)
            {
                IsLPRPopupOpen = false;
                Utilities.ShowMessageBoxAsync(new MessageBoxView(Resources.LicensePlateInvalidMessage, string.Empty, Constants.MessageLayoutType.OKLayout));
                value = value.Substring(0, 32);
                IsLPRPopupOpen = true;
            }
        }

        #endregion
    }
}
