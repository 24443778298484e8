/*
 * Runs the preset feature of an alarm search panel. It opens and closes a save-preset popup and a
 * preset-list popup, and opening either one closes the other. It checks the preset name, enables
 * or disables saving, and saves, restores or deletes presets for the logged-in user. The filter
 * contents travel through events: OnHandleSetPresetItem lets the subscriber fill the user's
 * AlarmPresetSetting before a save, OnHandleRestorePresetItem hands a chosen preset back, and
 * OnHandleGetStatusFilter feeds the save-button rule. A save reads Event_preset.xml, updates the
 * user's entry, writes the file back as an XML list of PluginInfo, then calls
 * DraroDexFactory.SavePresetCB.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Classes;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Models.Parameter;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using System.Xml.Serialization;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmSearch
{
    public sealed class AlarmSearchViewModel : ViewModelBase
    {
        #region Constants

        /// <summary>
        /// Passed to Utilities.WriteLogException as the location of logged failures.
        /// </summary>
        private const string FilePath =
            "DraroDex.Plugins.OSS\\EventMonitorPlugin\\ViewModels\\AlarmSearch\\AlarmSearchViewModel";

        /// <summary>
        /// The PresetNameSetting setter cuts longer names to this many characters.
        /// </summary>
        private const int PresetNameSettingMaxLength = 50;

        #endregion

        #region Fields

        private ObservableCollection<AlarmPresetItemViewModel> _PresetList;

        private bool _IsEnableSaveButton;

        private bool _isSettingSavePopupOpen;

        private bool _isPresetPopupOpen;

        private string _PresetNameSetting;

        private bool _IsIncludeDateTime;

        private bool _IsIncludeCameras;

        #endregion

        #region Event declaration

        /// <summary>
        /// ChangeStatusSaveButton calls this with Invoke and no null check, so a subscriber must be
        /// attached before PresetNameSetting, IsIncludeDateTime or IsIncludeCameras is set. A true
        /// result enables saving even when both include flags are off.
        /// </summary>
        public delegate bool OnHandleGetStatusFilterControl();

        public delegate void OnHandleRestorePresetItemEventHandler(AlarmPresetData presetData);

        /// <summary>
        /// The handler gets the current user's AlarmPresetSetting object and changes it in place.
        /// Those changes are what SaveSettingConfig serializes afterwards. The two flags tell it
        /// whether the call is a delete or a latest-search-condition save.
        /// </summary>
        public delegate void OnHandleSetPresetItemEventHandler(AlarmPresetSetting alarmPresetSetting, string presetName,
            bool isDeletePreset, bool isLastestConditionSearch);

        /// <summary>
        ///     Event handle get status filter control
        /// </summary>
        public event OnHandleGetStatusFilterControl OnHandleGetStatusFilter;

        /// <summary>
        ///     Event hanlde set preset item event handler
        /// </summary>
        public event OnHandleSetPresetItemEventHandler OnHandleSetPresetItem;

        /// <summary>
        ///     Event handle restore preset item event handler
        /// </summary>
        public event OnHandleRestorePresetItemEventHandler OnHandleRestorePresetItem;

        #endregion

        #region Propeties

        public ICommand OpenPopupSaveFilterCommand { get; private set; }

        public ICommand CloseSavePresetPopupCommand { get; private set; }

        public ICommand SaveFilterPresetCommand { get; private set; }

        public ICommand OpenPresetPopupCommand { get; private set; }

        public ICommand ClosePresetPopupCommand { get; set; }

        public ICommand ApplyPresetCommand { get; set; }

        public ICommand SavePresetPopupKeyDownCommand { get; set; }

        public ICommand PresetPopupKeyDownCommand { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        ///     Initialize AlarmSearchViewModel
        /// </summary>
        public AlarmSearchViewModel()
        {
            if (_PresetList == null)
            {
                _PresetList = new ObservableCollection<AlarmPresetItemViewModel>();
            }

            OpenPopupSaveFilterCommand = new RelayCommand<object>(param => true, OpenPopupSaveFilter);

            CloseSavePresetPopupCommand = new RelayCommand<object>(param => true, ClosePopupSaveFilter);

            // CanExecute follows IsEnableSaveButton, so the save command stays unavailable until
            // ChangeStatusSaveButton turns it on. The async lambda means SaveFilterPreset runs
            // without the command waiting for it.
            SaveFilterPresetCommand = new RelayCommand<object>(param => { return IsEnableSaveButton; },
                async param => { await SaveFilterPreset(param); });

            OpenPresetPopupCommand = new RelayCommand<object>(param => true, OnOpenPresetPopup);

            ClosePresetPopupCommand = new RelayCommand<object>(param => true, OnClosePresetPopup);

            ApplyPresetCommand = new RelayCommand<object>(param => true, ApplyPreset);

            SavePresetPopupKeyDownCommand = new RelayCommand<object>(param => true, SavePresetPopupKeyDown);

            PresetPopupKeyDownCommand = new RelayCommand<object>(param => true, PresetPopupKeyDown);

            // Deletion requests arrive through this shared callback rather than a command.
            // DeletePreset ignores them unless the preset popup is open.
            CallBack.OnHandleDeletePresetEvent += DeletePreset;
        }

        /// <summary>
        /// Expects an ObjectEventParameter whose EventArgs is a KeyEventArgs and whose Param is a
        /// Button. Only Escape is handled: it closes the preset popup and moves focus to that
        /// button so keyboard focus does not stay inside the closed popup.
        /// </summary>
        private void PresetPopupKeyDown(object param)
        {
            if (((KeyEventArgs)((ObjectEventParameter)param).EventArgs).Key == Key.Escape)
            {
                isPresetPopupOpen = false;
                // Set focus to close btn
                ((Button)((ObjectEventParameter)param).Param).Focus();
            }
        }

        /// <summary>
        /// Marks for tooltip display every preset whose trimmed name equals the given trimmed name;
        /// the comparison is case-sensitive. All other presets are unmarked, so at most one name is
        /// highlighted at a time, though duplicate names would all be marked.
        /// </summary>
        public void DisplayTooltipPresetName(string presetName)
        {
            if (PresetList != null)
            {
                foreach (var presetItem in PresetList)
                {
                    if (presetItem.PresetName != null && presetItem.PresetName.Trim().Equals(presetName.Trim()))
                    {
                        presetItem.IsDisplayTooltip = true;
                    }
                    else
                    {
                        presetItem.IsDisplayTooltip = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same Escape handling as PresetPopupKeyDown, applied to the save-preset popup.
        /// </summary>
        private void SavePresetPopupKeyDown(object param)
        {
            if (((KeyEventArgs)((ObjectEventParameter)param).EventArgs).Key == Key.Escape)
            {
                isSettingSavePopupOpen = false;
                // Set focus to close btn
                ((Button)((ObjectEventParameter)param).Param).Focus();
            }
        }

        #endregion

        #region Property

        /// <summary>
        ///     Get, set preset list
        /// </summary>
        public ObservableCollection<AlarmPresetItemViewModel> PresetList
        {
            get
            {
                return _PresetList;
            }
            set
            {
                _PresetList = value;
                OnPropertyChanged(nameof(PresetList));
            }
        }

        /// <summary>
        ///     Administrators see the "show all" choice of the preset list
        /// </summary>
        public bool HasAdministratorRight => DraroDexFactory.CurrentUser?.IsAdmin ?? false;

        /// <summary>
        ///     Get, set is enable save button
        /// </summary>
        public bool IsEnableSaveButton
        {
            get
            {
                return _IsEnableSaveButton;
            }
            set
            {
                if (!_IsEnableSaveButton.Equals(value))
                {
                    _IsEnableSaveButton = value;
                    OnPropertyChanged(nameof(IsEnableSaveButton));
                }
            }
        }

        /// <summary>
        ///     Get, set is setting save popup open
        /// </summary>
        public bool isSettingSavePopupOpen
        {
            get
            {
                return _isSettingSavePopupOpen;
            }
            set
            {
                _isSettingSavePopupOpen = value;
                OnPropertyChanged(nameof(isSettingSavePopupOpen));
            }
        }

        /// <summary>
        ///     Get, set is preset popup open
        /// </summary>
        public bool isPresetPopupOpen
        {
            get
            {
                return _isPresetPopupOpen;
            }
            set
            {
                _isPresetPopupOpen = value;
                OnPropertyChanged(nameof(isPresetPopupOpen));
            }
        }

        /// <summary>
        ///     Get, set preset name savesetting
        /// </summary>
        public string PresetNameSetting
        {
            get
            {
                return _PresetNameSetting;
            }
            set
            {
                // A 60-character name, for example, shows the message dialog without waiting for
                // it and is stored as its first 50 characters.
                if (value.Length > PresetNameSettingMaxLength)
                {
                    Utilities.ShowDialogAsync(new MessageBoxView(Properties.Resources.PresetNameInvalidMessage,
                        string.Empty, Constants.MessageLayoutType.OKLayout, null, true, null, false));

                    value = value.Substring(0, PresetNameSettingMaxLength);
                }

                _PresetNameSetting = value;
                OnPropertyChanged(nameof(PresetNameSetting));
                // Any name change re-evaluates the save button; a blank name disables it.
                ChangeStatusSaveButton();
            }
        }

        /// <summary>
        ///     Get, set is include date time preset
        /// </summary>
        public bool IsIncludeDateTime
        {
            get
            {
                return _IsIncludeDateTime;
            }
            set
            {
                _IsIncludeDateTime = value;
                // The flag is stored before ChangeStatusSaveButton runs, so the rule sees the new
                // value.
                ChangeStatusSaveButton();
                OnPropertyChanged(nameof(IsIncludeDateTime));
            }
        }

        /// <summary>
        ///     Get, set is include cameras
        /// </summary>
        public bool IsIncludeCameras
        {
            get
            {
                return _IsIncludeCameras;
            }
            set
            {
                _IsIncludeCameras = value;
                ChangeStatusSaveButton();
                OnPropertyChanged(nameof(IsIncludeCameras));
            }
        }

        #endregion

        #region Function

        /// <summary>
        ///      Close preset popup
        /// </summary>
        /// <param name="param">Any type</param>
        private void OnClosePresetPopup(object param)
        {
            isPresetPopupOpen = false;
            ((Button)param).Focus();
        }

        /// <summary>
        ///     Apply preset
        /// </summary>
        /// <param name="param">Any type</param>
        private void ApplyPreset(object param)
        {
            // The command parameter must be the AlarmSearchControl itself; the selection is read
            // from its FilterPresetList.
            var parram = (Views.Controls.AlarmSearchControl)param;
            var presetItemSelected = (AlarmPresetItemViewModel)parram.FilterPresetList.SelectedItem;

            // With nothing selected the command does nothing and the popup stays open.
            if (presetItemSelected != null)
            {
                isPresetPopupOpen = false;
                parram.PresetPopup.Focus();
                RestorePresetItem(presetItemSelected);
            }
        }

        /// <summary>
        ///     Restore preset item
        /// </summary>
        /// <param name="presetItemSelected"><see cref="AlarmPresetItemViewModel"/></param>
        private void RestorePresetItem(AlarmPresetItemViewModel presetItemSelected)
        {
            // Only the stored PresetData is passed on; applying it to the filter controls is left
            // to the subscriber.
            OnHandleRestorePresetItem?.Invoke(presetItemSelected.PresetData);
        }

        /// <summary>
        ///     Delete preset
        /// </summary>
        public async void DeletePreset(object obj)
        {
            // Delete requests from the shared callback are acted on only while this instance's
            // preset popup is open.
            if (!isPresetPopupOpen) return;

            AlarmPresetItemViewModel presetItem = null;
            // The preset comes from the DataContext of the clicked MenuItem; any other sender
            // leaves presetItem null and nothing is deleted.
            if (obj is MenuItem menuItem)
            {
                presetItem = (AlarmPresetItemViewModel)menuItem.DataContext;
            }

            if (presetItem != null)
            {
                // The popup is closed before the modal confirmation is shown.
                isPresetPopupOpen = false;

                var deleteConfirmMsg = new MessageBoxView(Properties.Resources.DeletePresetItemConfirmMessage,
                    string.Empty, Constants.MessageLayoutType.YesNoLayout, null, false, null, false);
                Utilities.ShowDialog(deleteConfirmMsg);

                // DialogResult is compared with true, so a dialog closed without a Yes or No answer
                // counts as No.
                if (deleteConfirmMsg.DialogResult == true)
                {
                    await DeletePresetItem(presetItem);
                }
            }
        }

        /// <summary>
        ///     Handle delete preset item in file
        /// </summary>
        /// <param name="presetItem">Preset item</param>
        public async Task DeletePresetItem(AlarmPresetItemViewModel presetItem)
        {
            // The item leaves PresetList before the file is written. A failure while saving is
            // logged, and the item stays removed from the list.
            try
            {
                PresetList.Remove(presetItem);
                // isDeletePreset tells the OnHandleSetPresetItem subscriber to remove the preset
                // from the stored setting. On success SaveSettingConfig also clears
                // PresetNameSetting.
                await SaveSettingConfig(true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        ///     Handle open preset popup
        /// </summary>
        /// <param name="param">Any type</param>
        private void OnOpenPresetPopup(object param)
        {
            var control = (Views.Controls.AlarmSearchControl)param;

            // The placement is used to anchor the popup to the control's edges.
            var positionCtr = Utilities.GetAbsolutePlacement(control, true);

            // The popup's bottom lines up with the control's bottom, and its left edge sits at the
            // control's right edge.
            control.PresetPopup.VerticalOffset = positionCtr.Bottom - control.PresetPopup.Height;
            control.PresetPopup.HorizontalOffset = positionCtr.Right;

            isPresetPopupOpen = true;
            // Opening the preset list always closes the save popup, so at most one of the two is
            // open after this method.
            isSettingSavePopupOpen = false;
            control.FilterPresetList.Focus();
            // The list's scroll area is sized from the popup height, so it must be set after the
            // popup's height is known.
            control.ScrollPresetList.Height = control.PresetPopup.Height - 100;
        }

        /// <summary>
        ///     Save filter preset
        /// </summary>
        /// <param name="param">Any type</param>
        private async Task SaveFilterPreset(object param)
        {
            isSettingSavePopupOpen = false;
            ((Button)param).Focus();
            await SavePresetSetting();
        }

        /// <summary>
        /// Save preset setting
        /// </summary>
        public async Task SavePresetSetting()
        {
            // A blank name saves nothing.
            if (PresetNameSetting.Trim().Length > 0)
            {
                // Duplicate names are found by comparing trimmed, lower-cased text, so "Preset 01"
                // and " preset 01" count as the same.
                var countPresetExist = PresetList.Count(a => a.PresetName.Trim().ToLower().Equals(PresetNameSetting.Trim().ToLower()));
                if (countPresetExist > 0)
                {
                    var msgBox = new MessageBoxView(Properties.Resources.PresetNameExistMessage, string.Empty, Constants.MessageLayoutType.YesNoLayout, null, false, null, false);
                    Utilities.ShowDialog(msgBox);
                    // If the user answers Yes, the save goes ahead. The limit check below is
                    // skipped, because the name already exists and no new entry is counted. Any
                    // other answer, including closing the dialog, leaves the file unchanged.
                    if (msgBox.DialogResult == true)
                    {
                        await SaveSettingConfig();
                    }
                    return;
                }

                // If 12 preset => p12 not save => show dialog
                if (PresetList.Count(a => !a.IsLatestSearchCondition) > 11)
                {
                    Utilities.ShowDialog(new MessageBoxView(Properties.Resources.MaxLengthPresetNameMessage, string.Empty, Constants.MessageLayoutType.OKLayout, null, true, null, false));
                    return;
                }

                await SaveSettingConfig();
            }
        }

        /// <summary>
        /// Save lastest condition search
        /// </summary>
        public async Task SaveLastestConditionSearch()
        {
            // Saves under the LatestSearchCondition resource name instead of PresetNameSetting,
            // and leaves PresetNameSetting untouched afterwards.
            await SaveSettingConfig(isLastestConditionSearch: true);
        }

        /// <summary>
        ///     Save settings to file
        /// </summary>
        private async Task SaveSettingConfig(bool isDeletePreset = false, bool isLastestConditionSearch = false)
        {
            try
            {
                AlarmPresetSetting presetItem = null;
                // Null means there is no file, no matching entry, or the read failed. In each of
                // these cases a new, empty EventPresetSetting is built.
                var list = GetPresetDataInFile();

                var currentUserLogin = DraroDexFactory.GetCurrentUser().UserName;

                if (list == null)
                {
                    list = new EventPresetSetting();
                    presetItem = new AlarmPresetSetting();
                }
                else
                {
                    // The current user's entry is found by a case-insensitive match on Username.
                    // Entries with an empty username are skipped.
                    presetItem = list.UserList.FirstOrDefault(x => !string.IsNullOrEmpty(x.Username) && x.Username.ToLower().Equals(currentUserLogin.ToLower()));
                    if (presetItem == null)
                    {
                        presetItem = new AlarmPresetSetting();
                    }
                }

                // Check is nolatest condition search => preset name = lastest condition search name
                var presetName = isLastestConditionSearch ? Properties.Resources.LatestSearchCondition : PresetNameSetting;

                var settingList = new List<PluginInfo>();
                // The subscriber fills presetItem in place, so its changes are in the object
                // before it is added and serialized below.
                OnHandleSetPresetItem?.Invoke(presetItem, presetName, isDeletePreset, isLastestConditionSearch);

                if (presetItem != null)
                {
                    // A new entry is added to the user list only when no entry has the same
                    // trimmed username. The match here is case-sensitive.
                    if (!list.UserList.Any(x => x.Username.Trim().Equals(currentUserLogin.Trim())))
                    {
                        presetItem.Username = currentUserLogin;
                        list.UserList.Add(presetItem);
                    }

                    // The whole EventPresetSetting, for all users, is stored as JSON text inside a
                    // single PluginInfo. GetPresetDataInFile finds that PluginInfo again by the
                    // same SettingID.
                    settingList.Add(new PluginInfo()
                    {
                        SettingID = new Guid("1cc1e797-9f41-44da-bbc1-e3eb95a246f2"),
                        PluginID = new Guid("8a0bdf92-e2b0-4f55-9186-f318e1cdfb6b"), 
                        CharData = Newtonsoft.Json.JsonConvert.SerializeObject(list)
                    });
                }

                // SaveSettingsAsync returns false when writing fails. In that case the name the
                // user typed stays in place.
                if (await SaveSettingsAsync(settingList, true))
                {
                    if (!isLastestConditionSearch)
                    {
                        // Clearing the name goes through the setter, which runs
                        // ChangeStatusSaveButton and so disables the save button.
                        PresetNameSetting = string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name, FilePath, ex.StackTrace);
            }
        }

        /// <summary>
        ///     Get preset data in file. Read data file
        /// </summary>
        /// <returns>List Event_preset.xml</returns>
        public EventPresetSetting GetPresetDataInFile()
        {
            EventPresetSetting eventSetting = null;

            try
            {
                // The same path is written by SaveSettingsAsync, so this always reads the last
                // saved list.
                var filePath = Utilities.GetTemproraryFileDirectory() + "\\Event_preset.xml";
                List<PluginInfo> resultObject = null;
                if (File.Exists(filePath))
                {
                    var ser = new XmlSerializer(typeof(List<PluginInfo>));
                    using (var fStream = File.OpenRead(filePath))
                    {
                        resultObject = (List<PluginInfo>)ser.Deserialize(fStream);
                        fStream.Close();
                    }
                }

                if (resultObject != null)
                {
                    // Only the entry with this SettingID is used; any other PluginInfo entries in
                    // the file are ignored.
                    var pluginInfo = resultObject.FirstOrDefault(x =>
                        x.SettingID.ToString() == "1cc1e797-9f41-44da-bbc1-e3eb95a246f2");
                    if (pluginInfo != null)
                    {
                        eventSetting = Newtonsoft.Json.JsonConvert.DeserializeObject<EventPresetSetting>(pluginInfo.CharData);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from reading the file or deserializing it are logged and turned into
                // a null result.
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name, FilePath, ex.StackTrace);
            }

            return eventSetting;
        }

        /// <summary>
        ///     Save setting in file, It notify event for app to save configuration to database
        /// </summary>
        public async Task<bool> SaveSettingsAsync(List<PluginInfo> settings, bool presetSetting = false)
        {
            // The file is written on a thread-pool task, so SavePresetCB is also called from that
            // background thread.
            return await Task.Factory.StartNew(() =>
            {
                var isComplete = false;
                try
                {
                    var settingsTemp = new List<PluginInfo>();
                    var resultSerializer = new XmlSerializer(settingsTemp.GetType());
                    var filePath = Utilities.GetTemproraryFileDirectory() + "\\Event_preset.xml";
                    // A missing file is first created as an empty XML document. File.Create below
                    // then truncates it either way.
                    if (!File.Exists(filePath))
                    {
                        var xmlDoc = new XmlDocument();
                        var xWriter = new XmlTextWriter(filePath, null);
                        xmlDoc.Save(xWriter);
                        xWriter.Dispose();
                    }

                    // File.Create replaces the whole file, so afterwards it holds only the given
                    // settings list.
                    using (var fStream = File.Create(filePath))
                    {
                        resultSerializer.Serialize(fStream, settings);
                    }
                    isComplete = true;
                }
                catch (Exception ex)
                {
                    Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name, FilePath, ex.StackTrace);
                }

                // The callback runs only after a successful write. A failed write returns false
                // and sends no callback.
                if (isComplete)
                {
                    // Event call back for save configguration to database
                    DraroDexFactory.SavePresetCB("Event");
                }

                return isComplete;
            });
        }

        /// <summary>
        ///     Close popup save filter
        /// </summary>
        /// <param name="param">Any type</param>
        private void ClosePopupSaveFilter(object param)
        {
            // Closing moves focus to the button passed as the command parameter.
            isSettingSavePopupOpen = false;
            ((Button)param).Focus();
        }

        /// <summary>
        ///     Open popup save filter
        /// </summary>
        /// <param name="param">Any type</param>
        private void OpenPopupSaveFilter(object param)
        {
            var control = (Views.Controls.AlarmSearchControl)param;

            var positionCtr = Utilities.GetAbsolutePlacement(control, true);

            // Opening the save popup always closes the preset list, so the two popups are never
            // open at the same time.
            isPresetPopupOpen = false;
            isSettingSavePopupOpen = true;

            // Setting the default name first means the include-flag setters below evaluate the
            // save rule with a non-blank name.
            PresetNameSetting = GetPresetName();

            // Both include flags start on for every new save, so the save button is enabled
            // whenever the default name is non-blank.
            IsIncludeDateTime = true;

            IsIncludeCameras = true;

            // Placed with the same anchoring as the preset popup: bottoms aligned, left edge at
            // the control's right edge.
            control.SavePresetPopup.VerticalOffset = positionCtr.Bottom - control.SavePresetPopup.Height;
            control.SavePresetPopup.HorizontalOffset = positionCtr.Right;
        }

        /// <summary>
        ///     Get preset name
        /// </summary>
        private string GetPresetName()
        {
            string nameDefault = string.Empty;
            try
            {
                // The number is one more than the count of named presets, leaving out the
                // latest-search-condition entry. With three named presets it gives "4", padded to
                // "04".
                var presetNumber = (PresetList.Where(x => !x.IsLatestSearchCondition)
                    .Count() + 1).ToString();
                // PadLeft only adds zeros below two digits, so 12 presets give "13" and 100
                // presets give "101".
                nameDefault = $"{Properties.Resources.Preset} {presetNumber.PadLeft(2, '0')}";
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name, FilePath, ex.StackTrace);
            }

            return nameDefault;
        }

        /// <summary>
        /// Change status save button
        /// </summary>
        public void ChangeStatusSaveButton()
        {
            // The filter status is queried first because the rule below uses it only when both
            // include flags are off.
            var isSelectedItem = OnHandleGetStatusFilter.Invoke();

            // PresetNameSetting is required
            if (string.IsNullOrWhiteSpace(PresetNameSetting) 
                || ((!IsIncludeCameras && !IsIncludeDateTime) 
                && !isSelectedItem))
            {
                // Disabled when the name is blank, or when nothing is included: both flags are off
                // and the filter reports false. With the name "Preset 01", cameras off, date-time
                // off and a false filter status, saving is disabled.
                IsEnableSaveButton = false;
                return;
            }

            IsEnableSaveButton = true;
        }

        #endregion

    }
}
