/*
 * A bindable view model for one saved alarm preset. It holds the preset's name, ID and data,
 * display strings such as the date-time, camera and face summaries, and, for each alarm category,
 * a list of setting items plus a flag that shows or hides that category. Every notifying property
 * stores the value and then calls OnPropertyChanged with its own name, so a bound view refreshes
 * on each assignment. The constructor builds the OCR title from the current user and creates only
 * some of the category lists. Dispose only records that it has run.
 */
namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
    using DraroDex.Plugins.OSS.Common.Utitlity;
    using DraroDex.Plugins.OSS.Domain.Classes;
    using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
    using DraroDex.Plugins.OSS.ViewModels;
    using System;
    using System.Collections.ObjectModel;

    public class AlarmPresetItemViewModel : ViewModelBase, IDisposable
    {
        #region FIELD____________________________________

        private string _PresetName;
        private string _CameraNotFoundTooltip;
        /// <summary>
        /// Apart from OCRTitleText, the class never assigns these display strings itself. They
        /// change only when outside code sets their properties.
        /// </summary>
        private string _DateTimeAlarmSettingPresetItem;
        private string _CameraAlarmSettingPresetItem;

        private string _FaceAlarmSettingPresetItem;
        /// <summary>
        /// Created empty by the constructor, so a freshly built item can be bound and added to
        /// without a null check.
        /// </summary>
        private ObservableCollection<SettingAlarmPresetItem> _FaceAlarmPresetSettingList;
        private bool _IsShowFaceAlarmPresetSetting;
        /// <summary>
        /// Only the Face, People, Vehicle and LPR categories have a has-changed flag. The other
        /// categories have no change tracking in this class.
        /// </summary>
        private bool _FaceAlarmConfigurationHasChanged;

        private ObservableCollection<SettingAlarmPresetItem> _PeopleAlarmPresetSettingList;
        private bool _IsShowPeopleAlarmPresetSetting;
        private bool _PeopleAlarmConfigurationHasChanged;

        /// <summary>
        /// Neither the vehicle list nor the custom list is created by the constructor. Both stay
        /// null until a caller assigns a collection through the property.
        /// </summary>
        private ObservableCollection<SettingAlarmPresetItem> _VehicleAlarmPresetSettingList;
        private ObservableCollection<SettingAlarmPresetItem> _CustomAlarmPresetSettingList;

        private bool _IsShowVehicleAlarmPresetSetting;
        private bool _VehicleAlarmConfigurationHasChanged;
        private bool _LPRAlarmConfigurationHasChanged;

        /// <summary>
        /// Created empty by the constructor, like the People, Face, VCA and Sound lists.
        /// </summary>
        private ObservableCollection<SettingAlarmPresetItem> _AIVMDAlarmPresetSettingList;
        private bool _IsShowAIVMDAlarmPresetSetting;

        private ObservableCollection<SettingAlarmPresetItem> _VCAAlarmPresetSettingList;
        private bool _IsShowVCAAlarmPresetSetting;

        /// <summary>
        /// Not created by the constructor, so it stays null until assigned.
        /// </summary>
        private ObservableCollection<SettingAlarmPresetItem> _AccessControlAlarmPresetSettingList;
        private bool _IsShowAccessControlAlarmPresetSetting;

        private ObservableCollection<SettingAlarmPresetItem> _SoundAlarmPresetSettingList;
        private bool _IsShowSoundAlarmPresetSetting;

        private bool _IsShowCustomAlarmPresetSetting;

        /// <summary>
        /// The anomaly category has a visibility flag but no setting list in this class.
        /// </summary>
        private bool _IsShowAnomalyAlarmPresetSetting;

        /// <summary>
        /// Not created by the constructor, so it stays null until assigned.
        /// </summary>
        private ObservableCollection<SettingAlarmPresetItem> _LPRAlarmPresetSettingList;
        private bool _IsShowLPRAlarmPresetSetting;

        /// <summary>
        /// The occupancy category has a visibility flag but no setting list in this class.
        /// </summary>
        private bool _IsShowOccupancyAlarmPresetSetting;

        private bool _IsDisplayTooltip;

        /// <summary>
        /// Backs IsLatestSearchCondition. The field and property names are spelled differently, so
        /// search for both when tracing where the value is used.
        /// </summary>
        private bool _IsLastestSearchCondition;

        private bool _IsShowOCRAlarmPresetSetting;

        private string _OCRTitleText;

        /// <summary>
        /// The OCR list is not created by the constructor and stays null until assigned.
        /// </summary>
        private ObservableCollection<SettingAlarmPresetItem> _OCRAlarmPresetSettingList;

        private bool _IsShowContainerAlarmPresetSetting;

        /// <summary>
        /// The container list is not created by the constructor and stays null until assigned.
        /// </summary>
        private ObservableCollection<SettingAlarmPresetItem> _ContainerAlarmPresetSettingList;

        #endregion FIELD

        #region PROPERTY_________________________________
        /// <summary>
        /// The setters never compare the old and new values. Assigning the same value again still
        /// raises a change notification, so bindings that react to it run again.
        /// </summary>
        public string PresetName
        {
            get
            {
                return this._PresetName;
            }
            set
            {
                this._PresetName = value;
                OnPropertyChanged(functionName: nameof(PresetName));
            }
        }
        /// <summary>
        /// Auto-properties with no notification. A view bound to PresetID or PresetData will not
        /// see later changes unless some other property change makes it rebind.
        /// </summary>
        public string PresetID { get; set; }

        public AlarmPresetData PresetData { get; set; }
        public string CameraNotFoundTooltip
        {
            get { return this._CameraNotFoundTooltip; }
            set
            {
                _CameraNotFoundTooltip = value;
                OnPropertyChanged(functionName: nameof(CameraNotFoundTooltip));
            }
        }

        public string DateTimeAlarmSettingPresetItem
        {
            get
            {
                return this._DateTimeAlarmSettingPresetItem;
            }
            set
            {
                _DateTimeAlarmSettingPresetItem = value;
                OnPropertyChanged(nameof(DateTimeAlarmSettingPresetItem));
            }
        }

        public string CameraAlarmSettingPresetItem
        {
            get
            {
                return this._CameraAlarmSettingPresetItem;
            }
            set
            {
                _CameraAlarmSettingPresetItem = value;
                OnPropertyChanged(nameof(CameraAlarmSettingPresetItem));
            }
        }

        public string FaceAlarmSettingPresetItem
        {
            get
            {
                return this._FaceAlarmSettingPresetItem;
            }
            set
            {
                _FaceAlarmSettingPresetItem = value;
                OnPropertyChanged(nameof(FaceAlarmSettingPresetItem));
            }
        }

        /// <summary>
        /// Assigning a new collection raises a notification for the property itself. Adding to or
        /// removing from the current collection raises only the collection's own change events.
        /// </summary>
        public ObservableCollection<SettingAlarmPresetItem> FaceAlarmPresetSettingList
        {
            get
            {
                return this._FaceAlarmPresetSettingList;
            }
            set
            {
                _FaceAlarmPresetSettingList = value;
                OnPropertyChanged(nameof(FaceAlarmPresetSettingList));
            }
        }

        public bool IsShowFaceAlarmPresetSetting
        {
            get
            {
                return this._IsShowFaceAlarmPresetSetting;
            }
            set
            {
                _IsShowFaceAlarmPresetSetting = value;
                OnPropertyChanged(nameof(IsShowFaceAlarmPresetSetting));
            }
        }

        /// <summary>
        /// The flag is only stored and announced here. Nothing in this class sets it when
        /// FaceAlarmPresetSettingList is edited; outside code must keep it in step.
        /// </summary>
        public bool FaceAlarmConfigurationHasChanged
        {
            get
            {
                return this._FaceAlarmConfigurationHasChanged;
            }
            set
            {
                this._FaceAlarmConfigurationHasChanged = value;
                OnPropertyChanged(nameof(FaceAlarmConfigurationHasChanged));
            }
        }

        public ObservableCollection<SettingAlarmPresetItem> PeopleAlarmPresetSettingList
        {
            get
            {
                return this._PeopleAlarmPresetSettingList;
            }
            set
            {
                _PeopleAlarmPresetSettingList = value;
                OnPropertyChanged(nameof(PeopleAlarmPresetSettingList));
            }
        }

        public bool IsShowPeopleAlarmPresetSetting
        {
            get
            {
                return this._IsShowPeopleAlarmPresetSetting;
            }
            set
            {
                _IsShowPeopleAlarmPresetSetting = value;
                OnPropertyChanged(nameof(IsShowPeopleAlarmPresetSetting));
            }
        }

        public bool PeopleAlarmConfigurationHasChanged
        {
            get
            {
                return this._PeopleAlarmConfigurationHasChanged;
            }
            set
            {
                this._PeopleAlarmConfigurationHasChanged = value;
                OnPropertyChanged(nameof(PeopleAlarmConfigurationHasChanged));
            }
        }

        public ObservableCollection<SettingAlarmPresetItem> VehicleAlarmPresetSettingList
        {
            get
            {
                return this._VehicleAlarmPresetSettingList;
            }
            set
            {
                _VehicleAlarmPresetSettingList = value;
                OnPropertyChanged(nameof(VehicleAlarmPresetSettingList));
            }
        }

        /// <summary>
        /// This list can be null on a new instance, so code that reads it must check before
        /// iterating.
        /// </summary>
        public ObservableCollection<SettingAlarmPresetItem> CustomAlarmPresetSettingList
        {
            get
            {
                return this._CustomAlarmPresetSettingList;
            }
            set
            {
                this._CustomAlarmPresetSettingList = value;
                OnPropertyChanged(nameof(CustomAlarmPresetSettingList));
            }
        }
        /// <summary>
        /// Like every IsShow flag, this holds only the visibility state. Changing it neither fills
        /// nor clears the matching list.
        /// </summary>
        public bool IsShowVehicleAlarmPresetSetting
        {
            get
            {
                return this._IsShowVehicleAlarmPresetSetting;
            }
            set
            {
                _IsShowVehicleAlarmPresetSetting = value;
                OnPropertyChanged(nameof(IsShowVehicleAlarmPresetSetting));
            }
        }

        public bool VehicleAlarmConfigurationHasChanged
        {
            get
            {
                return this._VehicleAlarmConfigurationHasChanged;
            }
            set
            {
                this._VehicleAlarmConfigurationHasChanged = value;
                OnPropertyChanged(nameof(VehicleAlarmConfigurationHasChanged));
            }
        }

        /// <summary>
        /// Unlike the other three change flags, the LPR flag is declared after the vehicle
        /// properties. It is still independent of them.
        /// </summary>
        public bool LPRAlarmConfigurationHasChanged
        {
            get
            {
                return this._LPRAlarmConfigurationHasChanged;
            }
            set
            {
                this._LPRAlarmConfigurationHasChanged = value;
                OnPropertyChanged(nameof(LPRAlarmConfigurationHasChanged));
            }
        }
        public ObservableCollection<SettingAlarmPresetItem> AIVMDAlarmPresetSettingList
        {
            get
            {
                return this._AIVMDAlarmPresetSettingList;
            }
            set
            {
                _AIVMDAlarmPresetSettingList = value;
                OnPropertyChanged(nameof(AIVMDAlarmPresetSettingList));
            }
        }

        public bool IsShowAIVMDAlarmPresetSetting
        {
            get
            {
                return this._IsShowAIVMDAlarmPresetSetting;
            }
            set
            {
                _IsShowAIVMDAlarmPresetSetting = value;
                OnPropertyChanged(nameof(IsShowAIVMDAlarmPresetSetting));
            }
        }
        public ObservableCollection<SettingAlarmPresetItem> VCAAlarmPresetSettingList
        {
            get
            {
                return this._VCAAlarmPresetSettingList;
            }
            set
            {
                _VCAAlarmPresetSettingList = value;
                OnPropertyChanged(nameof(VCAAlarmPresetSettingList));
            }
        }

        public bool IsShowVCAAlarmPresetSetting
        {
            get
            {
                return this._IsShowVCAAlarmPresetSetting;
            }
            set
            {
                _IsShowVCAAlarmPresetSetting = value;
                OnPropertyChanged(nameof(IsShowVCAAlarmPresetSetting));
            }
        }

        public ObservableCollection<SettingAlarmPresetItem> AccessControlAlarmPresetSettingList
        {
            get
            {
                return this._AccessControlAlarmPresetSettingList;
            }
            set
            {
                _AccessControlAlarmPresetSettingList = value;
                OnPropertyChanged(nameof(AccessControlAlarmPresetSettingList));
            }
        }

        public bool IsShowAccessControlAlarmPresetSetting
        {
            get
            {
                return this._IsShowAccessControlAlarmPresetSetting;
            }
            set
            {
                this._IsShowAccessControlAlarmPresetSetting = value;
                OnPropertyChanged(nameof(IsShowAccessControlAlarmPresetSetting));
            }
        }
        public ObservableCollection<SettingAlarmPresetItem> SoundAlarmPresetSettingList
        {
            get
            {
                return this._SoundAlarmPresetSettingList;
            }
            set
            {
                _SoundAlarmPresetSettingList = value;
                OnPropertyChanged(nameof(SoundAlarmPresetSettingList));
            }
        }

        public bool IsShowSoundAlarmPresetSetting
        {
            get
            {
                return this._IsShowSoundAlarmPresetSetting;
            }
            set
            {
                _IsShowSoundAlarmPresetSetting = value;
                OnPropertyChanged(nameof(IsShowSoundAlarmPresetSetting));
            }
        }
        public bool IsShowCustomAlarmPresetSetting
        {
            get
            {
                return this._IsShowCustomAlarmPresetSetting;
            }
            set
            {
                this._IsShowCustomAlarmPresetSetting = value;
                OnPropertyChanged(nameof(IsShowCustomAlarmPresetSetting));
            }
        }
        /// <summary>
        /// There is no anomaly setting list. The view can toggle this section, but its content must
        /// come from elsewhere.
        /// </summary>
        public bool IsShowAnomalyAlarmPresetSetting
        {
            get
            {
                return this._IsShowAnomalyAlarmPresetSetting;
            }
            set
            {
                this._IsShowAnomalyAlarmPresetSetting = value;
                OnPropertyChanged(nameof(IsShowAnomalyAlarmPresetSetting));
            }
        }
        public ObservableCollection<SettingAlarmPresetItem> LPRAlarmPresetSettingList
        {
            get
            {
                return this._LPRAlarmPresetSettingList;
            }
            set
            {
                _LPRAlarmPresetSettingList = value;
                OnPropertyChanged(nameof(LPRAlarmPresetSettingList));
            }
        }

        public bool IsShowLPRAlarmPresetSetting
        {
            get
            {
                return this._IsShowLPRAlarmPresetSetting;
            }
            set
            {
                _IsShowLPRAlarmPresetSetting = value;
                OnPropertyChanged(nameof(IsShowLPRAlarmPresetSetting));
            }
        }

        /// <summary>
        /// Another visibility-only flag with no matching list in this class.
        /// </summary>
        public bool IsShowOccupancyAlarmPresetSetting
        {
            get
            {
                return this._IsShowOccupancyAlarmPresetSetting;
            }
            set
            {
                _IsShowOccupancyAlarmPresetSetting = value;
                OnPropertyChanged(nameof(IsShowOccupancyAlarmPresetSetting));
            }
        }

        /// <summary>
        /// Independent of CameraNotFoundTooltip. Setting the tooltip text does not turn this flag
        /// on, and clearing the text does not turn it off.
        /// </summary>
        public bool IsDisplayTooltip
        {
            get
            {
                return this._IsDisplayTooltip;
            }
            set
            {
                _IsDisplayTooltip = value;
                OnPropertyChanged(nameof(IsDisplayTooltip));
            }
        }

        public bool IsLatestSearchCondition
        {
            get
            {
                return this._IsLastestSearchCondition;
            }
            set
            {
                _IsLastestSearchCondition = value;
                OnPropertyChanged(nameof(IsLatestSearchCondition));
            }
        }

        /// <summary>
        /// Starts true, so a new item is enabled until a caller sets it to false.
        /// </summary>
        private bool _IsEnablePresetSettingItem = true;
        public bool IsEnablePresetSettingItem
        {
            get
            {
                return this._IsEnablePresetSettingItem;
            }
            set
            {
                this._IsEnablePresetSettingItem = value;
                OnPropertyChanged(nameof(IsEnablePresetSettingItem));
            }
        }
        public bool IsShowOCRAlarmPresetSetting
        {
            get { return this._IsShowOCRAlarmPresetSetting; }
            set
            {
                this._IsShowOCRAlarmPresetSetting = value;
                OnPropertyChanged(nameof(IsShowOCRAlarmPresetSetting));
            }
        }

        /// <summary>
        /// Filled in by the constructor. A later assignment replaces the text built there.
        /// </summary>
        public string OCRTitleText
        {
            get
            {
                return this._OCRTitleText;
            }
            set
            {
                this._OCRTitleText = value;
                OnPropertyChanged(nameof(OCRTitleText));
            }
        }

        public ObservableCollection<SettingAlarmPresetItem> OCRAlarmPresetSettingList
        {
            get
            {
                return this._OCRAlarmPresetSettingList;
            }
            set
            {
                this._OCRAlarmPresetSettingList = value;
                OnPropertyChanged(nameof(OCRAlarmPresetSettingList));
            }
        }

        public bool IsShowContainerAlarmPresetSetting
        {
            get { return this._IsShowContainerAlarmPresetSetting; }
            set
            {
                _IsShowContainerAlarmPresetSetting = value;
                OnPropertyChanged(nameof(IsShowContainerAlarmPresetSetting));
            }
        }

        public ObservableCollection<SettingAlarmPresetItem> ContainerAlarmPresetSettingList
        {
            get
            {
                return this._ContainerAlarmPresetSettingList;
            }
            set
            {
                this._ContainerAlarmPresetSettingList = value;
                OnPropertyChanged(nameof(ContainerAlarmPresetSettingList));
            }
        }

        #endregion PROPERTY

        /// <summary>
        /// Requires DraroDexFactory.CurrentUser to be set before any instance is created. If it is
        /// null, member access throws here and no view model is built.
        /// </summary>
        public AlarmPresetItemViewModel()
        {
            // The display name is wrapped as "{0}:". For example, a name "OCR" becomes "OCR:". The
            // assignment goes through the property, so it also raises a notification during
            // construction.
            OCRTitleText = string.Format("{0}:", DraroDexFactory.CurrentUser.OCRFilterDisplayName);
            // The backing fields have no initializers, so each of these null checks is true at
            // construction. Together they create exactly five empty lists: People, Face, AIVMD,
            // VCA and Sound.
            if (_PeopleAlarmPresetSettingList == null)
            {
                _PeopleAlarmPresetSettingList = new ObservableCollection<SettingAlarmPresetItem>();
            }
            if (_FaceAlarmPresetSettingList == null)
            {
                _FaceAlarmPresetSettingList = new ObservableCollection<SettingAlarmPresetItem>();
            }

            if (_AIVMDAlarmPresetSettingList == null)
            {
                _AIVMDAlarmPresetSettingList = new ObservableCollection<SettingAlarmPresetItem>();
            }

            if (_VCAAlarmPresetSettingList == null)
            {
                _VCAAlarmPresetSettingList = new ObservableCollection<SettingAlarmPresetItem>();
            }

            // After this, the Vehicle, Custom, AccessControl, LPR, OCR and Container lists are
            // still null.
            if (_SoundAlarmPresetSettingList == null)
            {
                _SoundAlarmPresetSettingList = new ObservableCollection<SettingAlarmPresetItem>();
            }
        }

        #region IDisposable______________________________

        #region Dispose
        // To detect redundant calls
        private bool _DisposedValue;

        // This code added to correctly implement the disposable pattern.
        protected virtual void Dispose(bool disposing)
        {
            // The first call sets the flag. Any later call finds it already set and does nothing.
            // No collection or handler is released here.
            if (!_DisposedValue)
            {
                _DisposedValue = true;
            }
        }

        #endregion Dispose

        /// <summary>
        /// Safe to call more than once, because the flag check makes every call after the first do
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
        }
        #endregion IDisposable___________________________
    }
}
