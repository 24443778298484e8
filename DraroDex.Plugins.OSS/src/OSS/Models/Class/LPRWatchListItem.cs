/*
 * Holds one licence-plate watchlist rule as settable state: the matching list's id and name,
 * expiry, deletion and status text, vehicle attribute filters, the cameras the rule covers, and
 * flags for editing and display. The constructor gives every rule an empty camera list. Dispose
 * nulls most reference values, so a released rule keeps neither strings nor a camera list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DraroDex.Plugins.OSS.Models.Class
{
    /// <summary>
    /// Serializable plate watchlist rule. Only the camera list, name, trigger flag,
    /// ModifiedTextType and IsVisibled raise PropertyChanged. The auto-properties change silently.
    /// </summary>
    [Serializable()]
    public class LPRWatchListItem : IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for GroupRuleCameras. It is non-null from construction until Dispose runs
        /// or a caller assigns null.
        /// </summary>
        private List<WatchlistCameraItem> _GroupRuleCameras;
        private string _MatchingListName;
        private string _ModifiedTextType;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name. The setters here pass explicit names, so
        /// CallerMemberName only supplies the default.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangingEventHandler PropertyChanging;

        protected void OnPropertyChanging([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanging != null)
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }

        public LPRWatchListItem()
        {
            // Goes through the setter, so PropertyChanged is raised during construction, before
            // any handler can have been attached.
            this.GroupRuleCameras = new List<WatchlistCameraItem>();
        }

        public List<WatchlistCameraItem> GroupRuleCameras
        {
            get
            {
                return this._GroupRuleCameras;
            }
            set
            {
                this._GroupRuleCameras = value;
                // Only replacing the whole list notifies. Adding or removing cameras inside it
                // raises nothing, because List has no change events.
                this.OnPropertyChanged("GroupRuleCameras");
            }
        }
        public string MatchingListID { get; set; }

        /// <summary>
        /// A field, not a property, so it raises no notification and WPF data binding cannot bind
        /// to it.
        /// </summary>
        public bool IsEdited;

        public string MatchingListName
        {
            get
            {
                return this._MatchingListName;
            }
            set
            {
                // Only leading whitespace is removed: "  Gate A " is stored as "Gate A ". Null and
                // empty values are stored as given.
                string strName = value;
                if (!String.IsNullOrEmpty(value))
                {
                    strName = value.TrimStart() ?? "";
                }
                this._MatchingListName = strName;
                this.OnPropertyChanged("MatchingListName");
            }
        }
        public string ExpireDate { get; set; }

        public string DeleteType { get; set; }

        public string Remarks { get; set; }

        public string MatchingStatus { get; set; }

        public string MatchingType { get; set; }

        public string GroupName { get; set; }

        /// <summary>
        /// Defaults to true for a new rule.
        /// </summary>
        private bool _TriggerLicensePlate = true;

        public bool TriggerLicensePlate
        {
            get
            {
                return _TriggerLicensePlate;
            }
            set
            {
                _TriggerLicensePlate = value;
                this.OnPropertyChanged("TriggerLicensePlate");

            }
        }

        public string CountryCode { get; set; }

        public string IssuingEntity { get; set; }

        public string VehicleType { get; set; }

        public string VehicleColor { get; set; }

        public string VehicleBrand { get; set; }

        public string VehicleModel { get; set; }

        public string Direction { get; set; }

        public string ModifiedTextType
        {
            get
            {
                return this._ModifiedTextType;
            }
            set
            {
                this._ModifiedTextType = value;
                this.OnPropertyChanged("ModifiedTextType");
            }
        }

        public bool IsExpiredDateItem { get; set; }

        public bool IsDeleteRegistrationItem { get; set; }

        public bool IsDisableMatchingItem { get; set; }

        public bool IsEnableNotification { get; set; }

        /// <summary>
        /// Rules start visible.
        /// </summary>
        private bool _IsVisibled = true;

        public bool IsVisibled
        {
            get
            {
                return this._IsVisibled;
            }
            set
            {
                this._IsVisibled = value;
                this.OnPropertyChanged("IsVisibled");
            }
        }

        public string ExcludeVehicleColorSelect { get; set; }

        /// <summary>
        /// Defaults to true for a new rule.
        /// </summary>
        public bool IsDetectVehicleAppearance { get; set; } = true;

        public string MultiAIServerName { get; set; }

        #region IDisposable Support  
        private bool _DisposedValue = false;

        /// <summary>
        /// Leaves GroupRuleCameras null, so any code reading it after disposal must check for null.
        /// VehicleBrand, MatchingStatus, MatchingType and the boolean flags keep their values.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The flag is set on every call, even when disposing is false. A first call with false
            // therefore makes any later Dispose() clear nothing.
            if (!this._DisposedValue)
            {
                if (disposing)
                {
                    // These assignments go through the notifying setters, so bound views see the
                    // name, ModifiedTextType and camera list become null.
                    this.MatchingListName = null;
                    this.ModifiedTextType = null;
                    this.ExpireDate = null;
                    this.MatchingListID = null;
                    this.Remarks = null;
                    this.VehicleType = null;
                    this.VehicleModel = null;
                    this.CountryCode = null;
                    this.VehicleColor = null;
                    this.Direction = null;
                    this.IssuingEntity = null;
                    this.GroupName = null;
                    this.DeleteType = null;
                    this.GroupRuleCameras = null;
                }
            }
            this._DisposedValue = true;
        }

        /// <summary>
        /// Always passes true, so the first call clears the references, and any further call
        /// changes nothing.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }

}
