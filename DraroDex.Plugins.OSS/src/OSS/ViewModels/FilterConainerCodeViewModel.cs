/*
 * Holds the filter state for a container code search as a bindable view model: text fields for
 * container and size codes, option lists for groups and owner countries, cities and companies, the
 * current selections, and an optional expiry date. Each property setter stores the value and
 * raises PropertyChanged under the property's own name, so a bound view refreshes after each
 * assignment. The constructor runs InitData, which seeds the expiry date one month ahead and gives
 * every list a fresh empty collection. The two IsDisable properties are computed from the stored
 * selections when read and have no backing field.
 */
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Models.ContainerMap;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DraroDex.Plugins.OSS.ViewModels
{
    public class FilterConainerCodeViewModel: IDisposable, INotifyPropertyChanged
    {
        private bool disposedValue;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Callers pass nameof explicitly, so the CallerMemberName default is not relied on here.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        string _ContainerCodeNumber = null;
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the new value equals
        /// the old one.
        /// </summary>
        public string ContainerCodeNumber
        {
            get
            {
                return this._ContainerCodeNumber;
            }
            set
            {
                this._ContainerCodeNumber = value;
                OnPropertyChanged(nameof(ContainerCodeNumber));
            }
        }
        ObservableCollection<DataItem> _Groups = new ObservableCollection<DataItem>();
        /// <summary>
        /// Adding or removing items raises the collection's own change events. Assigning a new
        /// collection raises PropertyChanged for Groups instead, so a view can rebind to it.
        /// </summary>
        public ObservableCollection<DataItem> Groups
        {
            get
            {
                return this._Groups;
            }
            set
            {
                this._Groups = value;
                OnPropertyChanged(nameof(Groups));
            }
        }

        DataItem _SelectedGroup = null;
        public DataItem SelectedGroup
        {
            get
            {
                return this._SelectedGroup;
            }
            set
            {
                this._SelectedGroup = value;
                OnPropertyChanged(nameof(SelectedGroup));
            }
        }

        string _SizeCodeNumber = null;
        public string SizeCodeNumber
        {
            get
            {
                return this._SizeCodeNumber;
            }
            set
            {
                this._SizeCodeNumber = value;
                OnPropertyChanged(nameof(SizeCodeNumber));
            }
        }

        ObservableCollection<Country> _OwnerCountries = new ObservableCollection<Country>();
        public ObservableCollection<Country> OwnerCountries
        {
            get
            {
                return this._OwnerCountries;
            }
            set
            {
                this._OwnerCountries = value;
                OnPropertyChanged(nameof(OwnerCountries));
            }
        }

        /// <summary>
        /// Computed on each read from the selected owner country, with no backing field. No setter
        /// raises PropertyChanged for this name, so a bound view sees a new result only when it
        /// reads the property again.
        /// </summary>
        public bool IsDisableOwnerCity
        {
            get
            {
                var countryCode = string.Empty;
                if (_SelectedOwnerCountry != null)
                {
                    // Lowercasing makes the lookup independent of the case of ValueText. For
                    // example, "VN" and "vn" both become "vn" before the comparison.
                    countryCode = _SelectedOwnerCountry.ValueText.ToLower();
                }

                // Equals is an exact, case-sensitive comparison, so only lowercase entries in
                // CountryCodeSupport can match the lowercased code.
                return AppConstant.CountryCodeSupport.Any(x => x.Equals(countryCode));
            }
        }

        ObservableCollection<City> _OwnerCities = new ObservableCollection<City>();
        public ObservableCollection<City> OwnerCities
        {
            get
            {
                return this._OwnerCities;
            }
            set
            {
                this._OwnerCities = value;
                OnPropertyChanged(nameof(OwnerCities));
            }
        }

        public bool IsDisableOwnerCompany
        {
            get
            {
                var countryCode = string.Empty;
                if (_SelectedOwnerCity != null)
                {
                    countryCode = _SelectedOwnerCity.ValueText.ToLower();
                }

                return false;
            }
        }

        ObservableCollection<Company> _OwnerCompanies = new ObservableCollection<Company>();
        public ObservableCollection<Company> OwnerCompanies
        {
            get
            {
                return this._OwnerCompanies;
            }
            set
            {
                this._OwnerCompanies = value;
                OnPropertyChanged(nameof(OwnerCompanies));
            }
        }

        DataItem _SelectedOwnerCountry = null;
        /// <summary>
        /// Changing this selection notifies only SelectedOwnerCountry itself, not
        /// IsDisableOwnerCity, which depends on it.
        /// </summary>
        public DataItem SelectedOwnerCountry
        {
            get
            {
                return this._SelectedOwnerCountry;
            }
            set
            {
                this._SelectedOwnerCountry = value;
                OnPropertyChanged(nameof(SelectedOwnerCountry));
            }
        }

        DataItem _SelectedOwnerCity = null;
        public DataItem SelectedOwnerCity
        {
            get
            {
                return this._SelectedOwnerCity;
            }
            set
            {
                this._SelectedOwnerCity = value;
                OnPropertyChanged(nameof(SelectedOwnerCity));
            }
        }

        DateTime? _ExpireDate = null;
        public DateTime? ExpireDate
        {
            get
            {
                return this._ExpireDate;
            }
            // A null value is never stored. Assigning null keeps the current local time instead,
            // so ExpireDate holds a value after any assignment.
            set
            {
                if (!value.HasValue)
                {
                    value = DateTime.Now;
                }

                this._ExpireDate = value;
                OnPropertyChanged(nameof(ExpireDate));
            }
        }

        bool _SearchWithExpireDate = false;
        /// <summary>
        /// Stored with change notification like the other filters; nothing in this class reads it.
        /// </summary>
        public bool SearchWithExpireDate
        {
            get
            {
                return this._SearchWithExpireDate;
            }
            set
            {
                this._SearchWithExpireDate = value;
                OnPropertyChanged(nameof(SearchWithExpireDate));
            }
        }

        /// <summary>
        /// The view model is ready to bind right after construction, because InitData has already
        /// filled every property.
        /// </summary>
        public FilterConainerCodeViewModel()
        {
            this.InitData();
        }

        private void InitData()
        {
            // The date one month from now is passed through Utilities.ConvertLocalTimeToServerTime
            // before it is stored.
            this.ExpireDate = Utilities.ConvertLocalTimeToServerTime(System.DateTime.Now.AddMonths(1));
            // Each list gets a new empty collection through its setter, which also raises that
            // property's change notification.
            this.Groups = new ObservableCollection<DataItem>();
            this.OwnerCities = new ObservableCollection<Models.ContainerMap.City>();
            this.OwnerCountries = new ObservableCollection<Models.ContainerMap.Country>();
            this.OwnerCompanies = new ObservableCollection<Company>();
        }

        /// <summary>
        /// The disposedValue flag makes repeated calls harmless: only the first call changes state.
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
            Dispose(disposing: true);
        }
    }
}
