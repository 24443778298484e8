/*
 * Holds the container search criteria a user edits (container code, size code, owner country, city
 * and company, and a color-image-only flag) and turns them into a list of FilterDataItem entries.
 * Each criterion setter raises PropertyChanged and then calls ItemSummarySelectionChanged, which
 * rebuilds ContainerFilterData from scratch, so the list matches the current values after every
 * edit. The constructor fills the owner option lists from ContainerMapHelper and creates three
 * direction items, subscribing to their events. It also subscribes to the static
 * AIPluginViewModel.AIAppDataChanged event and passes that data on through DataLPRParamChanged.
 * Dispose removes those subscriptions again.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Models.ContainerMap;
using DraroDex.Plugins.OSS.Properties;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.ViewModels.FeatureParam
{
    public class ContainerParam : FeatureParams
    {
        private string _ContainerCode = string.Empty;

        private string _SizeCode = string.Empty;

        private ObservableCollection<Country> _OwnerCountries = new ObservableCollection<Country>();

        private ObservableCollection<City> _OwnerCities = new ObservableCollection<City>();

        private ObservableCollection<Company> _OwnerCompanies = new ObservableCollection<Company>();

        private Country _SelecOwnerCountry;
        private City _SelectOwnerCity;
        private Company _SelectOwnerCompany;

        /// <summary>
        /// The raw text is stored as typed but always read back trimmed, so " AB12 " is kept in the
        /// field while every reader, including the filter summary, sees "AB12".
        /// </summary>
        public string ContainerCode
        {
            get => _ContainerCode.Trim();
            set
            {
                _ContainerCode = value;
                OnPropertyChanged();
                ItemSummarySelectionChanged();
            }
        }

        public string SizeCode
        {
            get => _SizeCode.Trim();

            set
            {
                _SizeCode = value;
                OnPropertyChanged();
                ItemSummarySelectionChanged();
            }
        }

        /// <summary>
        /// The option lists for countries and cities are left out of Newtonsoft JSON output, while
        /// the chosen SelectOwner values and the codes are serialized, so a saved parameter keeps
        /// the selection but not the choices.
        /// </summary>
        [JsonIgnore]
        public ObservableCollection<Country> OwnerCountries
        {
            get => _OwnerCountries; set
            {
                _OwnerCountries = value;
                OnPropertyChanged("Countries");
            }
        }

        /// <summary>
        /// Setting a selection to null is allowed and simply drops that owner entry from the next
        /// summary, because ItemSummarySelectionChanged adds an entry only for non-null selections.
        /// </summary>
        public Country SelectOwnerCountry
        {
            get => _SelecOwnerCountry;
            set
            {
                _SelecOwnerCountry = value;
                OnPropertyChanged();
                ItemSummarySelectionChanged();
            }
        }


        [JsonIgnore]
        public ObservableCollection<City> OwnerCities
        {
            get => _OwnerCities;
            set
            {
                _OwnerCities = value;
                OnPropertyChanged();
            }
        }

        public City SelectOwnerCity
        {
            get => _SelectOwnerCity;
            set
            {
                _SelectOwnerCity = value;
                OnPropertyChanged();
                ItemSummarySelectionChanged();
            }
        }

        /// <summary>
        /// Replacing an option list only raises PropertyChanged; unlike the selection setters it
        /// does not rebuild the filter summary.
        /// </summary>
        public ObservableCollection<Company> OwnerCompanies
        {
            get => _OwnerCompanies;
            set
            {
                _OwnerCompanies = value;
                OnPropertyChanged();
            }
        }

        public Company SelectOwnerCompany
        {
            get => _SelectOwnerCompany;
            set
            {
                _SelectOwnerCompany = value;
                OnPropertyChanged();
                ItemSummarySelectionChanged();
            }
        }

        private bool _IsColorImageOnly;
        public bool IsColorImageOnly
        {
            get => _IsColorImageOnly;
            set
            {
                _IsColorImageOnly = value;
                OnPropertyChanged();
                ItemSummarySelectionChanged();
            }
        }

        /// <summary>
        /// Initialized inline so that GetDirectionMovements, called from the constructor, finds the
        /// collection non-null and empty and fills it.
        /// </summary>
        public ObservableCollection<DirectionItem> DirectionItems { get; set; } = new ObservableCollection<DirectionItem>();

        private string _ServerName;
        #region Events

        public string ServerName
        {
            get => _ServerName;
            set
            {
                _ServerName = value;
                OnPropertyChanged();
            }
        }


        private ObservableCollection<FilterDataItem> _ContainerFilterData;



        public ObservableCollection<FilterDataItem> ContainerFilterData
        {
            get => _ContainerFilterData;
            set
            {
                _ContainerFilterData = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Handlers of OnHandleContainerParamChanged receive a plain List of filter items, while
        /// DataContainerItem carries the forwarded data list together with its LPRDataType.
        /// </summary>
        public delegate void OnHandleContainerParamChangedEventHandler(List<FilterDataItem> filterData);
        public delegate void DataContainerItem(List<DataItem> data, LPRDataType type);
        public event OnHandleContainerParamChangedEventHandler OnHandleContainerParamChanged;
        public event DataContainerItem DataLPRParamChanged;

        #endregion

        /// <summary>
        /// ServerName is written to its backing field directly, so no PropertyChanged fires during
        /// construction.
        /// </summary>
        public ContainerParam(string serverName = null)
        {
            _ServerName = serverName;
            GetDirectionMovements();
            // ContainerFilterData must exist before any criterion setter or direction-item event
            // can run ItemSummarySelectionChanged, which calls Clear on it.
            ContainerFilterData = new ObservableCollection<FilterDataItem>();

            // OwnerCountries is refilled only when AIPluginViewModel.Countries has at least one
            // entry; otherwise it keeps the empty collection created by its field initializer.
            if (AIPluginViewModel.Countries != null && AIPluginViewModel.Countries.Any())
            {
                OwnerCountries = ContainerMapHelper.GetCountriesExceptADR();
            }
            OwnerCities = new ObservableCollection<City>(ContainerMapHelper.Cities);
            OwnerCompanies = new ObservableCollection<Company>(ContainerMapHelper.Companies);

            // AIAppDataChanged is static, so the delegate keeps this instance reachable until
            // RemoveHandlerLPRParam unsubscribes it in Dispose.
            AIPluginViewModel.AIAppDataChanged += ContainerParam_DataContainerItemChanged;
        }

        /// <summary>
        /// Forwards the data and type unchanged; nothing happens if no one has subscribed to
        /// DataLPRParamChanged.
        /// </summary>
        public void ContainerParam_DataContainerItemChanged(List<DataItem> data, LPRDataType type)
        {
            DataLPRParamChanged?.Invoke(data, type);
        }

        public static event OnHandleValidateLicensePlate OnHandleValidateLicensePlateEvent;

        public static event OnHandleValidateCodeEventHandler OnHandleValidateCodeEvent;

        /// <summary>
        /// Because the string is passed by ref, a handler can replace the caller's value in place.
        /// Both events are static, so they are shared by every ContainerParam.
        /// </summary>
        public delegate void OnHandleValidateCodeEventHandler(ref string value);

        public delegate void OnHandleValidateLicensePlate(ref string value);

        /// <summary>
        /// The three items are added only while the collection is empty, so a repeated call neither
        /// duplicates the items nor attaches their handlers twice.
        /// </summary>
        private void GetDirectionMovements()
        {
            if (DirectionItems != null && DirectionItems.Count == 0)
            {
                DirectionItems.Add(new DirectionItem { DirectionValue = "towards", DirectionText = Resources.LPRTowardsIn });
                DirectionItems.Add(new DirectionItem { DirectionValue = "away", DirectionText = Resources.LPRAwayOut });
                DirectionItems.Add(new DirectionItem { DirectionValue = "stopped", DirectionText = Resources.LPRStopped });

                foreach (DirectionItem item in DirectionItems)
                {
                    item.OnHandleDirectionItemChecked += new DirectionItem.OnHandleDirectionItemCheckedEventHandler(HandleDirectionItemChecked);
                    item.OnHandleWatchlistItemSelectionChanged += new DirectionItem.OnHandleWatchlistItemSelectionChangedEventHandler(PeopleWatchlistItemSelectionChanged);
                }
            }
        }

        /// <summary>
        /// Code hander DirectionItem item handle check change value
        /// </summary>
        private void HandleDirectionItemChecked(string directionValue, bool state)
        {
            // In LPRWatchlist mode the direction items act as a single choice: every other checked
            // item is unchecked, and the summary is not rebuilt. In any other mode the state
            // argument is ignored and the summary is rebuilt.
            if (ItemControlType == ControlParmeterType.LPRWatchlist)
            {
                foreach (DirectionItem item in DirectionItems)
                {
                    if (item.DirectionValue != directionValue && item.IsCheckedDirection == true)
                    {
                        // IsFlagNotRaiseChange is true only while the forced uncheck is written
                        // and is reset right after it.
                        item.IsFlagNotRaiseChange = true;
                        item.IsCheckedDirection = false;
                        item.IsFlagNotRaiseChange = false;
                    }
                }
            }
            else
            {
                ItemSummarySelectionChanged();
            }
        }

        /// <summary>
        /// Detaches exactly the handlers attached in GetDirectionMovements and the constructor,
        /// using the same method groups so the removals match.
        /// </summary>
        private void RemoveHandlerLPRParam()
        {
            foreach (DirectionItem item in DirectionItems)
            {
                item.OnHandleWatchlistItemSelectionChanged -= PeopleWatchlistItemSelectionChanged;
                item.OnHandleDirectionItemChecked -= HandleDirectionItemChecked;
            }

            AIPluginViewModel.AIAppDataChanged -= ContainerParam_DataContainerItemChanged;
        }

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // Handlers are detached only on an explicit dispose that has not run before;
            // base.Dispose is called in every case.
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    RemoveHandlerLPRParam();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Event Handle

        /// <summary>
        /// Entries are appended in a fixed order: container code, size code, owner country, city,
        /// company, then the color-image flag. For example, ContainerCode " AB12 " with
        /// IsColorImageOnly true gives two entries: "AB12" with ValueText "containerlist", then the
        /// color-image resource text with ValueText "blackwhiteimageonly".
        /// </summary>
        public override void ItemSummarySelectionChanged()
        {
            List<FilterDataItem> listFilterData = new List<FilterDataItem>();

            if (!string.IsNullOrEmpty(ContainerCode))
            {
                listFilterData.Add(new FilterDataItem { DisplayText = ContainerCode.Trim(), ValueText = "containerlist", Selected = true });
            }
            if (!string.IsNullOrEmpty(SizeCode))
            {
                listFilterData.Add(new FilterDataItem { DisplayText = SizeCode.Trim(), ValueText = "size_code", Selected = true });
            }

            // Owner entries take their display and value text from the selected object and are
            // tagged with a FeatureCategory; the code, size and color-image entries carry no
            // category.
            if (SelectOwnerCountry != null)
            {
                listFilterData.Add(new FilterDataItem { DisplayText = SelectOwnerCountry.DisplayText, ValueText = SelectOwnerCountry.ValueText, Category = FeatureCategory.OwnerCountry, Selected = true });
            }
            if (SelectOwnerCity != null)
            {
                listFilterData.Add(new FilterDataItem { DisplayText = SelectOwnerCity.DisplayText, ValueText = SelectOwnerCity.ValueText, Category = FeatureCategory.OwnerCity, Selected = true });
            }
            if (SelectOwnerCompany != null)
            {
                listFilterData.Add(new FilterDataItem { DisplayText = SelectOwnerCompany.DisplayText, ValueText = SelectOwnerCompany.ValueText, Category = FeatureCategory.OwnerCompany, Selected = true });
            }

            if (IsColorImageOnly)
            {
                listFilterData.Add(new FilterDataItem { DisplayText = Resources.DisplayTextWithColorImageOnly, ValueText = "blackwhiteimageonly", Selected = true });
            }



            // The old collection is emptied before a new one is assigned. Views still bound to the
            // old instance therefore see it cleared, and the setter's PropertyChanged points
            // bindings at the new one.
            ContainerFilterData.Clear();
            this.ContainerFilterData = new ObservableCollection<FilterDataItem>(listFilterData);
        }
        #endregion
    }
}
