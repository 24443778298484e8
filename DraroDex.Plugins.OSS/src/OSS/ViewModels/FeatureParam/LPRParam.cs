/*
 * Builds the LPR search filter from vehicle type and color chips, movement directions, a license
 * plate and country, state, brand and model pickers, each of which can be picked from a list or
 * typed as free text. Nearly every setter and item event ends in ItemSummarySelectionChanged,
 * which rebuilds the whole FilterDataItem list and passes it to the base class's
 * DataItemSelectionChanged. Brands, countries and attribute visibility are read from the static
 * AIPluginViewModel, and brands are refreshed on the UI thread whenever its static
 * AIAppDataChanged event fires. In LPRWatchlist mode, type, color and direction items are kept to
 * one choice each. Dispose must run so the handlers on the static event and on the items are
 * removed.
 */
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Models.ContainerMap;
using DraroDex.Plugins.OSS.ViewModels.FeatureItem;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using static DraroDex.Plugins.OSS.Common.Constants;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.ViewModels.FeatureParam
{
    public class LPRParam : FeatureParams
    {
        /// <summary>
        /// Holds the plate exactly as typed; only the getter trims it.
        /// </summary>
        private string _LicensePlate = string.Empty;

        #region Handle

        /// <summary>
        /// Filled once by GetDirectionMovements with three fixed directions. It is left out of
        /// JSON, so the checked state is not serialized through this property.
        /// </summary>
        [JsonIgnore]
        public ObservableCollection<DirectionItem> DirectionItems { get; set; } = new ObservableCollection<DirectionItem>();

        /// <summary>
        /// Forwards brand data updates from AIPluginViewModel to listeners on this instance, after
        /// this instance has refreshed its own brand list.
        /// </summary>
        public event DataLPRItem DataLPRParamChanged;

        public delegate void DataLPRItem(List<DataItem> data, LPRDataType type);

        public delegate void OnHandleValidateLicensePlate(ref string value);

        public static event OnHandleValidateLicensePlate OnHandleValidateLicensePlateEvent;
        #endregion

        #region Properties

        /// <summary>
        /// The setter stores the raw value and then rebuilds the summary. The getter returns it
        /// trimmed, so "  AB12 " reads back as "AB12" and a plate of only spaces reads as empty.
        /// </summary>
        public string LicensePlate
        {
            get { return _LicensePlate.Trim(); }
            set
            {
                _LicensePlate = value;
                OnPropertyChanged("LicensePlate");
                ItemSummarySelectionChanged();
            }
        }

        /// <summary>
        /// A copy of AIPluginViewModel.Countries made in the constructor. Because it is excluded
        /// from JSON, only the selection and the typed text are persisted.
        /// </summary>
        [JsonIgnore]
        public ObservableCollection<DataItem> Countries
        {
            get { return _Countries; }
            set
            {
                _Countries = value;
                OnPropertyChanged("Countries");
            }
        }

        /// <summary>
        /// Picking a country decides whether the state picker is shown. The lowercased ValueText
        /// must equal an entry in AppConstant.CountryCodeSupport exactly. If it does, the states
        /// for that code are loaded into States; otherwise the state picker is hidden and cleared.
        /// </summary>
        public DataItem SelectCountry
        {
            get { return _SelectCountry; }
            set
            {
                _SelectCountry = value;
                if (value != null && AppConstant.CountryCodeSupport.Any(x => x.Equals(value.ValueText.ToLower())))
                {
                    IsShowState = true;
                    States = new ObservableCollection<DataItem>(Utilities.GetStates(value.ValueText.ToLower()));
                }
                else
                {
                    IsShowState = false;
                    // Clearing the state runs its own summary rebuild, so a country that is not
                    // supported causes two rebuilds. States is not emptied here and keeps its
                    // previous items.
                    SelectState = null;
                }
                OnPropertyChanged("SelectCountry");
                ItemSummarySelectionChanged();
            }
        }
        private DataItem _SelectCountry;

        /// <summary>
        /// Changing this recalculates PopupHeight together with IsShowVehicleModel.
        /// </summary>
        public bool IsShowState
        {
            get { return _IsShowState; }
            set
            {
                _IsShowState = value;
                OnPropertyChanged("IsShowState");
                CalculatePopupHeight();
            }
        }
        private bool _IsShowState;

        /// <summary>
        /// Typed country text. It is used in the summary only when no country is selected from the
        /// list.
        /// </summary>
        public string CountryText
        {
            get { return _CountryText; }
            set
            {
                _CountryText = value;
                OnPropertyChanged("CountryText");
                ItemSummarySelectionChanged();
            }
        }

        [JsonIgnore]
        public ObservableCollection<DataItem> States
        {
            get { return _States; }
            set
            {
                _States = value;
                OnPropertyChanged("States");
            }
        }
        /// <summary>
        /// The summary uses this only if an item in States has the same ValueText.
        /// </summary>
        public DataItem SelectState
        {
            get { return _SelectState; }
            set
            {
                _SelectState = value;
                OnPropertyChanged("SelectState");
                ItemSummarySelectionChanged();
            }
        }
        private DataItem _SelectState;

        /// <summary>
        /// Typed state text. It is used only when SelectState is null, and it becomes an entry with
        /// ValueText "issuing_entity".
        /// </summary>
        public string StateText
        {
            get { return _StateText; }
            set
            {
                _StateText = value;
                OnPropertyChanged("StateText");
                ItemSummarySelectionChanged();
            }
        }

        [JsonIgnore]
        public ObservableCollection<DataItem> VehicleBrands
        {
            get { return _VehicleBrands; }
            set
            {
                _VehicleBrands = value;
                OnPropertyChanged("VehicleBrands");
            }
        }

        /// <summary>
        /// Picking a brand rebuilds VehicleModels from that brand's Models strings and shows or
        /// hides the model picker. The model that was selected before is put back afterwards.
        /// </summary>
        public DataItem SelectVehicleBrand
        {
            get { return _SelectVehicleBrand; }
            set
            {
                _SelectVehicleBrand = value;
                OnPropertyChanged("SelectVehicleBrand");
                // The current model is saved before VehicleModels is replaced, so the same
                // reference can be assigned again below.
                var beforeModel = SelectVehicleModel;
                if (value != null && value.Models != null && value.Models.Any())
                {

                    // Drops null and empty model names and wraps each remaining name as a DataItem
                    // whose DisplayText and ValueText are both the name.
                    var result = value.Models.Where(x => !string.IsNullOrEmpty(x)).Select(x => new DataItem() { DisplayText = x, ValueText = x }).ToList();
                    // Removes duplicates without regard to case, keeping the first spelling, and
                    // then sorts. For example, ["A4", "a4", "A3"] becomes A3, A4.
                    result = result.GroupBy(x => new { DisplayText = x.DisplayText.ToLower() })
                                                        .Select(x => x.FirstOrDefault())
                                                        .OrderBy(x => x.DisplayText)
                                                        .ToList();
                    VehicleModels = new ObservableCollection<DataItem>(result);
                    // Assigning the saved model again also rebuilds the summary. If that model is
                    // not in the new list, the summary's lookup finds nothing and no model entry
                    // is added.
                    SelectVehicleModel = beforeModel;
                    IsShowVehicleModel = true;
                }
                else
                {
                    // If the brand has no models, or no brand is selected, the list is emptied and
                    // hidden. SelectVehicleModel keeps its reference.
                    VehicleModels = new ObservableCollection<DataItem>(new List<DataItem>());
                    IsShowVehicleModel = false;
                }
                ItemSummarySelectionChanged();
            }
        }
        private DataItem _SelectVehicleBrand;

        public string VehicleBrandText
        {
            get { return _VehicleBrandText; }
            set
            {
                _VehicleBrandText = value;
                OnPropertyChanged("VehicleBrandText");
                ItemSummarySelectionChanged();
            }
        }

        /// <summary>
        /// Together with IsShowState, this drives CalculatePopupHeight.
        /// </summary>
        public bool IsShowVehicleModel
        {
            get { return _IsShowVehicleModel; }
            set
            {
                _IsShowVehicleModel = value;
                OnPropertyChanged("IsShowVehicleModel");
                CalculatePopupHeight();
            }
        }
        private bool _IsShowVehicleModel;

        [JsonIgnore]
        public ObservableCollection<DataItem> VehicleModels
        {
            get { return _VehicleModels; }
            set
            {
                _VehicleModels = value;
                OnPropertyChanged("VehicleModels");
            }
        }

        /// <summary>
        /// The summary matches this against VehicleModels by ValueText.
        /// </summary>
        public DataItem SelectVehicleModel
        {
            get { return _SelectVehicleModel; }
            set
            {
                _SelectVehicleModel = value;
                OnPropertyChanged("SelectVehicleModel");
                ItemSummarySelectionChanged();
            }
        }
        private DataItem _SelectVehicleModel;

        /// <summary>
        /// Typed model text. It is used only when no model is selected, and it becomes an entry
        /// with ValueText "vehicle_model".
        /// </summary>
        public string VehicleModelText
        {
            get { return _VehicleModelText; }
            set
            {
                _VehicleModelText = value;
                OnPropertyChanged("VehicleModelText");
                ItemSummarySelectionChanged();
            }
        }

        /// <summary>
        /// Built once in GetVehicleTypeList. Each item's IsSelect is a nullable bool, and the
        /// summary treats only true as selected.
        /// </summary>
        [JsonIgnore]
        public ObservableCollection<VehicleTypeItem> VehicleTypeList
        {
            get { return _VehicleTypeList; }
            set
            {
                _VehicleTypeList = value;
                OnPropertyChanged("VehicleTypeList");
            }
        }
        private ObservableCollection<VehicleTypeItem> _VehicleTypeList;

        /// <summary>
        /// Built once in GetVehicleColorList. Here IsSelect has three states: true means selected,
        /// null means included through similarity, and false means off.
        /// </summary>
        [JsonIgnore]
        public ObservableCollection<VehicleColorItem> VehicleColorList
        {
            get { return _VehicleColorList; }
            set
            {
                _VehicleColorList = value;
                OnPropertyChanged("VehicleColorList");
            }
        }
        private ObservableCollection<VehicleColorItem> _VehicleColorList;

        /// <summary>
        /// When true, the summary adds an OtherType entry "blackwhiteimageonly".
        /// </summary>
        public bool IsColorImageOnly
        {
            get { return _IsColorImageOnly; }
            set
            {
                _IsColorImageOnly = value;
                OnPropertyChanged("IsColorImageOnly");
                ItemSummarySelectionChanged();
            }
        }
        private bool _IsColorImageOnly;

        /// <summary>
        /// Set only by CalculatePopupHeight. It starts at 584, the value used when neither optional
        /// picker is shown.
        /// </summary>
        public double PopupHeight
        {
            get { return _PopupHeight; }
            set
            {
                _PopupHeight = value;
                OnPropertyChanged("PopupHeight");
            }
        }

        /// <summary>
        /// Set only from the constructor argument. When it is non-null, brands are limited to items
        /// whose ServerName equals it.
        /// </summary>
        public string ServerName
        {
            get { return _ServerName; }
            set
            {
                _ServerName = value;
                OnPropertyChanged("ServerName");
            }
        }
        private string _ServerName;

        /// <summary>
        /// Each IsVisible flag starts true. GetLPRAttributeSetting overwrites them only when
        /// attribute settings exist.
        /// </summary>
        public bool IsVisibleCountry
        {
            get { return _IsVisibleCountry; }
            set
            {
                _IsVisibleCountry = value;
                OnPropertyChanged("IsVisibleCountry");
            }
        }

        public bool IsVisibleDirection
        {
            get { return _IsVisibleDirection; }
            set
            {
                _IsVisibleDirection = value;
                OnPropertyChanged("IsVisibleDirection");
            }
        }


        /// <summary>
        /// GetLPRAttributeSetting sets this to false whenever any attribute settings exist.
        /// </summary>
        public bool IsVisibleSpeed
        {
            get { return _IsVisibleSpeed; }
            set
            {
                _IsVisibleSpeed = value;
                OnPropertyChanged("IsVisibleSpeed");
            }
        }


        public bool IsVisibleVehicleType
        {
            get { return _IsVisibleVehicleType; }
            set
            {
                _IsVisibleVehicleType = value;
                OnPropertyChanged("IsVisibleVehicleType");
            }
        }

        public bool IsVisibleVehicleColor
        {
            get { return _IsVisibleVehicleColor; }
            set
            {
                _IsVisibleVehicleColor = value;
                OnPropertyChanged("IsVisibleVehicleColor");
            }
        }

        public bool IsVisibleBrand
        {
            get { return _IsVisibleBrand; }
            set
            {
                _IsVisibleBrand = value;
                OnPropertyChanged("IsVisibleBrand");
            }
        }


        /// <summary>
        /// These backing collections start empty rather than null, so a lookup with FirstOrDefault
        /// in the summary does not run on a null list.
        /// </summary>
        private ObservableCollection<DataItem> _Countries = new ObservableCollection<DataItem>();
        private string _CountryText = string.Empty;
        private ObservableCollection<DataItem> _States = new ObservableCollection<DataItem>();
        private string _StateText = string.Empty;
        private ObservableCollection<DataItem> _VehicleBrands = new ObservableCollection<DataItem>();
        private string _VehicleBrandText = string.Empty;
        private ObservableCollection<DataItem> _VehicleModels = new ObservableCollection<DataItem>();
        private string _VehicleModelText = string.Empty;

        double _PopupHeight = 584;
        private bool _IsVisibleCountry = true;
        private bool _IsVisibleDirection = true;
        private bool _IsVisibleSpeed = true;
        private bool _IsVisibleVehicleType = true;
        private bool _IsVisibleVehicleColor = true;
        private bool _IsVisibleBrand = true;
        #endregion

        /// <summary>
        /// Builds the fixed item lists first, because the handlers wired there rely on them. It
        /// then copies countries, loads brands, applies attribute visibility and subscribes to the
        /// static data-changed event.
        /// </summary>
        public LPRParam(string serverName = null)
        {
            _ServerName = serverName;
            GetVehicleTypeList();
            GetVehicleColorList();
            GetDirectionMovements();
            // Countries is only replaced when the shared list has items. Otherwise it stays the
            // empty collection from its initializer.
            if (AIPluginViewModel.Countries != null && AIPluginViewModel.Countries.Any())
            {
                Countries = new ObservableCollection<DataItem>(AIPluginViewModel.Countries);
                States = new ObservableCollection<DataItem>();
            }
            // The first call finds VehicleBrands empty, so it fills the list in one step instead
            // of merging.
            GetBrandParams(AIPluginViewModel.AppDataItems);
            GetLPRAttributeSetting();
            // A static event holds a reference to this instance until RemoveHandlerLPRParam
            // unsubscribes it in Dispose.
            AIPluginViewModel.AIAppDataChanged += LPRParam_DataLPRItemChanged;
        }

        /// <summary>
        /// Picks one of three fixed heights from the two picker flags: 674 when both are shown, 629
        /// when only one is, and 584 when neither is.
        /// </summary>
        private void CalculatePopupHeight()
        {
            try
            {
                if (_IsShowVehicleModel && _IsShowState)
                {
                    PopupHeight = 674;
                }
                else if ((_IsShowVehicleModel && !_IsShowState) || (!_IsShowVehicleModel && _IsShowState))
                {
                    PopupHeight = 629;
                }
                else
                {
                    PopupHeight = 584;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Handler for AIPluginViewModel.AIAppDataChanged. Brands are refreshed first, so listeners
        /// on DataLPRParamChanged see the updated VehicleBrands.
        /// </summary>
        public void LPRParam_DataLPRItemChanged(List<DataItem> data, LPRDataType type)
        {
            GetBrandParams(data);
            DataLPRParamChanged?.Invoke(data, type);
        }

        /// <summary>
        /// Runs synchronously on the WPF dispatcher, because VehicleBrands is an
        /// ObservableCollection that bound controls read. An empty list is filled in one step;
        /// otherwise the current list is merged with the new data.
        /// </summary>
        public void GetBrandParams(List<DataItem> data)
        {
            Application.Current.Dispatcher.Invoke(() =>
           {
               // Null data leaves the current brands and selection as they are.
               if (data == null)
                   return;
               if (VehicleBrands == null || (VehicleBrands != null && VehicleBrands.Count == 0))
               {
                   if (_ServerName == null)
                   {
                       // With no server filter, duplicates are removed by exact DisplayText. For
                       // each name, the first item is kept.
                       VehicleBrands = new ObservableCollection<DataItem>(data.GroupBy(x => x.DisplayText)
                                                  .Select(y => y.First()));
                   }
                   else
                   {
                       // With a server filter, only items whose ServerName equals _ServerName are
                       // kept, and duplicates are not removed.
                       VehicleBrands = new ObservableCollection<DataItem>(data.Where(x => x.ServerName.Equals(_ServerName)));
                   }
               }
               else
               {
                   // Walks backwards so that RemoveAt does not shift the indices still to be
                   // visited. Brands whose DisplayText is missing from the new data are removed.
                   // For example, [A, B] with data [B, C] loses A here.
                   for (int i = VehicleBrands.Count - 1; i >= 0; i--)
                   {
                       if (!data.Any(p => p.DisplayText.Equals(VehicleBrands.ElementAt(i).DisplayText)))
                       {
                           VehicleBrands.RemoveAt(i);
                       }
                   }
                   foreach (DataItem item in data)
                   {
                       // An incoming item is added unless an existing brand has the same
                       // DisplayText and the incoming item passes the server check. Continuing the
                       // example, C is added, giving [B, C].
                       if (!VehicleBrands.Any(p => p.DisplayText.Equals(item.DisplayText) && (_ServerName == null || (_ServerName != null && item.ServerName.Equals(_ServerName)))))
                       {
                           VehicleBrands.Add(item);
                       }
                   }
               }
               // Moves the selection to the instance with the same DisplayText in the refreshed
               // list, or to null if it is gone. This goes through the setter, which rebuilds
               // models and the summary.
               if (SelectVehicleBrand != null)
               {
                   SelectVehicleBrand = VehicleBrands.FirstOrDefault(p => p.DisplayText.Equals(SelectVehicleBrand.DisplayText));
               }
           });
        }

        /// <summary>
        /// Only fills the list when it is empty, so a second call adds nothing. Each direction item
        /// is wired to the check handler and to the watchlist handler.
        /// </summary>
        private void GetDirectionMovements()
        {
            if (DirectionItems != null && DirectionItems.Count == 0)
            {
                DirectionItems.Add(new DirectionItem() { DirectionValue = "towards", DirectionText = Properties.Resources.LPRTowardsIn });
                DirectionItems.Add(new DirectionItem() { DirectionValue = "away", DirectionText = Properties.Resources.LPRAwayOut });
                DirectionItems.Add(new DirectionItem() { DirectionValue = "stopped", DirectionText = Properties.Resources.LPRStopped });
                foreach (DirectionItem item in DirectionItems)
                {
                    item.OnHandleDirectionItemChecked += HandleDirectionItemChecked;
                    item.OnHandleWatchlistItemSelectionChanged += PeopleWatchlistItemSelectionChanged;
                }
            }
        }
        /// <summary>
        /// Called when a direction item is checked or unchecked.
        /// </summary>
        private void HandleDirectionItemChecked(string directionValue, bool state)
        {
            // In watchlist mode, directions act like radio buttons: every other checked direction
            // is unchecked. The summary is not rebuilt in this branch.
            if (ItemControlType == ControlParmeterType.LPRWatchlist)
            {
                foreach (DirectionItem item in DirectionItems)
                {
                    if (item.DirectionValue != directionValue && item.IsCheckedDirection)
                    {
                        // The flag is raised around the change and then cleared, so the item sees
                        // the uncheck as not raising its change event.
                        item.IsFlagNotRaiseChange = true;
                        item.IsCheckedDirection = false;
                        item.IsFlagNotRaiseChange = false;
                    }
                }
            }
            else
            {
                // Outside watchlist mode, any direction change rebuilds the summary.
                ItemSummarySelectionChanged();
            }
        }

        /// <summary>
        /// Creates the eight vehicle types only while the field is null. It writes the field
        /// directly, so no property-changed notification is raised here.
        /// </summary>
        private void GetVehicleTypeList()
        {
            try
            {

                if (_VehicleTypeList == null)
                {
                    _VehicleTypeList = new ObservableCollection<VehicleTypeItem>
                    {
                        new VehicleTypeItem { IsSelect = false, VehicleType = "car", DisplayStr = Properties.Resources.VehicleCarName, ToolTipText = Properties.Resources.VehicleCarName, ValueRequest = "car",
                        PathData = "M9.93589 12.3848C7.60871 12.3848 5.72168 14.2712 5.72168 16.599C5.72168 16.7784 5.73635 16.9551 5.75892 17.1283C6.0202 19.2055 7.78815 20.8121 9.93532 20.8121C12.1406 20.8121 13.9486 19.1169 14.132 16.9579C14.1416 16.8399 14.1495 16.7197 14.1495 16.5984C14.1501 14.2712 12.2636 12.3848 9.93589 12.3848ZM44.929 12.3848C42.6019 12.3848 40.7148 14.2712 40.7148 16.599C40.7148 16.7784 40.7295 16.9551 40.7521 17.1283C41.0134 19.2055 42.7813 20.8121 44.9279 20.8121C47.1332 20.8121 48.9412 19.1169 49.1252 16.9579C49.1348 16.8399 49.1427 16.7197 49.1427 16.5984C49.1438 14.2712 47.2568 12.3848 44.929 12.3848ZM55.048 10.2036V7.0853C55.048 6.58364 54.6835 6.15872 54.188 6.08141C52.999 5.89519 50.8913 5.54363 49.9445 5.25189C48.5867 4.83317 43.341 2.61208 41.5245 2.19506C39.7074 1.77804 31.5149 -0.448693 23.6683 2.27124C22.3405 2.73115 16.3673 5.58652 12.8551 7.0712C11.8208 7.09377 1.58263 9.22796 1.03752 10.6906C0.492399 12.1539 0.321416 12.8638 0.22097 13.2351C0.120524 13.6064 0.22097 15.3834 0.981649 16.6209C1.757 17.0593 3.24958 17.3539 4.97522 17.5514C4.95547 17.4459 4.93402 17.3421 4.92048 17.2354C4.89057 17.0074 4.87646 16.7992 4.87646 16.6006C4.87646 13.8101 7.14609 11.5393 9.93712 11.5393C12.7282 11.5393 14.9978 13.8095 14.9978 16.6006C14.9978 16.7439 14.9882 16.8861 14.9775 17.0261C14.9509 17.3392 14.8945 17.6434 14.8127 17.9363C14.8166 17.9363 14.8262 17.9363 14.8262 17.9363L39.9467 17.4307C39.9354 17.3658 39.9208 17.3014 39.9123 17.2354C39.8824 17.0086 39.8683 16.7998 39.8683 16.6006C39.8683 13.8101 42.1379 11.5399 44.9289 11.5399C47.72 11.5399 49.9902 13.8095 49.9902 16.6006C49.9902 16.6113 49.989 16.6203 49.9885 16.6305L50.0957 16.6214L54.3906 15.8128C54.3906 15.8128 56.0355 14.937 56.0355 12.5274C56.0361 10.9203 55.048 10.2036 55.048 10.2036ZM30.129 7.24726L20.7475 7.53449C20.9201 6.12881 20.0878 5.81337 20.0878 5.81337C23.8173 2.42812 31.3338 2.31356 31.3338 2.31356L30.129 7.24726ZM40.6577 6.81783L32.1086 7.10505L32.8833 2.31413C37.3018 2.25657 39.826 3.23169 39.826 3.23169L41.0883 5.26882L40.6577 6.81783ZM45.4774 6.78848H43.0955L40.7142 3.51835C42.5007 4.22937 43.9307 4.93023 44.7822 5.37321C45.2991 5.64182 45.5813 6.21571 45.4774 6.78848Z" ,
                        DisplayIcon = FilterFeatureUtils.GetInstance().GetFeatureImage("car", "disable") },

                        new VehicleTypeItem { IsSelect = false, VehicleType = "van", DisplayStr = Properties.Resources.VanVehicleName, ToolTipText = Properties.Resources.VanVehicleName, ValueRequest = "van",
                        PathData = "", DisplayIcon = FilterFeatureUtils.GetInstance().GetFeatureImage("van", "disable") },

                        new VehicleTypeItem { IsSelect = false, VehicleType = "mini-van", DisplayStr = Properties.Resources.MiniVan, ToolTipText = Properties.Resources.MiniVan, ValueRequest = "mini-van",
                        PathData = "" , DisplayIcon = FilterFeatureUtils.GetInstance().GetFeatureImage("mini-van", "disable") },

                        new VehicleTypeItem { IsSelect = false, VehicleType = "suv", DisplayStr = Properties.Resources.VehicleSUVName, ToolTipText = Properties.Resources.VehicleSUVName, ValueRequest = "suv",
                        PathData = "" , DisplayIcon = FilterFeatureUtils.GetInstance().GetFeatureImage("suv", "disable") },

                        new VehicleTypeItem { IsSelect = false, VehicleType = "truck", DisplayStr = Properties.Resources.VehicleTruckName, ToolTipText = Properties.Resources.VehicleTruckName, ValueRequest = "truck",
                        PathData = "" , DisplayIcon = FilterFeatureUtils.GetInstance().GetFeatureImage("truck", "disable") },


                        new VehicleTypeItem { IsSelect = false, VehicleType = "bus", DisplayStr = Properties.Resources.VehicleBusName, ToolTipText = Properties.Resources.VehicleBusName, ValueRequest = "bus",
                        PathData = "" , DisplayIcon = FilterFeatureUtils.GetInstance().GetFeatureImage("bus", "disable") },


                        new VehicleTypeItem { IsSelect = false, VehicleType = "pickup", DisplayStr = Properties.Resources.VehiclePickUpTruckName, ToolTipText = Properties.Resources.VehiclePickUpTruckName, ValueRequest = "pickup",
                        PathData = "" , DisplayIcon = FilterFeatureUtils.GetInstance().GetFeatureImage("pickup", "disable") },

                        new VehicleTypeItem { IsSelect = false, VehicleType = "motorcycle", DisplayStr = Properties.Resources.MotorcycleVehicleName, ToolTipText = Properties.Resources.MotorcycleVehicleName, ValueRequest = "motorcycle",
                        PathData = "" , DisplayIcon = FilterFeatureUtils.GetInstance().GetFeatureImage("two-wheels", "disable") }
                    };
                }

                // Wires every item to the summary, category and watchlist handlers.
                // RemoveHandlerLPRParam must detach the same three handlers.
                foreach (VehicleTypeItem item in _VehicleTypeList)
                {
                    // Style marks the item as a vehicle type, so OtherItemSelectionChanged clears
                    // the right list.
                    item.ItemType = FeatureItemType.Style;
                    item.OnHandleItemSelectionChanged += ItemSummarySelectionChanged;
                    item.OnHandleOtherItemSelectionChanged += OtherItemSelectionChanged;
                    item.OnHandlePeoplewatchlistItemSelectionChanged += PeopleWatchlistItemSelectionChanged;
                }

            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Creates the twelve colors only while the field is null. Each ValueRequest is the name of
        /// a Constants.ColorValue member.
        /// </summary>
        private void GetVehicleColorList()
        {
            try
            {
                if (_VehicleColorList == null)
                {
                    _VehicleColorList = new ObservableCollection<VehicleColorItem>
                    {
                        new VehicleColorItem {IsSelect = false, VehicleColor = "#000000", DisplayStr = Properties.Resources.Black, ValueRequest = Constants.ColorValue.black.ToString(), ToolTipText = Properties.Resources.Black},
                        new VehicleColorItem {IsSelect = false, VehicleColor = "#808080", DisplayStr = Properties.Resources.Gray, ValueRequest = Constants.ColorValue.gray.ToString(),ToolTipText = Properties.Resources.Gray},
                        new VehicleColorItem {IsSelect = false, VehicleColor = "#FEFEFE", DisplayStr = Properties.Resources.White, ValueRequest = Constants.ColorValue.white.ToString(),ToolTipText = Properties.Resources.White},
                        new VehicleColorItem {IsSelect = false, VehicleColor = "#C7A167", DisplayStr = Properties.Resources.Beige, ValueRequest = Constants.ColorValue.beige.ToString(),ToolTipText = Properties.Resources.Beige},
                        new VehicleColorItem {IsSelect = false, VehicleColor = "#81481F", DisplayStr = Properties.Resources.Brown, ValueRequest = Constants.ColorValue.brown.ToString(),ToolTipText = Properties.Resources.Brown},
                        new VehicleColorItem {IsSelect = false, VehicleColor = "#EA5428", DisplayStr = Properties.Resources.Orange, ValueRequest = Constants.ColorValue.orange.ToString(),ToolTipText = Properties.Resources.Orange},
                        new VehicleColorItem {IsSelect = false, VehicleColor = "#E18C0B", DisplayStr = Properties.Resources.Golden, ValueRequest = Constants.ColorValue.golden.ToString(),ToolTipText = Properties.Resources.Golden},
                        new VehicleColorItem {IsSelect = false, VehicleColor = "#FEFE54", DisplayStr = Properties.Resources.Yellow, ValueRequest = Constants.ColorValue.yellow.ToString(),ToolTipText = Properties.Resources.Yellow},
                        new VehicleColorItem {IsSelect = false, VehicleColor = "#377E22", DisplayStr = Properties.Resources.Green, ValueRequest = Constants.ColorValue.green.ToString(),ToolTipText = Properties.Resources.Green},
                        new VehicleColorItem {IsSelect = false, VehicleColor = "#0000F4", DisplayStr = Properties.Resources.Blue, ValueRequest = Constants.ColorValue.blue.ToString(),ToolTipText = Properties.Resources.Blue},
                        new VehicleColorItem {IsSelect = false, VehicleColor = "#9400D3", DisplayStr = Properties.Resources.Violet, ValueRequest = Constants.ColorValue.violet.ToString(),ToolTipText = Properties.Resources.Violet},
                        new VehicleColorItem {IsSelect = false, VehicleColor = "#D00404", DisplayStr = Properties.Resources.Red, ValueRequest = Constants.ColorValue.red.ToString(),ToolTipText = Properties.Resources.Red}
                    };
                }

                foreach (VehicleColorItem vm in _VehicleColorList)
                {
                    // Color marks the item as a color, which OtherItemSelectionChanged uses to
                    // choose the color list.
                    vm.ItemType = FeatureItemType.Color;
                    vm.OnHandleItemSelectionChanged += ItemSummarySelectionChanged;
                    vm.OnHandleOtherItemSelectionChanged += OtherItemSelectionChanged;
                    vm.OnHandlePeoplewatchlistItemSelectionChanged += PeopleWatchlistItemSelectionChanged;
                }

            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Rebuilds the full filter list from scratch on every call. The steps are: refresh type
        /// icons, add types, add colors, add the image flag, apply the similar-color rules, add
        /// directions, the plate marker and the country, state, brand and model entries, then hand
        /// the list to the base class.
        /// </summary>
        public override void ItemSummarySelectionChanged()
        {
            List<FilterDataItem> filterList;
            // Each type's icon is looked up by its VehicleType with the "selected" or "disable"
            // variant.
            foreach (var item in _VehicleTypeList)
            {
                if (item.IsSelect.HasValue && item.IsSelect.Value)
                {
                    item.DisplayIcon = FilterFeatureUtils.GetInstance().GetFeatureImage(item.VehicleType, "selected");
                }
                else
                {
                    item.DisplayIcon = FilterFeatureUtils.GetInstance().GetFeatureImage(item.VehicleType, "disable");
                }
            }

            filterList = new List<FilterDataItem>();
            // One Type entry is added for each selected type, using ValueRequest as the value.
            if (_VehicleTypeList.Where(x => x.IsSelect.HasValue && x.IsSelect.Value).Any())
            {
                foreach (var item in _VehicleTypeList)
                {
                    if (item.IsSelect.HasValue && item.IsSelect.Value)
                    {
                        filterList.Add(new FilterDataItem() { DisplayText = item.DisplayStr, ValueText = item.ValueRequest, Category = Constants.FeatureCategory.LPRType });
                    }
                }
            }

            // Colors are only considered when at least one color is true. A color set to null is
            // therefore ignored if no color is selected.
            if (_VehicleColorList.Where(x => x.IsSelect.HasValue && x.IsSelect.Value).Any())
            {
                foreach (var item in _VehicleColorList)
                {
                    if (item.IsSelect.HasValue && item.IsSelect.Value)
                    {
                        GetSimmilarityColors(item);
                        filterList.Add(new FilterDataItem() { DisplayText = item.DisplayStr, ValueText = item.ValueRequest, Category = Constants.FeatureCategory.LPRColor });
                    }
                    else if (!item.IsSelect.HasValue)
                    {
                        // A null color becomes an entry with IncludeSimilarColor set.
                        filterList.Add(new FilterDataItem() { DisplayText = item.DisplayStr, ValueText = item.ValueRequest, IncludeSimilarColor = true, Category = Constants.FeatureCategory.LPRColor });
                    }
                }
            }

            if (_IsColorImageOnly)
            {
                filterList.Add(new FilterDataItem() { ValueText = "blackwhiteimageonly", Category = Constants.FeatureCategory.OtherType });
            }
            VehicleColorItem beforeVehicleColor = new VehicleColorItem();
            {
                // When IsIncludedSimilar is set and a color is selected, only the color whose
                // ValueRequest equals Utilities.CurrentTag stays. Every other color is set to
                // false and its entry is taken out of the list.
                if (IsIncludedSimilar)
                {
                    if (VehicleColorList.Where(a => a.IsSelect.HasValue && a.IsSelect.Value).Count() > 0)
                    {
                        // The shared static flag is held true while colors are reset and is
                        // cleared again after the branch.
                        Utilities.IsResetColor = true;
                        foreach (var item in VehicleColorList)
                        {
                            if (!item.ValueRequest.Equals(Utilities.CurrentTag))
                            {
                                var similarCoLor = filterList.FirstOrDefault(a => a.ValueText.Equals(item.ValueRequest));
                                if (similarCoLor != null)
                                    filterList.Remove(similarCoLor);
                                item.IsSelect = false;
                                item.IsSelectSimilarColor = false;
                            }
                            else
                            {
                                // The remaining color's ValueRequest is stored as
                                // ColorIncludedValue for the base class.
                                beforeVehicleColor = item;
                                ColorIncludedValue = item.ValueRequest;
                            }
                        }
                    }
                    else
                    {
                        // No color is selected here, so every color that is null or true is reset
                        // to false together with its similar-color flag.
                        Utilities.IsResetColor = false;
                        foreach (var item in VehicleColorList)
                        {
                            if ( (item.IsSelect == null || (item.IsSelect != null && item.IsSelect.Value)))
                            {
                                item.IsSelect = false;
                                item.IsSelectSimilarColor = false;
                                // Entries are removed only when the list is not empty and its
                                // first entry has a DisplayText. A list that holds only the
                                // image-only entry, which has no DisplayText, is left as it is.
                                if (filterList != null && filterList.Count > 0 && filterList.FirstOrDefault().DisplayText != null)
                                {
                                    var similarCoLor = filterList.FirstOrDefault(a => a.ValueText.Equals(item.ValueRequest));
                                    if (similarCoLor != null)
                                        filterList.Remove(similarCoLor);
                                }
                            }
                        }
                    }
                    Utilities.IsResetColor = false;
                }
                else
                {
                    // Without IsIncludedSimilar, any color still null is turned off and its
                    // similar-color entry is dropped. Colors that are true are kept.
                    Utilities.IsResetColor = true;
                    foreach (var item in VehicleColorList)
                    {
                        if (item.IsSelect == null)
                        {
                            item.IsSelect = false;
                            item.IsSelectSimilarColor = false;
                            if (filterList != null && filterList.Count > 0 && filterList.FirstOrDefault().DisplayText != null)
                            {
                                var similarCoLor = filterList.FirstOrDefault(a => a.ValueText.Equals(item.ValueRequest));
                                if (similarCoLor != null)
                                    filterList.Remove(similarCoLor);
                            }
                        }
                    }
                    Utilities.IsResetColor = false;
                }
                var listVehicleColorItem = VehicleColorList.Where(a => a.IsSelect.HasValue && a.IsSelect.Value).ToList();
                // The similar-color option is enabled only when exactly one color is true after
                // the resets above. Two selected colors make it false.
                IsEnabledSimilar = listVehicleColorItem.Count() == 1;
                // Each checked direction adds an OtherType entry whose value is the direction's
                // code.
                foreach (var item in DirectionItems)
                {
                    if (item.IsCheckedDirection)
                    {
                        filterList.Add(new FilterDataItem()
                        {
                            ValueText = item.DirectionValue,
                            Category = Constants.FeatureCategory.OtherType
                        });
                    }
                }

                // Only a marker is added, not the plate text itself. Because the getter trims, a
                // plate of only spaces adds nothing.
                if (!string.IsNullOrWhiteSpace(LicensePlate))
                {
                    filterList.Add(new FilterDataItem()
                    {
                        ValueText = "licenseplate",
                        Category = Constants.FeatureCategory.OtherType
                    });
                }

                // A selected country wins over typed text. If the selection is not found in
                // Countries by ValueText, no country entry is added at all, and CountryText is
                // ignored.
                if (SelectCountry != null)
                {
                    var data = Countries.FirstOrDefault(p => p.ValueText == SelectCountry.ValueText);
                    if (data != null)
                        filterList.Add(new FilterDataItem() { ValueText = data.ValueText, DisplayText = data.DisplayText, Category = Constants.FeatureCategory.Country });
                }
                else if (!string.IsNullOrWhiteSpace(CountryText))
                {
                    // Typed text is sent with the fixed value "country_code" and the text as
                    // DisplayText.
                    filterList.Add(new FilterDataItem() { ValueText = "country_code", DisplayText = CountryText, Category = Constants.FeatureCategory.Country });
                }

                if (SelectState != null)
                {
                    var data = States.FirstOrDefault(p => p.ValueText == SelectState.ValueText);
                    if (data != null)
                        filterList.Add(new FilterDataItem() { ValueText = data.ValueText, DisplayText = data.DisplayText, Category = Constants.FeatureCategory.State });
                }
                else if (!string.IsNullOrWhiteSpace(StateText))
                {
                    filterList.Add(new FilterDataItem() { ValueText = "issuing_entity", DisplayText = StateText, Category = Constants.FeatureCategory.State });
                }

                // Brands are matched by DisplayText rather than ValueText, and the entry uses
                // DisplayText for both fields.
                if (SelectVehicleBrand != null)
                {
                    var data = VehicleBrands.FirstOrDefault(p => p.DisplayText == SelectVehicleBrand.DisplayText);
                    if (data != null)
                        filterList.Add(new FilterDataItem() { ValueText = data.DisplayText, DisplayText = data.DisplayText, Category = Constants.FeatureCategory.LPRBrand });
                }
                else if (!string.IsNullOrWhiteSpace(VehicleBrandText))
                {
                    filterList.Add(new FilterDataItem() { ValueText = "vehicle_brand", DisplayText = VehicleBrandText, Category = Constants.FeatureCategory.LPRBrand });
                }

                // Models are matched by ValueText. A model kept from another brand that is missing
                // from VehicleModels adds nothing.
                if (SelectVehicleModel != null)
                {
                    var data = VehicleModels.FirstOrDefault(p => p.ValueText == SelectVehicleModel.ValueText);
                    if (data != null)
                        filterList.Add(new FilterDataItem() { ValueText = data.ValueText, DisplayText = data.DisplayText, Category = Constants.FeatureCategory.LPRModel });
                }
                else if (!string.IsNullOrWhiteSpace(VehicleModelText))
                {
                    filterList.Add(new FilterDataItem() { ValueText = "vehicle_model", DisplayText = VehicleModelText, Category = Constants.FeatureCategory.LPRModel });
                }

                // The base class receives the finished list.
                base.DataItemSelectionChanged(filterList);
            }
        }

        /// <summary>
        /// Copies the similar-color set for the color's lowercased ValueRequest. A missing key or a
        /// null value leaves VehicleSimilarColors unchanged.
        /// </summary>
        private void GetSimmilarityColors(VehicleColorItem vehicleColorItem)
        {
            if (similarColorVehicle.ContainsKey(vehicleColorItem.ValueRequest.ToLower()) && similarColorVehicle[vehicleColorItem.ValueRequest.ToLower()] != null)
            {
                vehicleColorItem.VehicleSimilarColors = similarColorVehicle[vehicleColorItem.ValueRequest.ToLower()];
            }
        }

        /// <summary>
        /// Publishes the first true type and the first true color as ItemChanged and
        /// ItemColorChanged. Both are reset to empty when nothing is selected. Null colors do not
        /// count.
        /// </summary>
        public override void PeopleWatchlistItemSelectionChanged()
        {
            ItemChanged = string.Empty;
            ItemColorChanged = string.Empty;

            var card = VehicleTypeList.FirstOrDefault(a => a.IsSelect.HasValue && a.IsSelect.Value);
            if (card != null)
            {
                ItemChanged = card.ValueRequest;
            }
            var cardcolor = VehicleColorList.FirstOrDefault(a => a.IsSelect.HasValue && a.IsSelect.Value);
            if (cardcolor != null)
            {
                ItemColorChanged = cardcolor.ValueRequest;
            }
            // The base class receives the exclusion as the string "yes" or "no", not as a bool.
            ColorExcludedValue = "no";
            if (IsExcluded)
            {
                ColorExcludedValue = "yes";
            }
            base.PeopleWatchlistItemSelectionChanged();
        }

        /// <summary>
        /// In watchlist mode, clears the first selected item in the category named by
        /// featureItemType. Change events are suppressed while this happens, and outside watchlist
        /// mode it does nothing.
        /// </summary>
        private void OtherItemSelectionChanged(FeatureItemType featureItemType)
        {
            if (ItemControlType == ControlParmeterType.LPRWatchlist)
            {
                switch (featureItemType)
                {
                    case FeatureItemType.Style:
                        var vehicle = VehicleTypeList.FirstOrDefault(a => a.IsSelect.GetValueOrDefault());
                        if (vehicle != null)
                        {
                            vehicle.IsFlagNotRaiseChange = true;
                            // The item was found because IsSelect is true, so the lifted negation
                            // gives false and the item ends up unselected.
                            vehicle.IsSelect = !vehicle.IsSelect ?? null;
                            vehicle.IsFlagNotRaiseChange = false;
                        }
                        break;
                    case FeatureItemType.Color:
                        var color = VehicleColorList.FirstOrDefault(a => a.IsSelect.GetValueOrDefault());
                        if (color != null)
                        {
                            color.IsFlagNotRaiseChange = true;
                            color.IsSelect = !color.IsSelect ?? null;
                            color.IsFlagNotRaiseChange = false;
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Undoes every subscription made in the constructor and the list builders, and disposes
        /// each type and color item.
        /// </summary>
        private void RemoveHandlerLPRParam()
        {
            if (VehicleTypeList != null)
            {
                foreach (VehicleTypeItem item in VehicleTypeList)
                {
                    item.OnHandleItemSelectionChanged -= ItemSummarySelectionChanged;
                    item.OnHandleOtherItemSelectionChanged -= OtherItemSelectionChanged;
                    item.OnHandlePeoplewatchlistItemSelectionChanged -= PeopleWatchlistItemSelectionChanged;
                    item.Dispose();
                }

                // The lists are emptied and then set to null through their properties, so bound
                // views are notified.
                VehicleTypeList.Clear();
                VehicleTypeList = null;
            }

            if (VehicleColorList != null)
            {
                foreach (VehicleColorItem item in VehicleColorList)
                {
                    item.OnHandleItemSelectionChanged -= ItemSummarySelectionChanged;
                    item.OnHandleOtherItemSelectionChanged -= OtherItemSelectionChanged;
                    item.OnHandlePeoplewatchlistItemSelectionChanged -= PeopleWatchlistItemSelectionChanged;
                    item.Dispose();
                }
                VehicleColorList.Clear();
                VehicleColorList = null;
            }

            // Direction items are unhooked but stay in the collection.
            foreach (DirectionItem item in DirectionItems)
            {
                item.OnHandleWatchlistItemSelectionChanged -= PeopleWatchlistItemSelectionChanged;
                item.OnHandleDirectionItemChecked -= HandleDirectionItemChecked;
            }
            // Removing this handler lets the static event stop referencing this instance.
            AIPluginViewModel.AIAppDataChanged -= LPRParam_DataLPRItemChanged;
        }
        /// <summary>
        /// Applies the stored attribute settings to the visibility flags. Only settings whose Type
        /// equals the hash code of AttributeType.LPR are used.
        /// </summary>
        public void GetLPRAttributeSetting()
        {
            try
            {
                // With no settings, the flags keep their defaults, which are all true.
                if (AIPluginViewModel.AttributeSettings == null || (AIPluginViewModel.AttributeSettings != null && AIPluginViewModel.AttributeSettings.Count == 0))
                {
                    return;
                }

                var listAttribute = AIPluginViewModel.AttributeSettings.Where(x => x.Type == AttributeType.LPR.GetHashCode()).ToList();
                // Each flag becomes true only if a checked attribute has exactly this lowercase
                // name. For example, with "color" checked and "type" unchecked, color is shown
                // while type, country, direction and brand are hidden.
                IsVisibleCountry = listAttribute.Any(x => x.IsChecked && "countrystates".Equals(x.Name));
                IsVisibleDirection = listAttribute.Any(x => x.IsChecked && "movingdirection".Equals(x.Name));
                IsVisibleVehicleType = listAttribute.Any(x => x.IsChecked && "type".Equals(x.Name));
                IsVisibleVehicleColor = listAttribute.Any(x => x.IsChecked && "color".Equals(x.Name));
                IsVisibleBrand = listAttribute.Any(x => x.IsChecked && "brandmodel".Equals(x.Name));
                IsVisibleSpeed = false;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Handlers are removed only on the first call made with disposing true. The base Dispose
        /// runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    RemoveHandlerLPRParam();
                }
            }
            base.Dispose(disposing);
        }
    }
}
