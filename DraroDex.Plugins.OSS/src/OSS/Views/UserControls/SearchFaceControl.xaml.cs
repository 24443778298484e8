using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.ViewModels.FaceSearch;
using BaseViewModel = DraroDex.Plugins.OSS.Domain.Models.BaseViewModel;

namespace DraroDex.Plugins.OSS.Views.UserControls
{
    /// <summary>
    /// The face section of the forensic filter column: a row with the on/off switch, and a
    /// popup beside it holding the section's filter.
    /// </summary>
    public partial class SearchFaceControl : FilterSectionControl
    {
        /// <summary>The photo upload window of the face search (a face photo to search by); a new one replaces a closed one.</summary>
        public UploadPictureControl PhotoFillterControl { get; private set; }

        private bool _IsPhotoControlClosed;

        public SearchFaceControl()
        {
            InitializeComponent();
            PhotoFillterControl = CreatePhotoControl();
        }

        protected override Border SectionRow => BorderFaceSearch;

        protected override Popup SectionPopup => FaceSearchPopup;

        protected override Border PopupMarker => BorderCommon;


        /// <summary>
        /// The upload window detects the faces of the chosen photo (registration model); the face
        /// the user picks becomes the photo of the face search.
        /// </summary>
        private UploadPictureControl CreatePhotoControl()
        {
            var registration = new NewRegistrationViewModel();
            var control = new UploadPictureControl(DraroDex.Plugins.OSS.Common.Constants.SystemType.Face) { DataContext = registration };
            control.OnSelectPhoto += (file, canvas, rectangle) => registration.TrackingImage(file, canvas, rectangle);
            registration.OnHandleInsertDetectImage += UseDetectedFace;
            control.Closed += (sender, e) => _IsPhotoControlClosed = true;
            _IsPhotoControlClosed = false;
            return control;
        }

        private void UploadPhotoButton_Click(object sender, RoutedEventArgs e)
        {
            if (_IsPhotoControlClosed)
            {
                PhotoFillterControl = CreatePhotoControl();
            }
            PhotoFillterControl.Owner = Window.GetWindow(this);
            PhotoFillterControl.ShowDialog();
        }

        private void UseDetectedFace(DetectObject face)
        {
            if (face == null || !(DataContext is FaceSearchViewModel model))
            {
                return;
            }
            var image = face.FaceImage as System.Windows.Media.Imaging.BitmapImage;
            model.PhotoUpload = image;
            model.PhotoBase64String = face.Base64DetectFaceItem ?? (image == null ? null : BaseViewModel.ToBase64String(image, System.Drawing.Imaging.ImageFormat.Png));
            model.IsPhotoUploadEmpty = model.PhotoBase64String == null;
            model.IsOnFilterItem = !model.IsPhotoUploadEmpty;
        }
    }
}
