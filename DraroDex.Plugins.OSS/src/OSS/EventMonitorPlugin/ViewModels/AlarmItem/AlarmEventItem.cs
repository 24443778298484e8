/*
 * Represents one alarm event type as a checkable, bindable entry, along with plain descriptive
 * fields about matching lists, vehicles and images. Setting IsCheckedEvent notifies bindings and
 * then raises OnHandleSelectionChanged, which a list owner can subscribe to so it can react to the
 * check. FlagNotUpdateFilterDataItem suppresses only that second step. Dispose clears a subset of
 * the fields, and only on its first call.
 */
using System;
using System.Collections.Generic;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem
{
    public class AlarmEventItem : ViewModelBase, IDisposable
    {
        /// <summary>
        /// When true, IsCheckedEvent changes still notify bindings but no longer raise
        /// OnHandleSelectionChanged, so a caller can set checks without making a subscribed owner
        /// re-sync.
        /// </summary>
        public bool FlagNotUpdateFilterDataItem = false;

        private bool _IsCheckedEvent;

        public bool IsCheckedEvent
        {
            get => _IsCheckedEvent;
            set
            {
                // There is no equality check: assigning the current value again still raises
                // PropertyChanged and, unless the flag is set, the selection event.
                _IsCheckedEvent = value;
                OnPropertyChanged(nameof(IsCheckedEvent));
                if (!FlagNotUpdateFilterDataItem)
                {
                    OnHandleSelectionChanged?.Invoke();
                }
            }
        }

        public delegate void OnHandleSelectionChangedEventHandler();
        /// <summary>
        /// The event carries no arguments, so a subscriber must read IsCheckedEvent from the items
        /// itself to learn what changed.
        /// </summary>
        public event OnHandleSelectionChangedEventHandler OnHandleSelectionChanged;

        private string _EventItemName;

        public string EventItemName
        {
            get => _EventItemName;
            set
            {
                _EventItemName = value;
                OnPropertyChanged(nameof(EventItemName));
            }
        }

        [NonSerialized] private System.Windows.Media.ImageSource _BitmapWatchlistItem;

        public System.Windows.Media.ImageSource BitmapWatchlistItem
        {
            get => _BitmapWatchlistItem;
            set
            {
                _BitmapWatchlistItem = value;
                OnPropertyChanged(nameof(BitmapWatchlistItem));
            }
        }

        public string base64Watchlist { get; set; }

        public string EventItemValue { get; set; }

        public Constants.SystemType AlarmType { get; set; }

        public string MatchingListId { get; set; }

        public DateTime ExpiredDate { get; set; }

        public string Deletetype { get; set; }

        public string Matchingstatus { get; set; }

        public string Remarks { get; set; }

        public string Similarity { get; set; }

        public string MatchingType { get; set; }

        public List<string> TargetGroups { get; set; }
        public string MatchingRule { get; set; }
        
        public string CountryCode { get; set; }

        public string StateCode { get; set; }

        public string VehicleType { get; set; }
        
        public string VehicleColor { get; set; }

        public string VehicleBrand { get; set; }

        public string VehicleModel { get; set; }


        public string Direction { get; set; }


        public string Speed { get; set; }


        public string DayNight { get; set; }


        #region IDisposable Support
        private bool _DisposedValue = false; // To detect redundant calls

        /// <summary>
        /// Runs its cleanup once; later calls do nothing. Only the listed fields are cleared, using
        /// their setters where they have them, so bound views get PropertyChanged for the name and
        /// the image. TargetGroups, the vehicle fields and the rest keep their values.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    EventItemName = null;
                    BitmapWatchlistItem = null;
                    base64Watchlist = null;
                    EventItemValue = null;

                    MatchingListId = null;
                    Deletetype = null;
                    Matchingstatus = null;
                    Remarks = null;
                    Similarity = null;

                }

                _DisposedValue = true;
            }
        }


        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
