using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Request.LicensePlateRequest;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Properties;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// The registered licence-plate list of an AI server. It runs on the same licence-plate routes
    /// as the OCR code list, with the LPR app type, and adds the plate's country, state (issuing
    /// entity), owner and photo.
    /// </summary>
    public class LicensePlateListViewModel : OCRCodeListViewModel
    {
        private ObservableCollection<DataItem> _Countries;
        private ObservableCollection<DataItem> _States = new ObservableCollection<DataItem>();
        private ObservableCollection<DataItem> _StatesFilter = new ObservableCollection<DataItem>();
        private DataItem _SelectedCountry;
        private DataItem _SelectedState;
        private DataItem _SelectedCountryFilter;
        private DataItem _SelectedStateFilter;
        private bool _IsVisibleCountry = true;
        private bool _IsVisibleOwner = true;

        /// <summary>The LPR groups of the selected server, handed in by the watchlist screen.</summary>
        public new LPRGroupViewModel GroupViewModel;

        protected override SystemType CodeAppType => SystemType.LPR;

        public LicensePlateListViewModel(List<string> serverList) : base(serverList)
        {
            _Countries = new ObservableCollection<DataItem>(AIPluginViewModel.Countries.Cast<DataItem>());
            RegistrationPlateTitle = Resources.NewLicensePlateTitle;
            // The country and state fields follow the user's LPR attribute setting, as in the LPR filter.
            var lprAttributes = AIPluginViewModel.AttributeSettings.Where(x => x.Type == AttributeType.LPR.GetHashCode()).ToList();
            if (lprAttributes.Any())
            {
                IsVisibleCountry = lprAttributes.Any(x => x.IsChecked && "countrystates".Equals(x.Name));
            }
        }

        /// <summary>The plate being edited; the same item the base list edits.</summary>
        public LicensePlateItem LicensePlateItemSelected
        {
            get { return OCRCodeItemSelected; }
            set
            {
                OCRCodeItemSelected = value;
                OnPropertyChanged("LicensePlateItemSelected");
                // The country and state pickers show the item's own values.
                _SelectedCountry = value == null || string.IsNullOrEmpty(value.Country) ? null
                    : Countries.FirstOrDefault(x => x.ValueText.ToLower().Equals(value.Country.ToLower()));
                States = _SelectedCountry == null ? new ObservableCollection<DataItem>() : new ObservableCollection<DataItem>(Utilities.GetStates(_SelectedCountry.ValueText));
                _SelectedState = value == null || string.IsNullOrEmpty(value.IssuingEntity) ? null
                    : States.FirstOrDefault(x => x.ValueText.Equals(value.IssuingEntity));
                OnPropertyChanged("SelectedCountry");
                OnPropertyChanged("SelectedState");
            }
        }

        /// <summary>The CSV file (base64) to import; the base import sends it when it is set.</summary>
        public string LPRCodeCSVFile
        {
            get { return OCRCodeCSVFile; }
            set
            {
                OCRCodeCSVFile = value;
                OnPropertyChanged("LPRCodeCSVFile");
            }
        }

        public ObservableCollection<DataItem> Countries
        {
            get { return _Countries; }
            set
            {
                _Countries = value;
                OnPropertyChanged("Countries");
            }
        }

        public ObservableCollection<DataItem> States
        {
            get { return _States; }
            set
            {
                _States = value;
                OnPropertyChanged("States");
            }
        }

        public ObservableCollection<DataItem> StatesFilter
        {
            get { return _StatesFilter; }
            set
            {
                _StatesFilter = value;
                OnPropertyChanged("StatesFilter");
            }
        }

        /// <summary>Setting the country loads its states and clears the state of the edited plate.</summary>
        public DataItem SelectedCountry
        {
            get { return _SelectedCountry; }
            set
            {
                _SelectedCountry = value;
                OnPropertyChanged("SelectedCountry");
                States = value == null ? new ObservableCollection<DataItem>() : new ObservableCollection<DataItem>(Utilities.GetStates(value.ValueText));
                SelectedState = null;
                if (LicensePlateItemSelected != null)
                {
                    LicensePlateItemSelected.Country = value?.ValueText;
                    LicensePlateItemSelected.CountryName = value?.DisplayText;
                }
            }
        }

        public DataItem SelectedState
        {
            get { return _SelectedState; }
            set
            {
                _SelectedState = value;
                OnPropertyChanged("SelectedState");
                if (LicensePlateItemSelected != null)
                {
                    LicensePlateItemSelected.IssuingEntity = value?.ValueText;
                }
            }
        }

        /// <summary>The country the list search is narrowed to; it loads the states to narrow by.</summary>
        public DataItem SelectedCountryFilter
        {
            get { return _SelectedCountryFilter; }
            set
            {
                _SelectedCountryFilter = value;
                OnPropertyChanged("SelectedCountryFilter");
                StatesFilter = value == null ? new ObservableCollection<DataItem>() : new ObservableCollection<DataItem>(Utilities.GetStates(value.ValueText));
                SelectedStateFilter = null;
            }
        }

        public DataItem SelectedStateFilter
        {
            get { return _SelectedStateFilter; }
            set
            {
                _SelectedStateFilter = value;
                OnPropertyChanged("SelectedStateFilter");
            }
        }

        public bool IsVisibleCountry
        {
            get { return _IsVisibleCountry; }
            set
            {
                _IsVisibleCountry = value;
                OnPropertyChanged("IsVisibleCountry");
            }
        }

        /// <summary>Whether the owner's name and photo are shown and sent.</summary>
        public bool IsVisibleOwner
        {
            get { return _IsVisibleOwner; }
            set
            {
                _IsVisibleOwner = value;
                OnPropertyChanged("IsVisibleOwner");
            }
        }

        /// <summary>A CSV import goes in license_plate_csvfile; a single plate adds its country, state and owner.</summary>
        protected override SetLicensePlateRequest CreateBodyContentRequest(LicensePlateItem item, string csvFile = null)
        {
            if (!string.IsNullOrEmpty(csvFile))
            {
                return new SetLicensePlateRequest { LicensePlateCSVFile = csvFile };
            }
            var request = base.CreateBodyContentRequest(item, csvFile);
            if (request != null)
            {
                request.Country = item.Country;
                request.IssuingEntity = item.IssuingEntity;
                if (IsVisibleOwner)
                {
                    request.OwnerFirstName = item.OwnerFirstName;
                    request.OwnerLastName = item.OwnerLastName;
                    request.Image = item.Image;
                }
            }
            return request;
        }

        protected override GetLicensePlateRequest GetLicensePlateRequest()
        {
            var request = base.GetLicensePlateRequest();
            if (SelectedCountryFilter != null)
            {
                request.Country = SelectedCountryFilter.ValueText;
            }
            if (SelectedStateFilter != null)
            {
                request.IssuingEntity = SelectedStateFilter.ValueText;
            }
            return request;
        }
    }
}
