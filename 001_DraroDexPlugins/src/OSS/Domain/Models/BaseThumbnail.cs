using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.ViewModels;
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace DraroDex.Plugins.OSS.Domain.Models
{
    /// <summary>
    /// One hit of a thumbnail search as shown in the result list: what the AI server reported,
    /// the camera it came from, and the images decoded from the base64 data.
    /// </summary>
    public class BaseThumbnail : ViewModelBase
    {
        private ImageSource _ThumbnailImage;
        private ImageSource _ThumbnailPlateImage;
        private bool _IsShowOverlapLicensePlate;
        private bool _IsVisibleThumbnailInfo;
        private bool _IsPositionTopOfInformation;

        public string SystemType { get; set; }
        public string SourceType { get; set; }
        public string ThumbnailKey { get; set; }
        public string ThumbnailKeyPlate { get; set; }
        public string DegreeOfSimilarity { get; set; }
        public string ObjectID { get; set; }
        public string ThumbnailBase64 { get; set; }
        public string ThumbnailPlateBase64 { get; set; }
        public List<HighScoreAttribute> Attributes { get; set; }
        public AICameraInfo CameraInfo { get; set; }
        public DateTime DateThumbnailItem { get; set; }
        public double PlaybackStartTime { get; set; }
        public string DemoVideoFileName { get; set; }
        public ThumbnailResponse ThumbnailResponseData { get; set; }
        public string PlateNumber { get; set; }
        public bool IsFaceThumbnail { get; set; }
        public bool IsPeopleThumbnail { get; set; }

        /// <summary>True when the user chose the whole image rather than the plate crop.</summary>
        public bool IsNotDisplayPlateImage { get; set; }

        /// <summary>A thumbnail can be saved or dragged out when it carries image data.</summary>
        public bool IsCanSaveThumbnail => !string.IsNullOrEmpty(ThumbnailBase64);

        public ImageSource ThumbnailImage
        {
            get => _ThumbnailImage;
            set { _ThumbnailImage = value; OnPropertyChanged(); }
        }

        public ImageSource ThumbnailPlateImage
        {
            get => _ThumbnailPlateImage;
            set { _ThumbnailPlateImage = value; OnPropertyChanged(); }
        }

        /// <summary>The image the result tile shows: the plate crop unless the whole image is wanted.</summary>
        public ImageSource DisplayImage => IsNotDisplayPlateImage || ThumbnailPlateImage == null ? ThumbnailImage : ThumbnailPlateImage;

        public bool IsShowOverlapLicensePlate
        {
            get => _IsShowOverlapLicensePlate;
            set { _IsShowOverlapLicensePlate = value; OnPropertyChanged(); }
        }

        public bool IsVisibleThumbnailInfo
        {
            get => _IsVisibleThumbnailInfo;
            set { _IsVisibleThumbnailInfo = value; OnPropertyChanged(); }
        }

        public bool IsPositionTopOfInformation
        {
            get => _IsPositionTopOfInformation;
            set { _IsPositionTopOfInformation = value; OnPropertyChanged(); }
        }

        /// <summary>Decodes ThumbnailBase64 and ThumbnailPlateBase64 into the image properties.</summary>
        public void ConvertBitmapImage()
        {
            ThumbnailImage = BaseViewModel.Base64ToImage(ThumbnailBase64);
            ThumbnailPlateImage = string.Equals(ThumbnailPlateBase64, ThumbnailBase64)
                ? ThumbnailImage
                : BaseViewModel.Base64ToImage(ThumbnailPlateBase64);
            OnPropertyChanged(nameof(DisplayImage));
        }

        /// <summary>Copies the fields every search hit has and decodes the image.</summary>
        protected void FillFromResult(ThumbnailItemResult result, string base64Thumbnail)
        {
            SystemType = result.SystemType;
            SourceType = result.SourceType;
            ThumbnailKey = result.ThumbnailKey;
            ThumbnailKeyPlate = result.ThumbnailKeyPlate;
            DegreeOfSimilarity = result.DegreeOfSimilarity;
            ObjectID = result.ObjectID;
            ThumbnailBase64 = base64Thumbnail;
            ThumbnailPlateBase64 = base64Thumbnail;
            Attributes = result.HighScoreAttribute;
            ConvertBitmapImage();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _ThumbnailImage = null;
                _ThumbnailPlateImage = null;
                Attributes = null;
                ThumbnailResponseData = null;
            }
            base.Dispose(disposing);
        }
    }
}
