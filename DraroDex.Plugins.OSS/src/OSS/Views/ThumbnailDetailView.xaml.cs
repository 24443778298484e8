/*
 * Runs a movable detail window for one search-result thumbnail, whose DataContext is that
 * thumbnail, and routes its buttons into follow-up searches and watchlist registration. Research
 * handlers read the clicked button's thumbnail, usually call ClosePlayBackWindow first to clear
 * the view model's selected item and close the window, then pass the thumbnail's attributes or
 * response data to ThumbnailSearchViewModel. Registration handlers open modal dialogs built from
 * the thumbnail's image, attributes and day/night value, plus the camera and server lists from the
 * view model. The window takes a shared media control from a factory queue when it is built.
 * Disposal only sets a flag.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Common.Logs;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.EventMonitorPlugin.Views.Controls;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.ViewModels.CameraSearch;
using DraroDex.Plugins.OSS.Views.UserControls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace DraroDex.Plugins.OSS.Views
{
    /// <summary>
    /// Interaction logic for ThumbnailDetailView.xaml
    /// </summary>
    public partial class ThumbnailDetailView : Window, IDisposable
    {
        /// <summary>
        /// Search view model that every research and registration handler calls into; only the
        /// two-argument constructor sets it, so the parameterless constructor leaves it null.
        /// </summary>
        private readonly ThumbnailSearchViewModel _ViewModel;
        /// <summary>
        /// Set once by Dispose(bool); later calls then return at once.
        /// </summary>
        private bool _Disposing = false;  
        #region Construction

        /// <summary>
        /// Skips InitializeComponent, so no XAML content is loaded and _ViewModel stays null.
        /// </summary>
        public ThumbnailDetailView()
        {
        }
        
        /// <summary>
        /// Loads the XAML first so that VideoWorkspaceGrid exists before the media control is added
        /// to it.
        /// </summary>
        public ThumbnailDetailView(BaseThumbnail baseThumbnail, ThumbnailSearchViewModel thumbnailSearchViewModel)
        {
            InitializeComponent();

            // XAML bindings and the close and registration handlers read the thumbnail back from
            // DataContext.
            DataContext = baseThumbnail;
            _ViewModel = thumbnailSearchViewModel;
            UIElement MediaCtrl = null;
            // Removes one control from the factory's shared MediaElement queue, so each window
            // built this way consumes a queued control and two windows never receive the same one.
            DraroDexFactory.MediaElement.TryDequeue(out MediaCtrl);
            // With an empty queue, TryDequeue leaves MediaCtrl null and the video area stays
            // empty.
            if (MediaCtrl != null)
            {
                VideoWorkspaceGrid.Children.Add(MediaCtrl);
            }
        }
        #endregion Construction

        #region Event Handler
         
        /// <summary>
        /// Deselects the thumbnail and stops its detail playback before closing; the window closes
        /// only when DataContext holds a thumbnail.
        /// </summary>
        private void CloseDetailThumbnailButton_Click(object sender, RoutedEventArgs e)
        {
            BaseThumbnail thumbnailInfo = (BaseThumbnail)DataContext;
            if(thumbnailInfo != null)
            {
                thumbnailInfo.IsSelected = false;
                thumbnailInfo.ClosePlaybackDetailThumbnailItem();
            SystemCommands.CloseWindow(this);
        }
        }

        /// <summary>
        /// Lets the user drag the borderless window by pressing the left button on the grid.
        /// </summary>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// Second option of the people research popup: searches with the attribute subset from
        /// ResponseWrapper and the similar-less-miss flag set.
        /// </summary>
        private void ResearchPeopleOption2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button activedButton = (Button)sender;
                // The exact type comparison rejects subclasses of PeopleThumbnail, and a button
                // whose DataContext is not a PeopleThumbnail does nothing.
                if (activedButton.DataContext.GetType() == typeof(PeopleThumbnail))
                {
                    PeopleThumbnail peopleThumbnail = (PeopleThumbnail)activedButton.DataContext;
                    if (peopleThumbnail != null)
                    {
                        ResearchPeopleByOption(peopleThumbnail, false);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Only opens the research options popup by setting IsOpenResearchPopup on the selected
        /// item; ClosePlayBackWindow resets that flag later.
        /// </summary>
        private void ResearchPeopleButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each link in the chain is checked, so a missing view model, result set or
                // selected item leaves the popup closed.
                if (this._ViewModel != null && _ViewModel.ResultSearch != null && _ViewModel.ResultSearch.DetailThumbnailSelectedItem != null)
                {
                    _ViewModel.ResultSearch.DetailThumbnailSelectedItem.IsOpenResearchPopup = true;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Searches for the face shown in the clicked button's thumbnail.
        /// </summary>
        private void ResearchFaceButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button activedButton = (Button)sender;
                if (activedButton != null)
                {
                    BaseThumbnail baseThumbnail = (BaseThumbnail)activedButton.DataContext;
                    // The detail window is closed and the selection cleared before the null check,
                    // so it closes even when the button carries no thumbnail.
                    ClosePlayBackWindow();
                    if (baseThumbnail != null)
                    {
                        _ViewModel.ResearchFace(baseThumbnail);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Starts a vehicle search from the attributes of the thumbnail bound to the clicked
        /// button, after closing this window.
        /// </summary>
        private void VehicleSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button activedButton = (Button)sender;
                if (activedButton != null)
                {
                    ClosePlayBackWindow();
                    BaseThumbnail baseThumbnail = (BaseThumbnail)activedButton.DataContext;
                        if (baseThumbnail != null)
                        {
                        // The empty string is passed as given; the vehicle system type picks the
                        // vehicle search path.
                        _ViewModel.ResearchVehicle(baseThumbnail.Attributes, Constants.SystemType.Vehicle, string.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Opens face registration for the currently selected detail item, offered on the AI
        /// servers that the view model reports as face-capable.
        /// </summary>
        private void OpenFaceRegistrationWindow(object sender, RoutedEventArgs e)
        {
            var aiServerSupportFace = _ViewModel.GetMultiAIServerSupportFace();
            try
            {
                // Stays empty when the selected item has no camera info, so the registration
                // control receives an empty camera id instead of failing.
                var cameraId = string.Empty;
                if (_ViewModel.ResultSearch.DetailThumbnailSelectedItem.CameraInfo != null)
                {
                    cameraId = _ViewModel.ResultSearch.DetailThumbnailSelectedItem.CameraInfo.CameraID;
                }
                var faceRegistrationControl = new FaceRegistrationControl(cameraId, _ViewModel.ResultSearch.DetailThumbnailSelectedItem, aiServerSupportFace)
                {
                    ShowInTaskbar = false
                };

                // Shown modally, so this handler returns only after the registration dialog
                // closes.
                Utilities.ShowDialog(faceRegistrationControl);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// First option of the people research popup: default search with the thumbnail's full
        /// attribute list.
        /// </summary>
        private void ResearchPeopleOption1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button activedButton = (Button)sender;
                if (activedButton.DataContext.GetType() == typeof(PeopleThumbnail))
                {
                    PeopleThumbnail peopleThumbnail = (PeopleThumbnail)activedButton.DataContext;
                    if (peopleThumbnail != null)
                    {
                        ResearchPeopleByOption(peopleThumbnail);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Closes the detail window for any people thumbnail, but runs the face search only when
        /// the thumbnail allows the face option.
        /// </summary>
        private void ResearchFaceOption_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button activedButton = (Button)sender;
                if (activedButton.DataContext.GetType() == typeof(PeopleThumbnail))
                {
                    PeopleThumbnail peopleThumbnail = (PeopleThumbnail)activedButton.DataContext;
                    if (peopleThumbnail != null)
                    {
                        ClosePlayBackWindow();
                        if (peopleThumbnail.IsAllowResearchFaceOption)
                        {
                            _ViewModel.ResearchFace(peopleThumbnail);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Registers the person in a people watchlist; it works only when this window's own
        /// DataContext is exactly a PeopleThumbnail.
        /// </summary>
        private void RegistrationPeopleButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(PeopleThumbnail))
            {
                Button activedButton = (Button)sender;
                if(activedButton == null)
                {
                    return;
                }
                BaseThumbnail baseThumbnail = (BaseThumbnail)activedButton.DataContext;
                if(baseThumbnail == null)
                {
                    return;
                }

                // A missing or empty attribute list shows an informational message and stops,
                // because the watchlist entry is built from those attributes.
                if (baseThumbnail.Attributes == null || baseThumbnail.Attributes.Count == 0)
                {
                    Utilities.ShowDialog(new MessageBoxView(Properties.Resources.NoHightScoreAttributesMessage, Properties.Resources.PeopleWatchlistSetupTitle, Constants.MessageLayoutType.OKLayout));
                    return;
                }

                // ResponseData and ResultBody must both be present. When either is missing,
                // nothing is registered.
                if (baseThumbnail.ThumbnailResponseData == null || baseThumbnail.ThumbnailResponseData.ResultBody == null)
                {
                    return;
                }
                // The day/night value from the result body is passed to the registration control
                // as its last argument.
                var timeZoneVideoLog = baseThumbnail.ThumbnailResponseData.ResultBody.Daynight;
                var registrationWatchlistControl = new RegistrationWatchlistControl(_ViewModel.GetAllCameraItem(), baseThumbnail.ThumbnailBase64, baseThumbnail.Attributes, timeZoneVideoLog);
                // The dialog opens only when the control's own check passes; otherwise the handler
                // ends without showing anything.
                if (registrationWatchlistControl.CheckWatchlistItem())
                {
                    registrationWatchlistControl.ShowInTaskbar = false;
                    Utilities.ShowDialog(registrationWatchlistControl);
                }
            }
        }

        /// <summary>
        /// Research people by option param: 1. Default research 2. SimilarlessMiss option research
        /// </summary>
        /// <param name="peopleThumbnail"></param>
        /// <param name="isDefaultResearch"></param>
        private void ResearchPeopleByOption(PeopleThumbnail peopleThumbnail, bool isDefaultResearch = true)
        {
            // Example: isDefaultResearch true passes the full attribute list with
            // isSimilarLessMiss false; false passes the ResponseWrapper subset with
            // isSimilarLessMiss true.
            List<HighScoreAttribute> highScoreAttributes;
            if(isDefaultResearch)
            {
                highScoreAttributes = peopleThumbnail.Attributes;
            }    
            else
            {
               // The subset comes from the response helper; the thumbnail's own list is passed in
               // and not reassigned here.
               highScoreAttributes = ResponseWrapper.GetAttributesSimilarLessMissResult(peopleThumbnail.Attributes);
            }

            ClosePlayBackWindow();

            // The flag is the inverse of the option, so the view model gets true only for the
            // second option.
            bool isSimilarLessMiss = !isDefaultResearch;
            _ViewModel.ResearchPeople(highScoreAttributes, Constants.SystemType.People, isSimilarLessMiss);
        }

        #endregion Event Handler
         
        #region Methods

        /// <summary>
        /// Clears the view model's selected detail item, resets its selection, playback and popup
        /// flag, then closes this window and marks it disposed.
        /// </summary>
        public void ClosePlayBackWindow()
        {
            // With no selected item nothing is reset and the window stays open, so callers that
            // rely on this to close the window need a selected item.
            if (_ViewModel.ResultSearch.DetailThumbnailSelectedItem != null)
            {
                _ViewModel.ResultSearch.DetailThumbnailSelectedItem.IsSelected = false;
                _ViewModel.ResultSearch.DetailThumbnailSelectedItem.ClosePlaybackDetailThumbnailItem();
                _ViewModel.ResultSearch.DetailThumbnailSelectedItem.IsOpenResearchPopup = false;
                // Clearing the selection after resetting its flags leaves the result view without
                // a detail item.
                _ViewModel.ResultSearch.DetailThumbnailSelectedItem = null;
            // Closing is followed by Dispose(true), which only sets _Disposing, and then by Close.
            SystemCommands.CloseWindow(this);
                Dispose(true);
                this.Close();
        }
        }

        /// <summary>
        /// Vehicle counterpart of people registration: needs this window's DataContext to be
        /// exactly a VehicleThumbnail, but has no empty-attribute check or taskbar setting.
        /// </summary>
        private void RegistrationVehicleButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null && this.DataContext.GetType() == typeof(VehicleThumbnail))
            {
                Button activedButton = (Button)sender;
                if (activedButton != null)
                {
                    BaseThumbnail baseThumbnail = (BaseThumbnail)activedButton.DataContext;
                    if (baseThumbnail != null && baseThumbnail.ThumbnailResponseData != null && baseThumbnail.ThumbnailResponseData.ResultBody != null)
                    {
                        var timeZoneVideoLog = baseThumbnail.ThumbnailResponseData.ResultBody.Daynight;
                        // The same day/night value and camera list as in people registration go to
                        // the vehicle watchlist control.
                        var registrationWatchlistControl = new RegistrationVehicleWatchlistControl(_ViewModel.GetAllCameraItem(), baseThumbnail.ThumbnailBase64, baseThumbnail.Attributes, timeZoneVideoLog);
                        if (registrationWatchlistControl.CheckWatchlistItem())
                        {
                            Utilities.ShowDialog(registrationWatchlistControl);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a licence plate search from the thumbnail's full response data after closing this
        /// window.
        /// </summary>
        private void LPRResearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button activedButton = (Button)sender;
                if (activedButton != null)
                {
                    ClosePlayBackWindow();
                    LPRThumbnail lprInfo = (LPRThumbnail)activedButton.DataContext;
                    if (lprInfo != null)
                    {
                        // The response data is passed on as is, and the second argument is passed
                        // as an empty string.
                        _ViewModel.ResearchLPR(lprInfo.ThumbnailResponseData, "");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Opens the plate editor in add-new mode, prefilled from the clicked LPR thumbnail: plate
        /// number, image, country and state when the view model shows those fields.
        /// </summary>
        private void LPRRegistrationButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_ViewModel != null)
                {
                    if ((Button)sender == null)
                    {
                        return;
                    }

                    LPRThumbnail thumbnail = (LPRThumbnail)((Button)sender).DataContext;
                    if (thumbnail != null)
                    {
                        // The editor only offers servers that have an LPR-capable camera.
                        var licensePlateListViewModel = new LicensePlateListViewModel(GetMultiAIServerSupportLPR());
                        licensePlateListViewModel.LicensePlateItemSelected = new LicensePlateItem();
                        licensePlateListViewModel.LicensePlateItemSelected.ModifiedTextType = Constants.ModifiedType.AddNew.ToString();
                        // The thumbnail's plate number is the fallback; the result body's plate
                        // number replaces it below when present.
                        licensePlateListViewModel.LicensePlateItemSelected.LicensePlateNumber = thumbnail.PlateNumber;

                        if (thumbnail.ThumbnailResponseData != null && thumbnail.ThumbnailResponseData.ResultBody != null && thumbnail.ThumbnailResponseData.ResultBody.LicensePlateNumber != null)
                        {
                            DetectInfoThumbnailResponse detectInfoLPRResponse = thumbnail.ThumbnailResponseData.ResultBody;
                            // Entering this block needs a non-null LicensePlateNumber object in
                            // the result body; its PlateNumber then overwrites the fallback.
                            licensePlateListViewModel.LicensePlateItemSelected.LicensePlateNumber = detectInfoLPRResponse.LicensePlateNumber.PlateNumber;
                            // The thumbnail image is copied only when the owner field is shown and
                            // the image string is not empty.
                            if (licensePlateListViewModel.IsVisibleOwner == true && !string.IsNullOrEmpty(thumbnail.ThumbnailBase64))
                            {
                                licensePlateListViewModel.LicensePlateItemSelected.Image = thumbnail.ThumbnailBase64;
                            }
                            if (licensePlateListViewModel.IsVisibleCountry == true && detectInfoLPRResponse.LicensePlateCountry != null && !string.IsNullOrEmpty(detectInfoLPRResponse.LicensePlateCountry.CountryCode))
                            {
                                // The comparison ignores case, so a code of "US" matches a
                                // ValueText of "us"; with no match SelectedCountry becomes null.
                                licensePlateListViewModel.SelectedCountry = licensePlateListViewModel.Countries.FirstOrDefault(x => x.ValueText.ToLower().Equals(detectInfoLPRResponse.LicensePlateCountry.CountryCode.ToLower()));
                                // A state is looked up only for country codes listed in
                                // AppConstant.CountryCodeSupport, and it must equal a DisplayText
                                // exactly, case included.
                                if (detectInfoLPRResponse.LicensePlateState != null && !string.IsNullOrEmpty(detectInfoLPRResponse.LicensePlateState.State) && AppConstant.CountryCodeSupport.Any(x => x.Equals(detectInfoLPRResponse.LicensePlateCountry.CountryCode.ToLower())))
                                {
                                    licensePlateListViewModel.SelectedState = licensePlateListViewModel.States.FirstOrDefault(x => x.DisplayText.Equals(detectInfoLPRResponse.LicensePlateState.State));
                                }
                            }
                        }

                        // The editor starts on the AI server of the thumbnail's camera, and the
                        // last two flags set its mode before it opens modally.
                        licensePlateListViewModel.AIServerSelectedItem = thumbnail.CameraInfo.AIServerName;
                        licensePlateListViewModel.IsNotPopup = false;
                        licensePlateListViewModel.IsLicensePlateListScreen = true;
                        Utilities.ShowDialog(new LicensePlateEditWindow(licensePlateListViewModel, true));
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Collects the names of servers with at least one LPR-capable camera; it returns an empty
        /// list when there is no view model or camera list, or when an exception occurs.
        /// </summary>
        private List<string> GetMultiAIServerSupportLPR()
        {
            List<string> serverSupportLPR = new List<string>();
            try
            {
                if (_ViewModel != null)
                {
                    var serverList = _ViewModel.GetAllCameraItem();
                    if (serverList != null)
                    {
                        foreach (var server in serverList)
                        {
                            // Matches the lower-case LPR type name against each camera's
                            // Capability; one matching camera is enough to add the server once.
                            if (server.CameraInfo.Where(a => a.Capability.Contains(Constants.SystemType.LPR.ToString().ToLower())).Any())
                            {
                                serverSupportLPR.Add(server.ServerName);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
                // Clearing on error means callers never receive a partial list.
                serverSupportLPR.Clear();
            }
            return serverSupportLPR;
        }

        /// <summary>
        /// Analyses an uploaded picture: a detected face, person or vehicle is searched in the
        /// recording search, and a face can be registered in the face watchlist.
        /// </summary>
        private void AnalysisImageButton_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the other research handlers, this one leaves the detail window open and keeps
            // the selection.
            try
            {
                var servers = new Dictionary<Constants.SystemType, List<string>>();
                // For each of the three types, keeps the names of servers with at least one camera
                // whose SupportedApps contains the lower-case type name; a type with no such
                // server maps to an empty list.
                foreach (var type in new[] { Constants.SystemType.Face, Constants.SystemType.People, Constants.SystemType.Vehicle })
                {
                    servers[type] = _ViewModel.CameraSearchModel.Servers
                        .Where(s => s.CameraInfo.Any(c => c.SupportedApps.Contains(type.ToString().ToLower())))
                        .Select(s => s.ServerName).ToList();
                }
                var user = DraroDexFactory.CurrentUser;
                // The last four permissions are compared with true, so a null value counts as not
                // allowed.
                var watchlistModel = new WatchlistSetupViewModel(user.AllowFaceWatchlist, user.AllowPeopleWatchlist, user.AllowVehicleWatchlist == true,
                    user.AllowLPRWatchlist == true, user.AllowOCRWatchlist == true, user.AllowContainerWatchlist == true);
                // A null result means no control is built, and the handler returns without showing
                // anything.
                var analyticControl = ImageAnalyticControl.CreateForUploadedImage(watchlistModel, servers);
                if (analyticControl == null)
                {
                    return;
                }
                analyticControl.OnSearchByFaceImage += faceThumbnail => _ViewModel.ResearchFace(faceThumbnail);
                // The less-false event runs the people search with isSimilarLessMiss false, and
                // the less-missing event runs it with true, matching the two popup options above.
                analyticControl.OnResearchPeopleLessFalseResult += (item, attributes) => _ViewModel.ResearchPeople(attributes, Constants.SystemType.People, false);
                analyticControl.OnResearchPeopleLessMissingResult += (item, attributes) => _ViewModel.ResearchPeople(attributes, Constants.SystemType.People, true);
                // Only the attribute list is used; the vehicle attribute, image and item from the
                // event are ignored.
                analyticControl.OnResearchVehicle += (attributes, vehicleAttribute, image, item) => _ViewModel.ResearchVehicle(attributes, Constants.SystemType.Vehicle);
                Utilities.ShowDialog(analyticControl);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion Methods
         
        #region IDisposable Members
         
        /// <summary>
        /// Only records that disposal happened; the argument is not read and nothing else is
        /// released.
        /// </summary>
        public void Dispose(bool dispose)
        {
            if (_Disposing)
            {
                return;
            }
                        
            _Disposing = true;
        }
         
        /// <summary>
        /// Same as Dispose(true), so calling it after ClosePlayBackWindow returns at once.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
         
        #endregion
    }
}
