/*
 * Backs one entry of a thumbnail's context menu and carries out the action picked from it. Each
 * instance holds a header, optional sub-items, the search view model and the thumbnail it acts on,
 * and its click command routes the clicked header to the matching action. On click, the thumbnail
 * is stored as the factory's current thumb and a MediaInfo is built with camera data and UTC
 * times. The header text is then compared with localized resource strings: first for saving the
 * image, then per source type (face, people, vehicle, LPR, Genesis OCR, container). Research
 * actions usually close the open detail thumbnail and playback first, and registration actions
 * open modal editors prefilled from the thumbnail's response data. A header that matches nothing
 * goes to the factory's right-click callback together with the MediaInfo.
 */
using DraroDex.Plugins.OSS.Common.Logs;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Models.Class.Container;
using DraroDex.Plugins.OSS.Models.ContainerMap;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels.CameraSearch;
using DraroDex.Plugins.OSS.Views;
using DraroDex.Plugins.OSS.Views.UserControls;
using Microsoft.Win32;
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
using System.Windows.Media.Imaging;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// Uses OnPropertyChanged from ViewModelBase; each notifying property passes its own name as a
    /// literal string, so renaming a property means renaming that string too.
    /// </summary>
    public class MenuItemViewModel : ViewModelBase
    {
        #region <============ Members ============>
        private string _Header;

        /// <summary>
        /// Child entries for a nested menu. The setter replaces and announces the whole collection,
        /// while adds and removes inside it are reported by ObservableCollection itself.
        /// </summary>
        private ObservableCollection<MenuItemViewModel> _ContextMenuSubItems;

        /// <summary>
        /// Set on its own; nothing here derives it from ContextMenuSubItems, so callers keep the
        /// two consistent.
        /// </summary>
        private bool _HasSubMenuItem;

        private bool _IsVisibleBoder;

        /// <summary>
        /// Guards Dispose(bool) so its body runs once per instance.
        /// </summary>
        private bool _DisposedValue = false;
        #endregion

        #region <=========== Declaration ========>

        public string Header
        {
            get { return _Header; }
            set
            {
                _Header = value;
                OnPropertyChanged("Header");
            }
        }

        /// <summary>
        /// Search view model that research and registration actions delegate to; every call into it
        /// here is null-guarded, so when it is missing those actions do nothing or start with an
        /// empty AI server list.
        /// </summary>
        public ThumbnailSearchViewModel RecordingSearchViewModel { get; set; }

        /// <summary>
        /// Thumbnail the menu acts on; while it is null a click does nothing at all.
        /// </summary>
        public BaseThumbnail BaseThumbnailItem { get; set; }

        public ObservableCollection<MenuItemViewModel> ContextMenuSubItems
        {
            get
            {
                return _ContextMenuSubItems;
            }
            set
            {
                _ContextMenuSubItems = value;
                OnPropertyChanged("ContextMenuSubItems");
            }
        }

        public bool HasSubMenuItem
        {
            get { return _HasSubMenuItem; }
            set
            {
                _HasSubMenuItem = value;
                OnPropertyChanged("HasSubMenuItem");
            }
        }

        public bool IsVisibleBoder
        {
            get
            {
                return _IsVisibleBoder;
            }

            set
            {
                _IsVisibleBoder = value;
                OnPropertyChanged("IsVisibleBoder");
            }
        }

        public ICommand MenuItemClickCommand { get; set; }
        #endregion

        public MenuItemViewModel()
        {
            // CanExecute always returns true, so the command never disables the item; the command
            // parameter is expected to be the clicked MenuItem itself.
            MenuItemClickCommand = new RelayCommand<object>((param) => true, (param) => OnMenuItemClick(param));
        }

        #region <========== Private Method ========>

        private void OnMenuItemClick(object param)
        {
            // Direct cast: a null parameter passes through and is stopped by the check below, but
            // any non-MenuItem parameter throws InvalidCastException.
            MenuItem menuItem = (MenuItem)param;
            if (menuItem != null && BaseThumbnailItem != null)
            {
                BaseThumbnail baseThumbnail = BaseThumbnailItem;
                // Stored before any branch, so the factory's current thumb is the clicked
                // thumbnail for every action, including the unmatched fallback.
                DraroDexFactory.CurrentThumb = baseThumbnail;
                if (baseThumbnail == null)
                {
                    return;
                }
                // Playback starts this many seconds before the item time. When the plugin setting
                // turns UsePlaybacktimeConfig off, the offset is zero. Example: an offset of 10
                // moves PlayDate to 10 seconds before ItemDate, and both values are then converted
                // from server time to UTC.
                int startPlaybackTime = DraroDexFactory.CurrentUser.StartPlaybackTime;
                if (!Utilities.GetDraroDexPluginSetting().UsePlaybacktimeConfig)
                {
                    startPlaybackTime = 0;
                }
                DateTime playDate = Utilities.ConvertServerTimeToUTCTime(baseThumbnail.DateThumbnailItem.AddSeconds(startPlaybackTime * -1));
                // CameraID is left-padded with '0' to 32 characters, so "1A" becomes thirty zeros
                // followed by "1A". IDs of 32 or more characters stay as they are, and a null ID
                // becomes empty.
                MediaInfo mediaInfo = new()
                {
                    CameraID = (baseThumbnail.CameraInfo.CameraID != null) ? baseThumbnail.CameraInfo.CameraID.PadLeft(32, '0') : string.Empty,
                    CameraIP = baseThumbnail.CameraInfo.CameraIP,
                    PlayDate = playDate,
                    ItemDate = Utilities.ConvertServerTimeToUTCTime(baseThumbnail.DateThumbnailItem),
                    ThumbnailImage = baseThumbnail.ThumbnailImage,
                };
                Logger.WriteDebug(string.Format("MediaInfo.ItemDate: {0} - MediaInfo.PlayDate: {1}", mediaInfo.ItemDate, mediaInfo.PlayDate));
                // Actions are chosen by exact string match of the header against localized
                // Resources text, so menus must be built from the same resource strings.
                // Save-image is tested before any source type, so it works for every thumbnail
                // type.
                if (menuItem.Header.ToString().Equals(Resources.DisplayTextSaveTheImage))
                {
                    SaveThumbnailImage(mediaInfo);
                    return;
                }
                // Source type is matched case-insensitively by comparing lowercased enum names. A
                // block returns only when a header matches; otherwise control falls through to
                // later blocks and finally to the callback.
                if (baseThumbnail.SourceType.ToString().ToLower().Equals(Constants.SystemType.Face.ToString().ToLower()))
                {
                    if (menuItem.Header.ToString().Equals(Resources.SearchForSimilarFace))
                    {
                        CloseDetailThumbnailItem();
                        RecordingSearchViewModel?.ResearchFace(baseThumbnail);
                        return;
                    }
                    else if (menuItem.Header.ToString().Equals(Resources.DisplayTextFaceRegistration))
                    {
                        // The direct cast requires the face source type to be backed by a
                        // FaceThumbnail; the people branch below passes the base thumbnail uncast.
                        OpenFaceRegistrationWindow((FaceThumbnail)baseThumbnail);
                        return;
                    }
                }
                if (baseThumbnail.SourceType.ToString().ToLower().Equals(Constants.SystemType.People.ToString().ToLower()))
                {
                    if (menuItem.Header.ToString().Equals(Resources.DisplayTextResearchPeopleOption1))
                    {
                        CloseDetailThumbnailItem();
                        // Option1 researches with the thumbnail's full attribute list, Option2
                        // with the similar/less-miss subset computed in ResearchPeopleByOption.
                        ResearchPeopleByOption((PeopleThumbnail)baseThumbnail, isDefaultResearch: true);
                        return;
                    }
                    else if (menuItem.Header.ToString().Equals(Resources.DisplayTextResearchPeopleOption2))
                    {
                        CloseDetailThumbnailItem();
                        ResearchPeopleByOption((PeopleThumbnail)baseThumbnail, isDefaultResearch: false);
                        return;
                    }
                    else if (menuItem.Header.ToString().Equals(Resources.SearchForSimilarFace))
                    {
                        CloseDetailThumbnailItem();
                        RecordingSearchViewModel?.ResearchFace(baseThumbnail);
                        return;
                    }
                    else if (menuItem.Header.ToString().Equals(Resources.DisplayTextPeopleRegistration))
                    {
                        RegistrationPeople(baseThumbnail);
                        return;
                    }
                    else if (menuItem.Header.ToString().Equals(Resources.DisplayTextFaceRegistration))
                    {
                        OpenFaceRegistrationWindow(baseThumbnail);
                        return;
                    }
                    else if (menuItem.Header.ToString().Equals(Resources.DisplayPeopleSearchExactlyPhoto))
                    {
                        // The two photo searches differ only in the number passed to
                        // ReSearchPeopleThumbnail, and neither closes the detail thumbnail first.
                        RecordingSearchViewModel?.ReSearchPeopleThumbnail((PeopleThumbnail)baseThumbnail, 55, true);
                        return;
                    }
                    else if (menuItem.Header.ToString().Equals(Resources.DisplayPeopleSearchPhoto))
                    {
                        RecordingSearchViewModel?.ReSearchPeopleThumbnail((PeopleThumbnail)baseThumbnail, 44, true);
                        return;
                    }
                    else if (menuItem.Header.ToString().Equals(Resources.DisplayPeopleSearchAttributeV2) || menuItem.Header.ToString().Equals(Resources.DisplayPeopleSearchAttribute))
                    {
                        // Both attribute-search headers run the default research, and this path
                        // leaves the detail thumbnail open.
                        ResearchPeopleByOption((PeopleThumbnail)baseThumbnail, isDefaultResearch: true);
                        return;
                    }
                }
                if (baseThumbnail.SourceType.ToString().ToLower().Equals(Constants.SystemType.Vehicle.ToString().ToLower()))
                {
                    if (menuItem.Header.ToString().Equals(Resources.DisplayTextResearchSimilar))
                    {
                        CloseDetailThumbnailItem();
                        RecordingSearchViewModel?.ResearchVehicle(baseThumbnail.Attributes, Constants.SystemType.Vehicle, string.Empty);
                        return;
                    }
                    else if (menuItem.Header.ToString().Equals(Resources.DisplayTextVehicleRegistration))
                    {
                        // The click is ignored when the search view model or the response body
                        // is missing, since the day/night work mode comes from that body.
                        if (RecordingSearchViewModel == null || baseThumbnail.ThumbnailResponseData?.ResultBody == null)
                        {
                            return;
                        }
                        // The Daynight value of the response becomes the registration control's
                        // work mode.
                        string workMode = baseThumbnail.ThumbnailResponseData.ResultBody.Daynight;
                        RegistrationVehicleWatchlistControl registrationWatchlistControl = new(RecordingSearchViewModel.GetAllCameraItem(), baseThumbnail.ThumbnailBase64, baseThumbnail.Attributes, workMode);
                        // The dialog is shown only when CheckWatchlistItem returns true; otherwise
                        // the click ends silently.
                        if (registrationWatchlistControl.CheckWatchlistItem())
                        {
                            Utilities.ShowDialog(registrationWatchlistControl);
                        }
                        return;
                    }

                }
                if (baseThumbnail.SourceType.ToString().ToLower().Equals(Constants.SystemType.LPR.ToString().ToLower()))
                {
                    if (menuItem.Header.ToString().Equals(Resources.DisplayTextResearchLPR))
                    {
                        CloseDetailThumbnailItem();
                        // LPR research passes the whole response data rather than the attribute
                        // list.
                        RecordingSearchViewModel?.ResearchLPR(baseThumbnail.ThumbnailResponseData, string.Empty);
                        return;
                    }
                    else if (menuItem.Header.ToString().Equals(Resources.RegisterPlateTitle))
                    {
                        LPRRegistration((LPRThumbnail)baseThumbnail);
                        return;
                    }
                }
                if (baseThumbnail.SourceType.ToString().ToLower().Equals(Constants.SystemType.Genesis.ToString().ToLower()))
                {
                    // Genesis headers are compared with the resource template formatted with
                    // OCRCodeTitle, so the menu has to build them with the same format call for a
                    // match.
                    if (menuItem.Header.ToString().Equals(string.Format(Resources.DisplayTextResearchOCR, Resources.OCRCodeTitle)))
                    {
                        CloseDetailThumbnailItem();
                        RecordingSearchViewModel?.ResearchOCR(baseThumbnail.ThumbnailResponseData, string.Empty);
                        return;
                    }
                    else if (menuItem.Header.ToString().Equals(string.Format(Resources.RegisterOCRTitle, Resources.OCRCodeTitle)))
                    {
                        OCRRegistration((OCRThumbnail)baseThumbnail);
                        return;
                    }
                }
                if (baseThumbnail.SourceType.ToString().ToLower().Equals(Constants.SystemType.Container.ToString().ToLower()))
                {
                    if (menuItem.Header.ToString().Equals(Resources.DisplayTextResearchContainer))
                    {
                        CloseDetailThumbnailItem();
                        RecordingSearchViewModel?.ResearchContainer(baseThumbnail.ThumbnailResponseData);
                        return;
                    }
                    else if (menuItem.Header.ToString().Equals(Resources.RegisterCodeTitle))
                    {
                        ContainerRegistration((ContainerThumbnail)baseThumbnail);
                        return;
                    }
                }
                // Fallback for any header not handled above, including those of a matched source
                // type whose block had no match: the host's right-click callback receives the
                // MediaInfo and the header text.
                DraroDexFactory.RightClickOnThumbnailCB(mediaInfo, menuItem.Header.ToString());
            }
        }

        /// <summary>
        /// Opens a modal editor for a new container code prefilled from the thumbnail. PlateNumber
        /// is the starting value and is replaced by the response plate when one exists; country,
        /// owner city, owner company and size code are copied from the response body. Exceptions
        /// are logged by message only.
        /// </summary>
        private void ContainerRegistration(ContainerThumbnail containerThumbnail)
        {
            try
            {
                // Only AI servers with a camera whose capability contains "container" are offered.
                ContainerCodeListViewModel containerCodeListViewModels = new(GetMultiAIServerSupport(Constants.SystemType.Container));
                containerCodeListViewModels.ContainerCodeItemSelected = new LicensePlateItem();
                containerCodeListViewModels.ContainerCodeItemSelected.ModifiedTextType = Constants.ModifiedType.AddNew.ToString();
                containerCodeListViewModels.ContainerCodeItemSelected.LicensePlateNumber = containerThumbnail.PlateNumber;

                if (containerThumbnail.ThumbnailResponseData != null && containerThumbnail.ThumbnailResponseData.ResultBody != null)
                {
                    DetectInfoThumbnailResponse detectInfoThumbnailResponse = containerThumbnail.ThumbnailResponseData.ResultBody;
                    if (containerThumbnail.ThumbnailResponseData.ResultBody.LicensePlateNumber != null)
                    {
                        containerCodeListViewModels.ContainerCodeItemSelected.LicensePlateNumber = detectInfoThumbnailResponse.LicensePlateNumber.PlateNumber;
                    }
                    // Country is looked up among GetCountriesExceptADR by exact code; when none
                    // matches, CountryName is left unset.
                    var country = ContainerMapHelper.GetCountriesExceptADR().Where(x => x.CountryCode == detectInfoThumbnailResponse.CountryCode).FirstOrDefault();
                    if (country != null)
                    {
                        containerCodeListViewModels.ContainerCodeItemSelected.CountryName = country.DisplayText;
                    }
                    containerCodeListViewModels.ContainerCodeItemSelected.OwnerCity = detectInfoThumbnailResponse.OwnerCity;
                    containerCodeListViewModels.ContainerCodeItemSelected.OwnerCompany = detectInfoThumbnailResponse.OwnerCompany;
                    containerCodeListViewModels.ContainerCodeItemSelected.SizeCode = detectInfoThumbnailResponse.SizeCode;
                }

                // Preselects the camera's AI server and sets the screen flags on the view model
                // before the edit window is built from it.
                containerCodeListViewModels.AIServerSelectedItem = containerThumbnail.CameraInfo.AIServerName;
                containerCodeListViewModels.IsNotPopup = false;
                containerCodeListViewModels.IsContainerListScreen = true;
                ContainerCodeEditWindow containerCodeEditWindow = new(containerCodeListViewModels, isNewRegistration: true);
                containerCodeEditWindow.ShowDialog();
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Same flow as container registration, for Genesis OCR codes. Only the plate number is
        /// prefilled, and the response plate replaces it only when the body has a
        /// LicensePlateNumber.
        /// </summary>
        private void OCRRegistration(OCRThumbnail ocrThumbnail)
        {
            try
            {
                OCRCodeListViewModel ocrCodeListViewModel = new(GetMultiAIServerSupport(Constants.SystemType.Genesis));
                ocrCodeListViewModel.OCRCodeItemSelected = new LicensePlateItem();
                ocrCodeListViewModel.OCRCodeItemSelected.ModifiedTextType = Constants.ModifiedType.AddNew.ToString();
                ocrCodeListViewModel.OCRCodeItemSelected.LicensePlateNumber = ocrThumbnail.PlateNumber;

                if (ocrThumbnail.ThumbnailResponseData != null && ocrThumbnail.ThumbnailResponseData.ResultBody != null
                        && ocrThumbnail.ThumbnailResponseData.ResultBody.LicensePlateNumber != null)
                {
                    DetectInfoThumbnailResponse detectInfoThumbnailResponse = ocrThumbnail.ThumbnailResponseData.ResultBody;
                    ocrCodeListViewModel.OCRCodeItemSelected.LicensePlateNumber = detectInfoThumbnailResponse.LicensePlateNumber.PlateNumber;
                }

                ocrCodeListViewModel.AIServerSelectedItem = ocrThumbnail.CameraInfo.AIServerName;
                ocrCodeListViewModel.IsNotPopup = false;
                ocrCodeListViewModel.IsOCRCodeListScreen = true;
                OCRCodeEditWindow ocrCodeEditWindow = new(ocrCodeListViewModel, isNewRegistration: true);
                ocrCodeEditWindow.ShowDialog();

            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Opens a modal editor for a new license plate. Image, country and state are filled only
        /// when the view model shows those fields (IsVisibleOwner, IsVisibleCountry) and the
        /// response carries the values. Exceptions are logged by message only.
        /// </summary>
        private void LPRRegistration(LPRThumbnail lprThumbnail)
        {
            try
            {
                LicensePlateListViewModel licensePlateListViewModel = new(GetMultiAIServerSupport(Constants.SystemType.LPR));
                licensePlateListViewModel.LicensePlateItemSelected = new LicensePlateItem();
                licensePlateListViewModel.LicensePlateItemSelected.ModifiedTextType = Constants.ModifiedType.AddNew.ToString();
                licensePlateListViewModel.LicensePlateItemSelected.LicensePlateNumber = lprThumbnail.PlateNumber;
                if (lprThumbnail.ThumbnailResponseData != null && lprThumbnail.ThumbnailResponseData.ResultBody != null
                        && lprThumbnail.ThumbnailResponseData.ResultBody.LicensePlateNumber != null)
                {
                    DetectInfoThumbnailResponse detectInfoThumbnailResponse = lprThumbnail.ThumbnailResponseData.ResultBody;
                    licensePlateListViewModel.LicensePlateItemSelected.LicensePlateNumber = detectInfoThumbnailResponse.LicensePlateNumber.PlateNumber;
                    if (licensePlateListViewModel.IsVisibleOwner && !string.IsNullOrEmpty(lprThumbnail.ThumbnailBase64))
                    {
                        licensePlateListViewModel.LicensePlateItemSelected.Image = lprThumbnail.ThumbnailBase64;
                    }
                    if (licensePlateListViewModel.IsVisibleCountry && detectInfoThumbnailResponse.LicensePlateCountry != null && !string.IsNullOrEmpty(detectInfoThumbnailResponse.LicensePlateCountry.CountryCode))
                    {
                        // Country is matched case-insensitively on ValueText; with no match
                        // SelectedCountry becomes null.
                        licensePlateListViewModel.SelectedCountry = licensePlateListViewModel.Countries.FirstOrDefault(x => x.ValueText.ToLower().Equals(detectInfoThumbnailResponse.LicensePlateCountry.CountryCode.ToLower()));
                        // A state is chosen only for countries listed in
                        // AppConstant.CountryCodeSupport, compared lowercased, and it is matched
                        // by exact DisplayText.
                        if (detectInfoThumbnailResponse.LicensePlateState != null && !string.IsNullOrEmpty(detectInfoThumbnailResponse.LicensePlateState.State)
                            && AppConstant.CountryCodeSupport.Any(x => x.Equals(detectInfoThumbnailResponse.LicensePlateCountry.CountryCode.ToLower())))
                        {
                            licensePlateListViewModel.SelectedState = licensePlateListViewModel.States.FirstOrDefault(x => x.DisplayText.Equals(detectInfoThumbnailResponse.LicensePlateState.State));
                        }
                    }
                }

                licensePlateListViewModel.AIServerSelectedItem = lprThumbnail.CameraInfo.AIServerName;
                licensePlateListViewModel.IsNotPopup = false;
                licensePlateListViewModel.IsLicensePlateListScreen = true;
                LicensePlateEditWindow licensePlateEditWindow = new(licensePlateListViewModel, isNewRegistration: true);
                // Shown through Utilities.ShowDialog, whereas the container and OCR editors call
                // ShowDialog on the window directly.
                Utilities.ShowDialog(licensePlateEditWindow);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Opens watchlist registration for a people thumbnail with all camera items, the image,
        /// the attributes and the Daynight work mode from the response body. Any exception on the
        /// way is caught and logged by message.
        /// </summary>
        private void RegistrationPeople(BaseThumbnail peopleThumbnail)
        {
            try
            {
                if (RecordingSearchViewModel == null)
                {
                    return;
                }
                string workMode = peopleThumbnail.ThumbnailResponseData.ResultBody.Daynight;
                RegistrationWatchlistControl registrationWatchlistControl = new(RecordingSearchViewModel.GetAllCameraItem(), peopleThumbnail.ThumbnailBase64, peopleThumbnail.Attributes, workMode);
                if (registrationWatchlistControl.CheckWatchlistItem())
                {
                    Utilities.ShowDialog(registrationWatchlistControl);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Runs on a pool thread only to marshal straight back to the UI dispatcher, so the
        /// research itself runs on the UI thread. Because the method is async void, OnMenuItemClick
        /// returns before it completes. Exceptions thrown inside Invoke surface through the awaited
        /// task and are logged here.
        /// </summary>
        private async void ResearchPeopleByOption(PeopleThumbnail peopleThumbnail, bool isDefaultResearch = true)
        {
            try
            {
                await Task.Run(() =>
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        if (RecordingSearchViewModel == null)
                        {
                            return;
                        }
                        List<HighScoreAttribute> similarOrLessMiss;
                        //Default search
                        if (isDefaultResearch)
                        {
                            similarOrLessMiss = peopleThumbnail.Attributes;
                        }
                        else//There are 2 kinds of Research
                        {
                            similarOrLessMiss = ResponseWrapper.GetAttributesSimilarLessMissResult(peopleThumbnail.Attributes);
                        }
                        // Closes the thumbnail's research popup before the new search starts.
                        peopleThumbnail.IsOpenResearchPopup = false;
                        // The less-miss flag is the inverse of the default option: Option1 sends
                        // false, Option2 sends true.
                        bool isResearchLessMiss = !isDefaultResearch;
                        RecordingSearchViewModel.ResearchPeople(similarOrLessMiss, Constants.SystemType.People, isResearchLessMiss, string.Empty);
                    });
                });
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The face registration dialog gets the camera ID (empty when missing), the thumbnail and
        /// the AI servers that support face, taken from the search view model.
        /// </summary>
        private void OpenFaceRegistrationWindow(BaseThumbnail baseThumnbnail)
        {
            try
            {
                if (RecordingSearchViewModel == null)
                {
                    return;
                }
                List<string> multiAIServerSupportFace = RecordingSearchViewModel.GetMultiAIServerSupportFace();
                string cameraID = string.Empty;
                if (!string.IsNullOrEmpty(baseThumnbnail.CameraInfo.CameraID))
                {
                    cameraID = baseThumnbnail.CameraInfo.CameraID;
                }
                Utilities.ShowDialog(new FaceRegistrationControl(cameraID, baseThumnbnail, multiAIServerSupportFace) { ShowInTaskbar = false });
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Asks the user for a target path and saves the thumbnail image under a timestamp name.
        /// The timestamp is ItemDate converted back to server time and formatted yyyyMMdd_HH_mm_ss.
        /// The file dialog is modal and nothing is saved unless it returns true.
        /// </summary>
        public void SaveThumbnailImage(MediaInfo mediaInfo)
        {
            SaveFileDialog saveFileDialog = new();
            var defaultName = Utilities.ConvertUTCTimeToServerTime(mediaInfo.ItemDate);
            var defaultNameCheck = defaultName.ToString("yyyyMMdd_HH_mm_ss");
            saveFileDialog.FileName = $"{defaultName.ToString("yyyyMMdd_HH_mm_ss")}{".bmp"}";
            saveFileDialog.DefaultExt = "bmp";
            saveFileDialog.ValidateNames = true;
            // Offers four image types; the name built below still always ends in .bmp.
            saveFileDialog.Filter = "Bitmap Image (.bmp)|*.bmp" + "|Gif Image (.gif)|*.gif " + "|JPEG Image (.jpeg)|*.jpeg " + "|Png Image (.png)|*.png";
            bool? dialogResult = saveFileDialog.ShowDialog();
            if (dialogResult == true)
            {
                // Only the directory and the base name without extension are kept from the chosen
                // path.
                string filepath = Path.GetDirectoryName(saveFileDialog.FileName);
                string fileName = Path.GetFileNameWithoutExtension(saveFileDialog.FileName);
                if (dialogResult == true)
                {
                    // If the user kept the default base name, the file is "<stamp>.bmp"; otherwise
                    // the stamp is appended, as in "name_<stamp>.bmp".
                    string defaultNameImg = defaultNameCheck.Equals(fileName) ? $"{defaultName.ToString("yyyyMMdd_HH_mm_ss")}{".bmp"}" : $"{fileName}_{defaultName.ToString("yyyyMMdd_HH_mm_ss")}{".bmp"}";
                    string combineFilename = Path.Combine(filepath, defaultNameImg);
                    // On a name clash, suffixes _1 to _50 are tried in order and the first free
                    // one is used. For example, if "<stamp>.bmp" and "<stamp>_1.bmp" exist,
                    // "<stamp>_2.bmp" is used. If all fifty exist, the _50 name is passed on.
                    if (File.Exists(combineFilename))
                    {
                        for (int i = 1; i <= 50; i++)
                        {
                            defaultNameImg = defaultNameCheck.Equals(fileName) ? $"{defaultName.ToString("yyyyMMdd_HH_mm_ss")}_{i.ToString()}{".bmp"}" : $"{fileName}_{defaultName.ToString("yyyyMMdd_HH_mm_ss")}_{i.ToString()}{".bmp"}";
                            combineFilename = Path.Combine(filepath, defaultNameImg);
                            if (!File.Exists(combineFilename))
                            {
                                break;
                            }
                        }
                    }
                    // ThumbnailImage must be a BitmapSource, otherwise the cast throws.
                    Utilities.SaveImageThumbnail(defaultName, (BitmapSource)mediaInfo.ThumbnailImage, combineFilename);
                }
            }
        }

        /// <summary>
        /// Collects the names of servers with at least one camera whose Capability contains the
        /// lowercased system type name as a substring. On an exception any partial result is
        /// cleared, so callers get an empty list rather than a partial one.
        /// </summary>
        private List<string> GetMultiAIServerSupport(Constants.SystemType systemType)
        {
            List<string> result = new();
            try
            {
                List<ServerViewModel> servers = RecordingSearchViewModel?.GetAllCameraItem();
                if (servers != null)
                {
                    foreach (var server in servers)
                    {
                        if (server.CameraInfo.Where(a => a.Capability.Contains(systemType.ToString().ToLower())).Any())
                        {
                            result.Add(server.ServerName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
                result.Clear();
            }
            return result;
        }

        /// <summary>
        /// Deselects the current detail thumbnail, closes its playback and clears the selection. It
        /// then asks the host to close playback, which also happens when nothing was selected.
        /// Exceptions are logged by message.
        /// </summary>
        public void CloseDetailThumbnailItem()
        {
            try
            {
                if (RecordingSearchViewModel != null && RecordingSearchViewModel.ResultSearch.DetailThumbnailSelectedItem != null)
                {
                    RecordingSearchViewModel.ResultSearch.DetailThumbnailSelectedItem.IsSelected = false;
                    RecordingSearchViewModel.ResultSearch.DetailThumbnailSelectedItem.ClosePlaybackDetailThumbnailItem();
                    RecordingSearchViewModel.ResultSearch.DetailThumbnailSelectedItem = null;
                }
                DraroDexFactory.ClosePlaybackCB();
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region <============= IDisposable =============>
        /// <summary>
        /// Only marks the instance as disposed; later calls do nothing further.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                _DisposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
