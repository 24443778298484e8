/*
 * Holds the state behind an alarm list and its detail panel: the result collections, the status
 * choices and the currently selected alarm item. OpenDetailAlarmItem selects an item, sets its
 * action flags and panel height through SettingDetailAlarmItem, builds its analysis data on the UI
 * dispatcher and marks a new alarm as viewed. CloseDetailAlarmItem either just deselects the item
 * or clears everything. Detail records and watchlist permissions are not fetched here; they are
 * requested through events whose handlers fill a ref argument, so an event with no subscriber
 * leaves the default null or false. People and vehicle details are flattened into normalized
 * attribute/value pairs, and ExportCSV writes the visible results to a file on a worker thread.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.ViewModels.CameraSearch;
using DraroDex.Plugins.OSS.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.Models
{
    public class AlarmParam : ViewModelBase
    {
        #region Variables
        /// <summary>
        /// User name captured once in the constructor; it is not refreshed if the current user
        /// changes later.
        /// </summary>
        private string _CurrentLoginUser { get; set; }
        /// <summary>
        /// Localized status labels shown to the user; the order is fixed by the constructor as new,
        /// viewed, dismissed.
        /// </summary>
        private ObservableCollection<string> _StatusList;
        public ObservableCollection<string> StatusList
        {
            get => _StatusList;
            set
            {
                _StatusList = value;
                OnPropertyChanged("StatusList");
            }
        }

        private ObservableCollection<AlarmItemViewModel> _AlarmResults;
        public ObservableCollection<AlarmItemViewModel> AlarmResults
        {
            get => _AlarmResults;
            set
            {
                _AlarmResults = value;
                OnPropertyChanged("AlarmResults");
            }
        }

        /// <summary>
        /// Created and cleared together with AlarmResults, so both lists are emptied in the same
        /// CloseDetailAlarmItem call.
        /// </summary>
        public ObservableCollection<AlarmItemViewModel> ClonedAlarmResults { get; set; }
        /// <summary>
        /// Set by OpenDetailAlarmItem and reset to null only by CloseDetailAlarmItem(true).
        /// GetHighScoreAttributesVehicle reads its MatchingListId, so it must be set before vehicle
        /// attributes are built.
        /// </summary>
        public AlarmItemViewModel AlarmItemSelected { get; set; }

        public PluginMenuViewModel PluginMenuModel { get; set; }
        public CameraSearchViewModel CameraSearch { get; set; }
        #endregion
        #region Events & Properties
        public delegate void OnHandleExportVideoClipEventHandler(List<int> cameras, DateTime startTime, DateTime endTime);
        public event OnHandleExportVideoClipEventHandler OnHandleExportVideoClip;

        /// <summary>
        /// The ref parameter lets a subscriber return the detail record; with several subscribers
        /// each one sees what the previous one stored, and the last write is what the caller gets.
        /// </summary>
        public delegate void OnHandleGetDetailPeopleAlarmItemEventHandler(ref PeopleAlarmEventItem peopleAlarmEventItem, string matchingListID);
        public event OnHandleGetDetailPeopleAlarmItemEventHandler OnHandleGetDetailPeopleAlarmItem;

        public delegate void OnHandleGetDetailVehicleAlarmItemEventHandler(ref VehicleAlarmEventItem vehicleAlarmEventItem, string matchingListID);
        public event OnHandleGetDetailVehicleAlarmItemEventHandler OnHandleGetDetailVehicleAlarmItem;

        public delegate void OnHandleGetDetailLPRAlarmItemEventHandler(ref LPRAlarmEventItem vehicleAlarmEventItem, string matchingListID);
        public event OnHandleGetDetailLPRAlarmItemEventHandler OnHandleGetDetailLPRAlarmItem;

        /// <summary>
        /// Same ref pattern as the detail events: a subscriber fills the list for the given system
        /// type.
        /// </summary>
        public delegate void OnHandleGetMultiAIServerListEventHandler(ref List<string> serverList, SystemType systemType);
        public event OnHandleGetMultiAIServerListEventHandler OnHandleGetMultiAIServerList;

        //Clone Face To FaceWatchlist
        public delegate void OnFaceWatchlistDataChangedEventHandler(string matchingListId, string serverName);
        public event OnFaceWatchlistDataChangedEventHandler OnFaceWatchlistDataChanged;

        /// <summary>
        /// The subscriber reports permission by setting hasPermission; it starts as false, so with
        /// no subscriber every registration button stays hidden.
        /// </summary>
        public delegate void OnHandleValidPermissionWatchlistEventHandler(PermissionWatchlistType watchlistType, ref bool hasPermission);
        public event OnHandleValidPermissionWatchlistEventHandler OnHandleValidPermissionWatchlist;
        #endregion
        #region System
        /// <summary>
        /// Requires DraroDexFactory.CurrentUser to be set, because its user name is read here with
        /// no exception handling around it.
        /// </summary>
        public AlarmParam()
        {
            // Alarm Search
            if (_AlarmResults == null)
            {
                // The backing field is assigned directly, so no AlarmResults change notification
                // is raised during construction. The null check always passes in a fresh instance.
                _AlarmResults = new ObservableCollection<AlarmItemViewModel>();
                ClonedAlarmResults = new ObservableCollection<AlarmItemViewModel>();
            }

            AlarmItemSelected = null;
            PluginMenuModel = new PluginMenuViewModel();
            _CurrentLoginUser = DraroDexFactory.CurrentUser.UserName;
            // Assigned through the property, so bindings get a change notification.
            // OpenDetailAlarmItem compares item status against Resources.AlarmStatusNew from this
            // same list.
            StatusList = new ObservableCollection<string>()
            {
                Resources.AlarmStatusNew,
                Resources.Viewed,
                Resources.Dismissed
            };
        }

        /// <summary>
        /// Two modes. With clearAllData both result lists are emptied and the selected item is
        /// disposed and dropped. Without it the item stays referenced as AlarmItemSelected but is
        /// deselected, its research popup closed and its playback detail closed, so it can be
        /// reopened.
        /// </summary>
        public void CloseDetailAlarmItem(bool clearAllData = false)
        {
            try
            {
                if (clearAllData)
                {
                    // The null checks matter because AlarmResults has a public setter and may have
                    // been replaced with null.
                    if (AlarmResults != null)
                    {
                        AlarmResults.Clear();
                    }

                    if (ClonedAlarmResults != null)
                    {
                        ClonedAlarmResults.Clear();
                    }
                }

                if (AlarmItemSelected != null)
                {
                    if (!clearAllData)
                    {
                        AlarmItemSelected.IsSelect = false;
                        var tmpAlarmItem = AlarmItemSelected;
                        // The cast relies on every item whose EventType is People being a
                        // PeopleAlarmViewModel; any other type throws here, and the catch below
                        // only logs it.
                        if (tmpAlarmItem != null && tmpAlarmItem.EventType == Constants.SystemType.People)
                        {
                            ((PeopleAlarmViewModel)tmpAlarmItem).IsOpenResearchPopup = false;
                        }
                        AlarmItemSelected.ClosePlaybackDetailAlarmItem();
                    }
                    else
                    {
                        // Dispose runs before the reference is cleared, so the disposed object is
                        // not reachable through AlarmItemSelected afterwards.
                        AlarmItemSelected.Dispose();
                        AlarmItemSelected = null;
                    }
                }

            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so callers cannot tell whether the close
                // finished.
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Decides which action buttons an alarm item shows and returns through analyisActualHeight
        /// the height for its analysis panel: 199 when actions are visible, 229 when they are
        /// collapsed. The value is passed on to ResponseWrapper.LoadAnalysisInformation.
        /// </summary>
        private void SettingDetailAlarmItem(AlarmItemViewModel alarmItem, ref double analyisActualHeight)
        {
            try
            {
                // Every flag is reset first so flags from an earlier call on the same item cannot
                // carry over into this one.
                alarmItem.IsPeopleAlarmItem = false;
                alarmItem.IsFaceAlarmItem = false;
                alarmItem.IsVehicleAlarmItem = false;
                alarmItem.IsVehicleRegistered = false;
                alarmItem.IsFaceRegistered = false;
                alarmItem.IsLPRAlarmItem = false;
                alarmItem.IsLPRResearch = false;
                alarmItem.IsLPRRegistered = false;

                alarmItem.IsOCRRegistered = false;
                alarmItem.IsOCRResearch = false;

                alarmItem.IsContainerRegistered = false;
                alarmItem.IsContainerResearch = false;

                switch (alarmItem.EventType)
                {
                    case Constants.SystemType.People:
                        alarmItem.IsPeopleAlarmItem = true;
                        break;
                    case Constants.SystemType.Face:
                        alarmItem.IsFaceAlarmItem = true;
                        // SettingRegistrationButton is given the watchlist matching this event
                        // type, so its type check passes and the flag depends on permission (and,
                        // for plate-based types, on PlateNumber).
                        alarmItem.IsFaceRegistered = SettingRegistrationButton(PermissionWatchlistType.FaceWatchlist, alarmItem);
                        break;
                    case Constants.SystemType.Vehicle:
                        alarmItem.IsVehicleAlarmItem = true;
                        alarmItem.IsVehicleRegistered = SettingRegistrationButton(PermissionWatchlistType.VehicleWatchlist, alarmItem);
                        break;
                    case Constants.SystemType.LPR:
                        alarmItem.IsLPRAlarmItem = true;
                        // Plate-based types (LPR, Genesis, Container) offer research only when a
                        // plate number exists; an empty PlateNumber turns research off again right
                        // after.
                        alarmItem.IsLPRResearch = true;
                        alarmItem.IsLPRRegistered = SettingRegistrationButton(PermissionWatchlistType.LPRWatchlist, alarmItem);
                        if (string.IsNullOrEmpty(alarmItem.PlateNumber))
                        {
                            alarmItem.IsLPRResearch = false;
                        }

                        break;
                    case Constants.SystemType.Genesis:
                        alarmItem.IsOCRResearch = true;
                        alarmItem.IsOCRRegistered = SettingRegistrationButton(PermissionWatchlistType.OCRWatchList, alarmItem);
                        if (string.IsNullOrEmpty(alarmItem.PlateNumber))
                        {
                            alarmItem.IsOCRResearch = false;
                        }
                        break;
                    case Constants.SystemType.Container:
                        alarmItem.IsContainerResearch = true;
                        alarmItem.IsContainerRegistered = SettingRegistrationButton(PermissionWatchlistType.ContainerWatchlist, alarmItem);
                        if (string.IsNullOrEmpty(alarmItem.PlateNumber))
                        {
                            alarmItem.IsContainerResearch = false;
                        }
                        break;
                    default:
                        break;
                }

                // IsLPRAlarmItem and IsVehicleRegistered are not in this list. Example: an LPR
                // item with an empty PlateNumber has research and registration both false, so it
                // gets the collapsed layout and height 229 even though IsLPRAlarmItem is true. A
                // Face or Vehicle item is always expanded with height 199.
                if (alarmItem.IsPeopleAlarmItem ||
                    alarmItem.IsFaceAlarmItem ||
                    alarmItem.IsFaceRegistered ||
                    alarmItem.IsVehicleAlarmItem ||
                    alarmItem.IsLPRResearch ||
                    alarmItem.IsLPRRegistered ||
                    alarmItem.IsOCRResearch ||
                    alarmItem.IsOCRRegistered ||
                    alarmItem.IsContainerResearch ||
                    alarmItem.IsContainerRegistered)
                {
                    alarmItem.IsCollapsedFurtherAction = false;
                    analyisActualHeight = 199;
                    alarmItem.HasVisibleActionButton = true;
                }
                else
                {
                    alarmItem.IsCollapsedFurtherAction = true;
                    analyisActualHeight = 229;
                    alarmItem.HasVisibleActionButton = false;
                }

                // Exact type comparison, so a subclass of PeopleAlarmViewModel skips this block.
                if (alarmItem.GetType() == typeof(PeopleAlarmViewModel))
                {
                    var peopleAlarmItem = (PeopleAlarmViewModel)alarmItem;
                    if (peopleAlarmItem != null)
                    {
                        peopleAlarmItem.IsAllowResearchPeopleOption2 = false;

                        // Attribute settings are read from the static AIPluginViewModel list; only
                        // People settings named "top" or "bottom" that are checked count.
                        var option2Head = AIPluginViewModel.AttributeSettings.Any(x => x.Type == AttributeSettingType.People && "top".Equals(x.Name) && x.IsChecked);
                        var option2Lower = AIPluginViewModel.AttributeSettings.Any(x => x.Type == AttributeSettingType.People && "bottom".Equals(x.Name) && x.IsChecked);
                        var highScoreAttributes = GetHighScoreAttributes(peopleAlarmItem);
                        // Research option 2 needs at least one of those settings checked and a
                        // non-empty result from ResponseWrapper for this item's attributes.
                        if ((option2Head || option2Lower)
                            && ResponseWrapper.GetAttributesSimilarLessMissResult(highScoreAttributes).Any())
                        {
                            peopleAlarmItem.IsAllowResearchPeopleOption2 = true;
                        }

                        // Attribute search is offered only when the thumbnail reports an upper
                        // body and at least one attribute was found.
                        peopleAlarmItem.IsPeopleSearchAttribute = SettingPeopleSearchAttributeButton(peopleAlarmItem.ThumbnailResponseData) && highScoreAttributes != null && highScoreAttributes.Any();
                        peopleAlarmItem.PeopleAttributes = highScoreAttributes;
                        // This overwrites the true set by the switch above. Example:
                        // IsPeopleSearchPhoto false and UpperBody "no" make IsPeopleAlarmItem and
                        // HasVisibleActionButton false, and the check below then collapses the
                        // panel and sets height 229.
                        peopleAlarmItem.IsPeopleAlarmItem = peopleAlarmItem.IsPeopleSearchPhoto || peopleAlarmItem.IsPeopleSearchAttribute;
                        // The border is shown only when both search buttons are visible.
                        peopleAlarmItem.IsVisibleBoder = peopleAlarmItem.IsPeopleSearchPhoto && peopleAlarmItem.IsPeopleSearchAttribute;
                        alarmItem.HasVisibleActionButton = peopleAlarmItem.IsPeopleAlarmItem;
                    }
                }
                if (alarmItem.GetType() == typeof(VehicleAlarmViewModel))
                {
                    var peopleAlarmItem = (VehicleAlarmViewModel)alarmItem;
                    if (peopleAlarmItem != null)
                    {
                        // Vehicle attributes come from AlarmItemSelected, not from alarmItem;
                        // OpenDetailAlarmItem sets both to the same object before calling this
                        // method.
                        var highScoreAttributes = GetHighScoreAttributesVehicle();
                        peopleAlarmItem.VehicleAttributes = highScoreAttributes;
                    }
                }
                // Final correction after the type-specific blocks: without a visible action button
                // the panel is always collapsed at height 229, whatever the first check decided.
                if (!alarmItem.HasVisibleActionButton)
                {
                    analyisActualHeight = 229;
                    alarmItem.IsCollapsedFurtherAction = true;
                }
            }
            catch (Exception ex)
            {
                // An exception leaves the flags partly set and the height at whatever value it had
                // reached.
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Builds up to two pairs, vehicle_type and vehicle_color, from the detail record of
        /// AlarmItemSelected; empty fields are skipped. A null AlarmItemSelected or a missing
        /// record gives an empty list.
        /// </summary>
        public List<HighScoreAttribute> GetHighScoreAttributesVehicle()
        {
            var attributes = new List<HighScoreAttribute>();
            try
            {
                var vehicleAlarmEventItem = GetDetailVehicleAlarmItem(AlarmItemSelected.MatchingListId);
                if (vehicleAlarmEventItem != null)
                {
                    if (!string.IsNullOrEmpty(vehicleAlarmEventItem.VehicleType))
                    {
                        ConvertToHighScoreAttributeVehicle(ref attributes, "vehicle_type", vehicleAlarmEventItem.VehicleType);
                    }
                    if (!string.IsNullOrEmpty(vehicleAlarmEventItem.VehicleColor))
                    {
                        ConvertToHighScoreAttributeVehicle(ref attributes, "vehicle_color", vehicleAlarmEventItem.VehicleColor);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                // Clearing on failure means the caller gets all pairs or none, never a partial
                // list.
                attributes.Clear();
            }

            return attributes;
        }

        /// <summary>
        /// Appends exactly one pair for each call, even when the value matches none of the cases
        /// and passes through unchanged.
        /// </summary>
        private void ConvertToHighScoreAttributeVehicle(ref List<HighScoreAttribute> attributes, string type, string value)
        {
            switch (type)
            {
                case "vehicle_color":
                    // Each English color name and the hex code paired with it map to the same
                    // ColorValue enum name, so "Black" becomes "black"; unlisted values are kept
                    // as given.
                    switch (value)
                    {
                        case "Black":
                        case "#000000":
                            value = Constants.ColorValue.black.ToString();
                            break;
                        case "Gray":
                        case "#808080":
                            value = Constants.ColorValue.gray.ToString();
                            break;
                        case "White":
                        case "#FEFEFE":
                            value = Constants.ColorValue.white.ToString();
                            break;
                        case "Brown":
                        case "#81481F":
                            value = Constants.ColorValue.brown.ToString();
                            break;
                        case "Yellow":
                        case "#FEFE54":
                            value = Constants.ColorValue.yellow.ToString();
                            break;
                        case "Green":
                        case "#377E22":
                            value = Constants.ColorValue.green.ToString();
                            break;
                        case "Blue":
                        case "#0000F4":
                            value = Constants.ColorValue.blue.ToString();
                            break;
                        case "Purple":
                        case "#9400D3":
                            value = Constants.ColorValue.purple.ToString();
                            break;
                        case "Pink":
                        case "#FF69B4":
                            value = Constants.ColorValue.pink.ToString();
                            break;
                        case "Red":
                        case "#D00404":
                            value = Constants.ColorValue.red.ToString();
                            break;
                        default:
                            break;
                    }
                    break;
                case "vehicle_type":
                    // The two localized display names are compared against resources; any other
                    // type is just lowercased, so "Sedan" becomes "sedan". A null value would
                    // throw here, but the caller skips empty fields.
                    if (value == Resources.TwoWheelsVehicleName)
                    {
                        value = "two-wheels";
                    }
                    else if (value == Resources.VehiclePickUpTruckName)
                    {
                        value = "pickup";
                    }
                    else
                    {
                        value = value.ToLower();
                    }
                    break;
                default:
                    break;
            }

            attributes.Add(new HighScoreAttribute()
            {
                AttributeItem = type,
                AttributeValue = value
            });
        }

        /// <summary>
        /// Writes only the rows whose IsVisibled is true, with four columns: date/time, camera
        /// name, event name and details. The work runs through Task.Run, and any exception from it,
        /// including a null CameraInfo on a row, surfaces at the await and is logged rather than
        /// rethrown.
        /// </summary>
        public async Task ExportCSV(string fileName, ObservableCollection<AlarmItemViewModel> alarmResults)
        {
            try
            {
                //Write to file
                await Task.Run(() =>
                {
                    // The header order must match the order of values in each row built below.
                    List<string> columnNames = new List<string>() {Resources.CSVHeaderAlarmDateTime,
                                                                   Resources.CSVHeaderCameraName,
                                                                   Resources.CSVHeaderEvent,
                                                                   Resources.CSVHeaderDetails};

                    var dtfi = CultureInfo.CurrentCulture.DateTimeFormat;
                    // Uses the current culture's short date plus long time pattern; under en-US
                    // this gives, for example, "3/5/2024 2:07:09 PM".
                    var dateFormat = string.Intern(dtfi.ShortDatePattern + " " + dtfi.LongTimePattern);

                    List<List<string>> lstDataRow = new List<List<string>>();

                    foreach (var row in alarmResults)
                    {
                        if (row.IsVisibled)
                        {
                            List<string> itemRow;

                            if (row.Details != null)
                            {
                                // Each field is wrapped in double quotes, and multi-line details
                                // have each newline replaced with a comma, so one alarm stays on
                                // one CSV line and its commas remain inside a single quoted cell.
                                itemRow = new List<string>() {
                                                                 $"\"{row.DateItem.ToString(dateFormat)}\"",
                                                                 $"\"{row.CameraInfo.CameraName}\"",
                                                                 $"\"{row.EventName}\"",
                                                                 $"\"{row.Details.Replace(Environment.NewLine, ",")}\""
                                                             };
                            }
                            else
                            {
                                // Null details still produce an empty quoted field, so every row
                                // keeps four columns.
                                itemRow = new List<string>() {
                                                                $"\"{row.DateItem.ToString(dateFormat)}\"",
                                                                $"\"{row.CameraInfo.CameraName}\"",
                                                                $"\"{row.EventName}\"",
                                                                $"\"{string.Empty}\""
                                                            };
                            }

                            lstDataRow.Add(itemRow);
                        }
                    }

                    ReportUtils.WriteCSV(fileName, columnNames, lstDataRow);
                });


            }
            catch (Exception ex)
            {
                // Unlike the other handlers this logs the full exception text, including the stack
                // trace.
                Utilities.WriteLogException($"{ex.ToString()}", MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Returns whatever a subscriber stores through the ref argument, or null when no one
        /// handles the event.
        /// </summary>
        public VehicleAlarmEventItem GetDetailVehicleAlarmItem(string matchingListId)
        {
            VehicleAlarmEventItem vehicleAlarmEventItem = null;

            // Handle GetDetailVehicleAlarmItem Event
            OnHandleGetDetailVehicleAlarmItem?.Invoke(ref vehicleAlarmEventItem, matchingListId);

            return vehicleAlarmEventItem;
        }

        public PeopleAlarmEventItem GetDetailPeopleAlarmItem(string matchingListId)
        {
            PeopleAlarmEventItem peopleAlarmEventItem = null;

            // Handle GetDetailPeopleAlarmItem Event
            OnHandleGetDetailPeopleAlarmItem?.Invoke(ref peopleAlarmEventItem, matchingListId);

            return peopleAlarmEventItem;
        }

        /// <summary>
        /// Normalizes one display value into the form used for attribute searches and appends it as
        /// a single pair. Keys not listed here, such as age or gender, pass through unchanged.
        /// </summary>
        private void ConvertToHighScoreAttribute(ref List<HighScoreAttribute> attributes, string type, string value)
        {
            switch (type)
            {
                case "hair_color":
                case "upper_color":
                case "lower_color":
                case "shoes_color":
                case "bag_color":
                    string colorNameToLower = String.Empty;
                    // Known English color names map to ColorValue enum names, so "Red" becomes
                    // "red". Any other value goes through Utilities.GetColorNameByValue.
                    switch (value)
                    {
                        case "Gray":
                            colorNameToLower = Constants.ColorValue.gray.ToString();
                            break;
                        case "White":
                            colorNameToLower = Constants.ColorValue.white.ToString();
                            break;
                        case "Red":
                            colorNameToLower = Constants.ColorValue.red.ToString();
                            break;
                        case "Black":
                            colorNameToLower = Constants.ColorValue.black.ToString();
                            break;
                        case "Blue":
                            colorNameToLower = Constants.ColorValue.blue.ToString();
                            break;
                        case "Brown":
                            colorNameToLower = Constants.ColorValue.brown.ToString();
                            break;
                        case "Green":
                            colorNameToLower = Constants.ColorValue.green.ToString();
                            break;
                        case "Yellow":
                            colorNameToLower = Constants.ColorValue.yellow.ToString();
                            break;
                        case "Purple":
                            colorNameToLower = Constants.ColorValue.purple.ToString();
                            break;
                        case "Pink":
                            colorNameToLower = Constants.ColorValue.pink.ToString();
                            break;
                        case "Orange":
                            colorNameToLower = Constants.ColorValue.orange.ToString();
                            break;
                        case "Aqua":
                            colorNameToLower = Constants.ColorValue.aqua.ToString();
                            break;
                        case "Beige":
                            colorNameToLower = Constants.ColorValue.beige.ToString();
                            break;
                        case "Navy":
                            colorNameToLower = Constants.ColorValue.navy.ToString();
                            break;
                        case "Gold":
                            colorNameToLower = Constants.ColorValue.gold.ToString();
                            break;
                        default:
                            colorNameToLower = Utilities.GetColorNameByValue(value, false);
                            break;

                    }
                    value = colorNameToLower;
                    break;
                case "bag":
                    // Localized labels become "yes", "none" or "backpack"; a value matching none
                    // of them is kept as given.
                    if (value == Resources.Bag)
                    {
                        value = "yes";
                    }
                    else if (value == Resources.NoBag)
                    {
                        value = "none";
                    }
                    else if (value == Resources.Backpacks)
                    {
                        value = "backpack";
                    }
                    break;
                case "sunglasses":
                    if (value == Resources.SunGlasses)
                    {
                        value = "yes";
                    }
                    else if (value == Resources.NoGlasses)
                    {
                        value = "none";
                    }
                    break;
                case "beard":
                    if (value == Resources.Beard)
                    {
                        value = "yes";
                    }
                    else if (value == Resources.NoBeard)
                    {
                        value = "none";
                    }
                    break;
                case "face_mask":
                    if (value == Resources.Mask)
                    {
                        value = "yes";
                    }
                    else if (value == Resources.NoMask)
                    {
                        value = "none";
                    }
                    break;
                case "hat":
                    // Matching here is case-insensitive, so "Yes" becomes "yes" and "No" or "NONE"
                    // become "none". A null Content throws in ToLower, and the caller's catch then
                    // empties the whole list.
                    if (value.ToLower() == "yes")
                    {
                        value = "yes";
                    }
                    else
                    {
                        if (value.ToLower() == "no" || value.ToLower() == "none")
                        {
                            value = "none";
                        }
                    }
                    break;
                default:
                    break;
            }

            attributes.Add(new HighScoreAttribute()
            {
                AttributeItem = type,
                AttributeValue = value
            });
        }

        /// <summary>
        /// Flattens the people detail record for the item into attribute/value pairs. Each tooltip
        /// entry lists its attribute keys, and every key is handled against that same entry. Plain
        /// keys use Content, color keys add one pair per color item, and exclude keys add the
        /// entry's exclusion flag.
        /// </summary>
        public List<HighScoreAttribute> GetHighScoreAttributes(AlarmItemViewModel alarmItemViewModel)
        {
            var attributeses = new List<HighScoreAttribute>();

            try
            {
                var peopleAlarmEventItem = GetDetailPeopleAlarmItem(alarmItemViewModel.MatchingListId);
                if (peopleAlarmEventItem != null && peopleAlarmEventItem.ItemContentTooltips != null)
                {
                    foreach (var detailPeopleMatchingItem in peopleAlarmEventItem.ItemContentTooltips)
                    {
                        // Example: an entry with Attributes ["upper_color"] and ColorItems Red and
                        // Blue adds ("upper_color","red") and ("upper_color","blue"). A null
                        // Attributes collection throws and clears the result.
                        foreach (var itemOption in detailPeopleMatchingItem.Attributes)
                        {
                            switch (itemOption)
                            {
                                case "age":
                                    ConvertToHighScoreAttribute(ref attributeses, itemOption, detailPeopleMatchingItem.Content);
                                    break;
                                case "hair_style":
                                    ConvertToHighScoreAttribute(ref attributeses, itemOption, detailPeopleMatchingItem.Content);
                                    break;
                                case "hair_color":
                                    if (detailPeopleMatchingItem.ColorItems != null)
                                    {
                                        foreach (var colorContentItem in detailPeopleMatchingItem.ColorItems)
                                        {
                                            ConvertToHighScoreAttribute(ref attributeses, itemOption, colorContentItem.ColorName);
                                        }
                                    }
                                    break;

                                // Exclusion keys carry a boolean rather than a color, so they skip
                                // ConvertToHighScoreAttribute.
                                case "exclude_hair_color":
                                    SetExcludeColorAttribute(ref attributeses, itemOption, detailPeopleMatchingItem.IsExcludedItem);
                                    break;
                                case "hat":
                                    ConvertToHighScoreAttribute(ref attributeses, itemOption, detailPeopleMatchingItem.Content);
                                    break;
                                case "upper_garment":
                                    ConvertToHighScoreAttribute(ref attributeses, itemOption, detailPeopleMatchingItem.Content);
                                    break;
                                case "upper_color":
                                    if (detailPeopleMatchingItem.ColorItems != null)
                                    {
                                        foreach (var colorContentItem in detailPeopleMatchingItem.ColorItems)
                                        {
                                            ConvertToHighScoreAttribute(ref attributeses, itemOption, colorContentItem.ColorName);
                                        }
                                    }
                                    break;
                                case "exclude_upper_color":
                                    SetExcludeColorAttribute(ref attributeses, itemOption, detailPeopleMatchingItem.IsExcludedItem);
                                    break;
                                case "lower_garment":
                                    ConvertToHighScoreAttribute(ref attributeses, itemOption, detailPeopleMatchingItem.Content);
                                    break;
                                case "lower_color":
                                    if (detailPeopleMatchingItem.ColorItems != null)
                                    {
                                        foreach (var colorContentItem in detailPeopleMatchingItem.ColorItems)
                                        {
                                            ConvertToHighScoreAttribute(ref attributeses, itemOption, colorContentItem.ColorName);
                                        }
                                    }

                                    break;
                                case "bag":
                                    ConvertToHighScoreAttribute(ref attributeses, itemOption, detailPeopleMatchingItem.Content);
                                    break;
                                case "bag_color":
                                    if (detailPeopleMatchingItem.ColorItems != null)
                                    {
                                        foreach (var colorContentItem in detailPeopleMatchingItem.ColorItems)
                                        {
                                            ConvertToHighScoreAttribute(ref attributeses, itemOption, colorContentItem.ColorName);
                                        }
                                    }

                                    break;
                                case "exclude_bag_color_select":
                                    SetExcludeColorAttribute(ref attributeses, itemOption, detailPeopleMatchingItem.IsExcludedItem);
                                    break;
                                case "shoes_color":
                                    if (detailPeopleMatchingItem.ColorItems != null)
                                    {
                                        foreach (var colorContentItem in detailPeopleMatchingItem.ColorItems)
                                        {
                                            ConvertToHighScoreAttribute(ref attributeses, itemOption, colorContentItem.ColorName);
                                        }
                                    }

                                    break;
                                case "exclude_shoes_color_select":
                                    SetExcludeColorAttribute(ref attributeses, itemOption, detailPeopleMatchingItem.IsExcludedItem);
                                    break;
                                case "sunglasses":
                                    ConvertToHighScoreAttribute(ref attributeses, itemOption, detailPeopleMatchingItem.Content);
                                    break;
                                case "gender":
                                    ConvertToHighScoreAttribute(ref attributeses, itemOption, detailPeopleMatchingItem.Content);
                                    break;
                                case "beard":
                                    ConvertToHighScoreAttribute(ref attributeses, itemOption, detailPeopleMatchingItem.Content);
                                    break;
                                case "face_mask":
                                    ConvertToHighScoreAttribute(ref attributeses, itemOption, detailPeopleMatchingItem.Content);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                // All-or-nothing, as in the vehicle version: any failure during the walk returns
                // an empty list.
                attributeses.Clear();
            }

            return attributeses;
        }

        /// <summary>
        /// bool.ToString gives "True" or "False", capitalized, unlike the lowercase values produced
        /// by the converters.
        /// </summary>
        private void SetExcludeColorAttribute(ref List<HighScoreAttribute> attributes, string type, bool excludeValue)
        {
            attributes.Add(new HighScoreAttribute()
            {
                AttributeItem = type,
                AttributeValue = excludeValue.ToString()
            });
        }

        /// <summary>
        /// Returns true only if the permission event grants access and the item's event type
        /// matches the watchlist. The types are compared through their lowercased names. The LPR,
        /// OCR and Container cases also need a non-empty PlateNumber, so an empty plate forces
        /// false even with permission.
        /// </summary>
        private bool SettingRegistrationButton(Constants.PermissionWatchlistType watchlistType, AlarmItemViewModel alarmItem)
        {
            var hasRegistration = false;

            bool hasPermission = false;

            // Handle OnHandleValidPermissionWatchlist Event
            OnHandleValidPermissionWatchlist?.Invoke(watchlistType, ref hasPermission);

            // Has permission
            if (hasPermission)
            {

                switch (watchlistType)
                {
                    case Constants.PermissionWatchlistType.FaceWatchlist:
                        if (alarmItem.EventType.ToString().ToLower().Equals(Constants.SystemType.Face.ToString().ToLower()))
                        {
                            hasRegistration = true;
                        }
                        break;

                    case Constants.PermissionWatchlistType.PeopleWatchlist:
                        if (alarmItem.EventType.ToString().ToLower().Equals(Constants.SystemType.People.ToString().ToLower()))
                        {
                            hasRegistration = true;
                        }
                        break;

                    case Constants.PermissionWatchlistType.VehicleWatchlist:
                        if (alarmItem.EventType.ToString().ToLower().Equals(Constants.SystemType.Vehicle.ToString().ToLower()))
                        {
                            hasRegistration = true;
                        }
                        break;

                    case Constants.PermissionWatchlistType.LPRWatchlist:
                        if (alarmItem.EventType.ToString().ToLower().Equals(Constants.SystemType.LPR.ToString().ToLower()))
                        {
                            hasRegistration = true;
                        }

                        // This check runs after the type check and overrides it.
                        if (string.IsNullOrEmpty(alarmItem.PlateNumber))
                        {
                            hasRegistration = false;
                        }
                        break;
                    case Constants.PermissionWatchlistType.OCRWatchList:
                        if (alarmItem.EventType.ToString().ToLower().Equals(Constants.SystemType.Genesis.ToString().ToLower()))
                        {
                            hasRegistration = true;
                        }

                        if (string.IsNullOrEmpty(alarmItem.PlateNumber))
                        {
                            hasRegistration = false;
                        }
                        break;
                    case Constants.PermissionWatchlistType.ContainerWatchlist:
                        if (alarmItem.EventType.ToString().ToLower().Equals(Constants.SystemType.Container.ToString().ToLower()))
                        {
                            hasRegistration = true;
                        }

                        if (string.IsNullOrEmpty(alarmItem.PlateNumber))
                        {
                            hasRegistration = false;
                        }
                        break;

                    default:
                        break;
                }
            }

            return hasRegistration;
        }

        /// <summary>
        /// Order matters here: the camera check comes before any state changes, AlarmItemSelected
        /// is set before SettingDetailAlarmItem because the vehicle attribute lookup reads it, the
        /// height from that call feeds the analysis load, and the DataContext is assigned last so
        /// the panel binds to an item whose flags and analysis are already filled.
        /// </summary>
        public void OpenDetailAlarmItem(AlarmItemViewModel newAlarmItem, Constants.EventMonitorTabSelected selectedTab
                                      , DataGrid dataGridParent, Grid playbackPanel)
        {
            try
            {
                // With no camera configured a modal warning is shown and the method returns before
                // the selection changes, so the previous AlarmItemSelected stays in place.
                if (newAlarmItem.CameraInfo == null)
                {
                    var warningPopup = new MessageBoxView(Resources.CameraNotConfigMessage, string.Empty, Constants.MessageLayoutType.OKLayout);
                    warningPopup.ShowDialog();
                    return;
                }

                //Select Item
                AlarmItemSelected = newAlarmItem;
                AlarmItemSelected.IsSelect = true;
                //Setting for detail item
                double analyisActualHeight = 0;
                SettingDetailAlarmItem(AlarmItemSelected, ref analyisActualHeight);

                if (AlarmItemSelected.CameraInfo != null)
                {
                    // UpdateLayout runs the pending measure and arrange synchronously, so the
                    // grid's layout is current before the detail content is built.
                    dataGridParent.InvalidateArrange();
                    dataGridParent.InvalidateMeasure();
                    dataGridParent.InvalidateVisual();
                    dataGridParent.UpdateLayout();

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        int startPlaybackTime = DraroDexFactory.CurrentUser.StartPlaybackTime;
                        AlarmItemSelected.DateItem.AddSeconds(-1 * startPlaybackTime);
                        AlarmItemSelected.DateItem.AddSeconds(0);

                        var graphicsObjectID = AlarmItemSelected.GraphicsObjectID;

                    }), DispatcherPriority.Send);

                    // Dispatcher.Invoke blocks until the delegate has run, so AnalysisItem is set
                    // before the status update and DataContext assignment below.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // The event type is passed as a lowercased name, and the height comes from
                        // SettingDetailAlarmItem (199 or 229).
                        AlarmItemSelected.AnalysisItem = ResponseWrapper.LoadAnalysisInformation(AlarmItemSelected.CameraInfo, AlarmItemSelected.ThumbnailResponseData, AlarmItemSelected.EventType.ToString().ToLower(), analyisActualHeight);
                        AlarmItemSelected.AnalysisItem.SetDisplayDetectedInfoTab(Constants.PluginWorkspaceType.EventMonitor, selectedTab, AlarmItemSelected.EventType);
                    }), DispatcherPriority.Send);

                    // Only an alarm still in the new status is changed to viewed; reopening a
                    // viewed or dismissed alarm leaves its status alone.
                    if (Resources.AlarmStatusNew.Equals(AlarmItemSelected.Status))
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            //Update alarm to WS
                            AlarmItemSelected.UpdateAlarm("viewed");
                        }), DispatcherPriority.Background);
                    }

                    playbackPanel.DataContext = AlarmItemSelected;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a failure partway can leave the item
                // selected without a bound playback panel.
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Does nothing when there is no item or no detection image.
        /// </summary>
        public void SaveThumbnailFromMenu(AlarmItemViewModel alarmItem)
        {
            if (alarmItem == null || alarmItem.BitmapDetection == null)
            {
                return;
            }

            Utilities.SaveImage(alarmItem.DateItem, alarmItem.BitmapDetection as System.Windows.Media.Imaging.BitmapSource);
        }

        /// <summary>
        /// True only when the thumbnail has a result body whose UpperBody equals "yes" in any
        /// letter case: "YES" gives true, while "no", empty or a missing response give false.
        /// </summary>
        private bool SettingPeopleSearchAttributeButton(ThumbnailResponse thumbnailResponse)
        {
            return thumbnailResponse != null &&
                   thumbnailResponse.ResultBody != null &&
                   !string.IsNullOrEmpty(thumbnailResponse.ResultBody.UpperBody) &&
                   thumbnailResponse.ResultBody.UpperBody.ToLower().Equals("yes");
        }
    }
    #endregion
}
