using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.ViewModels;
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;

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
        private bool _IsSelected;
        private bool _IsOpenResearchPopup;
        private double _Width;
        private double _Height;
        private double _WidthPlate;
        private double _HeightPlate;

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

        /// <summary>The AI server (id and address) the hit came from.</summary>
        public string ServerId { get; set; }
        public string ServerIp { get; set; }

        /// <summary>The shot time in UTC, as the server reported it.</summary>
        public DateTime DateToUTC { get; set; }

        /// <summary>True when the host has a demo video for the hit's camera (local mode playback).</summary>
        public bool IsDemoVideo { get; set; }

        /// <summary>The face box in the image, as text, as the server sent it (face and person hits).</summary>
        public string FaceCoordinateXStr { get; set; }
        public string FaceCoordinateYStr { get; set; }
        public string FaceWidthStr { get; set; }
        public string FaceHeightStr { get; set; }

        /// <summary>Position of the hit in the whole result list (0 for the first).</summary>
        public int ItemIndex { get; set; }

        /// <summary>True while the hit is open in the detail window.</summary>
        public bool IsSelected
        {
            get => _IsSelected;
            set { _IsSelected = value; OnPropertyChanged(); }
        }

        /// <summary>True while the research choices of this hit are shown.</summary>
        public bool IsOpenResearchPopup
        {
            get => _IsOpenResearchPopup;
            set { _IsOpenResearchPopup = value; OnPropertyChanged(); }
        }

        /// <summary>Pixel size of the image and of the plate crop; the tile sizes are scaled from them.</summary>
        public double ActualWidth => PixelSize(ThumbnailImage).Width;
        public double ActualHeight => PixelSize(ThumbnailImage).Height;
        public double ActualWidthPlate => PixelSize(ThumbnailPlateImage).Width;
        public double ActualHeightPlate => PixelSize(ThumbnailPlateImage).Height;

        /// <summary>Shown size of the tile (and of its plate crop) at the current zoom.</summary>
        public double Width
        {
            get => _Width;
            set { _Width = value; OnPropertyChanged(); }
        }

        public double Height
        {
            get => _Height;
            set { _Height = value; OnPropertyChanged(); }
        }

        public double WidthPlate
        {
            get => _WidthPlate;
            set { _WidthPlate = value; OnPropertyChanged(); }
        }

        public double HeightPlate
        {
            get => _HeightPlate;
            set { _HeightPlate = value; OnPropertyChanged(); }
        }

        private static System.Windows.Size PixelSize(ImageSource image)
        {
            if (image is BitmapSource bitmap)
            {
                return new System.Windows.Size(bitmap.PixelWidth, bitmap.PixelHeight);
            }
            return image == null ? new System.Windows.Size(0, 0) : new System.Windows.Size(image.Width, image.Height);
        }

        /// <summary>Asks the host to stop the playback opened for this hit.</summary>
        public void ClosePlaybackDetailThumbnailItem()
        {
            DraroDexFactory.ClosePlaybackCB();
        }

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
