/*
 * Holds the OCR code and the colour-images-only flag for the view. Each change to either one
 * raises its property change and then tells the parent filter control through
 * OnHandleFilterItemSelectionChanged. SetParameterSearchRequest copies both values into the
 * request's OCR section. The preset methods save and restore them. The clear command resets them
 * through the same setters, so every reset is announced like a user edit.
 */
using DraroDex.Plugins.OSS.Domain.Request.ThumbnailRequest;
using DraroDex.Plugins.OSS.Models;
using System.Windows.Input;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// The OCR code ("Genesis") filter of the forensic search: the code to find and the
    /// colour-image-only option. It follows the container filter.
    /// </summary>
    public class OCRSearchViewModel : ParentFilterControlViewModel
    {
        private string _OCRCode;
        private bool _IsColorImageOnly;
        private bool _IsOCRPopupOpen;

        public ICommand ClearFilterCommand { get; private set; }

        public OCRSearchViewModel()
        {
            FilterType = SystemType.Genesis;
            // The command can always run. The reset goes through the setters, so each value
            // notifies. IsOnFilterItem is then set back to true, which leaves the filter on with
            // empty values; SetParameterSearchRequest turns those into a request with no plate and
            // no day/night value.
            ClearFilterCommand = new RelayCommand<object>(param => true, param =>
            {
                ResetValueToDefault(true);
                IsOnFilterItem = true;
            });
        }

        /// <summary>The code to find; an empty code finds every OCR hit.</summary>
        public string OCRCode
        {
            get { return _OCRCode; }
            set
            {
                _OCRCode = value;
                OnPropertyChanged(nameof(OCRCode));
                OnHandleFilterItemSelectionChanged();
            }
        }

        public bool IsColorImageOnly
        {
            get { return _IsColorImageOnly; }
            set
            {
                _IsColorImageOnly = value;
                OnPropertyChanged(nameof(IsColorImageOnly));
                OnHandleFilterItemSelectionChanged();
            }
        }

        public bool IsOCRPopupOpen
        {
            get { return _IsOCRPopupOpen; }
            set { _IsOCRPopupOpen = value; OnPropertyChanged(nameof(IsOCRPopupOpen)); }
        }

        public void ResetValueToDefault(bool clearAll = false)
        {
            // IsOnFilterItem is cleared before the setters below, so their notifications already
            // see the filter marked off.
            IsOnFilterItem = false;
            OCRCode = string.Empty;
            IsColorImageOnly = false;
        }

        public void SetParameterSearchRequest(ref ThumbnailSearchRequest request)
        {
            // A null or empty code becomes null, so the request never carries an empty plate. For
            // example, "" gives null and "AB12" gives "AB12".
            request.SectionOCR.LicensePlate = string.IsNullOrEmpty(OCRCode) ? null : OCRCode;
            // DayNight is written only when colour-only is ticked; otherwise it is null.
            request.SectionOCR.DayNight = IsColorImageOnly ? ColorImageOnlyParameter.color.ToString() : null;
        }

        public void AddNewPresetOCRSearch(ref UserPresetData userPresetData)
        {
            userPresetData.OCRPreset.OCRCode = OCRCode;
            userPresetData.OCRPreset.IsColorImageOnly = IsColorImageOnly;
        }

        public void RestorePresetOCRSearch(Models.Class.OCR.OCRItemPreset ocrItemPreset)
        {
            // A missing preset, or one saved with the filter off, leaves the current values as
            // they are; nothing is reset.
            if (ocrItemPreset == null || !ocrItemPreset.IsFilterControlTurnOn)
            {
                return;
            }
            OCRCode = ocrItemPreset.OCRCode;
            IsColorImageOnly = ocrItemPreset.IsColorImageOnly;
        }
    }
}
