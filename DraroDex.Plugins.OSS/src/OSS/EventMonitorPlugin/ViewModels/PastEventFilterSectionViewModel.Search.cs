using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Classes;
using DraroDex.Plugins.OSS.Domain.Response.Models;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
    /// <summary>
    /// Piece of the past-event screen that starts the alarm search (search button, load more,
    /// scrolling to the end), keeps the user's watchlist permissions, shows the alert line and
    /// builds the alarm-search presets from the current filter.
    /// </summary>
    public partial class PastEventFilterSectionViewModel
    {
        private DispatcherTimer _AlertPastEventTimer;

        /// <summary>The user the screen was opened for (presets are kept per user).</summary>
        public string CurrentLoginUser { get; set; }

        public bool HasFacewatchlistPermission { get; set; }
        public bool HasPeoplewatchlistPermission { get; set; }
        public bool HasVehiclewatchlistPermission { get; set; }
        public bool HasLPRWatchlistPermission { get; set; }
        public bool HasOCRWatchlistPermission { get; set; }
        public bool HasContainerWatchlistPermission { get; set; }

        /// <summary>Users allowed to use the plug-in may export the results.</summary>
        public bool HasExportPermission => DraroDexFactory.CurrentUser?.AllowPlugin ?? false;

        /// <summary>The search button: cancels a running search, else starts a new one.</summary>
        public void SearchPastEvent(object param)
        {
            if (IsSearching)
            {
                CancelSearchAlarmRequest(true);
                IsSearching = false;
                SearchButtonName = Resources.DisplayTextSearchButton;
                return;
            }
            SearchAlarmPastEventTab();
        }

        /// <summary>Starts a new alarm search over the chosen cameras and alarm sections.</summary>
        public void SearchAlarmPastEventTab()
        {
            if (!IsSearchAIAlarm())
            {
                SettingAlertWorkspace(false, true, Resources.NoCameraFilterSelect, false);
                return;
            }
            _CancelTokenPastEventTab?.Cancel();
            _SessionIDByAIServer.Clear();
            IsCancelRequestSearch = false;
            _CancelTokenPastEventTab = new CancellationTokenSource();
            _ = InitializeSearchAlarmTask(_CancelTokenPastEventTab.Token, false);
        }

        /// <summary>Loads the next page of the running search.</summary>
        public void SearchAlarmByLoadMoreButton(object dataGrid)
        {
            LoadNextPage();
        }

        /// <summary>Loads the next page when the result list has been scrolled to its end.</summary>
        public void SearchAlarmByScrollChanged(object dataGrid)
        {
            var scrollViewer = (dataGrid as DependencyObject)?.FindVisualChild<ScrollViewer>();
            if (scrollViewer != null && scrollViewer.VerticalOffset < scrollViewer.ScrollableHeight)
            {
                return;
            }
            LoadNextPage();
        }

        private void LoadNextPage()
        {
            if (IsSearching || IsCancelRequestSearch || _CancelTokenPastEventTab == null
                || PastEventResultModel == null || PastEventResultModel.ResultCount >= PastEventResultModel.TotalResultCount)
            {
                return;
            }
            _ = InitializeSearchAlarmTask(_CancelTokenPastEventTab.Token, true);
        }

        /// <summary>Shows the alert line above the results; it hides itself after 5 seconds.</summary>
        private void SettingAlertWorkspace(bool isAlertSuccess, bool isOpenAlert, string message, bool isStopShowAlert = false)
        {
            TextMessage = message;
            IsShowPopupMessage = isOpenAlert;
            CallBack.SetPopupMessageWitdhCB();
            IsAlertSuccessfully = isAlertSuccess;
            if (_AlertPastEventTimer != null)
            {
                _AlertPastEventTimer.Tick -= AlertPastEventTimer_Tick;
                _AlertPastEventTimer.Stop();
                _AlertPastEventTimer = null;
            }
            if (!isStopShowAlert && isOpenAlert)
            {
                _AlertPastEventTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(5) };
                _AlertPastEventTimer.Tick += AlertPastEventTimer_Tick;
                _AlertPastEventTimer.Start();
            }
        }

        private void AlertPastEventTimer_Tick(object sender, EventArgs e)
        {
            SettingAlertWorkspace(false, false, string.Empty, true);
        }

        /// <summary>Connects the preset list (restore, save, filter state) to this screen.</summary>
        private void SetAlarmSearchViewModelEvent()
        {
            AlarmSearchViewModel.OnHandleRestorePresetItem += RestorePresetByItem;
            AlarmSearchViewModel.OnHandleSetPresetItem += SetPresetForCurrentUser;
            AlarmSearchViewModel.OnHandleGetStatusFilter += () => !IsAllFilterOff();
        }

        /// <summary>
        /// The current filter as a preset: date range and cameras (marked "yes" as included)
        /// and the choice of every alarm section.
        /// </summary>
        private AlarmPresetData SetPresetByPresetName(string presetName, bool isLastestConditionSearch)
        {
            var preset = new AlarmPresetData
            {
                PresetID = Guid.NewGuid().ToString(),
                PresetName = presetName,
                LatestSearchCondition = isLastestConditionSearch,
                IncludeDatetime = "yes",
                IncludeCamera = "yes",
                DateTimeAlarmPreset = new DatetimeItemPreset
                {
                    DateFrom = SearchTimePastEventModel?.DateFrom ?? DateTime.Now,
                    DateTo = SearchTimePastEventModel?.DateTo ?? DateTime.Now
                }
            };
            if (CameraSearchModel != null)
            {
                preset.CameraAlarmSelectPreset = CameraSearchModel.CameraModels
                    .Where(c => c.IsChecked == true)
                    .Select(c => new CameraItemSelectPreset { ServerID = c.ServerId, ServerName = c.ServerName, CameraID = c.CameraId, CameraName = c.CameraName })
                    .ToList();
            }
            FillSectionPreset(preset.FaceAlarmPreset, FacePastEventModel, section => section.AddNewPresetAlarmFaceSearch(preset));
            FillSectionPreset(preset.PeopleAlarmPreset, PeoplePastEventModel, section => section.AddNewPresetAlarmPeopleSearch(preset));
            FillSectionPreset(preset.VehicleAlarmPreset, VehiclePastEventModel, section => section.AddNewPresetRegisteredVehicleSearch(preset));
            FillSectionPreset(preset.LPRAlarmPreset, LPRPastEventModel, section => section.AddNewPresetRegisteredLPRSearch(preset));
            FillSectionPreset(preset.OCRAlarmPreset, OCRPastEventModel, section => section.AddNewPresetRegisteredOCRSearch(preset));
            FillSectionPreset(preset.ContainerAlarmPreset, ContainerPastEventModel, section => section.AddNewPresetRegisteredContainerSearch(preset));
            FillSectionPreset(preset.SoundAlarmPreset, SoundPastEventModel, section => section.AddNewPresetAlarmSoundSearch(preset));
            FillSectionPreset(preset.CustomAlarmPreset, CustomPastEventModel, section => section.AddNewPresetRegisteredCustomSearch(preset));
            FillSectionPreset(preset.AIVMDAlarmPreset, AIVMDPastEventModel, section => section.AddNewPresetAlarmAIVMDSearch(preset));
            FillSectionPreset(preset.AnomalyAlarmPreset, AnomalyPastEventModel);
            FillSectionPreset(preset.OccupancyAlarmPreset, OccupancyPastEventModel);
            if (VCAEventSearchModel != null)
            {
                preset.VCAAlarmPreset.IsFilterControlVisible = true;
                preset.VCAAlarmPreset.IsFilterControlTurnOn = VCAEventSearchModel.IsOnFilter;
                VCAEventSearchModel.AddNewPresetAlarmVCASearch(preset);
            }
            return preset;
        }

        private static void FillSectionPreset(AlarmItemPresetBase sectionPreset, SectionAlarmViewModels.SectionAlarmEvent section)
        {
            sectionPreset.IsFilterControlVisible = section != null;
            sectionPreset.IsFilterControlTurnOn = section?.IsOnFilter ?? false;
        }

        /// <summary>Fills the section's switch, then lets the section add its own choice to the preset.</summary>
        private static void FillSectionPreset<TSection>(AlarmItemPresetBase sectionPreset, TSection section, Action<TSection> addChoice)
            where TSection : SectionAlarmViewModels.SectionAlarmEvent
        {
            FillSectionPreset(sectionPreset, section);
            if (section != null)
            {
                addChoice(section);
            }
        }

        /// <summary>True when the current filter differs from what the preset holds.</summary>
        private bool IsConfigurationHasChanged(AlarmPresetItemViewModel presetItem)
        {
            if (presetItem?.PresetData == null)
            {
                return false;
            }
            var current = SetPresetByPresetName(presetItem.PresetData.PresetName, presetItem.PresetData.LatestSearchCondition);
            current.PresetID = presetItem.PresetData.PresetID;
            return JsonConvert.SerializeObject(current) != JsonConvert.SerializeObject(presetItem.PresetData);
        }

        /// <summary>
        /// Lists ("server: camera" per line) the cameras of a preset that no longer exist in the
        /// camera tree; empty when all of them do.
        /// </summary>
        private void GetCameraTooltipOfPresetItem(List<CameraItemSelectPreset> cameras, ref string cameraNotFound)
        {
            var lines = new List<string>();
            foreach (var camera in cameras ?? new List<CameraItemSelectPreset>())
            {
                var exists = CameraSearchModel != null && CameraSearchModel.CameraModels.Any(c => c.CameraId == camera.CameraID && c.ServerId == camera.ServerID);
                if (!exists)
                {
                    lines.Add($"{camera.ServerName}: {camera.CameraName ?? camera.CameraID}");
                }
            }
            cameraNotFound = string.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// Creates the alarm section of each application the cameras run, as the recording
        /// search shows a section per application; the view adds a control for each one set.
        /// </summary>
        private void CreateSectionModels()
        {
            var applications = CameraSearchModel.CameraModels.SelectMany(c => c.Capability ?? new List<string>())
                .Select(Utilities.ConvertStringToSystemTypeEnum).Distinct().ToList();
            FacePastEventModel = applications.Contains(Constants.SystemType.Face) ? new SectionFaceAlarmViewModel() : null;
            // The face section's watchlist image, read by its presets and request, starts empty.
            FacePastEventModel?.CreateFaceImageAlarmEvent();
            PeoplePastEventModel = applications.Contains(Constants.SystemType.People) ? new SectionPeopleAlarmViewModel() : null;
            VehiclePastEventModel = applications.Contains(Constants.SystemType.Vehicle) ? new SectionVehicleAlarmViewModel() : null;
            AIVMDPastEventModel = applications.Contains(Constants.SystemType.Aivmd) ? new SectionAIVMDAlarmViewModel() : null;
            SoundPastEventModel = applications.Contains(Constants.SystemType.Sound) ? new SectionSoundAlarmViewModel() : null;
            OtherPastEventModel = applications.Contains(Constants.SystemType.Other) ? new SectionOtherAlarmViewModel() : null;
            CustomPastEventModel = applications.Contains(Constants.SystemType.Custom) ? new SectionCustomAlarmViewModel() : null;
            AnomalyPastEventModel = applications.Contains(Constants.SystemType.Anomaly) ? new SectionAnomalyAlarmViewModel() : null;
            LPRPastEventModel = applications.Contains(Constants.SystemType.LPR) ? new SectionLPRAlarmViewModel() : null;
            OCRPastEventModel = applications.Contains(Constants.SystemType.Genesis) ? new SectionOCRAlarmViewModel() : null;
            ContainerPastEventModel = applications.Contains(Constants.SystemType.Container) ? new SectionContainerAlarmViewModel() : null;
            OccupancyPastEventModel = applications.Contains(Constants.SystemType.Occupancy) ? new SectionOccupancyAlarmViewModel() : null;
        }

        /// <summary>Builds the alarm-type lists of every section from what the AI servers report.</summary>
        private void InitializeControlEventTab(List<AlarmType> alarmTypes)
        {
            var types = alarmTypes ?? new List<AlarmType>();
            List<string> TypesOf(string section) => types
                .Where(t => string.Equals(t.Section, section, StringComparison.OrdinalIgnoreCase))
                .SelectMany(t => t.AlarmTypes ?? new List<string>())
                .Distinct()
                .ToList();
            FacePastEventModel?.CreateCategoryTypeFaceAlarmEvent(TypesOf(Constants.SystemType.Face.ToString()));
        }
    }
}
