using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// One saved search preset of the forensic search, as the preset list shows it: its id, name and
    /// filter values, and the summary its tooltip shows (filled by the filter search model).
    /// </summary>
    public class PresetItemViewModel : ViewModelBase
    {
        private string _PresetId;
        private string _PresetName;
        private UserPresetData _PresetData;
        private bool _IsLatestSearchCondition;
        private bool _IsEnablePresetSettingItem;
        private string _CameraNotFoundTooltip;
        private string _DateTimeSettingPresetItem;
        private string _TimeSlotSettingPresetItem;
        private string _CameraSettingPresetItem;
        private string _RegionOfInterestSettingPreset;
        private bool _IsShowRegionSetting;
        private ObservableCollection<SettingPresetItem> _PeoplePresetSettingList = new ObservableCollection<SettingPresetItem>();
        private ObservableCollection<SettingPresetItem> _VehiclePresetSettingList = new ObservableCollection<SettingPresetItem>();
        private ObservableCollection<SettingPresetItem> _FacePresetSettingList = new ObservableCollection<SettingPresetItem>();
        private ImageSource _PeoplePresetImageThumbnail;
        private ImageSource _VehiclePresetImageThumbnail;
        private bool _IsShowPeoplePresetSetting;
        private bool _IsShowVehiclePresetSetting;
        private bool _IsShowFacePresetSetting;
        private bool _IsShowLPRPresetSetting;
        private bool _IsShowOCRPresetSetting;
        private bool _IsShowContainerPresetSetting;

        /// <summary>The preset's id (a GUID), fixed when it is made.</summary>
        public string PresetId
        {
            get { return _PresetId; }
            set { _PresetId = value; OnPropertyChanged("PresetId"); }
        }

        public string PresetName
        {
            get { return _PresetName; }
            set { _PresetName = value; OnPropertyChanged("PresetName"); }
        }

        /// <summary>The filter values the preset restores.</summary>
        public UserPresetData PresetData
        {
            get { return _PresetData; }
            set { _PresetData = value; OnPropertyChanged("PresetData"); }
        }

        /// <summary>True for the automatic "latest search condition" preset.</summary>
        public bool IsLatestSearchCondition
        {
            get { return _IsLatestSearchCondition; }
            set { _IsLatestSearchCondition = value; OnPropertyChanged("IsLatestSearchCondition"); }
        }

        /// <summary>False when the preset no longer matches the system (for example a camera is gone), so it cannot be applied.</summary>
        public bool IsEnablePresetSettingItem
        {
            get { return _IsEnablePresetSettingItem; }
            set { _IsEnablePresetSettingItem = value; OnPropertyChanged("IsEnablePresetSettingItem"); }
        }

        /// <summary>Names the preset's cameras that no server has any more; empty when all are found.</summary>
        public string CameraNotFoundTooltip
        {
            get { return _CameraNotFoundTooltip; }
            set { _CameraNotFoundTooltip = value; OnPropertyChanged("CameraNotFoundTooltip"); }
        }

        /// <summary>Summary lines of the tooltip: time range, time slot, cameras and region of interest.</summary>
        public string DateTimeSettingPresetItem
        {
            get { return _DateTimeSettingPresetItem; }
            set { _DateTimeSettingPresetItem = value; OnPropertyChanged("DateTimeSettingPresetItem"); }
        }

        public string TimeSlotSettingPresetItem
        {
            get { return _TimeSlotSettingPresetItem; }
            set { _TimeSlotSettingPresetItem = value; OnPropertyChanged("TimeSlotSettingPresetItem"); }
        }

        public string CameraSettingPresetItem
        {
            get { return _CameraSettingPresetItem; }
            set { _CameraSettingPresetItem = value; OnPropertyChanged("CameraSettingPresetItem"); }
        }

        public string RegionOfInterestSettingPreset
        {
            get { return _RegionOfInterestSettingPreset; }
            set { _RegionOfInterestSettingPreset = value; OnPropertyChanged("RegionOfInterestSettingPreset"); }
        }

        public bool IsShowRegionSetting
        {
            get { return _IsShowRegionSetting; }
            set { _IsShowRegionSetting = value; OnPropertyChanged("IsShowRegionSetting"); }
        }

        /// <summary>The filter lines of each search section, as the tooltip lists them.</summary>
        public ObservableCollection<SettingPresetItem> PeoplePresetSettingList
        {
            get { return _PeoplePresetSettingList; }
            set { _PeoplePresetSettingList = value; OnPropertyChanged("PeoplePresetSettingList"); }
        }

        public ObservableCollection<SettingPresetItem> VehiclePresetSettingList
        {
            get { return _VehiclePresetSettingList; }
            set { _VehiclePresetSettingList = value; OnPropertyChanged("VehiclePresetSettingList"); }
        }

        public ObservableCollection<SettingPresetItem> FacePresetSettingList
        {
            get { return _FacePresetSettingList; }
            set { _FacePresetSettingList = value; OnPropertyChanged("FacePresetSettingList"); }
        }

        /// <summary>The search photo of the people and vehicle sections, when they search by photo.</summary>
        public ImageSource PeoplePresetImageThumbnail
        {
            get { return _PeoplePresetImageThumbnail; }
            set { _PeoplePresetImageThumbnail = value; OnPropertyChanged("PeoplePresetImageThumbnail"); }
        }

        public ImageSource VehiclePresetImageThumbnail
        {
            get { return _VehiclePresetImageThumbnail; }
            set { _VehiclePresetImageThumbnail = value; OnPropertyChanged("VehiclePresetImageThumbnail"); }
        }

        /// <summary>Which sections the preset has a filter for.</summary>
        public bool IsShowPeoplePresetSetting
        {
            get { return _IsShowPeoplePresetSetting; }
            set { _IsShowPeoplePresetSetting = value; OnPropertyChanged("IsShowPeoplePresetSetting"); }
        }

        public bool IsShowVehiclePresetSetting
        {
            get { return _IsShowVehiclePresetSetting; }
            set { _IsShowVehiclePresetSetting = value; OnPropertyChanged("IsShowVehiclePresetSetting"); }
        }

        public bool IsShowFacePresetSetting
        {
            get { return _IsShowFacePresetSetting; }
            set { _IsShowFacePresetSetting = value; OnPropertyChanged("IsShowFacePresetSetting"); }
        }

        public bool IsShowLPRPresetSetting
        {
            get { return _IsShowLPRPresetSetting; }
            set { _IsShowLPRPresetSetting = value; OnPropertyChanged("IsShowLPRPresetSetting"); }
        }

        public bool IsShowOCRPresetSetting
        {
            get { return _IsShowOCRPresetSetting; }
            set { _IsShowOCRPresetSetting = value; OnPropertyChanged("IsShowOCRPresetSetting"); }
        }

        public bool IsShowContainerPresetSetting
        {
            get { return _IsShowContainerPresetSetting; }
            set { _IsShowContainerPresetSetting = value; OnPropertyChanged("IsShowContainerPresetSetting"); }
        }
    }
}
