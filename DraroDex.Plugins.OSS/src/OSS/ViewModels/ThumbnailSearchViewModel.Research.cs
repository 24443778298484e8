/*
 * Turns a thumbnail the user picked, or the attributes read from it, into a new search: each
 * Research method sets IsResearch, clears the search models for the other object types, loads the
 * picked image or values into the target model and switches on its IsOnFilterItem flag. It then
 * rebuilds CameraSearchModel's supported-camera list for that system type and calls
 * ResizeItemSearch(true). Beside these paths sit filter-state checks over the same six
 * IsOnFilterItem flags, a full reset of every model, an HTML export of ResultSearch, and a tooltip
 * builder for preset cameras. Errors are caught and logged through Utilities.WriteLogException
 * instead of being rethrown. ResearchFace, ResearchVehicle, ResearchPeople and ResearchLPR also
 * set IsResearch back to false in their catch blocks.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels.CameraSearch;
using DraroDex.Plugins.OSS.ViewModels.Container;
using System;
using static DraroDex.Plugins.OSS.Common.Constants;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.ViewModels
{
    public partial class ThumbnailSearchViewModel : AIPluginViewModel, IDisposable
    {
        /// <summary>
        /// Builds a tooltip listing preset cameras. When server data is loaded, only cameras that
        /// no server reports are listed; with no server data, every camera is listed, grouped by
        /// server. The text goes out through the ref parameter and stays empty when nothing is
        /// listed or an exception is logged.
        /// </summary>
        private void GetCameraTooltipOfPresetItem(List<CameraItemSelectPreset> cameras, ref string strTooltip)
        {
            // Cleared before any work, so the caller gets an empty string on empty input, when
            // every camera is found, or when an exception is caught.
            strTooltip = string.Empty;
            try
            {
                string strTooltipPrefix = Resources.TheseCameraAreNotFoundToolTipMessage + Environment.NewLine;

                List<string> lstCameraName = new List<string>();
                string serverName = string.Empty;
                string tmp = string.Empty;
                if (CameraSearchModel != null && CameraSearchModel.Servers != null)
                {
                    // With server data loaded, each preset camera is checked against every server
                    // until one holds it.
                    foreach (CameraItemSelectPreset cameraItemPreset in cameras)
                    {
                        bool isExisted = false;
                        foreach (ServerViewModel serverViewModel in CameraSearchModel.Servers)
                        {
                            // A camera counts as found only when both CameraId and ServerId match
                            // one entry, so the same camera ID on a different server still counts
                            // as missing.
                            if (serverViewModel.CameraInfo.FirstOrDefault(a => a.CameraId.Equals(cameraItemPreset.CameraID) && a.ServerId.Equals(cameraItemPreset.ServerID)) != null)
                            {
                                isExisted = true;
                                break;
                            }
                        }

                        if (!isExisted)
                        {
                            // Server name and camera name go in as two separate entries, so the
                            // later join puts one space between them and another before the next
                            // missing camera, all on one line.
                            lstCameraName.Add(cameraItemPreset.ServerName);
                            lstCameraName.Add(cameraItemPreset.CameraName);
                        }
                    }
                }
                else
                {

                    // With no server data to check against, nothing can be marked as found, so
                    // every preset camera is listed and grouped by ServerID.
                    var lstGroupCamerasByServer = cameras.GroupBy(a => a.ServerID).ToList();
                    if (lstGroupCamerasByServer != null)
                    {
                        foreach (IGrouping<string, CameraItemSelectPreset> grGroupCamerasByServer in lstGroupCamerasByServer)
                        {
                            // tmp is reset for each group, so camera names never carry over from
                            // one server to the next.
                            tmp = string.Empty;
                            List<CameraItemSelectPreset> lstCamerasInGroup = grGroupCamerasByServer.AsEnumerable().ToList();
                            if (lstCamerasInGroup != null && lstCamerasInGroup.Count > 0)
                            {
                                foreach (CameraItemSelectPreset cameraItemPreset in lstCamerasInGroup)
                                {
                                    // Camera names in a group are separated by single spaces; for
                                    // cameras A then B this gives "A B".
                                    tmp += !string.IsNullOrEmpty(tmp) ? string.Format(" {0}", cameraItemPreset.CameraName) : cameraItemPreset.CameraName;

                                    // Overwritten on every camera, so the group uses the last
                                    // camera's ServerName. The trailing newline puts that group's
                                    // camera names on the next line.
                                    serverName = cameraItemPreset.ServerName + Environment.NewLine;
                                }
                            }

                            // Each group adds two entries, its server line and its camera list. A
                            // camera list that is still empty adds an empty entry.
                            lstCameraName.Add(serverName);
                            lstCameraName.Add(tmp);
                        }

                    }
                }

                // An empty list means nothing to report, so strTooltip keeps the empty string set
                // at the top.
                if (lstCameraName.Count > 0)
                {
                    // Example for one group on server S1 with cameras A and B: entries "S1\n" and
                    // "A B" join to "S1\n A B", then a newline is added.
                    string strToolTipBody = string.Join(" ", lstCameraName.ToList()) + Environment.NewLine;
                    // The prefix already ends in a newline and one more is added here, so a blank
                    // line separates the heading from the camera list.
                    strTooltip = string.Format("{0}{1}", strTooltipPrefix + Environment.NewLine, strToolTipBody);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Writes the current thumbnail results to an HTML file. The header values and the write
        /// run on a thread-pool task. Because the task is awaited, exceptions thrown inside it
        /// reach this catch and are logged with their full text, not just the message.
        /// </summary>
        public async Task ExportHTML(string fileName)
        {
            try
            {
                {
                    await Task.Run(() =>
                    {
                        // Date and time formats come from the current culture, so the output date
                        // looks the same as other dates shown to this user.
                        System.Globalization.DateTimeFormatInfo dateTime = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
                        var msgString = string.Intern(dateTime.ShortDatePattern + " " + dateTime.LongTimePattern);
                        // Example: with the pattern "M/d/yyyy h:mm:ss tt" the header shows a value
                        // like "3/4/2024 1:05:09 PM".
                        var dateString = DateTime.Now.ToString(msgString);
                        var loginUser = Common.Utitlity.DraroDexFactory.GetCurrentUser().UserName;
                        // Totals above the configured maximum are capped and marked with a plus:
                        // with a maximum of 1000 and 1500 results this gives "1000+", while 800
                        // results give "800".
                        var totalResult = (ResultSearch.TotalExportResult > Utilities.GetMaxSearhResult()) ? Utilities.GetMaxSearhResult().ToString() + "+" : ResultSearch.TotalExportResult.ToString();

                        // Header Information
                        Dictionary<string, string> headerInformation = new Dictionary<string, string>();
                        // Dictionary.Add throws on a duplicate key. If two of these resource
                        // strings were equal, the ArgumentException would be logged and no file
                        // written.
                        headerInformation.Add(Resources.HtmlHeaderOutputDate, dateString);
                        headerInformation.Add(Resources.HtmlHeaderLoginUser, loginUser);
                        // ExportHtmlFilter is the filter description kept elsewhere in the class;
                        // an empty value just gives an empty header cell.
                        headerInformation.Add(Resources.HtmlHeaderFilterCondition, ExportHtmlFilter);
                        headerInformation.Add(Resources.HtmlHeaderTotalResult, totalResult);
                        // The displayed count comes from ResultSearch.ResultCount, separate from
                        // the total above, so the two header rows can differ.
                        headerInformation.Add(Resources.HtmlHeaderDisplayedResult, ResultSearch.ResultCount.ToString());

                        // The header entries and the current ListThumbnailResult go to
                        // ReportUtils, which writes the file at fileName.
                        ReportUtils.WriteRecordedThumbnailAsHtml(fileName, headerInformation, ResultSearch.ListThumbnailResult);
                    });
                }

            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Sets isEnable to true when at least one of the six object-type models exists and has its
        /// filter on. InterestAreaSearchModel is not part of this check, and a null model counts as
        /// off.
        /// </summary>
        private void GetStatusFilterControl(ref bool isEnable)
        {
            isEnable = false;
            if ((PeopleSearchModel != null && PeopleSearchModel.IsOnFilterItem)
                    || (FaceSearchModel != null && FaceSearchModel.IsOnFilterItem)
                    || (VehicleSearchModel != null && VehicleSearchModel.IsOnFilterItem)
                    || (LPRSearchModel != null && LPRSearchModel.IsOnFilterItem)
                    || (OCRSearchModel != null && OCRSearchModel.IsOnFilterItem)
                    || (ContainerSearchModel != null && ContainerSearchModel.IsOnFilterItem))
            {
                isEnable = true;
            }
        }

        /// <summary>
        /// Returns false when ValidSearchOnlyFilter fails, or when it passes while an LPR, OCR or
        /// container filter is on; otherwise returns true. The result depends on those checks and
        /// flags.
        /// </summary>
        public bool ValidSortItemSelected(bool isSearchClicked, Constants.SortType sortType = Constants.SortType.Ascending)
        {
            try
            {
                bool checkSearchOnlyFilter = ValidSearchOnlyFilter();
                // ValidSearchOnlyFaceFilter is called here, but its return value is not kept.
                ValidSearchOnlyFaceFilter();
                if (isSearchClicked)
                {
                    if (ResultSearch.SortItemSelected != null && ResultSearch.SortItemSelected.SortType.Equals(Constants.SortType.Relevance))
                    {

                    }
                }
                else
                {
                    if (sortType.Equals(Constants.SortType.Relevance))
                    {
                    }
                }

                if (checkSearchOnlyFilter == false)
                    return false;

                // Always true at this point, since a false value already returned above.
                if (checkSearchOnlyFilter)
                {

                    if ((LPRSearchModel != null && LPRSearchModel.IsOnFilterItem) ||
                    (OCRSearchModel != null && OCRSearchModel.IsOnFilterItem) ||
                    (ContainerSearchModel != null && ContainerSearchModel.IsOnFilterItem))
                        return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                // An exception is logged and then treated as a valid selection, so an error here
                // does not block the caller.
                return true;
            }
        }

        /// <summary>
        /// True only when the face filter is on and the people, vehicle, LPR, OCR and container
        /// filters are all off. Null models count as off, and the interest-area model is ignored.
        /// </summary>
        private bool ValidSearchOnlyFaceFilter()
        {
            try
            {
                // Checking the other filters first means any of them being on returns false, even
                // when the face filter is also on.
                if ((PeopleSearchModel != null && PeopleSearchModel.IsOnFilterItem)
                    || (VehicleSearchModel != null && VehicleSearchModel.IsOnFilterItem)
                    || (LPRSearchModel != null && LPRSearchModel.IsOnFilterItem)
                    || (OCRSearchModel != null && OCRSearchModel.IsOnFilterItem)
                    || (ContainerSearchModel != null && ContainerSearchModel.IsOnFilterItem))
                    return false;

                if (FaceSearchModel != null && FaceSearchModel.IsOnFilterItem)
                    return true;

                return false;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }

        /// <summary>
        /// True only when people, vehicle and face filters are all off and both the LPR and OCR
        /// filters are on. The container filter is not considered. Exceptions are logged and give
        /// false.
        /// </summary>
        private bool ValidSearchOnlyLPRFilter()
        {
            try
            {
                if ((PeopleSearchModel != null && PeopleSearchModel.IsOnFilterItem)
                    || (VehicleSearchModel != null && VehicleSearchModel.IsOnFilterItem)
                    || (FaceSearchModel != null && FaceSearchModel.IsOnFilterItem))
                    return false;

                // LPR alone is not enough; the result is then decided by whether the OCR filter is
                // also on.
                if (LPRSearchModel != null && LPRSearchModel.IsOnFilterItem)
                    return OCRSearchModel != null && OCRSearchModel.IsOnFilterItem;


                return false;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }

        /// <summary>
        /// Resets all seven search models that exist, including the interest-area model that the
        /// Research methods leave alone. Each model is null-checked, so absent models are skipped.
        /// </summary>
        public void ResetFilterItem()
        {
            if (FaceSearchModel != null)
            {
                FaceSearchModel.ResetFaceFeatureValue();
            }

            if (PeopleSearchModel != null)
            {
                PeopleSearchModel.ResetPeopleFeatureValue(false);
            }

            if (VehicleSearchModel != null)
            {
                VehicleSearchModel.ResetVehicleValue(false);
            }

            if (InterestAreaSearchModel != null)
            {
                InterestAreaSearchModel.ResetValueToDefault();
            }

            if (LPRSearchModel != null)
            {
                LPRSearchModel.ResetValueToDefault(false);
            }
            if (OCRSearchModel != null)
            {
                OCRSearchModel.ResetValueToDefault(false);
            }
            if (ContainerSearchModel != null)
            {
                ContainerSearchModel.ResetValueToDefault(false);
            }
        }

        /// <summary>
        /// Rebuilds the face search from a result thumbnail. It clears the other object-type
        /// models, loads the thumbnail image into the face model and copies the face rectangle. For
        /// a people thumbnail it first crops the image to the upper body and moves the rectangle
        /// into the cropped image's coordinates.
        /// </summary>
        public void ResearchFace(BaseThumbnail thumbnail)
        {
            try
            {
                // IsResearch is raised before any model changes and is cleared again only in the
                // catch block.
                IsResearch = true;
                if (PeopleSearchModel != null)
                {
                    PeopleSearchModel.ResetPeopleFeatureValue(false);
                }
                if (VehicleSearchModel != null)
                {
                    VehicleSearchModel.ResetVehicleValue(false);
                }
                if (LPRSearchModel != null)
                {
                    LPRSearchModel.ResetValueToDefault(false);
                }
                if (OCRSearchModel != null)
                {
                    OCRSearchModel.ResetValueToDefault(false);
                }
                if (ContainerSearchModel != null)
                {
                    ContainerSearchModel.ResetValueToDefault(false);
                }
                if (FaceSearchModel != null)
                {
                    // The face model is cleared before loading, so no previous photo or rectangle
                    // survives when the thumbnail is of another type.
                    FaceSearchModel.ResetFaceFeatureValue();
                    int tempX = 0, tempY = 0, tempW = 0, tempH = 0;
                    // Matches the exact runtime type only. Thumbnails of any other type load no
                    // photo, and their rectangle stays 0,0,0,0 through the else branch below.
                    if (thumbnail.GetType() == typeof(FaceThumbnail))
                    {
                        FaceSearchModel.PhotoUpload = (BitmapImage)BaseViewModel.Base64ToImage(thumbnail.ThumbnailBase64);
                        // When photo upload is switched off, the same image is also used as the
                        // watchlist image, and the empty flag follows whether decoding produced an
                        // image.
                        if (!Utilities.GetEnableUploadphoto())
                        {
                            FaceSearchModel.WatchlistImage = FaceSearchModel.PhotoUpload;
                            FaceSearchModel.IsWatchlistEmpty = FaceSearchModel.WatchlistImage == null;
                        }
                        FaceSearchModel.PhotoBase64String = thumbnail.ThumbnailBase64;
                        FaceSearchModel.IsPhotoUploadEmpty = false;
                        FaceSearchModel.IsOnFilterItem = true;
                        // TryParse leaves 0 on text it cannot parse, so a bad width or height
                        // sends the rectangle to the zeroing branch below.
                        int.TryParse(thumbnail.FaceCoordinateXStr, out tempX);
                        int.TryParse(thumbnail.FaceCoordinateYStr, out tempY);
                        int.TryParse(thumbnail.FaceWidthStr, out tempW);
                        int.TryParse(thumbnail.FaceHeightStr, out tempH);
                    }
                    else if (thumbnail.GetType() == typeof(PeopleThumbnail))
                    {
                        PeopleThumbnail peopleThumb = (PeopleThumbnail)thumbnail;
                        string strFaceThumbnail = peopleThumb.ThumbnailBase64;
                        // Crops only when the upper-body box has positive width and height;
                        // otherwise the whole people thumbnail is used as the face photo.
                        if (peopleThumb.UpperbodyWidth > 0 && peopleThumb.UpperbodyHeight > 0)
                        {
                            // The crop box is passed as strings. The result replaces both the
                            // displayed photo and the stored base64 text, so the two stay in step.
                            strFaceThumbnail = Utilities.CropFaceImage(peopleThumb.ThumbnailBase64, peopleThumb.UpperbodyCoordinateX.ToString(), peopleThumb.UpperbodyCoordinateY.ToString(), peopleThumb.UpperbodyWidth.ToString(), peopleThumb.UpperbodyHeight.ToString());
                        }
                        FaceSearchModel.PhotoUpload = (BitmapImage)BaseViewModel.Base64ToImage(strFaceThumbnail);
                        FaceSearchModel.PhotoBase64String = strFaceThumbnail;
                        FaceSearchModel.IsPhotoUploadEmpty = false;
                        FaceSearchModel.IsOnFilterItem = true;
                        int.TryParse(thumbnail.FaceCoordinateXStr, out tempX);
                        int.TryParse(thumbnail.FaceCoordinateYStr, out tempY);
                        int.TryParse(thumbnail.FaceWidthStr, out tempW);
                        int.TryParse(thumbnail.FaceHeightStr, out tempH);

                        // Moves the face origin into the cropped image's space: face X 150 with
                        // upper-body X 100 gives 50. This subtraction runs even when no crop was
                        // made.
                        tempX -= peopleThumb.UpperbodyCoordinateX;
                        tempY -= peopleThumb.UpperbodyCoordinateY;
                        if (!Utilities.GetEnableUploadphoto())
                        {
                            FaceSearchModel.WatchlistImage = FaceSearchModel.PhotoUpload;
                            FaceSearchModel.IsWatchlistEmpty = FaceSearchModel.WatchlistImage == null;
                        }
                    }
                    // The rectangle is kept only when both width and height are positive. A zero
                    // or failed value in either resets all four fields to 0, so a partial
                    // rectangle is never stored.
                    if (tempW > 0 && tempH > 0)
                    {
                        FaceSearchModel.FaceCoordinateX = tempX;
                        FaceSearchModel.FaceCoordinateY = tempY;
                        FaceSearchModel.FaceWidth = tempW;
                        FaceSearchModel.FaceHeight = tempH;
                    }
                    else
                    {
                        FaceSearchModel.FaceCoordinateX = 0;
                        FaceSearchModel.FaceCoordinateY = 0;
                        FaceSearchModel.FaceWidth = 0;
                        FaceSearchModel.FaceHeight = 0;
                    }
                }
                FaceSearchModel.SelectedTab = 1; // Face Photo
                if (CameraSearchModel != null)
                {
                    // Rebuilds the camera list for the face system type, so only cameras that
                    // support it can be picked for the new search.
                    CameraSearchModel.CreateCameraSupportedList(Constants.PluginWorkspaceType.RecordingSearch, Constants.SystemType.Face, null);
                }
                ResizeItemSearch(true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                IsResearch = false;
            }
        }

        /// <summary>
        /// Prepares a vehicle search from high-score attributes of a result. The other object-type
        /// models are cleared, and objectType and dayNight go on to ParseAttributeToResearch, which
        /// fills the vehicle values.
        /// </summary>
        public void ResearchVehicle(List<HighScoreAttribute> attributes, Constants.SystemType objectType, string dayNight = "")
        {
            try
            {
                IsResearch = true;
                if (FaceSearchModel != null)
                {
                    FaceSearchModel.ResetFaceFeatureValue();
                }
                if (PeopleSearchModel != null)
                {
                    PeopleSearchModel.ResetPeopleFeatureValue(false);
                }
                if (VehicleSearchModel != null)
                {
                    // The vehicle model is reset and refilled only when attributes are given. With
                    // null attributes its current values stay as they are, but its filter is still
                    // switched on.
                    if (attributes != null)
                    {
                        VehicleSearchModel.ResetVehicleValue(false);
                        // The similarity flag is passed as false on this path; only ResearchPeople
                        // lets the caller choose it.
                        ParseAttributeToResearch(attributes, objectType, false, dayNight);
                    }
                    VehicleSearchModel.IsOnFilterItem = true;
                }
                if (LPRSearchModel != null)
                {
                    LPRSearchModel.ResetValueToDefault(false);
                }
                if (OCRSearchModel != null)
                {
                    OCRSearchModel.ResetValueToDefault(false);
                }
                if (ContainerSearchModel != null)
                {
                    ContainerSearchModel.ResetValueToDefault(false);
                }
                if (CameraSearchModel != null)
                {
                    // Camera support is rebuilt for the vehicle system type after every object
                    // model has been reset.
                    CameraSearchModel.CreateCameraSupportedList(Constants.PluginWorkspaceType.RecordingSearch, Constants.SystemType.Vehicle, null);
                }
                ResizeItemSearch(true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                IsResearch = false;
            }
        }


        /// <summary>
        /// Prepares a people search from high-score attributes, following the same steps as
        /// ResearchVehicle. isSetSimilarityToLow is passed through to ParseAttributeToResearch.
        /// </summary>
        public void ResearchPeople(List<HighScoreAttribute> attributes, Constants.SystemType objectType, bool isSetSimilarityToLow, string dayNight = "")
        {
            try
            {
                IsResearch = true;
                if (FaceSearchModel != null)
                {
                    FaceSearchModel.ResetFaceFeatureValue();
                }
                if (VehicleSearchModel != null)
                {
                    VehicleSearchModel.ResetVehicleValue(false);
                }
                if (PeopleSearchModel != null)
                {
                    // As with vehicles, null attributes keep the people model's current values
                    // while its filter is still switched on.
                    if (attributes != null)
                    {
                        PeopleSearchModel.ResetPeopleFeatureValue(false);
                        ParseAttributeToResearch(attributes, objectType, isSetSimilarityToLow, dayNight);
                    }
                    PeopleSearchModel.IsOnFilterItem = true;
                }
                if (LPRSearchModel != null)
                {
                    LPRSearchModel.ResetValueToDefault(false);
                }
                if (OCRSearchModel != null)
                {
                    OCRSearchModel.ResetValueToDefault(false);
                }
                if (ContainerSearchModel != null)
                {
                    ContainerSearchModel.ResetValueToDefault(false);
                }
                if (CameraSearchModel != null)
                {
                    CameraSearchModel.CreateCameraSupportedList(Constants.PluginWorkspaceType.RecordingSearch, Constants.SystemType.People, null);
                    // After the supported-camera list is built, cameras are checked for the
                    // "people" function, the lower-cased enum name, with the supported-attribute
                    // resource text as the second argument.
                    CameraSearchModel.CheckedCameraSupportedFuntion(Constants.SystemType.People.ToString().ToLower(), Resources.SupportedAttribute);
                }
                ResizeItemSearch(true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                IsResearch = false;
            }
        }

        /// <summary>
        /// Starts a people photo search from a result thumbnail, either by image alone or, with
        /// isResearchByObjectID, also by the object's ID, camera and shot time. Unlike the other
        /// people paths, the people model is not reset first, so values not assigned here keep
        /// their earlier state.
        /// </summary>
        public void ReSearchPeopleThumbnail(PeopleThumbnail peopleThumbnail, int similarity, bool isResearchByObjectID = false)
        {
            try
            {
                IsResearch = true;
                if (FaceSearchModel != null)
                {
                    FaceSearchModel.ResetFaceFeatureValue();
                }
                if (VehicleSearchModel != null)
                {
                    VehicleSearchModel.ResetVehicleValue(false);
                }
                if (LPRSearchModel != null)
                {
                    LPRSearchModel.ResetValueToDefault(false);
                }
                if (OCRSearchModel != null)
                {
                    OCRSearchModel.ResetValueToDefault(false);
                }
                if (ContainerSearchModel != null)
                {
                    // The container model is reset with true here, while the attribute-based paths
                    // pass false.
                    ContainerSearchModel.ResetValueToDefault(true);
                }

                // Set on every call, so a later plain photo search clears an earlier by-object-ID
                // mode.
                PeopleSearchModel.IsResearchByObjectID = isResearchByObjectID;
                PeopleSearchModel.SelectedTab = SelectedTabPeopleSearch.PeoplePhoto; // People Photo  
                PeopleSearchModel.SelectedTabIndex = Convert.ToInt32(SelectedTabPeopleSearch.PeoplePhoto); // People Photo
                PeopleSearchModel.Base64Thumbnal = peopleThumbnail.ThumbnailBase64;
                PeopleSearchModel.PhotoUpload = (BitmapImage)BaseViewModel.Base64ToImage(peopleThumbnail.ThumbnailBase64);
                PeopleSearchModel.IsPhotoUploadEmpty = false;
                // ObjectID, camera, time and similarity are copied only in object-ID mode;
                // otherwise similarity is not used.
                if (isResearchByObjectID)
                {
                    PeopleSearchModel.ObjectID = peopleThumbnail.ObjectID;
                    // The null-conditional stores a null CameraID when the thumbnail has no camera
                    // info, instead of throwing.
                    PeopleSearchModel.CameraID = peopleThumbnail.CameraInfo?.CameraID;
                    PeopleSearchModel.ShotDateTime = peopleThumbnail.DateToUTC;
                    PeopleSearchModel.PhotoSimilarity = similarity.ToString();
                }
                PeopleSearchModel.IsOnFilterItem = true;
                if (CameraSearchModel != null)
                {
                    CameraSearchModel.CreateCameraSupportedList(Constants.PluginWorkspaceType.RecordingSearch, Constants.SystemType.People, null);
                    // Camera support is checked against the photo tab text resource, matching the
                    // photo tab selected above.
                    CameraSearchModel.CheckedCameraSupportedFuntion(Constants.SystemType.People.ToString().ToLower(), Resources.PhotoHeaderTabControl);
                }
                ResizeItemSearch(true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Starts a people photo search from an analytic thumbnail and its whole-body box. The
        /// people model is reset first and then filled; after that the other object-type models are
        /// reset.
        /// </summary>
        public void ReSearchPeoplePhotoAnalytic(string base64ThumbnailSelected, string wholebodyCoordinateX, string wholebodyCoordinateY, string wholebodyWidth, string wholebodyHeight, int photoSimilarity)
        {
            try
            {
                IsResearch = true;
                if (PeopleSearchModel != null)
                {
                    PeopleSearchModel.ResetPeopleFeatureValue(false);
                }
                // With no image the method returns right after the reset: IsResearch stays true,
                // the people filter is not switched on, and the other models and the camera list
                // are not touched.
                if (string.IsNullOrEmpty(base64ThumbnailSelected))
                {
                    return;
                }

                PeopleSearchModel.IsResearchByObjectID = false;
                PeopleSearchModel.SelectedTab = SelectedTabPeopleSearch.PeoplePhoto; // People Photo
                PeopleSearchModel.SelectedTabIndex = Convert.ToInt32(SelectedTabPeopleSearch.PeoplePhoto); // People Photo
                PeopleSearchModel.Base64Thumbnal = base64ThumbnailSelected;
                // The whole-body box is stored as the strings given, without parsing or range
                // checks.
                PeopleSearchModel.WholebodyCoordinateX = wholebodyCoordinateX;
                PeopleSearchModel.WholebodyCoordinateY = wholebodyCoordinateY;
                PeopleSearchModel.WholebodyWidth = wholebodyWidth;
                PeopleSearchModel.WholebodyHeight = wholebodyHeight;
                // Similarity is stored as text, for example 80 becomes "80".
                PeopleSearchModel.PhotoSimilarity = photoSimilarity.ToString();
                PeopleSearchModel.PhotoUpload = (BitmapImage)BaseViewModel.Base64ToImage(base64ThumbnailSelected);
                PeopleSearchModel.IsPhotoUploadEmpty = false;
                PeopleSearchModel.Base64Thumbnal = base64ThumbnailSelected;
                if (FaceSearchModel != null)
                {
                    FaceSearchModel.ResetFaceFeatureValue();
                }
                if (VehicleSearchModel != null)
                {
                    VehicleSearchModel.ResetVehicleValue(false);
                }
                if (LPRSearchModel != null)
                {
                    LPRSearchModel.ResetValueToDefault(false);
                }
                if (OCRSearchModel != null)
                {
                    OCRSearchModel.ResetValueToDefault(false);
                }
                if (ContainerSearchModel != null)
                {
                    ContainerSearchModel.ResetValueToDefault(true);
                }
                PeopleSearchModel.IsOnFilterItem = true;
                if (CameraSearchModel != null)
                {
                    CameraSearchModel.CreateCameraSupportedList(Constants.PluginWorkspaceType.RecordingSearch, Constants.SystemType.People, null);
                    // This path checks camera support against the free-text-search resource text,
                    // not the photo tab text used by the other photo paths.
                    CameraSearchModel.CheckedCameraSupportedFuntion(Constants.SystemType.People.ToString().ToLower(), Resources.DisplayTextFreeTextSearch);
                }
                ResizeItemSearch(true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Starts a people photo search tied to a specific detected object: object ID, camera and
        /// shot time are stored together with the image and similarity. The people model is reset
        /// first, and the other models are reset after it is filled.
        /// </summary>
        public void ReSearchPeoplePhotoByObjectID(string base64ThumbnailSelected, string objectID, string cameraID, DateTime shotDateTime, int photoSimilarity)
        {
            try
            {
                IsResearch = true;
                if (PeopleSearchModel != null)
                {
                    PeopleSearchModel.ResetPeopleFeatureValue(false);
                }

                // Always true here, so the search uses the object identity as well as the picture.
                PeopleSearchModel.IsResearchByObjectID = true;
                PeopleSearchModel.SelectedTab = SelectedTabPeopleSearch.PeoplePhoto; // People Photo
                PeopleSearchModel.SelectedTabIndex = Convert.ToInt32(SelectedTabPeopleSearch.PeoplePhoto); // People Photo
                PeopleSearchModel.ObjectID = objectID;
                PeopleSearchModel.CameraID = cameraID;
                // The shot time is stored exactly as passed in; no time-zone conversion happens
                // here.
                PeopleSearchModel.ShotDateTime = shotDateTime;
                PeopleSearchModel.PhotoSimilarity = photoSimilarity.ToString();
                PeopleSearchModel.IsPhotoUploadEmpty = false;
                PeopleSearchModel.PhotoSimilarity = photoSimilarity.ToString();
                PeopleSearchModel.PhotoUpload = (BitmapImage)BaseViewModel.Base64ToImage(base64ThumbnailSelected);
                PeopleSearchModel.IsPhotoUploadEmpty = false;
                PeopleSearchModel.IsOnFilterItem = true;
                PeopleSearchModel.Base64Thumbnal = base64ThumbnailSelected;
                if (FaceSearchModel != null)
                {
                    FaceSearchModel.ResetFaceFeatureValue();
                }
                if (VehicleSearchModel != null)
                {
                    VehicleSearchModel.ResetVehicleValue(false);
                }
                if (LPRSearchModel != null)
                {
                    LPRSearchModel.ResetValueToDefault(false);
                }
                if (OCRSearchModel != null)
                {
                    OCRSearchModel.ResetValueToDefault(false);
                }
                if (ContainerSearchModel != null)
                {
                    ContainerSearchModel.ResetValueToDefault(true);
                }
                // The filter flag is set again after the other models are reset, so it is on when
                // the camera list is rebuilt.
                PeopleSearchModel.IsOnFilterItem = true;
                if (CameraSearchModel != null)
                {
                    CameraSearchModel.CreateCameraSupportedList(Constants.PluginWorkspaceType.RecordingSearch, Constants.SystemType.People, null);
                    CameraSearchModel.CheckedCameraSupportedFuntion(Constants.SystemType.People.ToString().ToLower(), Resources.PhotoHeaderTabControl);
                }
                ResizeItemSearch(true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Prepares a licence-plate search from a thumbnail response. Face, people and vehicle
        /// models are cleared, and the LPR model is reset and then given the plate number and the
        /// colour-only flag.
        /// </summary>
        public void ResearchLPR(ThumbnailResponse thumbnailResponse, string dayNight = "")
        {
            try
            {
                IsResearch = true;
                if (FaceSearchModel != null)
                {
                    FaceSearchModel.ResetFaceFeatureValue();
                }
                if (PeopleSearchModel != null)
                {
                    PeopleSearchModel.ResetPeopleFeatureValue(false);
                }
                if (VehicleSearchModel != null)
                {
                    VehicleSearchModel.ResetVehicleValue(false);
                }
                if (LPRSearchModel != null)
                {
                    LPRSearchModel.ResetValueToDefault(false);
                    // With a null response or result body, the LPR model keeps its default values
                    // but its filter is still switched on below.
                    if (thumbnailResponse != null && thumbnailResponse.ResultBody != null)
                    {
                        DetectInfoThumbnailResponse item = thumbnailResponse.ResultBody;
                        // The plate is copied only when it is present and non-empty, so an empty
                        // plate leaves the plate field at its reset default. The colour-only flag
                        // is set from dayNight in the next step: it is true only when dayNight
                        // equals the enum name "color", so the default "" gives false.
                        if (item.LicensePlateNumber != null && !string.IsNullOrEmpty(item.LicensePlateNumber.PlateNumber))
                        {
                            LPRSearchModel.LPRParam.LicensePlate = thumbnailResponse.ResultBody.LicensePlateNumber.PlateNumber;
                        }
                        //check day light color or night only
                        LPRSearchModel.LPRParam.IsColorImageOnly = dayNight.Equals(Constants.ColorImageOnlyParameter.color.ToString());
                    }
                    LPRSearchModel.IsOnFilterItem = true;
                }
                if (CameraSearchModel != null)
                {
                    // The LPR camera list is rebuilt before the OCR and container models are
                    // reset; the remaining resets come after it.
                    CameraSearchModel.CreateCameraSupportedList(Constants.PluginWorkspaceType.RecordingSearch, Constants.SystemType.LPR, null);
                }
                if (OCRSearchModel != null)
                {
                    OCRSearchModel.ResetValueToDefault(false);
                }
                if (ContainerSearchModel != null)
                {
                    ContainerSearchModel.ResetValueToDefault(false);
                }
                // ResizeItemSearch(true) ends every successful Research path, here as in the face,
                // vehicle and people methods.
                ResizeItemSearch(true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                IsResearch = false;
            }
        }
    }
}
