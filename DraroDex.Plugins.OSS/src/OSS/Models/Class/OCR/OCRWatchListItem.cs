/*
 * Bindable watch-list entry for OCR matching that holds the list's id and name, the rule's
 * cameras, expiry and deletion settings, and vehicle details such as country, issuer, type, color,
 * brand and model. Only GroupRuleCameras, MatchingListName, TriggerLicensePlate, ModifiedTextType
 * and IsVisibled raise change notices; the rest are plain auto-properties or a public field, so a
 * bound view sees their new values only when it rereads them.
 */
using System;
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Models.Class.OCR
{
    public class OCRWatchListItem : ViewModels.ViewModelBase
    {
        private List<WatchlistCameraItem> _GroupRuleCameras;
        private string _MatchingListName;
        /// <summary>
        /// A public field rather than a property, so setting it raises no change notice and it
        /// cannot serve as a binding path.
        /// </summary>
        public bool IsEdited = false;
        private string _ModifiedTextType;
        private bool _TriggerLicensePlate = true;

        public List<WatchlistCameraItem> GroupRuleCameras
        {
            get => _GroupRuleCameras;
            set
            {
                _GroupRuleCameras = value;
                OnPropertyChanged(nameof(GroupRuleCameras));
            }
        }
        public string MatchingListID { get; set; }
        public string MatchingListName
        {
            get { return _MatchingListName; }
            set
            {
                // Strips leading whitespace only; null and empty strings are stored unchanged.
                _MatchingListName = string.IsNullOrEmpty(value) ? value : value?.TrimStart((char[])null);
                OnPropertyChanged(nameof(MatchingListName));
            }
        }
        public string ExpireDate { get; set; }
        public string DeleteType { get; set; }
        public string Remarks { get; set; }
        public string MatchingStatus { get; set; }
        public string MatchingType { get; set; }
        public string GroupName { get; set; }
        public bool TriggerLicensePlate
        {
            get => _TriggerLicensePlate;
            set
            {
                _TriggerLicensePlate = value;
                OnPropertyChanged(nameof(TriggerLicensePlate));
            }
        }
        public string CountryCode { get; set; }
        public string IssuingEntity { get; set; }
        public string VehicleType { get; set; }
        /// <summary>
        /// A new entry starts with this flag true.
        /// </summary>
        public bool IsDetectVehicleAppearance { get; set; } = true;
        public string VehicleColor { get; set; }
        public string VehicleBrand { get; set; }
        public string VehicleModel { get; set; }
        public string Direction { get; set; }
        public string ModifiedTextType { get => _ModifiedTextType; set { _ModifiedTextType = value; OnPropertyChanged(nameof(ModifiedTextType)); } }
        public bool IsExpiredDateItem { get; set; }
        public bool IsDeleteRegistrationItem { get; set; }
        public bool IsDisableMatchingItem { get; set; }
        public bool IsEnableNotification { get; set; }
        private bool _IsVisibled = true;
        public bool IsVisibled { get => _IsVisibled; set { _IsVisibled = value; OnPropertyChanged(nameof(IsVisibled)); } }
        public string ExcludeVehicleColorSelect { get; set; }
        public string MultiAIServerName { get; set; }

        /// <summary>
        /// Starts with an empty camera list so GroupRuleCameras is not null on a new entry.
        /// </summary>
        public OCRWatchListItem()
        {
            GroupRuleCameras = new List<WatchlistCameraItem>();
        }

    }
}
