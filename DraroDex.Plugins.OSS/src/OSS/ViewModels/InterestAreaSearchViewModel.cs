using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class.SearchInterest;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// The region-of-interest filter of the forensic search: for each chosen face, people or
    /// vehicle camera a snapshot on which up to four areas are drawn; a search on that camera
    /// then only finds hits inside the areas.
    /// </summary>
    public class InterestAreaSearchViewModel : ParentFilterControlViewModel
    {
        private ObservableCollection<InterestImage> _Cameras = new ObservableCollection<InterestImage>();
        private InterestImage _SelectedCamera;
        private double _InterestAreaPopupHeight = 600d;

        /// <summary>The camera tree of the search; the chosen cameras of the supported sections appear here.</summary>
        public CameraSearchViewModel CameraSearchModel { get; set; }

        public ObservableCollection<InterestImage> Cameras
        {
            get => _Cameras;
            set { _Cameras = value; OnPropertyChanged(); }
        }

        /// <summary>The camera whose snapshot is shown for drawing; its snapshot is asked of the host the first time.</summary>
        public InterestImage SelectedCamera
        {
            get => _SelectedCamera;
            set
            {
                _SelectedCamera = value;
                if (value != null && value.Snapshot == null)
                {
                    value.Snapshot = LoadSnapshot(value.CameraID);
                }
                OnPropertyChanged();
            }
        }

        public double InterestAreaPopupHeight
        {
            get => _InterestAreaPopupHeight;
            set { _InterestAreaPopupHeight = value; OnPropertyChanged(); }
        }

        /// <summary>Follows the camera choice: chosen face/people/vehicle cameras are listed (and checked), the others unchecked.</summary>
        public void CameraVisibleChange()
        {
            if (CameraSearchModel?.Servers == null)
            {
                return;
            }
            var apps = new[] { SystemType.Face, SystemType.People, SystemType.Vehicle }.Select(t => t.ToString().ToLower()).ToList();
            var cameras = CameraSearchModel.Servers.SelectMany(s => s.CameraInfo).Where(c => c.SupportedApps.Any(apps.Contains)).ToList();
            foreach (var camera in cameras)
            {
                var image = Cameras.FirstOrDefault(c => c.CameraID == camera.CameraId);
                if (image == null)
                {
                    image = new InterestImage { CameraID = camera.CameraId, CameraName = camera.CameraName };
                    Cameras.Add(image);
                }
                image.IsChecked = camera.IsChecked == true;
            }
            foreach (var image in Cameras.Where(c => !cameras.Any(k => k.CameraId == c.CameraID)))
            {
                image.IsChecked = false;
            }
            UpdateFilterState();
        }

        /// <summary>The filter is on while a chosen camera has at least one area.</summary>
        public void UpdateFilterState()
        {
            IsOnFilterItem = Cameras.Any(c => c.IsChecked == true && c.Areas != null && c.Areas.Count > 0);
            OnHandleFilterItemSelectionChanged();
        }

        public void ResetValueToDefault()
        {
            foreach (var camera in Cameras)
            {
                camera.Areas = new System.Collections.Generic.List<DrawArea>();
                camera.DragAreaActiveCell = null;
            }
            IsOnFilterItem = false;
        }

        /// <summary>Keeps the areas of every camera in the preset (only when the preset keeps the cameras).</summary>
        public void AddNewPresetRegionOfInterest(UserPresetData userPreset, bool isIncludeCameras)
        {
            userPreset.InterestAreaSearchPreset = new InterestAreaSearchItemPreset();
            if (!isIncludeCameras)
            {
                return;
            }
            foreach (var camera in Cameras.Where(c => c.Areas != null && c.Areas.Count > 0))
            {
                userPreset.InterestAreaSearchPreset.CameraPresetItems.Add(new CameraPresetItem
                {
                    CameraID = camera.CameraID,
                    IsChecked = camera.IsChecked == true,
                    IsCurrentCamera = camera == SelectedCamera,
                    CaptureMode = camera.RatiosType,
                    DragAreaActiveCell = camera.DragAreaActiveCell,
                    AreaList = camera.Areas.Select(a => new DrawAreaPresetItem
                    {
                        AreaIndex = a.AreaIndex,
                        RectArea = a.RectArea,
                        OriginImageWidth = camera.Snapshot?.PixelWidth ?? 0,
                        OriginImageHeight = camera.Snapshot?.PixelHeight ?? 0
                    }).ToList()
                });
            }
        }

        /// <summary>Puts a preset's areas back on its cameras (only when the preset kept the cameras).</summary>
        public void RestoreInterestAreaSearch(InterestAreaSearchItemPreset preset, string includeCamera)
        {
            ResetValueToDefault();
            if (preset == null || !"yes".Equals(includeCamera))
            {
                return;
            }
            foreach (var item in preset.CameraPresetItems)
            {
                var camera = Cameras.FirstOrDefault(c => c.CameraID == item.CameraID);
                if (camera == null)
                {
                    camera = new InterestImage { CameraID = item.CameraID };
                    Cameras.Add(camera);
                }
                camera.IsChecked = item.IsChecked;
                camera.RatiosType = item.CaptureMode;
                camera.DragAreaActiveCell = item.DragAreaActiveCell;
                camera.Areas = item.AreaList.Select(a => new DrawArea { AreaIndex = a.AreaIndex, RectArea = a.RectArea }).ToList();
                if (item.IsCurrentCamera)
                {
                    SelectedCamera = camera;
                }
            }
            UpdateFilterState();
        }

        /// <summary>Asks the host for a camera's snapshot (base64); null when it has none.</summary>
        private static BitmapSource LoadSnapshot(string cameraId)
        {
            try
            {
                string base64 = string.Empty;
                DraroDexFactory.GetSnapshotImage(cameraId, ref base64);
                if (string.IsNullOrEmpty(base64))
                {
                    return null;
                }
                var image = new BitmapImage();
                using (var stream = new MemoryStream(Convert.FromBase64String(base64)))
                {
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = stream;
                    image.EndInit();
                }
                image.Freeze();
                return image;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }
    }
}
