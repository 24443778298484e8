using DraroDex.Plugins.OSS.ViewModels;
using System.Collections.Generic;
using System.Windows.Media;

namespace DraroDex.Plugins.OSS.Domain.Models
{
    /// <summary>
    /// One person of a face watchlist (a face matching list entry of an AI server) as shown in
    /// the watchlist screens: the person's data, the registered face images and the selection.
    /// </summary>
    public class FaceRegisteredItem : ViewModelBase
    {
        private bool _IsSelected;
        private bool _IsSelectToCopy;
        private string _Base64FaceImage;
        private ImageSource _FaceImage;

        public string ServerName { get; set; }
        public string MatchingListId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Gender { get; set; }
        public string Age { get; set; }
        public string Category { get; set; }
        public string MatchingStatus { get; set; }
        public string Similarity { get; set; }
        public string Remarks { get; set; }
        public string ExpiredDate { get; set; }
        public string DeleteType { get; set; }
        public List<FaceImageIdItem> ImageIdList { get; set; } = new List<FaceImageIdItem>();

        public string FullName => string.Join(" ", new[] { FirstName, LastName }).Trim();

        /// <summary>The representative face image (base64) and its decoded image.</summary>
        public string Base64FaceImage
        {
            get => _Base64FaceImage;
            set
            {
                _Base64FaceImage = value;
                FaceImage = BaseViewModel.Base64ToImage(value);
                OnPropertyChanged();
            }
        }

        public ImageSource FaceImage
        {
            get => _FaceImage;
            private set { _FaceImage = value; OnPropertyChanged(); }
        }

        public bool IsSelected
        {
            get => _IsSelected;
            set { _IsSelected = value; OnPropertyChanged(); }
        }

        public bool IsSelectToCopy
        {
            get => _IsSelectToCopy;
            set { _IsSelectToCopy = value; OnPropertyChanged(); }
        }
    }
}
