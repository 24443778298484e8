/*
 * Bindable watch-list entry for container matching: each property with a backing field stores its
 * value and raises a change notice through ViewModelBase, so a bound view refreshes. It holds the
 * list's id and name, the cameras its rule covers, the expiry, deletion, status and type settings,
 * the container's size code and owner country, city and company, and flags that mark edits and
 * option states. Dispose sets many of the reference properties to null through their setters, and
 * the disposed flag makes any later call do nothing.
 */
using DraroDex.Plugins.OSS.Models.ContainerMap;
using System;
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Models.Class.Container
{
    public class ContainerWatchListItem : ViewModels.ViewModelBase
    {
        private List<WatchlistCameraItem> _GroupRuleCameras;
        private string _MatchingListName;
        /// <summary>
        /// A new entry starts with this flag true, unlike most other flags, which start false.
        /// </summary>
        private bool _IsDetectContainerDetail = true;
        private string _ExpireDate;
        private string _DeleteType;
        private string _Remarks;
        private string _MatchingStatus;
        private string _MatchingType;
        private string _GroupName;
        private string _SizeCode;
        private Country _OwnerCountry;
        private City _OwnerCity;
        private Company _OwnerCompany;
        private string _Direction;
        /// <summary>
        /// Starts false, so a new entry counts as unedited until a caller sets it.
        /// </summary>
        private bool _IsEdited = false;
        private string _ModifiedTextType;
        private bool _IsExpiredDateItem;
        private bool _IsDeleteRegistrationItem;
        private bool _IsDisableMatchingItem;
        private bool _IsEnableNotification;
        /// <summary>
        /// IsVisibled and TriggerLicensePlate both start true on a new entry.
        /// </summary>
        private bool _IsVisibled = true;
        private bool _TriggerLicensePlate = true;

        /// <summary>
        /// Only replacing the list raises a notice; adding or removing cameras inside it does not,
        /// since List&lt;T&gt; raises no change events.
        /// </summary>
        public List<WatchlistCameraItem> GroupRuleCameras
        {
            get => _GroupRuleCameras;
            set
            {
                _GroupRuleCameras = value;
                OnPropertyChanged(nameof(GroupRuleCameras));
            }
        }
        /// <summary>
        /// Auto-property with no change notice, so a bound view does not see a new id until it
        /// rereads the value.
        /// </summary>
        public string MatchingListID { get; set; }
        public string MatchingListName
        {
            get { return _MatchingListName; }
            set
            {
                // TrimStart with a null char array strips leading whitespace only, so "  Gate A "
                // becomes "Gate A " and trailing spaces stay; null and empty strings are stored
                // unchanged.
                _MatchingListName = string.IsNullOrEmpty(value) ? value : value?.TrimStart((char[])null);
                OnPropertyChanged(nameof(MatchingListName));
            }
        }
        /// <summary>
        /// Held as a string, so the setter checks no date format.
        /// </summary>
        public string ExpireDate {
            get => _ExpireDate;
            set
            {
                _ExpireDate = value;
                OnPropertyChanged(nameof(ExpireDate));
            }
        }
        public string DeleteType {
            get => _DeleteType;
            set
            {
                _DeleteType = value;
                OnPropertyChanged(nameof(DeleteType));
            }
        }
        public string Remarks { get => _Remarks;
            set
            {
                _Remarks = value;
                OnPropertyChanged(nameof(Remarks));
            }
        }
        public string MatchingStatus {
            get => _MatchingStatus;
            set
            {
                _MatchingStatus = value;
                OnPropertyChanged(nameof(MatchingStatus));
            }
        }
        public string MatchingType {
            get => _MatchingType;
            set
            {
                _MatchingType = value;
                OnPropertyChanged(nameof(MatchingType));
            }
        }
        public string GroupName {
            get => _GroupName;
            set
            {
                _GroupName = value;
                OnPropertyChanged(nameof(GroupName));
            }
        }

        /// <summary>
        /// Container's size code that defines size and type of container (20GP, 40GP, 20RE, 20RH...)
        /// </summary>
        public string SizeCode
        {
            get => _SizeCode;
            set
            {
                _SizeCode = value;
                OnPropertyChanged(nameof(SizeCode));
            }
        }

        /// <summary>
        /// Container's owner country
        /// </summary>
        public Country OwnerCountry
        {
            get => _OwnerCountry;
            set
            {
                _OwnerCountry = value;
                OnPropertyChanged(nameof(OwnerCountry));
            }
        }

        /// <summary>
        /// Container's owner city
        /// </summary>
        public City OwnerCity
        {
            get => _OwnerCity;
            set
            {
                _OwnerCity = value;
                OnPropertyChanged(nameof(OwnerCity));
            }
        }

        /// <summary>
        /// Container's owner company
        /// </summary>
        public Company OwnerCompany
        {
            get => _OwnerCompany;
            set
            {
                _OwnerCompany = value;
                OnPropertyChanged(nameof(OwnerCompany));
            }
        }

        public string Direction { get => _Direction;
            set {
                _Direction = value;
                OnPropertyChanged(nameof(Direction));
            }
        }
        public bool IsEdited { get => _IsEdited;
            set {
                _IsEdited = value;
                OnPropertyChanged(nameof(IsEdited));
            }
        }
        public string ModifiedTextType { get => _ModifiedTextType; set { _ModifiedTextType = value; OnPropertyChanged(nameof(ModifiedTextType)); } }
        public bool IsDetectContainerDetail
        {
            get => _IsDetectContainerDetail;
            set
            {
                _IsDetectContainerDetail = value;
                OnPropertyChanged(nameof(IsDetectContainerDetail));
            }
        }
        public bool IsExpiredDateItem
        {
            get => _IsExpiredDateItem; set
            {
                _IsExpiredDateItem = value;
                OnPropertyChanged(nameof(IsExpiredDateItem));
            }
        }
        public bool IsDeleteRegistrationItem
        {
            get => _IsDeleteRegistrationItem; set
            {
                _IsDeleteRegistrationItem = value;
                OnPropertyChanged(nameof(IsDeleteRegistrationItem));
            }
        }
        public bool IsDisableMatchingItem
        {
            get => _IsDisableMatchingItem; set
            {
                _IsDisableMatchingItem = value;
                OnPropertyChanged(nameof(IsDisableMatchingItem));
            }
        }
        public bool IsEnableNotification
        {
            get => _IsEnableNotification; set
            {
                _IsEnableNotification = value;
                OnPropertyChanged(nameof(IsEnableNotification));
            }
        }
        public bool IsVisibled { get => _IsVisibled; set { _IsVisibled = value; OnPropertyChanged(nameof(IsVisibled)); } }
        public bool TriggerLicensePlate
        {
            get => _TriggerLicensePlate;
            set
            {
                _TriggerLicensePlate = value;
                OnPropertyChanged(nameof(TriggerLicensePlate));
            }
        }
        /// <summary>
        /// MultiAIServerName and AppType are plain auto-properties and raise no change notices.
        /// </summary>
        public string MultiAIServerName { get; set; }
        public string AppType { get; set; }

        /// <summary>
        /// Starting with an empty list keeps GroupRuleCameras non-null until Dispose sets it to
        /// null.
        /// </summary>
        public ContainerWatchListItem()
        {
            GroupRuleCameras = new List<WatchlistCameraItem>();
        }

        #region IDisposable Support
        /// <summary>
        /// Set once Dispose(bool) has run; later calls then skip the clearing.
        /// </summary>
        private bool _DisposedValue = false; // To detect redundant calls

        /// <summary>
        /// When disposing is false nothing is cleared, but the flag below is still set, so a later
        /// Dispose() clears nothing either.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    // Clearing through the setters raises a change notice for each property with a
                    // backing field; MatchingListID and AppType are auto-properties and raise
                    // none.
                    MatchingListName = null;
                    ModifiedTextType = null;
                    ExpireDate = null;
                    MatchingListID = null;
                    Remarks = null;
                    OwnerCity = null;
                    SizeCode = null;
                    OwnerCompany = null;
                    GroupName = null;
                    DeleteType = null;
                    // After this line GroupRuleCameras is null, so code that reads it after
                    // Dispose must check for null.
                    GroupRuleCameras = null;
                    AppType = null;
                }
            }
            _DisposedValue = true;
        }

        /// <summary>
        /// Calls Dispose(true); a second call does nothing because the disposed flag is already
        /// set.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
