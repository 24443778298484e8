/*
 * A view model for a face-search filter with two tabs. Tab 0 searches by a registered watchlist
 * face, picked through a ConditionSearchViewModel, and tab 1 searches by an uploaded photo. Each
 * tab keeps a similarity percentage both as editable text and as a slider int; the setters keep
 * the two in step and clamp the slider to 1..100. The active tab's selection is written into a
 * ThumbnailSearchRequest by SetParameterRequestSearch, saved by AddNewPresetFaceSearch and
 * reloaded by RestorePresetFaceSearch. The host supplies AI servers and border highlighting
 * through two events. Watchlist picks only reach this object after InitFaceSearchImage has
 * subscribed to the condition model.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Request.ThumbnailRequest;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Parameter;
using DraroDex.Plugins.OSS.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using static DraroDex.Plugins.OSS.Common.Constants;


namespace DraroDex.Plugins.OSS.ViewModels.FaceSearch
{
     /// <summary>
     /// Because _ConditionSearchModel is marked NonSerialized, it comes back null after
     /// deserialization until InitFaceSearchImage runs or ConditionSearchModel is assigned.
     /// </summary>
     [Serializable]
    public class FaceSearchViewModel: ParentFilterControlViewModel
    {
        #region Fields
        /// <summary>
        /// The border title
        /// </summary>
        private Border _borderTitle;
        /// <summary>
        /// These two flags are set as a pair by OpenFacePopup, so for tab 0 or 1 exactly one of
        /// them is true afterwards.
        /// </summary>
        private bool _IsFilterByWatchlist;
        private bool _IsFilterByPhoto;

        /// <summary>
        /// Both images start as a placeholder resource in InitFaceSearchImage and are replaced when
        /// a watchlist face or photo is loaded.
        /// </summary>
        private BitmapImage _WatchlistImage;
        private BitmapImage _PhotoUpload;
        private NewRegistrationViewModel _RegistrationViewModel;
        private bool _IsOpenFaceSearchPopup;
        /// <summary>
        /// 0 means the watchlist tab and 1 the photo tab; every switch in this class ignores any
        /// other value.
        /// </summary>
        private int _SelectedTab;
        /// <summary>
        /// The slider ints mirror the similarity strings below; the private ...ValueChanged helpers
        /// write each side's backing field directly so the two setters never call each other
        /// endlessly.
        /// </summary>
        private int _SliderPhotoValue;
        private int _SliderWatchlistValue;
        /// <summary>
        /// Kept as a string so the text box can hold input that is not a number; the matching
        /// IsInvalid flag records whether it parsed into 1..100.
        /// </summary>
        private string _PhotoSimilarity;
        private bool _IsInvalidPhotoSimilarity;
        private string _WatchlistSimilarity;
        private bool _IsInvalidWatchlistSimilarity;
        /// <summary>
        /// Both start true, meaning no image is chosen yet; their setters also fire
        /// OnHandleFilterItemSelectionChanged.
        /// </summary>
        bool _IsPhotoUploadEmpty = true;
        bool _IsWatchlistEmpty = true;
        /// <summary>
        /// This is left out of binary serialization, see the class attribute.
        /// </summary>
        [NonSerialized]
        private ConditionSearchViewModel _ConditionSearchModel;
        #endregion
        #region Events
        /// <summary>
        /// The caller passes an empty list by ref and reads it back after invoking. With no
        /// subscriber, the list stays empty and an empty server list is passed on.
        /// </summary>
        public delegate void OnHandleGetAIServersByTypeEventHandler(ref List<string> servers, SystemType systemType);
        public event OnHandleGetAIServersByTypeEventHandler OnHandleGetAIServersByType;
        /// <summary>
        /// isOpenPoup is true when the popup is opened and false when the mouse leaves it.
        /// </summary>
        public delegate void OnHandleLoadBorderBrushEventHandler(bool isOpenPoup, FilterSearchItemType filterControl);
        public event OnHandleLoadBorderBrushEventHandler OnHandleLoadBorderBrush;
        #endregion


        #region Commands
        /// <summary>
        /// All four commands are created in the constructor with a CanExecute that always returns
        /// true.
        /// </summary>
        public ICommand OpenFaceSearchPopupCommand { get; set; }
        public ICommand ClosePopupCommand { get; set; }
        public ICommand FaceSearchPopupMouseLeaveCommand { get; set; }
        public ICommand FaceSearchPopupKeyDownCommand { get; set; }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether this instance is filter by watchlist.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is filter by watchlist; otherwise, <c>false</c>.
        /// </value>
        public bool IsFilterByWatchlist
        {
            get
            {
                return _IsFilterByWatchlist;
            }

            set
            {
                _IsFilterByWatchlist = value;
                OnPropertyChanged("IsFilterByWatchlist");
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is filter by photo.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is filter by photo; otherwise, <c>false</c>.
        /// </value>
        public bool IsFilterByPhoto
        {
            get
            {
                return _IsFilterByPhoto;
            }

            set
            {
                _IsFilterByPhoto = value;
                OnPropertyChanged("IsFilterByPhoto");
            }
        }

        /// <summary>
        /// Gets or sets the watchlist image.
        /// </summary>
        /// <value>
        /// The watchlist image.
        /// </value>
        public BitmapImage WatchlistImage
        {
            get
            {
                return _WatchlistImage;
            }

            set
            {
                _WatchlistImage = value;
                OnPropertyChanged("WatchlistImage");
            }
        }

        /// <summary>
        /// Gets or sets the photo upload.
        /// </summary>
        /// <value>
        /// The photo upload.
        /// </value>
        public BitmapImage PhotoUpload
        {
            get
            {
                return _PhotoUpload;
            }

            set
            {
                _PhotoUpload = value;
                OnPropertyChanged("PhotoUpload");
            }
        }

        public NewRegistrationViewModel RegistrationViewModel
        {
            get
            {
                return _RegistrationViewModel;
            }

            set
            {
                _RegistrationViewModel = value;
                OnPropertyChanged("RegistrationViewModel");
            }
        }

        public bool IsOpenFaceSearchPopup
        {
            get
            {
                return _IsOpenFaceSearchPopup;
            }

            set
            {
                _IsOpenFaceSearchPopup = value;               
                OnPropertyChanged("IsOpenFaceSearchPopup");
            }
        }

        public int SelectedTab
        {
            get
            {
                return _SelectedTab;
            }

            set
            {
                _SelectedTab = value;
                OnPropertyChanged("SelectedTab");
                // Raising the property change first and then the inherited
                // OnHandleFilterItemSelectionChanged means any change of tab, even to the same
                // value, reaches the host.
                OnHandleFilterItemSelectionChanged();
            }
        }

        public bool IsPhotoUploadEmpty
        {
            get
            {
                return _IsPhotoUploadEmpty;
            }

            set
            {
                _IsPhotoUploadEmpty = value;
                OnPropertyChanged("IsPhotoUploadEmpty");
                // Setting this property fires the selection-changed hook each time, even when the
                // value is unchanged.
                OnHandleFilterItemSelectionChanged();
            }
        }

        public bool IsWatchlistEmpty
        {
            get
            {
                return _IsWatchlistEmpty;
            }

            set
            {
                _IsWatchlistEmpty = value;
                OnPropertyChanged("IsWatchlistEmpty");
                OnHandleFilterItemSelectionChanged();
            }
        }

        /// <summary>
        /// Gets or sets the slider photo value.
        /// </summary>
        /// <value>
        /// The slider photo value.
        /// </value>
        public int SliderPhotoValue
        {
            get
            {
                return _SliderPhotoValue;
            }

            set
            {
                _SliderPhotoValue = value;
                OnPropertyChanged("SliderPhotoValue");
                // The text is written through PhotoUploadSimilarityValueChanged rather than the
                // PhotoSimilarity setter, so no parsing or clamping runs. For example, slider 73
                // gives text "73" and leaves IsInvalidPhotoSimilarity as it was.
                PhotoUploadSimilarityValueChanged(_SliderPhotoValue);
            }
        }

        /// <summary>
        /// Gets or sets the slider watchlist value.
        /// </summary>
        /// <value>
        /// The slider watchlist value.
        /// </value>
        public int SliderWatchlistValue
        {
            get
            {
                return _SliderWatchlistValue;
            }

            set
            {
                _SliderWatchlistValue = value;
                OnPropertyChanged("SliderWatchlistValue");
                // Like SliderPhotoValue, the setter updates only the text backing field and its
                // notification, not validation.
                WatchlistSimilarityValueChanged(_SliderWatchlistValue);
            }
        }

        /// <summary>
        /// Gets or sets the photo similarity.
        /// </summary>
        /// <value>
        /// The photo similarity.
        /// </value>
        public string PhotoSimilarity
        {
            get
            {
                return _PhotoSimilarity;
            }

            set
            {
                _PhotoSimilarity = value;
                int x;
                // Traced cases: "75" sets the slider to 75 and the flag to valid; "150" parses,
                // fails the range test and sets the slider to 100 and the flag to invalid. For
                // "abc", "" or null, TryParse fails and leaves x at 0, so the x <= 0 branch sets
                // the slider to 1 and the flag to invalid. The typed text is kept as entered in
                // every case.
                if (int.TryParse(value,out x) && x > 0 && x <= 100)
                {
                    //thay doi slider tu value
                    SliderPhotoUploadValueChanged(x);
                    // Setting the flag to false runs its setter, which rewrites the text from the
                    // slider when they differ. For example, " 75" or "075" parse to 75, and the
                    // text is then normalised to "75" through one nested set.
                    IsInvalidPhotoSimilarity = false;
                }
                else
                {
                    if(x > 100)
                    {
                        SliderPhotoUploadValueChanged(100);
                    }
                    if(x <= 0)
                    {
                        SliderPhotoUploadValueChanged(1);
                    }
                    IsInvalidPhotoSimilarity = true;
                }
                // This notification is raised after any nested set, so bindings see the final text
                // last.
                OnPropertyChanged("PhotoSimilarity");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the photo similarity is invalid.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the photo similarity is invalid; otherwise, <c>false</c>.
        /// </value>
        public bool IsInvalidPhotoSimilarity
        {
            get
            {
                return _IsInvalidPhotoSimilarity;
            }

            set
            {
                _IsInvalidPhotoSimilarity = value;
                OnPropertyChanged("IsInvalidPhotoSimilarity");
                // Only clearing the flag does extra work; setting it true just notifies. The text
                // is replaced by the slider value whenever it does not parse or its string differs
                // from the slider's. Both range branches behave the same, so text that already
                // matches is left alone.
                if(value == false)
                {
                    int x;
                    if (!int.TryParse(_PhotoSimilarity, out x))
                    {
                        PhotoSimilarity = _SliderPhotoValue.ToString();
                        return;
                    }

                    if (x > 0 && x <= 100)
                    {

                        // Comparing strings first stops the re-entry into PhotoSimilarity once
                        // text and slider agree.
                        if (_PhotoSimilarity != _SliderPhotoValue.ToString())
                            PhotoSimilarity = _SliderPhotoValue.ToString();
                    }
                    else
                    {
                        if (_PhotoSimilarity != _SliderPhotoValue.ToString())
                            PhotoSimilarity = _SliderPhotoValue.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the watchlist similarity.
        /// </summary>
        /// <value>
        /// The watchlist similarity.
        /// </value>
        public string WatchlistSimilarity
        {
            get
            {
                return _WatchlistSimilarity;
            }

            set
            {
                _WatchlistSimilarity = value;
                int x;
                // Same parse-and-clamp rules as PhotoSimilarity. For example, "0" sets the slider
                // to 1, "101" sets it to 100, and both mark the text invalid.
                if (int.TryParse(value, out x) && x > 0 && x <= 100)
                {
                    //thay doi slider tu value
                    SliderWatchlistValueChanged(x);
                    // Clearing the flag re-enters this setter only when the text differs from the
                    // slider's string, so "50" causes no second pass.
                    IsInvalidWatchlistSimilarity = false;
                }
                else
                {
                    if (x > 100)
                    {
                        SliderWatchlistValueChanged(100);
                    }
                    if (x <= 0)
                    {
                        SliderWatchlistValueChanged(1);
                    }
                    IsInvalidWatchlistSimilarity = true;
                }
                OnPropertyChanged("WatchlistSimilarity");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the watchlist similarity is invalid.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the watchlist similarity is invalid; otherwise, <c>false</c>.
        /// </value>
        public bool IsInvalidWatchlistSimilarity
        {
            get
            {
                return _IsInvalidWatchlistSimilarity;
            }

            set
            {
                _IsInvalidWatchlistSimilarity = value;
                OnPropertyChanged("IsInvalidWatchlistSimilarity");
                // Mirrors IsInvalidPhotoSimilarity: when cleared, the text is forced to the
                // slider's string if it does not parse or differs from it.
                if (value == false)
                {
                    int x;
                    if (!int.TryParse(_WatchlistSimilarity, out x))
                    {
                        WatchlistSimilarity = _SliderWatchlistValue.ToString();
                        return;
                    }

                    if (x > 0 && x <= 100)
                    {

                        if (_WatchlistSimilarity != _SliderWatchlistValue.ToString())
                            WatchlistSimilarity = _SliderWatchlistValue.ToString();
                    }
                    else
                    {
                        if (_WatchlistSimilarity != _SliderWatchlistValue.ToString())
                            WatchlistSimilarity = _SliderWatchlistValue.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// This is read from Utilities each time and has no backing field, so no change
        /// notification is ever raised for it.
        /// </summary>
        public bool IsEnableUploadPhotoControl
        {
            get
            {
                return Utilities.GetEnableUploadphoto();
            }
        }

        /// <summary>
        /// Gets or sets the selected watchlist identifier.
        /// </summary>
        /// <value>
        /// The selected watchlist identifier.
        /// </value>
        public string SelectedWatchlistId { get; set; }
        /// <summary>
        /// Gets or sets the watchlist base64 string.
        /// </summary>
        /// <value>
        /// The watchlist base64 string.
        /// </value>
        public string WatchlistBase64String { get; set; }
        /// <summary>
        /// Gets or sets the photo base64 string.
        /// </summary>
        /// <value>
        /// The photo base64 string.
        /// </value>
        public string PhotoBase64String { get; set; }

        /// <summary>
        /// These give the face rectangle inside the uploaded photo. They are sent to the search
        /// only when both width and height are above zero, and ClearPhotoUpload zeroes all four.
        /// </summary>
        public int FaceCoordinateX { get; set; }
        public int FaceCoordinateY { get; set; }
        public int FaceWidth { get; set; }
        public int FaceHeight { get; set; }

        public ConditionSearchViewModel ConditionSearchModel
        {
            get
            {
                return _ConditionSearchModel;
            }

            set
            {
                _ConditionSearchModel = value;
                OnPropertyChanged("ConditionSearchModel");
            }
        }
        #endregion
        #region Contructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FaceSearchViewModel"/> class.
        /// </summary>
        public FaceSearchViewModel()
        {
            // FilterType is inherited; tagging the instance as Face is how the base class and host
            // tell this filter apart.
            FilterType = SystemType.Face;
            // This first condition model turns on IsShowThreshold, but no handler is attached
            // here. InitFaceSearchImage later replaces it with one that does not set that flag and
            // that subscribes OnHandleSetWatchlistItem.
            _ConditionSearchModel =new ConditionSearchViewModel()
            {
                IsShowWatchlistDefault = false,
                IsEditMode = false,
                IsShowTotalWatchlist = false,
                HasWatchlistResult = false,
                IsShowThreshold = true
            };
            // Going through the setters sets both sliders to 50 and clears both invalid flags, and
            // the normalising pass that follows finds nothing to change.
            WatchlistSimilarity = "50";
            PhotoSimilarity = "50";

            #region Add command

            // Each command only forwards its parameter; the cast rules for each parameter are in
            // the handler it calls.
            OpenFaceSearchPopupCommand = new RelayCommand<object>((param) => { return true; }, (param) => OpenFaceSearchPopup(param));
            ClosePopupCommand = new RelayCommand<object>((param) => { return true; }, (param) => ClosePopup(param));
            FaceSearchPopupMouseLeaveCommand = new RelayCommand<object>((param) => { return true; }, (param) => FaceSearchPopupMouseLeave());
            FaceSearchPopupKeyDownCommand = new RelayCommand<object>((param) => { return true; }, (param) => FaceSearchPopupKeyDown(param));

            #endregion

        }
        #endregion
        #region Methods
        /// <summary>
        /// This maps the current tab onto the two filter flags and marks the filter item as on. For
        /// a tab other than 0 or 1, only IsOnFilterItem changes.
        /// </summary>
        public void OpenFacePopup()
        {
            if (!IsOnFilterItem) IsOnFilterItem = true;
            switch (SelectedTab)
            {
                case 0:
                    IsFilterByWatchlist = true;
                    IsFilterByPhoto = false;
                    break;
                case 1:
                    IsFilterByWatchlist = false;
                    IsFilterByPhoto = true;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// ConditionSearchModel must be non-null here. It clears the previous condition search and
        /// the registered-face list, resets the loading flag and reports no results.
        /// </summary>
        public void ResetConditionSearchSetting()
        {

            ConditionSearchModel.ClearConditionSearch();
            ConditionSearchModel.FaceRegisteredList.Clear();
            ConditionSearchModel.IsLoadingDataFaceRegistered = false;
            ConditionSearchModel.FaceRegisteredSearchResult(false);
        }
        /// <summary>
        /// Initializes the face search image.
        /// </summary>
        public void InitFaceSearchImage()
        {
            // Both images go back to the placeholder and both empty flags go true, each one firing
            // the selection-changed hook. Only PhotoBase64String is cleared here; the watchlist id
            // is cleared by ClearImageWatchlist.
            WatchlistImage = BaseViewModel.BitmapToImageSource(DraroDex.Plugins.OSS.Properties.Resources.gender_unknown_2);
            PhotoUpload = BaseViewModel.BitmapToImageSource(DraroDex.Plugins.OSS.Properties.Resources.gender_unknown_2);
            PhotoBase64String = null;
            IsWatchlistEmpty = true;
            IsPhotoUploadEmpty = true;
            // The new instance replaces the previous one, so handlers added to the old model are
            // not carried over. That includes the OnHandleLoadBorderTitle handler from
            // OpenFaceSearchPopup.
            _ConditionSearchModel = new ConditionSearchViewModel()
            {
                IsShowWatchlistDefault = false,
                IsEditMode = false,
                IsShowTotalWatchlist = false,
                HasWatchlistResult = false,
            };
            // This is the only place SetFaceWatchingImage is subscribed, so a watchlist pick is
            // ignored until this method has run.
            _ConditionSearchModel.OnHandleSetWatchlistItem += SetFaceWatchingImage;
        }

        /// <summary>
        /// A null item is ignored. Otherwise it stores the matching list id and face image,
        /// switches to tab 0 and marks the watchlist as filled, and the last two setters each fire
        /// the selection-changed hook.
        /// </summary>
        void SetFaceWatchingImage(FaceRegisteredItem faceRegisteredItem)
        {
            if (faceRegisteredItem != null)
            {
                SelectedWatchlistId = faceRegisteredItem.MatchingListId;
                WatchlistBase64String = faceRegisteredItem.Base64FaceImage;
                WatchlistImage = (BitmapImage)BaseViewModel.Base64ToImage(faceRegisteredItem.Base64FaceImage);
                SelectedTab = 0;
                IsWatchlistEmpty = false;
            }
        }

        /// <summary>
        /// Clears the image watch list.
        /// </summary>
        public void ClearImageWatchlist()
        {
            // WatchlistImage and WatchlistBase64String are left as they are. Resetting the
            // similarity to "50" goes through the setter, so the slider also returns to 50.
            SelectedWatchlistId = null;
            IsWatchlistEmpty = true;
            WatchlistSimilarity = "50";
        }

        /// <summary>
        /// Clears the photo upload.
        /// </summary>
        public void ClearPhotoUpload()
        {
            // Zeroing the rectangle makes SetParameterRequestSearch and AddNewPresetFaceSearch
            // skip the coordinates. The PhotoUpload image itself is not reset here.
            IsPhotoUploadEmpty = true;
            PhotoSimilarity = "50";
            PhotoBase64String = null;
            FaceCoordinateX = 0;
            FaceCoordinateY = 0;
            FaceWidth = 0;
            FaceHeight = 0;
        }


        /// <summary>
        /// Resets the face feature value.
        /// </summary>
        public void ResetFaceFeatureValue()
        {
            // SelectedTab is set last, so the final selection-changed hook runs after both tabs
            // are cleared.
            IsOnFilterItem = false;
            ClearImageWatchlist();
            ClearPhotoUpload();
            SelectedTab = 0;
        }
        /// <summary>
        /// Sets the parameter request search face.
        /// </summary>
        /// <param name="request">The request.</param>
        public void SetParameterRequestSearch(ref ThumbnailSearchRequest request)
        {
            // Only the active tab writes into request.SectionFace, which must be non-null. If that
            // tab has nothing selected, the request is left untouched. The similarity text is
            // copied as it stands, whether or not it is flagged invalid.
            switch (SelectedTab)
            {
                case 0:
                    if (SelectedWatchlistId != null)
                    {
                        request.SectionFace.MatchingListId = SelectedWatchlistId;
                        request.SectionFace.Similarity = WatchlistSimilarity;
                    }
                    break;
                case 1:
                    if (PhotoBase64String != null)
                    {
                        request.SectionFace.SearchThumbnail1 = PhotoBase64String;
                        request.SectionFace.Similarity = PhotoSimilarity;
                        // For example, with FaceWidth 120 and FaceHeight 0 the photo and
                        // similarity are sent but the four coordinates are not. The coordinates
                        // are sent as strings.
                        if (FaceWidth > 0 && FaceHeight > 0)
                        {
                            request.SectionFace.Face1CoordinateX = FaceCoordinateX.ToString();
                            request.SectionFace.Face1CoordinateY = FaceCoordinateY.ToString();
                            request.SectionFace.Face1Width = FaceWidth.ToString();
                            request.SectionFace.Face1Height = FaceHeight.ToString();
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Unlike SetParameterRequestSearch, this always records the tab and the similarity, even
        /// with nothing selected. The thumbnail and ids are added only when present, and the
        /// coordinates are stored as ints.
        /// </summary>
        public void AddNewPresetFaceSearch(ref UserPresetData userPresetData)
        {
            switch (SelectedTab)
            {
                case 0:
                    if (SelectedWatchlistId != null)
                    {
                        userPresetData.FacePreset.MatchingListId = SelectedWatchlistId;
                        userPresetData.FacePreset.SearchThumbnail = WatchlistBase64String;
                    }
                    userPresetData.FacePreset.FaceSearchFilterTab = 0;
                    userPresetData.FacePreset.ItemSimilarity = WatchlistSimilarity;
                    break;
                case 1:
                    userPresetData.FacePreset.ItemSimilarity = PhotoSimilarity;
                    userPresetData.FacePreset.FaceSearchFilterTab = 1;
                    if (PhotoBase64String != null)
                    {
                        userPresetData.FacePreset.SearchThumbnail = PhotoBase64String;
                        if (FaceWidth > 0 && FaceHeight > 0)
                        {
                            userPresetData.FacePreset.FaceCoordinateX = FaceCoordinateX;
                            userPresetData.FacePreset.FaceCoordinateY = FaceCoordinateY;
                            userPresetData.FacePreset.FaceWidth = FaceWidth;
                            userPresetData.FacePreset.FaceHeight = FaceHeight;
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Restores the preset face search.
        /// </summary>
        /// <param name="presetData">The preset data.</param>
        public void RestorePresetFaceSearch(UserPresetData presetData)
        {
            // Nothing changes if FacePreset is null or IsFilterControlTurnOn is false. Each branch
            // first clears the other tab, so only the restored tab holds data afterwards.
            if (presetData.FacePreset != null)
            {
                if (presetData.FacePreset.IsFilterControlTurnOn == false) return;
                switch (presetData.FacePreset.FaceSearchFilterTab)
                {
                    case 0:
                        ClearPhotoUpload();
                        if (presetData.FacePreset.MatchingListId != null)
                        {
                            SelectedWatchlistId = presetData.FacePreset.MatchingListId;
                            WatchlistBase64String = presetData.FacePreset.SearchThumbnail;
                            WatchlistImage = (BitmapImage)BaseViewModel.Base64ToImage(presetData.FacePreset.SearchThumbnail);
                            IsWatchlistEmpty = false;
                        }
                        else
                        {
                            IsWatchlistEmpty = true;
                        }
                        // ItemSimilarity goes through the setter, so it is clamped and validated.
                        // A null value leaves the slider at 1 and the text marked invalid.
                        WatchlistSimilarity = presetData.FacePreset.ItemSimilarity;
                        SelectedTab = 0;

                        break;
                    case 1:
                        ClearImageWatchlist();
                        PhotoSimilarity = presetData.FacePreset.ItemSimilarity;
                        // SelectedTab is set before IsPhotoUploadEmpty, so the selection-changed
                        // hook fires twice in this branch.
                        SelectedTab = 1;
                        if (presetData.FacePreset.SearchThumbnail != null)
                        {
                            PhotoBase64String = presetData.FacePreset.SearchThumbnail;
                            PhotoUpload = (BitmapImage)BaseViewModel.Base64ToImage(presetData.FacePreset.SearchThumbnail);

                            // The coordinates are copied whatever their size; the width and height
                            // check happens when a request or preset is built.
                            FaceCoordinateX = presetData.FacePreset.FaceCoordinateX;
                            FaceCoordinateY = presetData.FacePreset.FaceCoordinateY;
                            FaceWidth = presetData.FacePreset.FaceWidth;
                            FaceHeight = presetData.FacePreset.FaceHeight;
                            IsPhotoUploadEmpty = false;
                        }
                        else
                        {
                            IsPhotoUploadEmpty = true;
                        }
                        break;
                    default:
                        break;
                }

            }
        }


        /// <summary>
        /// These four helpers write one side's backing field and notify for it. They skip that
        /// side's setter so the slider and text do not update each other in a loop.
        /// </summary>
        private void SliderPhotoUploadValueChanged(int value)
        {
            _SliderPhotoValue = value;
            OnPropertyChanged("SliderPhotoValue");
        }

        private void PhotoUploadSimilarityValueChanged(int value)
        {
            _PhotoSimilarity = value.ToString();
            OnPropertyChanged("PhotoSimilarity");
        }

        private void SliderWatchlistValueChanged(int value)
        {
            _SliderWatchlistValue = value;
            OnPropertyChanged("SliderWatchlistValue");
        }

        private void WatchlistSimilarityValueChanged(int value)
        {
            _WatchlistSimilarity = value.ToString();
            OnPropertyChanged("WatchlistSimilarity");
        }
        #endregion
        #region Functions
        /// <summary>
        /// Opens the face search popup.
        /// </summary>
        /// <param name="param">The parameter.</param>
        public void OpenFaceSearchPopup(object param)
        {
            // The parameter must be a ControlsObjectsParameter with a UserControl at Controls[0]
            // and a Border at Objects[0]; other types make the casts throw. The Border is kept for
            // SetBorderTitlePopup.
            var paramEvent = (ControlsObjectsParameter)param;
            var popupContent = (UserControl)paramEvent.Controls[0];
            _borderTitle = (Border)paramEvent.Objects[0];
            if (SelectedTab == 0)
            {
                // On the watchlist tab, each open resets the previous search and rebuilds the AI
                // server list from the host before the popup is bound to the condition model.
                ResetConditionSearchSetting();
                
                ConditionSearchModel.ZoomValue = 7;
                List<string> serverList = new List<string>();                
                this.OnHandleGetAIServersByType?.Invoke(ref serverList, SystemType.Face);
                ConditionSearchModel.InitializeMultiAIServers(serverList);
                if (ConditionSearchModel != null)
                {
                    AIPluginViewModel.RefreshFaceCategories(ConditionSearchModel.AIServerSelectedItem);
                    ConditionSearchModel.CategoryList = new ObservableCollection<string>(AIPluginViewModel.FaceCategories);
                }

                popupContent.DataContext = ConditionSearchModel;
                // This adds another handler on every open of tab 0 to the current model.
                // SetBorderTitlePopup always sets the same margin, so repeated calls leave the
                // same result.
                ConditionSearchModel.OnHandleLoadBorderTitle += SetBorderTitlePopup;
            }
            else
            {
                // On the photo tab, the registration view model is created once and then reused on
                // later opens.
                if (RegistrationViewModel == null) RegistrationViewModel = new NewRegistrationViewModel();
            }
            // The host is told the face filter popup is open, whichever tab was shown.
            OnHandleLoadBorderBrush?.Invoke(true, FilterSearchItemType.FaceSearch);
        }
        /// <summary>
        /// Sets the border title popup.
        /// </summary>
        private void SetBorderTitlePopup()
        {
            // This relies on _borderTitle having been set by OpenFaceSearchPopup before the
            // condition model raises its border-title event.
            _borderTitle.Margin = new System.Windows.Thickness(0, 0, 426, 0);
        }
        /// <summary>
        /// Closes the popup.
        /// </summary>
        /// <param name="param">The parameter.</param>
        private void ClosePopup(object param)
        {           
            // The parameter must be a Button; focus goes back to it after the popup closes.
            IsOpenFaceSearchPopup = false;
            ((Button)param).Focus();
        }

        /// <summary>
        /// Handles the mouse leaving the face search popup.
        /// </summary>
        private void FaceSearchPopupMouseLeave()
        {
            // Only the border highlight is turned off; the popup stays open.
            OnHandleLoadBorderBrush?.Invoke(false, FilterSearchItemType.FaceSearch);            
        }
        /// <summary>
        /// Handles a key press in the face search popup.
        /// </summary>
        /// <param name="param">The parameter.</param>
        private void FaceSearchPopupKeyDown(object param)
        {
            // The parameter must be an ObjectEventParameter carrying KeyEventArgs and a Button.
            // Only Escape closes the popup and returns focus to the button, and other keys are
            // ignored.
            var paramEvent = (ObjectEventParameter)param;
            var key = (System.Windows.Input.KeyEventArgs)paramEvent.EventArgs;
            var popupControl = (Button)paramEvent.Param;
            if (key.Key == Key.Escape)
            {
                IsOpenFaceSearchPopup = false;
                popupControl.Focus();
            }
        }
        #endregion
    }
}
