/*
 * View model for the container part of a search filter, holding one ContainerParam whose values
 * feed the search request and the user presets. ContainerParam raises two events with a ref
 * string, which this class handles by cutting an overlong container code or size code to its
 * limit. The same string keys ("containerlist", "size_code", "owner_country_code", "owner_city",
 * "owner_company", "blackwhiteimageonly") appear in the preset writer, the preset reader and the
 * single-filter close handler, so they must stay in step. Owner selections go to the request by
 * ValueText (company by DisplayText) but are saved and restored by DisplayText.
 */
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class.Container;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels.FeatureParam;
using DraroDex.Plugins.OSS.Views;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.ViewModels.Container
{
    public class ContainerSearchViewModel : ParentFilterControlViewModel
    {
        /// <summary>
        /// Longest container code kept; a 13-character entry is cut to its first 11 characters.
        /// </summary>
        private readonly int ContainerCodeMaxLength = 11;
        /// <summary>
        /// Longest size code kept; a 5-character entry such as "45G1X" becomes "45G1".
        /// </summary>
        private readonly int SizeCodeMaxLength = 4;

        private ContainerParam _ContainerParam;
        /// <summary>
        /// Backing field for IsContainerPopupOpen; both length validators set it to true after
        /// cutting a value.
        /// </summary>
        private bool _IsContainerPopupOpen;
        public bool IsContainerPopupOpen
        {
            get { return _IsContainerPopupOpen; }
            set
            {
                _IsContainerPopupOpen = value;
                OnPropertyChanged(nameof(IsContainerPopupOpen));
            }
        }
        /// <summary>
        /// Handlers are attached only to the instance made in the constructor, so an instance
        /// assigned here gets no length checks from this class.
        /// </summary>
        public DraroDex.Plugins.OSS.ViewModels.FeatureParam.ContainerParam ContainerParam
        {
            get { return _ContainerParam; }
            set
            {
                _ContainerParam = value;
                OnPropertyChanged(nameof(ContainerParam));
            }
        }
        public ICommand CloseFilterDataContainer { get; private set; }
        public ICommand ClearFilterCommand { get; private set; }
        public ICommand ContainerFilterCommand { get; private set; }

        public ICommand ValidateDataLengthCommandContainerCode { get; private set; }
        public ICommand ValidateDataLengthCommandSizeCode { get; private set; }

        public ContainerSearchViewModel() : base()
        {
            // Must be created before the event subscriptions below, which go through the
            // ContainerParam getter.
            _ContainerParam = new ContainerParam(null);
          
            // The lambda returning true lets each of the three commands run at any time; the
            // second lambda passes the command parameter on to its handler.
            CloseFilterDataContainer = new RelayCommand<object>((param) =>
            {
                return true;
            }, (param) =>
            {
                OnCloseFilterContainer(param);
            });

            ClearFilterCommand = new RelayCommand<object>((param) =>
            {
                return true;
            }, (param) =>
            {
                OnClearFilterContainer(param);
            });

            ContainerFilterCommand = new RelayCommand<object>((param) =>
            {
                return true;
            }, (param) =>
            {
                OnFilterContainer(param);
            });

            // Both handlers take the value by ref, so a shortened string is handed back to
            // ContainerParam when it raises the event.
            ContainerParam.OnHandleValidateLicensePlateEvent += ValidateDataLengthContainerCode;
            ContainerParam.OnHandleValidateCodeEvent += ValidateDataLengthSizeCode;

        }

        /// <summary>
        /// A null value returns unchanged; a value no longer than 11 characters also passes
        /// unchanged. A longer one triggers a message, is cut to 11 characters and sets
        /// IsContainerPopupOpen to true.
        /// </summary>
        private void ValidateDataLengthContainerCode(ref string value)
        {
            if (value == null)
            {
                return;
            }

            // Restrict length
            if (!string.IsNullOrEmpty(value) && value.Length > ContainerCodeMaxLength)
            {
                // The message box is started without being awaited, so the value is cut and the
                // flag set straight away rather than after the user closes it.
                Utilities.ShowMessageBoxAsync(new MessageBoxView(
                        Resources.ContainerCodeExceedMessage,
                        Resources.ContainerCodeTitle,
                        MessageLayoutType.OKLayout));

                value = value.Substring(0, ContainerCodeMaxLength);
                IsContainerPopupOpen = true;
            }
        }

        /// <summary>
        /// Same rule as the container code check, with a 4-character limit and its own message
        /// text.
        /// </summary>
        private void ValidateDataLengthSizeCode(ref string value)
        {
            if(value == null)
            {
                return;
            }
            // Restrict length
            if (!string.IsNullOrEmpty(value) && value.Length > SizeCodeMaxLength)
            {
                Utilities.ShowMessageBoxAsync(new MessageBoxView(
                        Resources.ContainerSizeCodeExceedMessage,
                        Resources.ContainerCodeTitle,
                        MessageLayoutType.OKLayout));
                value = value.Substring(0, SizeCodeMaxLength);
                IsContainerPopupOpen = true;
            }
        }

        /// <summary>
        /// The parameter must be a Button whose DataContext is a FilterDataItem, or the casts
        /// throw. Owner filters are cleared by Category; other filters are matched by ValueText
        /// against the preset keys, and an unmatched ValueText changes nothing.
        /// </summary>
        private void OnCloseFilterContainer(object param)
        {
            FilterDataItem filterDataItem = ((FilterDataItem)((System.Windows.Controls.Button)param).DataContext);
            switch (filterDataItem.Category)
            {
                case FeatureCategory.OwnerCountry:
                    ContainerParam.SelectOwnerCountry = null;
                    break;
                case FeatureCategory.OwnerCity:
                    ContainerParam.SelectOwnerCity = null;
                    break;
                case FeatureCategory.OwnerCompany:
                    ContainerParam.SelectOwnerCompany = null;
                    break;
                default:
                    switch (filterDataItem.ValueText)
                    {
                        case "containerlist":
                            ContainerParam.ContainerCode = string.Empty;
                            break;
                        case "size_code":
                            ContainerParam.SizeCode = string.Empty;
                            break;
                        case "blackwhiteimageonly":
                            ContainerParam.IsColorImageOnly = false;
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Marks a filter as applied, then raises Click on the given button so its click handlers
        /// run. Any exception, including a failed cast, is logged with its message and this
        /// method's name and is not rethrown.
        /// </summary>
        private void OnFilterContainer(object param)
        {
            try
            {
                if(!IsOnFilterItem)
                {
                    IsOnFilterItem = true;
                }
                ((System.Windows.Controls.Button)param).RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
            }
            catch (System.Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ResetValueToDefault clears IsOnFilterItem, so it is set back to true afterwards;
        /// reversing these two lines would leave it false.
        /// </summary>
        private void OnClearFilterContainer(object param)
        {
            ResetValueToDefault(true);
            IsOnFilterItem = true;
        }

        /// <summary>
        /// Puts every container filter back to its empty state: both codes empty, all three owner
        /// selections null, color flag false, and IsOnFilterItem false.
        /// </summary>
        public void ResetValueToDefault(bool clearAll = false)
        {
            IsOnFilterItem = false;
            ContainerParam.ContainerCode = string.Empty;
            ContainerParam.SizeCode = string.Empty;
            ContainerParam.SelectOwnerCountry = null;
            ContainerParam.SelectOwnerCity = null;
            ContainerParam.SelectOwnerCompany = null;
            ContainerParam.IsColorImageOnly = false;
        }

        /// <summary>
        /// Copies the current filter into the request's SectionContainer, which must already exist.
        /// Empty codes and missing selections are sent as null. If ContainerParam is null, the
        /// request is left as it was.
        /// </summary>
        public void SetParameterSearchRequest(ref Domain.Request.ThumbnailRequest.ThumbnailSearchRequest sectionContainer)
        {
            if (ContainerParam != null)
            {
                sectionContainer.SectionContainer.ContainerCode = !string.IsNullOrEmpty(ContainerParam.ContainerCode)
                                                                    ? ContainerParam.ContainerCode : null;
                sectionContainer.SectionContainer.SizeCode = !string.IsNullOrEmpty(ContainerParam.SizeCode)
                                                                    ? ContainerParam.SizeCode : null;
                sectionContainer.SectionContainer.CountryCode = ContainerParam.SelectOwnerCountry != null
                                                                    ? ContainerParam.SelectOwnerCountry.ValueText : null;
                sectionContainer.SectionContainer.CityCode = ContainerParam.SelectOwnerCity != null
                                                                    ? ContainerParam.SelectOwnerCity.ValueText : null;
                // The enum name is sent as text ("color") only when the flag is set; otherwise the
                // field is null.
                sectionContainer.SectionContainer.DayNight = ContainerParam.IsColorImageOnly ? ColorImageOnlyParameter.color.ToString() : null;
                // Company is sent by DisplayText, unlike country and city, which use ValueText.
                sectionContainer.SectionContainer.CompanyCode = ContainerParam.SelectOwnerCompany != null
                                                                    ? ContainerParam.SelectOwnerCompany.DisplayText : null;

            }
        }

        /// <summary>
        /// Existing items are cleared first, even when ContainerParam is null. Codes that are empty
        /// or only whitespace are skipped here, while SetParameterSearchRequest only skips empty
        /// codes. Owner selections are stored by DisplayText so they can be matched back against
        /// the option lists on restore.
        /// </summary>
        public void AddNewPresetContainerSearch(ref UserPresetData userPresetData)
        {
            userPresetData.ContainerPreset.ContainerItems.Clear();
            if (ContainerParam != null)
            {
                if(!string.IsNullOrWhiteSpace(ContainerParam.ContainerCode))
                {
                    userPresetData.ContainerPreset.ContainerItems.Add(
                    new ContainerItem()
                    {
                        DisplayText = Resources.ContainerCodeTitle,
                        ValueText = ContainerParam.ContainerCode,
                        KeyValue = "containerlist"
                    });
                }

                if(!string.IsNullOrWhiteSpace(ContainerParam.SizeCode))
                {
                    userPresetData.ContainerPreset.ContainerItems.Add(
                        new ContainerItem()
                        {
                            DisplayText = Resources.ConainerSizeCodeTitle,
                            ValueText = ContainerParam.SizeCode,
                            KeyValue = "size_code"
                        });
                }

                if (ContainerParam.SelectOwnerCountry != null)
                {
                    userPresetData.ContainerPreset.ContainerItems.Add(
                        new ContainerItem()
                        {
                            DisplayText = Resources.ContainerOwnerCountryTitle,
                            ValueText = ContainerParam.SelectOwnerCountry.DisplayText,
                            KeyValue = "owner_country_code"
                        });
                }

                if (ContainerParam.SelectOwnerCity != null)
                {
                    userPresetData.ContainerPreset.ContainerItems.Add(
                        new ContainerItem()
                        {
                            DisplayText = Resources.ContainerOwnerCityTitle,
                            ValueText = ContainerParam.SelectOwnerCity.DisplayText,
                            KeyValue = "owner_city"
                        });
                }

                if (ContainerParam.SelectOwnerCompany != null)
                {
                    userPresetData.ContainerPreset.ContainerItems.Add(
                        new ContainerItem()
                        {
                            DisplayText = Resources.ContainerOwnerCompanyTitle,
                            ValueText = ContainerParam.SelectOwnerCompany.DisplayText,
                            KeyValue = "owner_company"
                        });
                }

                // Only the presence of this item matters; RestorePresetContainerSearch sets the
                // flag to true without reading ValueText.
                if (ContainerParam.IsColorImageOnly)
                {
                    userPresetData.ContainerPreset.ContainerItems.Add(new ContainerItem()
                    {
                        DisplayText = Resources.DisplayTextWithColorImageOnly,
                        ValueText = Resources.DisplayTextWithColorImageOnly,
                        KeyValue = "blackwhiteimageonly"
                    });
                }
            }
        }

        /// <summary>
        /// Returns without change when the preset is null, has no items or has its filter control
        /// turned off. Current values are not reset first, so a filter missing from the preset
        /// keeps whatever value it had. Unknown keys are skipped.
        /// </summary>
        public void RestorePresetContainerSearch(ContainerItemPreset containerItemPreset)
        {
            if (containerItemPreset != null && containerItemPreset.ContainerItems.Count > 0)
            {
                if(!containerItemPreset.IsFilterControlTurnOn)
                {
                    return;
                }
                foreach (ContainerItem item in containerItemPreset.ContainerItems)
                {
                    switch (item.KeyValue)
                    {
                        case "containerlist":
                            ContainerParam.ContainerCode = item.ValueText;
                            break;
                        case "size_code":
                            ContainerParam.SizeCode = item.ValueText;
                            break;
                        case "owner_country_code":
                            // Case-sensitive exact DisplayText match against the loaded options;
                            // if nothing matches, FirstOrDefault returns null and the selection is
                            // cleared. The option lists must already be loaded when this runs.
                            ContainerParam.SelectOwnerCountry = ContainerParam.OwnerCountries.FirstOrDefault(x => x.DisplayText.Equals(item.ValueText));
                            break;
                        case "owner_city":
                            ContainerParam.SelectOwnerCity = ContainerParam.OwnerCities.FirstOrDefault(x => x.DisplayText.Equals(item.ValueText));
                            break;
                        case "owner_company":
                            ContainerParam.SelectOwnerCompany = ContainerParam.OwnerCompanies.FirstOrDefault(x => x.DisplayText.Equals(item.ValueText));
                            break;
                        case "blackwhiteimageonly":
                            ContainerParam.IsColorImageOnly = true;
                            break;
                    }
                }
            }
        }
    }
}
