/*
 * Holds one selectable attribute entry for WPF binding. The Name, Display, IsChecked, Type and
 * IsVisible setters each store the new value and raise PropertyChanged with their own property
 * name through OnPropertyChanged. Setting IsChecked also raises NotifyAttributeSettingChanged with
 * the new state and the item's current Type, so listeners can tell which attribute group changed.
 * Every setter raises its events even when the value is unchanged.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DraroDex.Plugins.OSS.Domain.Models
{
    public class AttributeSettingItem : System.IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// The watchlist an attribute belongs to, by its Type value (the OCR watchlist shares the
        /// LPR attributes).
        /// </summary>
        public enum ChildItemType
        {
            PeopleWatchlist = (int)Common.Constants.AttributeType.People,
            VehicleWatchlist = (int)Common.Constants.AttributeType.Vehicle,
            LPRWatchlist = (int)Common.Constants.AttributeType.LPR,
            OCRWatchlist = (int)Common.Constants.AttributeType.LPR
        }

        /// <summary>
        /// Listeners receive the checked state and the item's Type as a plain int, which can be
        /// compared with the ChildItemType values.
        /// </summary>
        public delegate void NotifyChangeData(bool isChecked, int type);
        public event NotifyChangeData NotifyAttributeSettingChanged;
        #region NotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters here call this
        /// without arguments.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        private string _Name;
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                OnPropertyChanged();
            }
        }

        private string _Display;
        public string Display
        {
            get { return _Display; }
            set
            {
                _Display = value;
                OnPropertyChanged();
            }
        }

        private bool _IsChecked;
        public bool IsChecked
        {
            get
            {
                return _IsChecked;
            }
            set
            {
                _IsChecked = value;
                OnPropertyChanged();
                // Type is read at this moment, so set Type before toggling IsChecked. An item
                // whose Type was never set reports 0.
                NotifyAttributeSettingChanged?.Invoke(value, Type);
            }
        }

        private int _Type;
        public int Type
        {
            get
            {
                return _Type;
            }
            set
            {
                _Type = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Starts as true, so a new item is visible until something hides it.
        /// </summary>
        private bool _IsVisible = true;
        public bool IsVisible
        {
            get
            {
                return _IsVisible;
            }
            set
            {
                _IsVisible = value;
                OnPropertyChanged();
            }
        }

        #region [IDisposable Support]
        private bool disposedValue = false;

        /// <summary>
        /// Only sets the disposed flag; nothing is released, and the properties still work
        /// afterwards.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
