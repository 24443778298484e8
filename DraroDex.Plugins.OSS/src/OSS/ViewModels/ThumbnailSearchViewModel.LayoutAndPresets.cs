/*
 * Decides which search sections the panel shows, wires the filter panel's callbacks, and sizes
 * result thumbnails from the zoom value. It also gates the search button and paging, restores and
 * saves presets, shows a timed alert, and writes a text summary of the current filter for export.
 * AddHandlerFilterSearch creates _FilterSearchModel and subscribes the restore, save and research
 * handlers below to it, so those handlers run when the filter panel raises its events. Restoring
 * and saving both end in SettingAlertWorkspace, which shows a message and starts a 5-second
 * DispatcherTimer whose tick calls the same method again to hide the message and drop the timer.
 * CreateExportFilter reads either the latest-search-condition preset or the research preset and
 * stores the text in ExportHtmlFilter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Request;
using DraroDex.Plugins.OSS.Domain.Response.Models;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels.CameraSearch;
using DraroDex.Plugins.OSS.ViewModels.FaceSearch;
using DraroDex.Plugins.OSS.Views;
using Newtonsoft.Json;
using static DraroDex.Plugins.OSS.Common.Constants;
using System.Windows.Forms;
using Clipboard = System.Windows.Clipboard;
using DataFormats = System.Windows.DataFormats;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using MessageBox = System.Windows.MessageBox;
using static DraroDex.Plugins.OSS.ViewModels.AIPluginViewModel;

namespace DraroDex.Plugins.OSS.ViewModels;

public partial class ThumbnailSearchViewModel : AIPluginViewModel, IDisposable
{
    #region Public methods: AddHandlerFilterSearch, AutoResponsiveListView, IsCheckEnableSearchButton, ResizeItemSearch, ValidLoadMoreThumbnailItem

    /// <summary>
    /// In local mode all six section flags are turned on. Otherwise each BestShotTypes entry turns
    /// on the flag whose section name matches it, ignoring case. Face, People and Vehicle also turn
    /// on the interest area. Flags are only ever set to true here, so a flag that is already true
    /// stays true, and sections with other names are ignored. A new FilterSearchViewModel is then
    /// created on every call.
    /// </summary>
    public void AddHandlerFilterSearch()
    {
        if (DraroDexFactory.IsLocalMode)
        {
            IsShowFaceSearch = true;
            IsShowPeopleSearch = true;
            IsShowVehicleSearch = true;
            IsShowLPRSearch = true;
            IsShowOCRSearch = true;
            IsShowContainerSearch = true;
        }
        else if (BestShotTypes != null)
        {
            foreach (var type in BestShotTypes)
            {
                // Both sides are lowered, so "FACE", "face" and "Face" all match. The section name
                // "Genesis" controls the OCR flag, not a flag of its own name.
                if (type.Section.ToLower() == "Face".ToLower())
                {
                    IsShowFaceSearch = true;
                    IsShowInterestArea = true;
                }
                else if (type.Section.ToLower() == "People".ToLower())
                {
                    IsShowPeopleSearch = true;
                    IsShowInterestArea = true;
                }
                else if (type.Section.ToLower() == "Vehicle".ToLower())
                {
                    IsShowVehicleSearch = true;
                    IsShowInterestArea = true;
                }
                else if (type.Section.ToLower() == "LPR".ToLower())
                {
                    IsShowLPRSearch = true;
                }
                else if (type.Section.ToLower() == "Genesis".ToLower())
                {
                    IsShowOCRSearch = true;
                }
                else if (type.Section.ToLower() == "Container".ToLower())
                {
                    IsShowContainerSearch = true;
                }
            }
        }

        // The handlers are attached to this fresh instance, so preset restore, preset save,
        // research-preset creation, filter status and camera tooltip requests from the panel all
        // call back into this view model.
        _FilterSearchModel = new FilterSearchViewModel();
        _FilterSearchModel.OnHandleRestorePresetItem += RestorePresetByItem;
        _FilterSearchModel.OnHandleGetStatusFilterControl += GetStatusFilterControl;
        _FilterSearchModel.OnHandleGetTooltipCameraPresetItem += GetCameraTooltipOfPresetItem;
        _FilterSearchModel.OnHandleSetPresetItem += SetPresetForCurrentUser;
        _FilterSearchModel.OnHandleSetPresetForResearch += SetPresetForResearch;
    }

    /// <summary>
    /// Each thumbnail gets a height of 100 × (zoom / 0.5), and its width keeps the thumbnail's
    /// actual aspect ratio. Zoom is ZoomValue / 10. For example, ZoomValue 10 gives zoom 1.0 and a
    /// height of 200, so a 320×240 thumbnail becomes 100 × 320 / 240 × 2 ≈ 266.7 wide. Zoom 0 and
    /// zoom 0.5 both fall back to a height of exactly 100.
    /// </summary>
    public void AutoResponsiveListView()
    {
        if (ResultSearch != null && ResultSearch.ListThumbnailResult != null)
        {
            foreach (var item in ResultSearch.ListThumbnailResult)
            {
                // This is recomputed for every group but always gives the same value, so every
                // thumbnail in the result uses one zoom.
                ResultSearch.ZoomImage = ResultSearch.ZoomValue / 10d;
                var zoom = ResultSearch.ZoomImage;
                foreach (BaseThumbnail t in item.ListThumbnail)
                {
                    var delMinWidth = 100;
                    double width = t.ActualWidth, height = t.ActualHeight;
                    // Zoom 0 is sent to the base size here. Otherwise zoom / 0.5 would be 0 and
                    // every thumbnail would collapse to zero width and height.
                    if (zoom != 0d && zoom != 0.5)
                    {
                        var w = delMinWidth * width / height * (zoom / 0.5);
                        var h = delMinWidth * (zoom / 0.5);
                        t.Width = w;
                        t.Height = h;
                    }
                    else if (zoom == 0 || zoom == 0.5)
                    {
                        // The two branches cover every zoom value between them, so each thumbnail
                        // is always resized. Example: zoom 0 with a 200×100 thumbnail gives 200
                        // wide and 100 high.
                        var w = delMinWidth * width / height;
                        t.Width = w;
                        t.Height = delMinWidth;
                    }

                    // LPR thumbnails also carry a plate image. The plate is sized by the same rule
                    // from its own actual width and height, so it scales in step with the main
                    // image.
                    if (t.SourceType.ToLower() == SystemType.LPR.ToString().ToLower())
                    {
                        var plateWidth = t.ActualWidthPlate;
                        var plateHeight = t.ActualHeightPlate;
                        if (zoom != 0d && zoom != 0.5)
                        {
                            var w = delMinWidth * plateWidth / plateHeight * (zoom / 0.5);
                            var h = delMinWidth * (zoom / 0.5);
                            t.WidthPlate = w;
                            t.HeightPlate = h;
                        }
                        else if (zoom == 0 || zoom == 0.5)
                        {
                            var w = delMinWidth * plateWidth / plateHeight;
                            t.WidthPlate = w;
                            t.HeightPlate = delMinWidth;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Local mode always enables the button. A user without plugin permission always disables it.
    /// Otherwise the button is enabled as soon as any server lists at least one camera, and it
    /// stays disabled when there are no servers or no camera model. If an exception is thrown, it
    /// is logged and the button keeps its previous state.
    /// </summary>
    public void IsCheckEnableSearchButton()
    {
        try
        {
            if (DraroDexFactory.IsLocalMode)
            {
                IsEnableSearchButton = true;
                return;
            }

            if (!DraroDexFactory.CurrentUser.AllowPlugin)
            {
                IsEnableSearchButton = false;
                return;
            }

            var isEnable = false;
            if (CameraSearchModel != null && CameraSearchModel.Servers != null)
            {
                foreach (ServerViewModel item in CameraSearchModel.Servers)
                {
                    // This counts cameras present on the server, not cameras the user has checked.
                    if (item.CameraInfo.Count > 0)
                    {
                        isEnable = true;
                        break;
                    }
                }
            }

            IsEnableSearchButton = isEnable;
        }
        catch (Exception exception)
        {
            Utilities.WriteLogException(exception.Message, MethodBase.GetCurrentMethod().Name);
        }
    }

    /// <summary>
    /// Both events are checked for null, so the method does nothing when no view has subscribed.
    /// The save button state is refreshed after every resize because the filter layout may have
    /// changed. The search only runs when a caller asks for an automatic search.
    /// </summary>
    public void ResizeItemSearch(bool isAutomaticSearch = false)
    {
        if (OnHandleFilterItemSizeChanged != null)
            OnHandleFilterItemSizeChanged();
        if (FilterSearchModel != null)
            FilterSearchModel.ChangeStatusSaveButton();
        if (isAutomaticSearch)
        {
            if(OnHandleRunSearchRecording != null)
                OnHandleRunSearchRecording();
        }
    }

    /// <summary>
    /// Loading another page is refused while a load is running, after a cancel request, once
    /// ResultCount reaches TotalDataResult, or when the date range is reversed or longer than 31
    /// days. A range of exactly 31 days passes, while 31 days and one minute is refused. If
    /// evaluating the conditions throws, the exception is logged and the method falls through to
    /// true.
    /// </summary>
    public bool ValidLoadMoreThumbnailItem()
    {
        try
        {
            if (
                ResultSearch.IsLoadingSearchData ||
                IsCancelSearchRequest ||
                ResultSearch.ResultCount >= ResultSearch.TotalDataResult ||
                DateSearch.DateFrom > DateSearch.DateTo ||
                (DateSearch.DateTo - DateSearch.DateFrom).TotalDays > 31)
            {
                return false;
            }
        }
        catch (Exception exception)
        {
            Utilities.WriteLogException(exception.Message, MethodBase.GetCurrentMethod().Name);
        }

        return true;
    }

    #endregion

    #region Methods Private

    /// <summary>
    /// When presetData is null, nothing is restored, but the resize and the success alert still
    /// run. Otherwise ClearFilter runs first so that values the preset does not carry start from
    /// their defaults. Then the dates, cameras, interest area and the six section filters are
    /// restored in turn. For each section, visibility comes from IsFilterControlVisible, and a
    /// missing value means visible. The section's detailed values are only restored when that
    /// visibility value was actually stored.
    /// </summary>
    private void RestorePresetByItem(UserPresetData presetData)
    {
        try
        {
            if (presetData != null)
            {
                ClearFilter();
                #region Datetime Data
                // Calling Equals on the literal means a null IncludeDatetime simply counts as "no"
                // instead of throwing. The match is case-sensitive, so only the exact text "yes"
                // applies the stored dates.
                if ("yes".Equals(presetData.IncludeDatetime))
                {
                    DateSearch.IsCheckedTimeSlot = presetData.TimeSlotPreset;
                    DateSearch.DateFrom = presetData.DatetimePreset.DateFrom;
                    DateSearch.DateTo = presetData.DatetimePreset.DateTo;
                    // Both dates are assigned before ApplyFilterSearch, so the filter is applied
                    // once, with the complete range.
                    DateSearch.ApplyFilterSearch();
                }
                #endregion

                #region Camera, Region of Interest
                if ("yes".Equals(presetData.IncludeCamera))
                {
                    // Update the checkbox Select Camera state
                    if (CameraSearchModel != null && CameraSearchModel.Servers != null)
                    {
                        // Every camera is unchecked first, so the preset's camera list replaces
                        // the current selection instead of adding to it.
                        foreach (var serverItem in CameraSearchModel.Servers)
                        {
                            foreach (var cameraItem in serverItem.CameraInfo)
                            {
                                cameraItem.IsChecked = false;
                            }
                        }
                    }

                    foreach (var cameraItemPreset in presetData.CameraSelectPreset)
                    {
                        if (CameraSearchModel != null && CameraSearchModel.Servers != null)
                        {
                            // A camera is checked only when the server name, camera id and server
                            // id all match. Preset cameras that no longer exist on any server are
                            // skipped, and a camera listed twice is simply checked twice.
                            var serverFilter = CameraSearchModel.Servers.Where(serverItem => serverItem.ServerName.Equals(cameraItemPreset.ServerName));
                            var cameraItemUpdate = serverFilter.SelectMany(serverItem => serverItem.CameraInfo.Where(cameraItem => cameraItem.CameraId.Equals(cameraItemPreset.CameraID) && cameraItem.ServerId.Equals(cameraItemPreset.ServerID)));

                            foreach (var cameraUpdate in cameraItemUpdate)
                            {
                                cameraUpdate.IsChecked = true;
                            }
                        }
                    }
                }

                if (InterestAreaSearchModel != null)
                {
                    // This runs even when IncludeCamera is not "yes". The flag is passed through
                    // so the interest-area model can decide what to restore itself.
                    InterestAreaSearchModel.RestoreInterestAreaSearch(presetData.InterestAreaSearchPreset, presetData.IncludeCamera);
                }
                #endregion

                #region Face Filter
                // GetValueOrDefault(true) shows the section when the preset has no stored
                // visibility value.
                IsShowFaceSearch = presetData.FacePreset.IsFilterControlVisible.GetValueOrDefault(true);
                if (IsShowFaceSearch && FaceSearchModel != null)
                {
                    if (presetData.FacePreset.IsFilterControlVisible != null)
                    {
                        // The face values are reset before the preset is applied, so settings
                        // absent from the preset do not carry over from the previous search.
                        // IsOnFilterItem mirrors whether the section was switched on when the
                        // preset was saved.
                        FaceSearchModel.ResetFaceFeatureValue();
                        FaceSearchModel.IsOnFilterItem = presetData.FacePreset.IsFilterControlTurnOn;
                        // Face and People restore from the whole preset. Vehicle, LPR, OCR and
                        // Container restore only from their own section of it.
                        FaceSearchModel.RestorePresetFaceSearch(presetData);
                    }
                }
                #endregion

                #region People Filter
                IsShowPeopleSearch = presetData.PeoplePreset.IsFilterControlVisible.GetValueOrDefault(true);
                if (IsShowPeopleSearch && PeopleSearchModel != null)
                {
                    if (presetData.PeoplePreset.IsFilterControlVisible != null)
                    {
                        // Same pattern as the face section: reset, restore the on/off state, then
                        // restore the stored values.
                        PeopleSearchModel.ResetPeopleFeatureValue(false);
                        PeopleSearchModel.IsOnFilterItem = presetData.PeoplePreset.IsFilterControlTurnOn;
                        PeopleSearchModel.RestorePresetPeopleSearch(presetData);
                    }
                }
                #endregion

                #region Vehicle Filter
                IsShowVehicleSearch = presetData.VehiclePreset.IsFilterControlVisible.GetValueOrDefault(true);
                if (IsShowVehicleSearch && VehicleSearchModel != null)
                {
                    if (presetData.VehiclePreset.IsFilterControlVisible != null)
                    {
                        VehicleSearchModel.ResetVehicleValue(false);
                        VehicleSearchModel.IsOnFilterItem = presetData.VehiclePreset.IsFilterControlTurnOn;
                        VehicleSearchModel.RestorePresetVehicleSearch(presetData.VehiclePreset);
                    }
                }
                #endregion

                #region LPR Filter
                IsShowLPRSearch = presetData.LPRPreset.IsFilterControlVisible.GetValueOrDefault(true);
                if (IsShowLPRSearch && LPRSearchModel != null)
                {
                    if (presetData.LPRPreset.IsFilterControlVisible != null)
                    {
                        LPRSearchModel.ResetValueToDefault(false);
                        LPRSearchModel.IsOnFilterItem = presetData.LPRPreset.IsFilterControlTurnOn;
                        LPRSearchModel.RestorePresetLPRSearch(presetData.LPRPreset);
                    }
                }
                #endregion

                #region OCR Filter
                IsShowOCRSearch = presetData.OCRPreset.IsFilterControlVisible.GetValueOrDefault(true);
                if (IsShowOCRSearch && OCRSearchModel != null)
                {
                    if (presetData.OCRPreset.IsFilterControlVisible != null)
                    {
                        OCRSearchModel.ResetValueToDefault(false);
                        OCRSearchModel.IsOnFilterItem = presetData.OCRPreset.IsFilterControlTurnOn;
                        OCRSearchModel.RestorePresetOCRSearch(presetData.OCRPreset);
                    }
                }
                #endregion

                #region Container Filter
                IsShowContainerSearch = presetData.ContainerPreset.IsFilterControlVisible.GetValueOrDefault(true);
                if (IsShowContainerSearch && ContainerSearchModel != null)
                {
                    if (presetData.ContainerPreset.IsFilterControlVisible != null)
                    {
                        ContainerSearchModel.ResetValueToDefault(false);
                        ContainerSearchModel.IsOnFilterItem = presetData.ContainerPreset.IsFilterControlTurnOn;
                        ContainerSearchModel.RestorePresetContainerSearch(presetData.ContainerPreset);
                    }
                }
                #endregion
            }
            // Resizing the thumbnail's result after restore the filter value.
            ResizeItemSearch();

            // Show Popup inform calling apply filter
            SettingAlertWorkspace(true, true, Resources.ApplyFilterSuccess);
        }
        catch (Exception exception)
        {
            Utilities.WriteLogException(exception.Message, MethodBase.GetCurrentMethod().Name);
        }
    }

    /// <summary>
    /// Sets the message text, popup visibility and success flag, and asks the callback to size the
    /// popup. When a stop is requested and a timer exists, the timer is detached, stopped and
    /// cleared, and no new one starts. In every other case a new 5-second hide timer is started,
    /// including a stop request that arrives when no timer exists.
    /// </summary>
    private void SettingAlertWorkspace(bool isAlertSuccess, bool isOpenAlert, string message, bool IsStopShowAlert = false)
    {
        TextMessage = message;
        IsShowPopupMessage = isOpenAlert;
        CallBack.SetPopupMessageWitdhCB();
        IsAlertSuccessfully = isAlertSuccess;

        // Stop timer hide popup message alert.
        if (IsStopShowAlert && _AlertWorkspaceTimer != null)
        {
            _AlertWorkspaceTimer.Tick -= AlertWorkspaceTimer_Tick;
            _AlertWorkspaceTimer.Stop();
            _AlertWorkspaceTimer = null;
        }
        else
        {
            // Start timer hide popup message alert.
            StartAlertWorkspaceTimer();
        }
    }

    private void StartAlertWorkspaceTimer()
    {
        // A new timer is made on each call and any timer already running is stopped first, so
        // only the latest alert schedules a hide.
        if (_AlertWorkspaceTimer != null)
        {
            _AlertWorkspaceTimer.Tick -= AlertWorkspaceTimer_Tick;
            _AlertWorkspaceTimer.Stop();
        }
        // DispatcherTimer raises Tick on the dispatcher thread it was created on, so the tick
        // handler can update bound properties directly.
        _AlertWorkspaceTimer = new DispatcherTimer();
        _AlertWorkspaceTimer.Tick += AlertWorkspaceTimer_Tick;
        // Hours, minutes, seconds: 0, 0 and 5, so the popup hides 5 seconds after the latest
        // alert.
        _AlertWorkspaceTimer.Interval = new TimeSpan(0, 0, 5);
        _AlertWorkspaceTimer.Start();
    }

    /// <summary>
    /// Close Popup message after open 5 seconds
    /// </summary>
    private void AlertWorkspaceTimer_Tick(object sender, EventArgs e)
    {
        // The message is cleared and hidden, and the stop flag is passed while the timer still
        // exists. This detaches and drops the timer, so each alert closes exactly once.
        SettingAlertWorkspace(false, false, string.Empty, true);
    }

    /// <summary>
    /// Builds an unnamed preset with a new GUID from the current filter state and hands it back
    /// through the ref parameter. It is not added to PresetList. If an exception is thrown, it is
    /// logged and the ref is set to null, so the caller receives no preset.
    /// </summary>
    private void SetPresetForResearch(ref PresetItemViewModel presetItemViewModel)
    {
        try
        {
            // An empty name and false are passed to SetPresetByPresetName, so this preset is never
            // marked as the latest search condition.
            presetItemViewModel = new PresetItemViewModel
            {
                PresetId = Guid.NewGuid().ToString(),
                PresetData = SetPresetByPresetName(string.Empty, false),
                IsLatestSearchCondition = false
            };
            FilterSearchModel.SetTooltipForPresetItem(presetItemViewModel);
            presetItemViewModel.IsEnablePresetSettingItem = IsConfigurationHasChanged(presetItemViewModel);
            return;
        }
        catch (Exception exception)
        {
            Utilities.WriteLogException(exception.Message, MethodBase.GetCurrentMethod().Name);
            presetItemViewModel = null;
            return;
        }
    }

    /// <summary>
    /// Unless deleting, this validates the date-time part and then either creates the named preset
    /// or replaces the data of the existing one in PresetList. It then rebuilds
    /// userPresetSetting.PresetData from PresetList. Any validation failure or exception sets the
    /// ref to null so the caller skips saving. When isDeletePreset is true, only the rebuild runs,
    /// so the saved list mirrors whatever PresetList holds at the time of the call.
    /// </summary>
    private void SetPresetForCurrentUser(ref UserPresetSetting userPresetSetting, string presetName, bool isDeletePreset, bool isLastestConditionSearch)
    {
        try
        {
            // Update preset in on view
            if (!isDeletePreset)
            {
                // Names are compared trimmed and lowered, so saving " Morning " overwrites an
                // existing preset named "morning" instead of adding a duplicate.
                var presetItemView = FilterSearchModel.PresetList.FirstOrDefault(a => a.PresetName.Trim().ToLower().Equals(presetName.Trim().ToLower()));
                #region Validation
                // Validation only runs when date-time is included in the preset. Otherwise the
                // stored dates are not checked.
                if (FilterSearchModel.IsIncludeDateTime && FilterSearchModel != null && FilterSearchModel.IsIncludeDateTime)
                {
                    var timeFrom = new TimeSpan(DateSearch.DateFrom.Hour, DateSearch.DateFrom.Minute, DateSearch.DateFrom.Second);
                    var timeTo = new TimeSpan(DateSearch.DateTo.Hour, DateSearch.DateTo.Minute, DateSearch.DateTo.Second);
                    // Only the time of day is compared here, and a zero result is taken as the
                    // same time. Together with the same calendar date, this means a time slot with
                    // identical start and end times is rejected.
                    bool isEqualTimeFromTo = Utilities.CompareTimeSpan(timeFrom, timeTo).Equals(0);
                    bool isEqualDateFromTo = DateSearch.DateFrom.Date == DateSearch.DateTo.Date;
                    // Check TimeSlot
                    if (DateSearch.IsCheckedTimeSlot && isEqualTimeFromTo && isEqualDateFromTo)
                    {
                        Utilities.ShowMessageBox(new MessageBoxView(Resources.TimeSlotSameTimeMessage, string.Empty, MessageLayoutType.OKLayout));
                        userPresetSetting = null;
                        return;
                    }
                    // Check range datetime
                    if ((DateSearch.DateTo - DateSearch.DateFrom).TotalDays > 31)
                    {
                        Utilities.ShowMessageBox(new MessageBoxView(Resources.InvalidTimeRange, string.Empty, MessageLayoutType.OKLayout));
                        userPresetSetting = null;
                        return;
                    }

                    // Check Date From less time to
                    if (DateSearch.DateFrom > DateSearch.DateTo)
                    {
                        Utilities.ShowMessageBox(new MessageBoxView(Resources.StartTimeLessThanEndTimeMessage, string.Empty, MessageLayoutType.OKLayout));
                        userPresetSetting = null;
                        return;
                    }
                }
                #endregion

                // No match by name means this is a new preset.
                if (presetItemView == null)
                {
                    presetItemView = new PresetItemViewModel
                    {
                        PresetId = Guid.NewGuid().ToString(),
                        PresetName = presetName,
                        PresetData = SetPresetByPresetName(presetName, isLastestConditionSearch),
                        IsLatestSearchCondition = isLastestConditionSearch
                    };
                    FilterSearchModel.SetTooltipForPresetItem(presetItemView);
                    presetItemView.IsEnablePresetSettingItem = IsConfigurationHasChanged(presetItemView);
                    // The latest-search-condition preset is kept at index 0, and user presets are
                    // appended in save order. CreateExportFilter finds the latest condition with
                    // FirstOrDefault.
                    if (isLastestConditionSearch)
                        FilterSearchModel.PresetList.Insert(0, presetItemView);
                    else
                        FilterSearchModel.PresetList.Add(presetItemView);
                }
                else
                {
                    presetItemView.PresetData = SetPresetByPresetName(presetName, isLastestConditionSearch);
                    FilterSearchModel.SetTooltipForPresetItem(presetItemView);
                    presetItemView.IsEnablePresetSettingItem = IsConfigurationHasChanged(presetItemView);
                }
            }
            // Update preset in local file.
            userPresetSetting.PresetData?.Clear();
            // The stored list is rebuilt from scratch, so its order and contents always equal
            // PresetList after the update, including any removal made before a delete call.
            foreach (var presetItemCurrentUser in FilterSearchModel.PresetList)
                userPresetSetting.PresetData.Add(presetItemCurrentUser.PresetData);
            // The success popup is only shown for saves the user makes, not for automatic saves of
            // the latest search condition.
            if (!isLastestConditionSearch)
            {
                // Show Popup inform calling save filter
                SettingAlertWorkspace(true, true, Resources.DisplayTextSuccessfullySaveFilters);
            }
        }
        catch (Exception exception)
        {
            Utilities.WriteLogException(exception.Message, MethodBase.GetCurrentMethod().Name);
            userPresetSetting = null;
            return;
        }
    }
    #endregion

    #region Export Html Filter

    /// <summary>
    /// Chooses the latest search condition normally, or the research preset when IsResearch is set.
    /// If neither exists, it returns without touching ExportHtmlFilter. Lines are joined with
    /// newlines and indented with three &amp;nbsp; entities. ReportUtils supplies the image and
    /// color snippets. Sections appear in this order: date, time slot, cameras, region of interest,
    /// people, vehicle, face, LPR, OCR, container.
    /// </summary>
    public void CreateExportFilter()
    {
        const string space_separator = ": ";
        const string space_blank = " ";
        const string space_html = "&nbsp;";
        // This instance is always replaced by one of the two branches below.
        PresetItemViewModel CurrentFilter = new PresetItemViewModel();

        if (!IsResearch)
        {
            CurrentFilter = FilterSearchModel.PresetList.FirstOrDefault(x => x.IsLatestSearchCondition);
        } else
        {
            CurrentFilter = FilterSearchModel.PresetItemResearchViewModel;
        }

        if (CurrentFilter == null) return;
        var str = new StringBuilder();
        // Datetime
        str.Append(Resources.DateTimeTitle);

        if (IsQuickSearchDate){
            // For quick search, the date text is rebuilt from the start of SelectedTimeRange up to
            // now, using the current culture's short date and long time patterns. It is written
            // back into the preset item, so the item keeps the refreshed text.
            string shortDateTimeFormat = string.Intern(
                    CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern);
            CurrentFilter.DateTimeSettingPresetItem = string.Format(" {0} - {1}", Utilities.GetStartDateByTimeRange(SelectedTimeRange).ToString(shortDateTimeFormat), System.DateTime.Now.ToString(shortDateTimeFormat));
            str.Append(CurrentFilter.DateTimeSettingPresetItem);
        }
        else
        {
            str.Append(CurrentFilter.DateTimeSettingPresetItem);
        }
     
        str.Append(Environment.NewLine);
        // Timeslot
        str.Append(Resources.TimeSlotDisplayText).Append(space_separator);
        str.Append(CurrentFilter.TimeSlotSettingPresetItem);
        str.Append(Environment.NewLine);
        // Cameras
        str.Append(Resources.Cameras).Append(space_separator);
        str.Append(CurrentFilter.CameraSettingPresetItem);
        // ROI
        bool showROI = true;
        if (FaceSearchModel.IsOnFilterItem || VehicleSearchModel.IsOnFilterItem || PeopleSearchModel.IsOnFilterItem)
        {
            showROI = true;
        }
        else if (LPRSearchModel.IsOnFilterItem || OCRSearchModel.IsOnFilterItem || ContainerSearchModel.IsOnFilterItem)
        {
            showROI = false;
        }
        else
        {
            showROI = true;
        }

        // The region line also needs cameras included in the preset and the item's region setting
        // flag.
        if (CurrentFilter.PresetData.IncludeCamera == "yes" && CurrentFilter.IsShowRegionSetting && showROI)
        {
            
            str.Append(Environment.NewLine);
            str.Append(Resources.SectionRegionOfInterestTitle).Append(space_separator);
            str.Append(CurrentFilter.RegionOfInterestSettingPreset);
        }
        // People
        if (IsShowFilter(CurrentFilter, SystemType.People))
        {
            str.Append(Environment.NewLine);
            str.Append(Resources.People).Append(space_separator);

            if (CurrentFilter.PresetData.PeoplePreset.IsFilterControlTurnOn)
            {
                if (!string.IsNullOrEmpty(CurrentFilter.PresetData.PeoplePreset.SearchThumbnail) && CurrentFilter.PresetData.PeoplePreset.SearchType == SelectedTabPeopleSearch.Face)
                {
                    str.Append("\r\n");
                    str.Append(space_html).Append(space_html).Append(space_html).Append(ReportUtils.
                        CreateFaceFilterImage(BaseViewModel.ToBase64String((BitmapImage)CurrentFilter.PeoplePresetImageThumbnail, System.Drawing.Imaging.ImageFormat.Png)));
                }

                foreach (var item in CurrentFilter.PeoplePresetSettingList)
                {
                    str.Append(Environment.NewLine);
                    // When the content has a '%' after its first character, the character with
                    // code 8206 is placed between title and content. Otherwise title and content
                    // are joined directly.
                    if (!string.IsNullOrEmpty(item.ContentText) && item.ContentText.IndexOf('%') > 0)
                        str.Append(space_html).Append(space_html).Append(space_html).Append(string.Format("{0}{1}{2}", item.Title, Convert.ToChar(8206), item.ContentText));
                    else
                        str.Append(space_html).Append(space_html).Append(space_html).Append(item.Title).Append(item.ContentText);

                    if (item.ColorItems != null && item.ColorItems.Count > 0)
                    {
                        var htmlColor = new StringBuilder();
                        // A leading space separates the swatches from the text only when
                        // ContentText is not null. Each swatch is followed by &nbsp;.
                        if (item.ContentText != null) htmlColor.Append(space_blank);
                        foreach (var colorItem in item.ColorItems)
                        {
                            htmlColor.Append(ReportUtils.CreateHtmlImageColor(colorItem.ColorName, colorItem.IsExcludeColor)).Append(space_html);
                        }

                        str.Append(htmlColor.ToString());
                    }
                }

                if (!string.IsNullOrEmpty(CurrentFilter.PresetData.PeoplePreset.SearchThumbnail) && CurrentFilter.PresetData.PeoplePreset.SearchType == SelectedTabPeopleSearch.PeoplePhoto)
                {
                    str.Append("\r\n");
                    str.Append(space_html).Append(space_html).Append(space_html).Append(ReportUtils.CreateFaceFilterImage(
                        BaseViewModel.ToBase64String((BitmapImage)CurrentFilter.PeoplePresetImageThumbnail, System.Drawing.Imaging.ImageFormat.Png)));
                }
            }
        }
        // Vehicle
        if (IsShowFilter(CurrentFilter, SystemType.Vehicle))
        {
            str.Append("\r\n");
            str.Append(Resources.Vehicle).Append(space_separator);

            // The heading is always written when the section is shown. The image and setting lines
            // only appear when the vehicle filter was switched on.
            if (CurrentFilter.PresetData.VehiclePreset.IsFilterControlTurnOn)
            {
                if (!string.IsNullOrEmpty(CurrentFilter.PresetData.VehiclePreset.SearchThumbnail))
                {
                    str.Append("\r\n");
                    str.Append(space_html).Append(space_html).Append(space_html).Append(ReportUtils.
                        CreateFaceFilterImage(BaseViewModel.ToBase64String((BitmapImage)CurrentFilter.VehiclePresetImageThumbnail, System.Drawing.Imaging.ImageFormat.Png)));
                }

                foreach (var item in CurrentFilter.VehiclePresetSettingList)
                {
                    str.Append("\r\n");
                    if (!string.IsNullOrEmpty(item.ContentText) && item.ContentText.IndexOf('%') > 0)
                        str.Append(space_html).Append(space_html).Append(space_html).Append(string.Format("{0}{1}{2}", item.Title, Convert.ToChar(8206), item.ContentText));
                    else
                        str.Append(space_html).Append(space_html).Append(space_html).Append(item.Title).Append(item.ContentText);

                    if (item.ColorItems != null && item.ColorItems.Count > 0)
                    {
                        var htmlColor = new StringBuilder();
                        if (item.ContentText != null) htmlColor.Append(space_blank);
                        foreach (var colorItem in item.ColorItems)
                        {
                            htmlColor.Append(ReportUtils.CreateHtmlImageColor(colorItem.ColorName, colorItem.IsExcludeColor)).Append(space_html);
                        }

                        str.Append(htmlColor.ToString());
                    }
                }
            }
        }
        // Face
        if (IsShowFilter(CurrentFilter, SystemType.Face))
        {
            str.Append(Environment.NewLine);
            str.Append(Resources.Face).Append(space_separator);
            str.Append(Environment.NewLine);
            // Each face entry writes its image followed by its threshold text. No newline is
            // placed between entries, so they run on one line.
            if (CurrentFilter.PresetData.FacePreset.IsFilterControlTurnOn)
                foreach (var item in CurrentFilter.FacePresetSettingList)
                {
                    str.Append(space_html).Append(space_html).Append(space_html).Append(ReportUtils.
                        CreateFaceFilterImage(BaseViewModel.ToBase64String((BitmapImage)item.ImageThumbnail, System.Drawing.Imaging.ImageFormat.Png)));
                    str.Append(space_html).Append(space_html).Append(space_html).Append(Resources.Threshold).Append(space_separator).Append(item.ContentText);
                }
        }
        // LPR
        if (IsShowFilter(CurrentFilter, SystemType.LPR))
        {
            str.Append(Environment.NewLine);
            str.Append(Resources.LPRTitle).Append(space_separator);
            // The helpers append to the same builder and return it, so reassigning str keeps one
            // instance.
            str = GetFilterExportLPR(str, CurrentFilter);
        }
        // Genesis
        if (IsShowFilter(CurrentFilter, SystemType.Genesis))
        {
            str.Append(Environment.NewLine);
            // The OCR heading uses the current user's display name for OCR rather than a resource
            // string.
            str.Append(DraroDexFactory.CurrentUser.OCRFilterDisplayName).Append(space_separator);
            str = GetFilterExportOCR(str, CurrentFilter);
        }
        // Container
        if (IsShowFilter(CurrentFilter, SystemType.Container))
        {
            str.Append(Environment.NewLine);
            str.Append(Resources.Container.TrimEnd()).Append(space_separator);
            str = GetFilterExportContainer(str, CurrentFilter);
        }
        ExportHtmlFilter = str.ToString();
    }

    /// <summary>
    /// Unlike OCR, this writes every container item whether or not the container filter is switched
    /// on, with one "name: value" line per item. An item whose display text contains the
    /// color-image-only text is renamed to the additional-filter title. The rename changes the item
    /// held in the preset itself, so later reads see the new name.
    /// </summary>
    private StringBuilder GetFilterExportContainer(StringBuilder filterBuilder, PresetItemViewModel filterExportItem)
    {
        if (filterExportItem.PresetData.ContainerPreset != null)
        {
            var filterPreset = filterExportItem.PresetData.ContainerPreset;

            const string space_html = "&nbsp;";

            filterBuilder.Append(Environment.NewLine);
            foreach (var item in filterPreset.ContainerItems)
            {
                if (item.DisplayText.ToLower().Contains(Resources.DisplayTextWithColorImageOnly.ToLower()))
                {
                    item.DisplayText = Resources.AdditionalFilterTitle;
                }
                filterBuilder.Append(space_html).Append(space_html).Append(space_html).Append(item.DisplayText.TrimEnd() + ": ").Append(item.ValueText).Append(Environment.NewLine);
            }
        }

        return filterBuilder;
    }
    /// <summary>
    /// Writes nothing unless an OCR preset exists and was switched on. The code line appears only
    /// for a non-empty code, and the color-image-only line only when that option is set.
    /// </summary>
    private StringBuilder GetFilterExportOCR(StringBuilder filterBuilder, PresetItemViewModel filterExportItem)
    {
        if (filterExportItem.PresetData.OCRPreset != null)
        {
            if (filterExportItem.PresetData.OCRPreset.IsFilterControlTurnOn)
            {
                var filterPreset = filterExportItem.PresetData.OCRPreset;
                const string space_html = "&nbsp;";
                filterBuilder.Append(Environment.NewLine);
                if (!string.IsNullOrEmpty(filterPreset.OCRCode))
                {
                    filterBuilder.Append(space_html).Append(space_html).Append(space_html).Append(DraroDexFactory.CurrentUser.OCRCodeDisplayName + ": ").Append(filterPreset.OCRCode).Append(Environment.NewLine);
                }

                if (filterPreset.IsColorImageOnly)
                {
                    filterBuilder.Append(space_html).Append(space_html).Append(space_html).Append(Resources.AdditionalFilterTitle + ": ").Append(Resources.DisplayTextWithColorImageOnly).Append(Environment.NewLine);
                }
            }
        }

        return filterBuilder;
    }
    #endregion
}
