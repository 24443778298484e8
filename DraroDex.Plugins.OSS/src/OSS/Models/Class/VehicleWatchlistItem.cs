/*
 * Holds one vehicle watchlist entry: the watchlist name, the matching list id and name, expiry,
 * deletion and status text, a base64 payload and thumbnail key, appearance attributes, similarity
 * and the cameras it covers, plus flags for editing and display. The notifying properties drive
 * list state in bound views, while the rest is plain data. Dispose nulls nearly all references and
 * empties the camera list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DraroDex.Plugins.OSS.Models.Class
{
    /// <summary>
    /// Serializable vehicle watchlist entry. Only the name, IsEdited, ModifiedTextType and
    /// IsVisibled raise PropertyChanged. The other properties change silently.
    /// </summary>
    [Serializable()]
    public class VehicleWatchlistItem : INotifyPropertyChanged, IDisposable
    {
        private string _VehicleWatchlistName;
        private bool _IsEdited;
        private string _ModifiedTextType;
        /// <summary>
        /// Entries start visible.
        /// </summary>
        private bool _IsVisibled = true;

        public event PropertyChangedEventHandler PropertyChanged;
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

        /// <summary>
        /// VehicleWatchlistName and MatchingListName are stored separately, and setting one never
        /// changes the other.
        /// </summary>
        public string VehicleWatchlistName
        {
            get
            {
                return this._VehicleWatchlistName;
            }
            set
            {
                this._VehicleWatchlistName = value;
                this.OnPropertyChanged("VehicleWatchlistName");
            }
        }

        /// <summary>
        /// Unlike the IsEdited field of LPRWatchListItem, this is a notifying property, so bindings
        /// can follow it.
        /// </summary>
        public bool IsEdited
        {
            get
            {
                return this._IsEdited;
            }
            set
            {
                this._IsEdited = value;
                this.OnPropertyChanged("IsEdited");
            }
        }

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

        public bool IsExpiredDateItem { get; set; }
        public bool IsDisableMatchingItem { get; set; }
        public bool IsDeleteRegistrationItem { get; set; }

        public string Base64ItemVehicleWatchlist { get; set; }

        public List<WatchlistCameraItem> WatchlistCameras { get; set; }

        public string MatchingListId { get; set; }
        public string MatchingListName { get; set; }
        public string ExpireDate { get; set; }

        public string DeleteType { get; set; }
        public string MatchingStatus { get; set; }
        public string ThumbnailKey { get; set; }

        public string VehicleType { get; set; }

        public string VehicleColor { get; set; }

        public string ExcludeVehicleColorSelect { get; set; }

        public string Beard { get; set; }

        public string DayNight { get; set; }

        /// <summary>
        /// Kept as text. No parsing or range check happens here.
        /// </summary>
        public string Similarity { get; set; }

        public string Remarks { get; set; }

        public string MultiAIServerName { get; set; }

        /// <summary>
        /// WatchlistCameras has no initializer, so it is always null at this point and a new empty
        /// list is always created.
        /// </summary>
        public VehicleWatchlistItem()
        {
            if (this.WatchlistCameras == null)
            {
                this.WatchlistCameras = new List<WatchlistCameraItem>();
            }
        }

        #region IDisposable Support
        private bool _DisposedValue = false;

        /// <summary>
        /// Clears the camera list before dropping it, which also empties that list for any other
        /// object holding the same instance. Beard, MultiAIServerName and the flags are not reset.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The flag is set on every call. A first call with disposing false still blocks any
            // later clearing.
            if (!this._DisposedValue)
            {
                if (disposing)
                {
                    // These go through the notifying setters, so bound views are told that the
                    // name and ModifiedTextType are now null.
                    this.VehicleWatchlistName = null;
                    this.ModifiedTextType = null;
                    this.Base64ItemVehicleWatchlist = null;
                    if (this.WatchlistCameras != null)
                    {
                        this.WatchlistCameras.Clear();
                        this.WatchlistCameras = null;
                    }
                    this.MatchingListId = null;
                    this.MatchingListName = null;
                    this.ExpireDate = null;
                    this.DeleteType = null;
                    this.MatchingStatus = null;
                    this.ThumbnailKey = null;
                    this.VehicleType = null;
                    this.VehicleColor = null;
                    this.ExcludeVehicleColorSelect = null;
                    this.DayNight = null;
                    this.Similarity = null;
                    this.Remarks = null;
                }
            }
            this._DisposedValue = true;
        }

        /// <summary>
        /// Always passes true. A second call finds the flag set and changes nothing.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }

}
