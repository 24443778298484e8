/*
 * Checks whether a thumbnail search can be started and builds the per-type sections of a
 * ThumbnailSearchRequest for one server. IsValidCameraSearchRequest and HasCameraChecked check the
 * camera selection against the filter toggles, and the first shows a message dialog when the
 * selection cannot serve an active filter. Each Create*SearchRequest method calls
 * CreateCameraSearchRequest to collect the checked cameras for one system type on the named
 * server. It attaches a section only when that list is non-empty, then lets the matching search
 * model fill in its parameters when that model's filter is on. GetStatusFilterControls is the
 * shared map of system type to filter-on flag that validation, sort selection and camera checks
 * all read.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.Models;
using DraroDex.Plugins.OSS.Domain.Request.ThumbnailRequest;
using System;
using static DraroDex.Plugins.OSS.Common.Constants;
using System.Linq;
using DraroDex.Plugins.OSS.Models.Class.SearchInterest;
using System.Collections.Generic;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels.CameraSearch;
using DraroDex.Plugins.OSS.ViewModels.Container;
using DraroDex.Plugins.OSS.ViewModels.FaceSearch;
using DraroDex.Plugins.OSS.Views;

namespace DraroDex.Plugins.OSS.ViewModels
{
    public partial class ThumbnailSearchViewModel : AIPluginViewModel, IDisposable
    {
        /// <summary>
        /// Returns true when the search may proceed. The local isValid becomes true when a blocking
        /// problem is found, and the method returns its negation. message and subMessage carry the
        /// dialog text for that problem.
        /// </summary>
        public bool IsValidCameraSearchRequest()
        {
            bool isValid = false;
            string message = string.Empty;
            string subMessage = string.Empty;

            // check filter controls and camera status
            foreach (var keyPair in GetStatusFilterControls())
            {
                if (Convert.ToBoolean(keyPair.Value))
                {
                    // The supported-app entry is matched against the lower-cased enum name, e.g.
                    // SystemType.Vehicle gives "vehicle". A filter that is on but has no such
                    // entry, or whose entry is unchecked, flags a problem.
                    var supportedApp = CameraSearchModel.SupportedCameraList.FirstOrDefault(a => a.SupportedValue.Equals(keyPair.Key.ToString().ToLower()));
                    isValid = supportedApp == null || supportedApp.IsSupportedAppChecked == false;

                    // Default detail text; the People and Vehicle cases replace it below.
                    subMessage = Resources.NoCameraFilterSelect;

                    #region [Check NoCameraSelectMessage]
                    // check camera status is enable with specific data (face, people, vehicle, face or container)
                    switch (keyPair.Key)
                    {
                        // For People, the selected tab decides the extra check. Free text needs a
                        // connected server with a checked people-capable camera that has free-text
                        // matching. Photo needs such a camera listing people in
                        // PhotoSupportedMatching. With the Filter tab neither block runs, so the
                        // supported-app result stands.
                        case Constants.SystemType.People:

                            message = Resources.NoPeopleCameraSelectMessage;
                            subMessage = Resources.NoCameraAttributeMessage;

                            // Free text
                            if (PeopleSearchModel.SelectedTab == SelectedTabPeopleSearch.FreeText)
                            {
                                // This block does not reset isValid, so a problem already flagged
                                // by the supported-app check is kept even when a suitable
                                // free-text camera exists.
                                if (!CameraSearchModel.Servers.Any(a => a.IsConnected && a.CameraInfo.Any(x =>
                                {
                                    if (x.Capability.Contains(Constants.SystemType.People.ToString().ToLower()))
                                        if (x.IsChecked.GetValueOrDefault())
                                            return x.HasFreeTextMatchingFunction;
                                    return false;
                                })))
                                {
                                    subMessage = Resources.NoCameraFreeTextMessage;
                                    isValid = true;
                                }
                            }
                            // Photo
                            if (PeopleSearchModel.SelectedTab == SelectedTabPeopleSearch.PeoplePhoto)
                            {
                                // Cleared first, so for the Photo tab only the photo-capability
                                // check decides the outcome, and an earlier supported-app flag is
                                // dropped.
                                isValid = false;
                                if (!CameraSearchModel.Servers.Any(a => a.IsConnected && a.CameraInfo.Any(x =>
                                {
                                    if (x.Capability.Contains(Constants.SystemType.People.ToString().ToLower()))
                                        if (x.IsChecked.GetValueOrDefault() && x.PhotoSupportedMatching != null)
                                            return x.PhotoSupportedMatching.Contains(Constants.SystemType.People.ToString().ToLower());
                                    return false;
                                })))
                                {
                                    subMessage = Resources.NoCameraPhotoMessage;
                                    isValid = true;
                                }
                            }
                            break;
                        case Constants.SystemType.Vehicle:
                            message = Resources.NoVehicleCameraSelectMessage;
                            subMessage = Resources.NoCameraAttributeMessage;

                            // Free text
                            if (VehicleSearchModel.SelectedTab == SelectedTabVehicleSearch.FreeText)
                            {
                                // As with the People Photo tab, only the free-text capability
                                // check decides the outcome for Vehicle free text.
                                isValid = false;
                                if (!CameraSearchModel.Servers.Any(a => a.IsConnected && a.CameraInfo.Any(x =>
                                {
                                    if (x.Capability.Contains(Constants.SystemType.Vehicle.ToString().ToLower()))
                                        if (x.IsChecked.GetValueOrDefault())
                                            return x.HasFreeTextMatchingFunction;
                                    return false;
                                })))
                                {
                                    subMessage = Resources.NoCameraFreeTextMessage;
                                    isValid = true;
                                }
                            }
                            break;
                        // Face, LPR, Genesis and Container only set the dialog text; their outcome
                        // is the supported-app check above.
                        case Constants.SystemType.Face:
                            message = Resources.NoFaceCameraSelectMessage;
                            break;
                        case Constants.SystemType.LPR:
                            message = Resources.LPRFilter;
                            break;
                        case Constants.SystemType.Genesis:
                            // The Genesis message is built from the current user's OCR filter
                            // display name followed by the Filter resource text.
                            message = string.Format("{0} {1}", DraroDexFactory.CurrentUser.OCRFilterDisplayName, Resources.Filter);
                            break;
                        case Constants.SystemType.Container:
                            message = Resources.NoContainerCameraSelectMessage;
                            break;
                    }
                    #endregion
                    // The first flagged filter with a message stops the scan, so the dialog
                    // reports only that one type, in the order the dictionary yields its entries.
                    if (isValid && !string.IsNullOrEmpty(message)) break;
                }
            }

            // check camera status all 'GRAY'
            var isCamOff = CheckStatusAllCamera();

            // When no filter problem was found but no camera is checked at all, the generic
            // no-camera message is used. subMessage keeps what the loop last set, e.g.
            // NoCameraFilterSelect when only Face is on, or an empty string when no filter is on.
            if (!isValid && isCamOff)
            {
                message = Resources.NoCameraSelectMessage;
                isValid = true;
            }

            if (isValid)
            {
                //Show MessageBox Camera
                var messageBoxView = new MessageBoxView(message, string.Empty, Constants.MessageLayoutType.OKLayout, subMessage, true);
                // A failed check shows the dialog here, before false is returned to the caller.
                Utilities.ShowDialog(messageBoxView);
            }
            return !isValid;
        }

        /// <summary>
        /// Returns true when no camera on any server is checked. The result is also true when the
        /// camera model or its server list is null, or when the list is empty. On an exception it
        /// returns whatever was found before the failure.
        /// </summary>
        private bool CheckStatusAllCamera()
        {
            var isCamOff = true;
            try
            {
                if (CameraSearchModel != null && CameraSearchModel.Servers != null)
                {
                    foreach (var serverInfo in CameraSearchModel.Servers)
                    {
                        if (serverInfo.CameraInfo != null)
                        {
                            foreach (var cameraInfo in serverInfo.CameraInfo)
                            {
                                // IsChecked is nullable, and a null state counts as unchecked.
                                if (cameraInfo.IsChecked.GetValueOrDefault())
                                {
                                    isCamOff = false;
                                    break;
                                }
                            }
                        }
                        // Ends the outer server loop as well, once one checked camera has been
                        // found.
                        if (!isCamOff)
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            return isCamOff;
        }

        /// <summary>
        /// Maps each non-null search model to its IsOnFilterItem flag under the keys People,
        /// Vehicle, Face, LPR, Genesis (taken from OCRSearchModel) and Container. The interest-area
        /// model is not included. A null model is absent from the map, not recorded as off.
        /// </summary>
        private Dictionary<Constants.SystemType, bool> GetStatusFilterControls()
        {
            Dictionary<Constants.SystemType, bool> dictionary = new Dictionary<Constants.SystemType, bool>();
            if (PeopleSearchModel != null)
                dictionary.Add(Constants.SystemType.People, PeopleSearchModel.IsOnFilterItem);
            if (VehicleSearchModel != null)
                dictionary.Add(Constants.SystemType.Vehicle, VehicleSearchModel.IsOnFilterItem);
            if (FaceSearchModel != null)
                dictionary.Add(Constants.SystemType.Face, FaceSearchModel.IsOnFilterItem);
            if (LPRSearchModel != null)
                dictionary.Add(Constants.SystemType.LPR, LPRSearchModel.IsOnFilterItem);
            if (OCRSearchModel != null)
                dictionary.Add(Constants.SystemType.Genesis, OCRSearchModel.IsOnFilterItem);
            if (ContainerSearchModel != null)
                dictionary.Add(Constants.SystemType.Container, ContainerSearchModel.IsOnFilterItem);
            return dictionary;
        }

        /// <summary>
        /// True only when all six models exist and every one has its filter off; a single null
        /// model makes it false. The interest-area model is not consulted.
        /// </summary>
        private bool IsAllFilterOff()
        {
            return (PeopleSearchModel != null && PeopleSearchModel.IsOnFilterItem == false) && (FaceSearchModel != null && FaceSearchModel.IsOnFilterItem == false) &&
                (VehicleSearchModel != null && VehicleSearchModel.IsOnFilterItem == false) && (LPRSearchModel != null && LPRSearchModel.IsOnFilterItem == false) &&
                (OCRSearchModel != null && OCRSearchModel.IsOnFilterItem == false) && (ContainerSearchModel != null && ContainerSearchModel.IsOnFilterItem == false);
        }

        /// <summary>
        /// False when none of the search panels is shown. Otherwise true when any model, interest
        /// area included, has its filter on, or when IsAllFilterOff holds. Example: panels shown,
        /// no filter on and FaceSearchModel null gives false, because IsAllFilterOff needs every
        /// model to be present.
        /// </summary>
        public bool IsSearchAIThumbnail()
        {
            return (!IsShowPeopleSearch && !IsShowFaceSearch && !IsShowVehicleSearch && !IsShowLPRSearch && !IsShowInterestArea && !IsShowOCRSearch && !IsShowContainerSearch) ? false :
            ((PeopleSearchModel != null && PeopleSearchModel.IsOnFilterItem == true) ||
                (FaceSearchModel != null && FaceSearchModel.IsOnFilterItem == true) ||
                (VehicleSearchModel != null && VehicleSearchModel.IsOnFilterItem == true) ||
                (LPRSearchModel != null && LPRSearchModel.IsOnFilterItem == true) ||
                (InterestAreaSearchModel != null && InterestAreaSearchModel.IsOnFilterItem == true) ||
                (OCRSearchModel != null && OCRSearchModel.IsOnFilterItem == true) ||
                (ContainerSearchModel != null && ContainerSearchModel.IsOnFilterItem == true) ||
                IsAllFilterOff());
        }

        /// <summary>
        /// Builds request.Sort from the selected sort item. Nothing is set when no sort item is
        /// selected.
        /// </summary>
        private void CreateSortItemSearchRequest(ref ThumbnailSearchRequest thumbnailSearchRequest, bool isChangeSortSearch = false, bool isChangeDisplayModeSearch = false)
        {
            if (ResultSearch.SortItemSelected != null)
            {
                SortData sortData = new SortData();
                switch (ResultSearch.SortItemSelected.SortType)
                {
                    // Date sorts use the shot-date-time key with desc or asc. Similarity sets only
                    // the key and leaves SortType at SortData's own value, while Relevance is
                    // similarity descending. Any other value leaves both fields unset.
                    case Constants.SortType.Descending:
                        sortData.SortItem = "shot-date-time";
                        sortData.SortType = "desc";
                        break;
                    case Constants.SortType.Ascending:
                        sortData.SortItem = "shot-date-time";
                        sortData.SortType = "asc";
                        break;
                    case Constants.SortType.Similarity:
                        sortData.SortItem = "similarity";
                        break;
                    case Constants.SortType.Relevance:
                        sortData.SortItem = "similarity";
                        sortData.SortType = "desc";
                        break;
                    default:
                        break;
                }

                // Counts the filter types that are on; the interest-area filter is not in the map
                // and so is never counted.
                int filtercount = GetStatusFilterControls().Where(x => Convert.ToBoolean(x.Value)).Count();
                // Any of three cases forces ascending date order, overriding the chosen sort.
                // These are a timeline display with display mode enabled and more than one filter
                // on, a display-mode change search, or a timeline with exactly one filter on while
                // the People or Vehicle model has its free-text tab selected. Example: timeline,
                // display mode enabled, People and Face on gives filtercount 2, so a Relevance
                // choice is sent as shot-date-time asc.
                if ((IsEnabledDisplayMode && ResultSearch.ModeDisplayItemSelected.ModeDisplayType == Constants.ModeDisplayType.TimeLine && filtercount > 1) || isChangeDisplayModeSearch ||
                    (ResultSearch.ModeDisplayItemSelected.ModeDisplayType == Constants.ModeDisplayType.TimeLine && filtercount == 1 && (
                    (PeopleSearchModel != null && PeopleSearchModel.SelectedTab == SelectedTabPeopleSearch.FreeText) || (VehicleSearchModel != null && VehicleSearchModel.SelectedTab == SelectedTabVehicleSearch.FreeText)
                    ))
                    )
                {
                    sortData.SortItem = "shot-date-time";
                    sortData.SortType = "asc";
                }
                thumbnailSearchRequest.Sort = sortData;
            }
        }

        /// <summary>
        /// Adds a Face section for the named server when at least one qualifying camera exists. It
        /// then attaches interest-area location data to those cameras and lets FaceSearchModel fill
        /// in its parameters if its filter is on. Exceptions are logged and leave the request as
        /// built so far.
        /// </summary>
        private void CreateFaceSearchRequest(ref ThumbnailSearchRequest request, string serverName)
        {
            try
            {
                var cameraItems = CreateCameraSearchRequest(Constants.SystemType.Face, serverName);
                if (cameraItems.Count > 0)
                {
                    // The section holds this same list, so location data added to its items
                    // afterwards still ends up in the request.
                    request.SectionFace = new SectionFace
                    {
                        Cameras = cameraItems
                    };
                }

                // Create Interest Area Search Request
                if (InterestAreaSearchModel != null)
                    CreateRegionOfInterestSearchRequest(ref cameraItems);

                // Face parameters are only added when the section exists; with no qualifying
                // camera the face filter contributes nothing to the request.
                if (FaceSearchModel != null && FaceSearchModel.IsOnFilterItem && request.SectionFace != null)
                    FaceSearchModel.SetParameterRequestSearch(ref request);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// For each camera, adds a LocationItem when the interest-area model has that camera ID
        /// checked with at least one drawn area. ActiveCells comes from the camera's
        /// DragAreaActiveCell, and HorizontalCells is the integer value of its RatiosType written
        /// as a string. Cameras without a match keep their LocationInfo unchanged.
        /// </summary>
        private void CreateRegionOfInterestSearchRequest(ref List<CameraSectionItem> cameras)
        {
            foreach (CameraSectionItem cameraItem in cameras)
            {
                var isCam = _InterestAreaSearchModel.Cameras.Any(x => x.CameraID == cameraItem.CameraId && x.IsChecked.GetValueOrDefault());
                var camCI = _InterestAreaSearchModel.Cameras.FirstOrDefault(x => x.CameraID == cameraItem.CameraId);
                if (isCam && camCI != null && camCI.Areas != null && camCI.Areas.Count > 0)
                {
                    cameraItem.LocationInfo = new LocationItem
                    {
                        ActiveCells = camCI.DragAreaActiveCell,
                        HorizontalCells = ((int)camCI.RatiosType).ToString()
                    };
                }
            }
        }

        /// <summary>
        /// Builds the section the same way as the Face builder, then fills in People parameters by
        /// tab when the filter is on. Filter delegates to SetParameterSearchRequest and PeoplePhoto
        /// to SetParameterSearchRequestSearchThumbnail, while FreeText builds a free-text item
        /// here. The camera list has already been narrowed by tab in CreateCameraSearchRequest.
        /// </summary>
        public void CreatePeopleSearchRequest(ref ThumbnailSearchRequest request, string serverName)
        {
            try
            {
                var cameras = CreateCameraSearchRequest(Constants.SystemType.People, serverName);
                if (cameras.Count > 0)
                    request.SectionPeople = new SectionPeople()
                    {
                        Cameras = cameras
                    };
                if (InterestAreaSearchModel != null)
                    CreateRegionOfInterestSearchRequest(ref cameras);

                // PeopleSearchModel must be non-null here; otherwise the exception is only logged
                // and the request keeps whatever section was already added.
                if (PeopleSearchModel.IsOnFilterItem && request.SectionPeople != null)
                {
                    if (PeopleSearchModel.SelectedTab == SelectedTabPeopleSearch.Filter)
                    {
                        PeopleSearchModel.SetParameterSearchRequest(ref request);
                        // IsOnFilterItem is read again after the parameters are set, and DayNight
                        // is blanked only if it is false at that point.
                        if (!PeopleSearchModel.IsOnFilterItem && request.SectionPeople != null)
                            request.SectionPeople.DayNight = string.Empty;
                    }
                    else if (PeopleSearchModel.SelectedTab == SelectedTabPeopleSearch.PeoplePhoto)
                    {
                        PeopleSearchModel.SetParameterSearchRequestSearchThumbnail(ref request);
                    }
                    else if (PeopleSearchModel.SelectedTab == SelectedTabPeopleSearch.FreeText)
                    {
                        // Each non-empty prompt is passed through FomatStringZeroWidthSpace and
                        // marks the item as English. Similarity is copied even when both prompts
                        // are empty.
                        FreeTextSectionItem freeTextSectionItem = new FreeTextSectionItem();

                        if (!string.IsNullOrEmpty(PeopleSearchModel.FreeTextMatching))
                        {
                            freeTextSectionItem.MatchPrompt = Utilities.FomatStringZeroWidthSpace(PeopleSearchModel.FreeTextMatching);
                            freeTextSectionItem.Language = "en";
                        }
                        if (!string.IsNullOrEmpty(PeopleSearchModel.FreeTextWithout))
                        {
                            freeTextSectionItem.WithoutPrompt = Utilities.FomatStringZeroWidthSpace(PeopleSearchModel.FreeTextWithout);
                            freeTextSectionItem.Language = "en";
                        }
                        freeTextSectionItem.Similarity = PeopleSearchModel.FreeTextSimilarity;

                        // The item is attached only when at least one prompt is non-empty.
                        // Example: matching text given and without-text empty yields a one-item
                        // list with MatchPrompt set and WithoutPrompt left unset.
                        if (!string.IsNullOrEmpty(PeopleSearchModel.FreeTextMatching) || !string.IsNullOrEmpty(PeopleSearchModel.FreeTextWithout))
                        {
                            request.SectionPeople.FreeTextMatching = new List<FreeTextSectionItem>
                            {
                                freeTextSectionItem
                            };
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Builds the Vehicle section with the same steps as the People builder. VehicleSearchModel
        /// must be non-null, or the exception is only logged.
        /// </summary>
        private void CreateVehicleSearchRequest(ref ThumbnailSearchRequest request, string serverName)
        {
            try
            {
                var cameraItems = CreateCameraSearchRequest(Constants.SystemType.Vehicle, serverName);
                if (cameraItems.Count > 0)
                {
                    request.SectionVehicle = new SectionVehicle()
                    {
                        Cameras = cameraItems
                    };
                }

                if (InterestAreaSearchModel != null)
                    CreateRegionOfInterestSearchRequest(ref cameraItems);

                if (VehicleSearchModel.IsOnFilterItem && request.SectionVehicle != null)
                {
                    // Any tab other than Filter is treated as free text, and the model's
                    // SelectedTab is set to FreeText. The camera list above was chosen using the
                    // tab value read before this assignment. Later calls to
                    // CreateCameraSearchRequest and IsValidCameraSearchRequest see FreeText.
                    if (VehicleSearchModel.SelectedTab == SelectedTabVehicleSearch.Filter)
                    {
                        VehicleSearchModel.SetParameterSearchRequest(ref request);
                        if (request.SectionVehicle != null && !VehicleSearchModel.IsOnFilterItem)
                            request.SectionVehicle.DayNight = string.Empty;
                    }
                    else
                    {
                        // Free Text
                        VehicleSearchModel.SelectedTab = SelectedTabVehicleSearch.FreeText;

                        // Built the same way as the People free-text item: prompts are formatted,
                        // the language is set when a prompt exists, and the item is attached only
                        // if a prompt is non-empty.
                        FreeTextSectionItem freeTextSectionItem = new FreeTextSectionItem();

                        if (!string.IsNullOrEmpty(VehicleSearchModel.FreeTextMatching))
                        {
                            freeTextSectionItem.MatchPrompt = Utilities.FomatStringZeroWidthSpace(VehicleSearchModel.FreeTextMatching);
                            freeTextSectionItem.Language = "en";
                        }
                        if (!string.IsNullOrEmpty(VehicleSearchModel.FreeTextWithout))
                        {
                            freeTextSectionItem.WithoutPrompt = Utilities.FomatStringZeroWidthSpace(VehicleSearchModel.FreeTextWithout);
                            freeTextSectionItem.Language = "en";
                        }
                        freeTextSectionItem.Similarity = VehicleSearchModel.FreeTextSimilarity;

                        if (!string.IsNullOrEmpty(VehicleSearchModel.FreeTextMatching) || !string.IsNullOrEmpty(VehicleSearchModel.FreeTextWithout))
                        {
                            request.SectionVehicle.FreeTextMatching = new List<FreeTextSectionItem>
                            {
                                freeTextSectionItem
                            };
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Adds an LPR section for the named server and lets LPRSearchModel fill it in when its
        /// filter is on.
        /// </summary>
        private void CreateLPRDetectionSearchRequest(ref ThumbnailSearchRequest request, string serverName)
        {
            try
            {
                var cameraItems = CreateCameraSearchRequest(Constants.SystemType.LPR, serverName);
                if (cameraItems.Count > 0)
                {
                    request.SectionLPR = new SectionLPR();
                    request.SectionLPR.Cameras = cameraItems;
                }

                if (LPRSearchModel.IsOnFilterItem && request.SectionLPR != null)
                {
                    LPRSearchModel.SetParameterSearchRequest(ref request);

                    // When the request already carries a Vehicle section but the vehicle filter is
                    // off, that section's DayNight is set to the color value. This only has effect
                    // if a Vehicle section was created before this point. VehicleSearchModel is
                    // read only when that section exists.
                    if (request.SectionVehicle != null && !VehicleSearchModel.IsOnFilterItem)
                        request.SectionVehicle.DayNight = Constants.ColorImageOnlyParameter.color.ToString();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// OCR requests are keyed by SystemType.Genesis, so camera selection matches the
        /// supported-app entry and camera SupportedApps value "genesis".
        /// </summary>
        private void CreateOCRDetectionSearchRequest(ref ThumbnailSearchRequest request, string serverName)
        {
            try
            {
                var cameraItems = CreateCameraSearchRequest(Constants.SystemType.Genesis, serverName);
                if (cameraItems.Count > 0)
                {
                    request.SectionOCR = new SectionOCR()
                    {
                        Cameras = cameraItems
                    };
                }

                if (OCRSearchModel.IsOnFilterItem && request.SectionOCR != null)
                {
                    OCRSearchModel.SetParameterSearchRequest(ref request);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Adds a Container section for the named server and lets ContainerSearchModel fill it in
        /// when its filter is on. ContainerSearchModel must be non-null here, or the exception is
        /// only logged.
        /// </summary>
        private void CreateContainerDetectionSearchRequest(ref ThumbnailSearchRequest request, string serverName)
        {
            try
            {
                var cameraItems = CreateCameraSearchRequest(Constants.SystemType.Container, serverName);
                if (cameraItems.Count > 0)
                {
                    request.SectionContainer = new SectionContainer()
                    {
                        Cameras = cameraItems
                    };
                }

                if (ContainerSearchModel.IsOnFilterItem && request.SectionContainer != null)
                {
                    ContainerSearchModel.SetParameterSearchRequest(ref request);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Returns the checked cameras on the server named serverName that can serve systemType.
        /// The lower-cased enum name, e.g. "container", must match a supported-app entry that is
        /// not unchecked and must also appear in the camera's SupportedApps. People and Vehicle
        /// narrow the list further by tab. An empty list means the type has nothing to search on
        /// that server.
        /// </summary>
        private List<CameraSectionItem> CreateCameraSearchRequest(Constants.SystemType systemType, string serverName)
        {
            var cameras = new List<CameraSectionItem>();
            try
            {
                // A missing model or server list yields an empty list rather than an error.
                if (CameraSearchModel == null || CameraSearchModel.Servers == null) return cameras;

                // If no supported-app entry exists for the type, no camera is added.
                var supportedApp = CameraSearchModel.SupportedCameraList.FirstOrDefault(a => a.SupportedValue.Equals(systemType.ToString().ToLower()));
                foreach (var item in CameraSearchModel.Servers)
                {
                    // Server names are compared exactly, case included.
                    if (item.ServerName != serverName) continue;
                    foreach (var cam in item.CameraInfo)
                    {
                        if (supportedApp != null && (supportedApp.IsSupportedAppChecked != false && cam.IsChecked.GetValueOrDefault() && cam.SupportedApps.Contains(systemType.ToString().ToLower())))
                        {
                            // People free text needs HasFreeTextMatchingFunction, People photo
                            // needs "people" in PhotoSupportedMatching, and any other tab takes
                            // every qualifying camera.
                            if (systemType == Constants.SystemType.People)
                            {
                                var isFreeText = PeopleSearchModel.SelectedTab == SelectedTabPeopleSearch.FreeText;
                                var isPhoto = PeopleSearchModel.SelectedTab == SelectedTabPeopleSearch.PeoplePhoto;
                                if (isFreeText)
                                {
                                    if (cam.HasFreeTextMatchingFunction)
                                    {
                                        cameras.Add(new CameraSectionItem()
                                        {
                                            CameraId = cam.CameraId,
                                            ServerId = cam.ServerId
                                        });
                                    }
                                }
                                else if (isPhoto)
                                {
                                    if (cam.PhotoSupportedMatching != null && cam.PhotoSupportedMatching.Contains(Constants.SystemType.People.ToString().ToLower()))
                                    {
                                        cameras.Add(new CameraSectionItem()
                                        {
                                            CameraId = cam.CameraId,
                                            ServerId = cam.ServerId
                                        });
                                    }
                                }
                                else
                                {
                                    cameras.Add(new CameraSectionItem()
                                    {
                                        CameraId = cam.CameraId,
                                        ServerId = cam.ServerId
                                    });
                                }
                            }
                            else if (systemType == Constants.SystemType.Vehicle)
                            {
                                // Vehicle free text needs HasFreeTextMatchingFunction; any other
                                // tab takes every qualifying camera.
                                if (VehicleSearchModel.SelectedTab == SelectedTabVehicleSearch.FreeText)
                                {
                                    if (cam.HasFreeTextMatchingFunction)
                                    {
                                        cameras.Add(new CameraSectionItem()
                                        {
                                            CameraId = cam.CameraId,
                                            ServerId = cam.ServerId
                                        });
                                    }
                                }
                                else
                                {
                                    cameras.Add(new CameraSectionItem()
                                    {
                                        CameraId = cam.CameraId,
                                        ServerId = cam.ServerId
                                    });
                                }
                            }
                            else
                            {
                                // Types other than People and Vehicle take every qualifying camera
                                // with no tab check.
                                cameras.Add(new CameraSectionItem()
                                {
                                    CameraId = cam.CameraId,
                                    ServerId = cam.ServerId
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                // A failure part-way through drops the partial list, so callers see no cameras
                // rather than a partial set.
                cameras = new List<CameraSectionItem>();
            }
            return cameras;
        }

        /// <summary>
        /// True when a server named serverName exists whose IsServerChecked is true or unset, and
        /// either no filter is on or at least one active filter has a qualifying camera there.
        /// Errors are logged and give false.
        /// </summary>
        public bool HasCameraChecked(string serverName)
        {
            try
            {
                if (CameraSearchModel != null && CameraSearchModel.Servers != null && CameraSearchModel.Servers.Any(s => s.ServerName.Equals(serverName)
                    && (!s.IsServerChecked.HasValue || s.IsServerChecked.Value)))
                {
                    var statusFilterControls = GetStatusFilterControls();
                    // With no filter on, a matching server alone is enough to return true.
                    if (!statusFilterControls.Any(a => a.Value))
                    {
                        return true;
                    }
                    foreach (var keyPair in statusFilterControls)
                    {
                        // Stops at the first active filter type that has a camera on this server;
                        // each call rebuilds that type's list. Example: People on with no
                        // qualifying people camera, and Face on with one checked face camera,
                        // returns true on Face.
                        if (keyPair.Value && CreateCameraSearchRequest(keyPair.Key, serverName).Count > 0)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return false;
            }
            return false;
        }
    }
}
