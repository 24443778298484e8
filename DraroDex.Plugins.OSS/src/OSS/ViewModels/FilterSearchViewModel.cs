/*
 * Manages the user's saved search presets: the commands open the save popup, apply a preset, save
 * it or delete it. Saving, deleting and the latest-search entry all go through SaveSettingConfig.
 * It reads the stored file, finds or adds the current user's entry, and lets the
 * OnHandleSetPresetItem handler change that entry. It then writes every user's presets back as
 * JSON wrapped in one XML entry. The search owning this view model answers through ref-parameter
 * events: whether a filter is on, which cameras are gone, what a preset holds. If no handler is
 * attached, each ref value keeps its default.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Serialization;
using BaseViewModel = DraroDex.Plugins.OSS.Domain.Models.BaseViewModel;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// The preset panel of the forensic search: the user's saved filter sets (at most 12, plus the
    /// latest search condition), saving one under a name (with or without the time and the
    /// cameras), applying and deleting one, and the tooltip that sums a preset up. Presets are
    /// kept per user in PresetSetting.xml in the temporary folder, as the event presets are kept
    /// in Event_preset.xml, and the host is told to store them.
    /// </summary>
    public class FilterSearchViewModel : ViewModelBase
    {
        /// <summary>
        /// Only named presets count towards this limit. The entry marked IsLatestSearchCondition is
        /// left out, so the list can hold 12 named presets plus that one.
        /// </summary>
        private const int MaxPresetCount = 12;
        /// <summary>
        /// This id both tags the entry that WritePresetFile writes and selects it again in
        /// ReadPresetFile, so the two must stay the same value.
        /// </summary>
        private static readonly Guid SettingId = new Guid("1cc1e797-9f41-44da-bbc1-e3eb95a246f3");
        private static readonly Guid PluginId = new Guid("8a0bdf92-e2b0-4f55-9186-f318e1cdfb6b");

        /// <summary>
        /// Both the default preset number and the limit check skip items flagged
        /// IsLatestSearchCondition in this list.
        /// </summary>
        private ObservableCollection<PresetItemViewModel> _PresetList = new ObservableCollection<PresetItemViewModel>();
        private string _PresetNameSetting = string.Empty;
        private bool _IsEnableSaveButton;
        private bool _IsIncludeDateTime = true;
        private bool _IsIncludeCameras = true;
        private bool _IsSettingSavePopupOpen;
        private bool _IsPresetPopupOpen;

        /// <summary>
        /// Handlers of the ref-parameter events below write their answer into the argument. With no
        /// handler attached, the caller's starting value (false, null or an empty string) is what
        /// gets used.
        /// </summary>
        public delegate void OnHandleRestorePresetItemEventHandler(UserPresetData presetData);
        public delegate void OnHandleGetStatusFilterControlEventHandler(ref bool isEnable);
        public delegate void OnHandleGetTooltipCameraPresetItemEventHandler(List<CameraItemSelectPreset> cameras, ref string strTooltip);
        /// <summary>
        /// A handler may set userSetting to null to cancel the save. SaveSettingConfig then returns
        /// false without writing the file.
        /// </summary>
        public delegate void OnHandleSetPresetItemEventHandler(ref UserPresetSetting userPresetSetting, string presetName, bool isDeletePreset, bool isLastestConditionSearch);
        public delegate void OnHandleSetPresetForResearchEventHandler(ref PresetItemViewModel presetItemViewModel);

        /// <summary>Applies a preset's filters to the search.</summary>
        public event OnHandleRestorePresetItemEventHandler OnHandleRestorePresetItem;

        /// <summary>Asks whether any filter section is on (a preset needs something to keep).</summary>
        public event OnHandleGetStatusFilterControlEventHandler OnHandleGetStatusFilterControl;

        /// <summary>Asks which of a preset's cameras no server has any more.</summary>
        public event OnHandleGetTooltipCameraPresetItemEventHandler OnHandleGetTooltipCameraPresetItem;

        /// <summary>Lets the search put the current filters into (or take a preset out of) the user's presets.</summary>
        public event OnHandleSetPresetItemEventHandler OnHandleSetPresetItem;

        /// <summary>Builds the preset of a re-search (the filters it was started with).</summary>
        public event OnHandleSetPresetForResearchEventHandler OnHandleSetPresetForResearch;

        public ICommand OpenPopupSaveFilterCommand { get; private set; }
        public ICommand SaveFilterPresetCommand { get; private set; }
        public ICommand ApplyPresetCommand { get; private set; }
        public ICommand DeletePresetCommand { get; private set; }

        public FilterSearchViewModel()
        {
            // Save can only run while IsEnableSaveButton is true. ChangeStatusSaveButton
            // recomputes it every time the name or either include flag changes. Apply and Delete
            // first check that the parameter is a PresetItemViewModel, which makes their casts
            // valid.
            OpenPopupSaveFilterCommand = new RelayCommand<object>(param => true, param => OpenPopupSaveFilter());
            SaveFilterPresetCommand = new RelayCommand<object>(param => IsEnableSaveButton, async param => await SavePresetSetting());
            ApplyPresetCommand = new RelayCommand<object>(param => param is PresetItemViewModel, param => ApplyPreset((PresetItemViewModel)param));
            DeletePresetCommand = new RelayCommand<object>(param => param is PresetItemViewModel, async param => await DeletePresetItem((PresetItemViewModel)param));
        }

        public ObservableCollection<PresetItemViewModel> PresetList
        {
            get => _PresetList;
            set { _PresetList = value; OnPropertyChanged(); }
        }

        /// <summary>The preset the running re-search was started with.</summary>
        public PresetItemViewModel PresetItemResearchViewModel { get; private set; }

        public string PresetNameSetting
        {
            get => _PresetNameSetting;
            // The save button is recomputed after every change, so it follows the name as the user
            // types.
            set { _PresetNameSetting = value; OnPropertyChanged(); ChangeStatusSaveButton(); }
        }

        public bool IsEnableSaveButton
        {
            get => _IsEnableSaveButton;
            set { _IsEnableSaveButton = value; OnPropertyChanged(); }
        }

        /// <summary>Whether a saved preset keeps the searched time, and the chosen cameras.</summary>
        public bool IsIncludeDateTime
        {
            get => _IsIncludeDateTime;
            set { _IsIncludeDateTime = value; OnPropertyChanged(); ChangeStatusSaveButton(); }
        }

        public bool IsIncludeCameras
        {
            get => _IsIncludeCameras;
            set { _IsIncludeCameras = value; OnPropertyChanged(); ChangeStatusSaveButton(); }
        }

        public bool IsSettingSavePopupOpen
        {
            get => _IsSettingSavePopupOpen;
            set { _IsSettingSavePopupOpen = value; OnPropertyChanged(); }
        }

        public bool IsPresetPopupOpen
        {
            get => _IsPresetPopupOpen;
            set { _IsPresetPopupOpen = value; OnPropertyChanged(); }
        }

        /// <summary>Save is offered for a name and something to keep: the time, the cameras or a filter.</summary>
        public void ChangeStatusSaveButton()
        {
            bool isFilterOn = false;
            // isFilterOn stays false unless a handler sets it. Without a handler, only a name plus
            // the time or the cameras can enable saving.
            OnHandleGetStatusFilterControl?.Invoke(ref isFilterOn);
            // For example, the name "A" with both include flags off and no filter on leaves the
            // button disabled. Turning either flag back on enables it.
            IsEnableSaveButton = !string.IsNullOrWhiteSpace(PresetNameSetting) && (IsIncludeCameras || IsIncludeDateTime || isFilterOn);
        }

        private void OpenPopupSaveFilter()
        {
            // The preset list popup closes first. The flags are reset before the name, and every
            // setter recomputes the button, so its final state follows the new name.
            IsPresetPopupOpen = false;
            IsIncludeDateTime = true;
            IsIncludeCameras = true;
            // The default name is the Preset resource text followed by the number of named presets
            // plus one, padded to two digits. With 3 named presets the number is "04". At the
            // limit of 12 it is "13".
            PresetNameSetting = string.Format("{0} {1}", Resources.Preset, (PresetList.Count(x => !x.IsLatestSearchCondition) + 1).ToString().PadLeft(2, '0'));
            IsSettingSavePopupOpen = true;
        }

        private void ApplyPreset(PresetItemViewModel preset)
        {
            IsPresetPopupOpen = false;
            // Disabled presets are ignored, but the popup still closes.
            if (preset.IsEnablePresetSettingItem)
            {
                OnHandleRestorePresetItem?.Invoke(preset.PresetData);
            }
        }

        /// <summary>Saves the current filters under PresetNameSetting; an existing name is overwritten after a confirmation.</summary>
        public async Task SavePresetSetting()
        {
            // This guard covers direct calls; the command itself already requires the button to be
            // enabled.
            if (string.IsNullOrWhiteSpace(PresetNameSetting))
            {
                return;
            }
            // The popup closes before any dialog. If the overwrite is refused, nothing is saved
            // and the popup stays closed.
            IsSettingSavePopupOpen = false;
            // Names are trimmed and compared without regard to case. The check covers every item
            // in the list, including the latest-search-condition entry.
            if (PresetList.Any(a => a.PresetName.Trim().ToLower().Equals(PresetNameSetting.Trim().ToLower())))
            {
                var confirm = new MessageBoxView(Resources.PresetNameExistMessage, string.Empty, Constants.MessageLayoutType.YesNoLayout, null, false, null, false);
                if (Utilities.ShowDialog(confirm) != true)
                {
                    return;
                }
            }
            else if (PresetList.Count(a => !a.IsLatestSearchCondition) >= MaxPresetCount)
            {
                Utilities.ShowDialog(new MessageBoxView(Resources.MaxLengthPresetNameMessage, string.Empty, Constants.MessageLayoutType.OKLayout));
                return;
            }
            // The name is cleared only when the write succeeds, so after a failure the typed name
            // is still there.
            if (await SaveSettingConfig(PresetNameSetting, false, false))
            {
                PresetNameSetting = string.Empty;
            }
        }

        /// <summary>Keeps the filters of the search just run as the "latest search condition" preset.</summary>
        public async Task SaveLastestConditionSearch()
        {
            // The same resource name is always used, with the latest-condition flag set. The
            // handler decides how that entry is stored.
            await SaveSettingConfig(Resources.LatestSearchCondition, false, true);
        }

        public async Task DeletePresetItem(PresetItemViewModel presetItem)
        {
            var confirm = new MessageBoxView(Resources.DeletePresetItemConfirmMessage, string.Empty, Constants.MessageLayoutType.YesNoLayout, null, false, null, false);
            if (Utilities.ShowDialog(confirm) != true)
            {
                return;
            }
            // The item leaves the shown list first. The handler is then asked, with isDeletePreset
            // set, to take the same name out of the stored presets.
            PresetList.Remove(presetItem);
            await SaveSettingConfig(presetItem.PresetName, true, false);
        }

        /// <summary>Asks the search for the preset of the re-search being started and keeps it.</summary>
        public void SetPresetForResearch()
        {
            // The value stays null when no handler is attached.
            PresetItemViewModel preset = null;
            OnHandleSetPresetForResearch?.Invoke(ref preset);
            if (preset != null)
            {
                // The tooltip is filled before the preset is kept, so the re-search's preset shows
                // its summary.
                SetTooltipForPresetItem(preset);
            }
            // A null result is assigned too, which clears the preset of any earlier re-search.
            PresetItemResearchViewModel = preset;
        }

        private async Task<bool> SaveSettingConfig(string presetName, bool isDeletePreset, bool isLastestConditionSearch)
        {
            try
            {
                // Presets are kept apart by the current user's name.
                var userName = DraroDexFactory.GetCurrentUser().UserName;
                // A missing file, or one without this SettingId, starts from an empty setting.
                var setting = ReadPresetFile() ?? new PresetSetting();
                // Matching ignores case and skips entries with no name; the first match is used.
                var userSetting = setting.UserList.FirstOrDefault(x => !string.IsNullOrEmpty(x.Username) && x.Username.Equals(userName, StringComparison.OrdinalIgnoreCase));
                if (userSetting == null)
                {
                    userSetting = new UserPresetSetting { Username = userName };
                    setting.UserList.Add(userSetting);
                }
                // Only changes made to the object itself reach setting. If the handler assigns a
                // different object to the ref, that only matters for the null check below.
                OnHandleSetPresetItem?.Invoke(ref userSetting, presetName, isDeletePreset, isLastestConditionSearch);
                if (userSetting == null)
                {
                    return false;
                }
                // The whole setting, covering every user, becomes one JSON string in one
                // PluginInfo. The rewritten file therefore holds exactly this one entry.
                var settings = new List<PluginInfo>
                {
                    new PluginInfo { SettingID = SettingId, PluginID = PluginId, CharData = Newtonsoft.Json.JsonConvert.SerializeObject(setting) }
                };
                // The file is written on a task-pool thread. The awaited result is
                // WritePresetFile's success flag.
                return await Task.Factory.StartNew(() => WritePresetFile(settings));
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }

        /// <summary>
        /// The file sits in the folder returned by Utilities.GetTemproraryFileDirectory.
        /// </summary>
        private static string PresetFilePath => Path.Combine(Utilities.GetTemproraryFileDirectory(), "PresetSetting.xml");

        private static PresetSetting ReadPresetFile()
        {
            // A null result tells SaveSettingConfig to start a new PresetSetting.
            if (!File.Exists(PresetFilePath))
            {
                return null;
            }
            using (var stream = File.OpenRead(PresetFilePath))
            {
                // The file is an XML list of PluginInfo, and the entry's CharData holds the JSON.
                // Parse errors are not caught here; they reach the catch in SaveSettingConfig.
                var infos = (List<PluginInfo>)new XmlSerializer(typeof(List<PluginInfo>)).Deserialize(stream);
                var info = infos?.FirstOrDefault(x => x.SettingID == SettingId);
                return info == null ? null : Newtonsoft.Json.JsonConvert.DeserializeObject<PresetSetting>(info.CharData);
            }
        }

        private static bool WritePresetFile(List<PluginInfo> settings)
        {
            try
            {
                // File.Create truncates an existing file, so the list passed in replaces
                // everything that was stored.
                using (var stream = File.Create(PresetFilePath))
                {
                    new XmlSerializer(typeof(List<PluginInfo>)).Serialize(stream, settings);
                }
                // The host is told to store the presets, with the argument "Recording", only after
                // the file was written without error.
                DraroDexFactory.SavePresetCB("Recording");
                return true;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }

        /// <summary>
        /// Fills the summary a preset's tooltip shows: time range and slot, cameras (and those no
        /// server has any more), region of interest, and one line per chosen value of each filter
        /// section, with the search photo of the people and vehicle sections.
        /// </summary>
        public void SetTooltipForPresetItem(PresetItemViewModel item)
        {
            // Nothing is changed for a null item or an item without preset data.
            var data = item?.PresetData;
            if (data == null)
            {
                return;
            }
            string dateFormat = Utilities.GetDefaultDateFormat();
            // "yes" is compared exactly and is case-sensitive. Both dates use the default date
            // format with the invariant culture, and the text starts with a space.
            item.DateTimeSettingPresetItem = "yes".Equals(data.IncludeDatetime) && data.DatetimePreset != null
                ? string.Format(" {0} - {1}", data.DatetimePreset.DateFrom.ToString(dateFormat, CultureInfo.InvariantCulture), data.DatetimePreset.DateTo.ToString(dateFormat, CultureInfo.InvariantCulture))
                : string.Empty;
            // The time slot is taken from the same from and to values as hours and minutes. It
            // depends on TimeSlotPreset, not on IncludeDatetime.
            item.TimeSlotSettingPresetItem = data.TimeSlotPreset && data.DatetimePreset != null
                ? string.Format(" {0:HH:mm} - {1:HH:mm}", data.DatetimePreset.DateFrom, data.DatetimePreset.DateTo)
                : string.Empty;
            var cameras = data.CameraSelectPreset ?? new List<CameraItemSelectPreset>();
            // Each camera shows as "name (server)", separated by commas.
            item.CameraSettingPresetItem = "yes".Equals(data.IncludeCamera)
                ? string.Join(", ", cameras.Select(c => string.Format("{0} ({1})", c.CameraName, c.ServerName)))
                : string.Empty;
            string notFound = string.Empty;
            // Missing cameras are only asked about when cameras are included. Otherwise notFound
            // stays empty, which also clears an older tooltip.
            if ("yes".Equals(data.IncludeCamera))
            {
                OnHandleGetTooltipCameraPresetItem?.Invoke(cameras, ref notFound);
            }
            item.CameraNotFoundTooltip = notFound;
            // Only checked cameras with at least one area count as having a region of interest.
            var regionCameras = data.InterestAreaSearchPreset?.CameraPresetItems?.Where(c => c.IsChecked && c.AreaList != null && c.AreaList.Count > 0).ToList() ?? new List<Models.Class.SearchInterest.CameraPresetItem>();
            item.IsShowRegionSetting = regionCameras.Count > 0;
            // Each region camera is named from the preset's camera list by id. If the id is not in
            // that list, the id itself is shown.
            item.RegionOfInterestSettingPreset = string.Join(", ", regionCameras.Select(c => cameras.FirstOrDefault(k => k.CameraID == c.CameraID)?.CameraName ?? c.CameraID));

            // Line returns null for a section with nothing chosen, and the Where drops it, so only
            // sections with choices get a line.
            item.PeoplePresetSettingList = new ObservableCollection<SettingPresetItem>(new[]
            {
                Line(Resources.Gender, data.GenderPreset), Line(Resources.Age, data.AgePreset), Line(Resources.Hair, data.HairPreset),
                Line(Resources.Hat, data.HatPreset), Line(Resources.Top, data.UpperPreset), Line(Resources.Bottom, data.LowerPreset),
                Line(Resources.Bag, data.BagPreset), Line(Resources.Shoes, data.ShoesPreset), Line(Resources.SunGlasses, data.GlassesPreset),
                Line(Resources.Mask, data.FaceMaskPreset), Line(Resources.Beard, data.BeardPreset),
            }.Where(x => x != null));
            item.VehiclePresetSettingList = new ObservableCollection<SettingPresetItem>(new[] { Line(Resources.Vehicle, data.VehiclePreset) }.Where(x => x != null));
            item.FacePresetSettingList = new ObservableCollection<SettingPresetItem>(new[] { Line(Resources.Face, data.FacePreset) }.Where(x => x != null));
            // Thumbnails are decoded from base64 only when a search image was stored; otherwise
            // the thumbnail is null.
            item.PeoplePresetImageThumbnail = string.IsNullOrEmpty(data.PeoplePreset?.SearchThumbnail) ? null : BaseViewModel.Base64ToImage(data.PeoplePreset.SearchThumbnail);
            item.VehiclePresetImageThumbnail = string.IsNullOrEmpty(data.VehiclePreset?.SearchThumbnail) ? null : BaseViewModel.Base64ToImage(data.VehiclePreset.SearchThumbnail);

            // A section is shown only if its filter control was on when the preset was saved. The
            // LPR, OCR and container sections get these flags but no lines here.
            item.IsShowPeoplePresetSetting = data.PeoplePreset != null && data.PeoplePreset.IsFilterControlTurnOn;
            item.IsShowVehiclePresetSetting = data.VehiclePreset != null && data.VehiclePreset.IsFilterControlTurnOn;
            item.IsShowFacePresetSetting = data.FacePreset != null && data.FacePreset.IsFilterControlTurnOn;
            item.IsShowLPRPresetSetting = data.LPRPreset != null && data.LPRPreset.IsFilterControlTurnOn;
            item.IsShowOCRPresetSetting = data.OCRPreset != null && data.OCRPreset.IsFilterControlTurnOn;
            item.IsShowContainerPresetSetting = data.ContainerPreset != null && data.ContainerPreset.IsFilterControlTurnOn;
        }

        /// <summary>One tooltip line: the chosen values and colours of a filter; null when nothing is chosen.</summary>
        private static SettingPresetItem Line(string title, FeaturePreset preset)
        {
            // The chosen values come first, then the colours, joined by commas. For example, items
            // ["Male"] and colours ["Red"] give "Male, Red".
            var values = new List<string>();
            if (preset?.SelectedItems != null)
            {
                values.AddRange(preset.SelectedItems);
            }
            if (preset?.SelectedItemColors != null)
            {
                values.AddRange(preset.SelectedItemColors);
            }
            if (values.Count == 0)
            {
                return null;
            }
            return new SettingPresetItem { Title = title, ContentText = string.Join(", ", values) };
        }
    }
}
