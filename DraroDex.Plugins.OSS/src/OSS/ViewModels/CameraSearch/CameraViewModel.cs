using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.ViewModels.CameraSearch
{
    /// <summary>
    /// One camera of an AI server in the camera selection tree: its identity, the AI
    /// applications it runs (Capability), those it can search by photo (PhotoSupportedMatching)
    /// and whether it is checked.
    /// </summary>
    public class CameraViewModel : ViewModelBase
    {
        private bool? _IsChecked = false;
        private bool _IsSelected;
        private bool _IsVisible = true;

        public delegate void OnHandleCameraCheckedChangedEventHandler(CameraViewModel camera);

        /// <summary>Raised after IsChecked changes.</summary>
        public event OnHandleCameraCheckedChangedEventHandler OnHandleCameraCheckedChanged;

        public delegate void OnHandleCheckedMapCameraItemWatchlistEventHandler(string cameraId, string srvID, bool value, string multiAIserverName);

        /// <summary>Raised after IsChecked changes, for the watchlist screens' maps.</summary>
        public event OnHandleCheckedMapCameraItemWatchlistEventHandler OnHandleCheckedMapCameraItemWatchlist;

        public string ServerId { get; set; }
        public string ServerName { get; set; }
        public string CameraId { get; set; }
        public string CameraName { get; set; }
        public string CameraIP { get; set; }
        public string CameraModel { get; set; }
        public List<string> Capability { get; set; } = new List<string>();
        public List<string> LocationInfo { get; set; } = new List<string>();
        public List<string> PhotoSupportedMatching { get; set; } = new List<string>();

        /// <summary>The camera's free-text (vlm) detection target as the server reports it; "off" when it has none.</summary>
        public string FreeTextMatching { get; set; }

        /// <summary>True when the camera can be searched by free text.</summary>
        public bool HasFreeTextMatchingFunction => !string.IsNullOrEmpty(FreeTextMatching) && !"off".Equals(FreeTextMatching, System.StringComparison.OrdinalIgnoreCase);

        /// <summary>The AI applications of the camera in lower case.</summary>
        public List<string> SupportedApps => Capability.ConvertAll(c => c.ToLower());

        public bool? IsChecked
        {
            get => _IsChecked;
            set
            {
                if (_IsChecked == value)
                {
                    return;
                }
                _IsChecked = value;
                OnPropertyChanged();
                OnHandleCameraCheckedChanged?.Invoke(this);
                OnHandleCheckedMapCameraItemWatchlist?.Invoke(CameraId, ServerId, value == true, ServerName);
            }
        }

        public bool IsSelected
        {
            get => _IsSelected;
            set { _IsSelected = value; OnPropertyChanged(); }
        }

        /// <summary>False when the camera does not run the application the screen filters on.</summary>
        public bool IsVisible
        {
            get => _IsVisible;
            set { _IsVisible = value; OnPropertyChanged(); }
        }
    }
}
