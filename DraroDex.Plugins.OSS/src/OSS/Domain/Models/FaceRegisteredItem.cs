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

        /// <summary>The name the watchlist lists sort and show.</summary>
        public string FaceName => FullName;

        /// <summary>Gender as shown: the caption of male/female, else as the server sent it.</summary>
        public string GenderDisplay => "male".Equals(Gender, System.StringComparison.OrdinalIgnoreCase) ? Properties.Resources.Male
            : "female".Equals(Gender, System.StringComparison.OrdinalIgnoreCase) ? Properties.Resources.Female
            : (string.IsNullOrEmpty(Gender) ? Properties.Resources.None : Gender);

        public string MatchingStatusDisplay => string.IsNullOrEmpty(MatchingStatus) ? Properties.Resources.None : MatchingStatus;

        public string DeleteTypeDisplay => string.IsNullOrEmpty(DeleteType) ? Properties.Resources.None : DeleteType;

        public string ExpiredDateDisplay => string.IsNullOrEmpty(ExpiredDate) ? Properties.Resources.None : ExpiredDate;

        private string _CopyResult;

        /// <summary>Result code of copying the person to another server (watchlist sync).</summary>
        public string CopyResult
        {
            get => _CopyResult;
            set { _CopyResult = value; OnPropertyChanged(); }
        }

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
