using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.ViewModels;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem
{
    /// <summary>
    /// Selectable analytics event. Changing its check state notifies both the view and any
    /// subscriber that tracks the overall selection.
    /// </summary>
    public class VCAAlarmEventItem : ViewModelBase
    {
        private string _VCAIdentifer;
        private string _CameraModel;
        private string _VCAName;
        private bool _IsCheckedEvent;

        public event OnHandleSelectionChangedEventHandler OnHandleSelectionChanged;

        /// <summary>
        /// Gets or sets the type of the alarm.
        /// </summary>
        /// <value>The type of the alarm.</value>
        public SystemType AlarmType { get; set; }

        /// <summary>
        /// Gets or sets the VCA identifer.
        /// </summary>
        /// <value>The VCA identifer.</value>
        public string VCAIdentifer
        {
            // VCAIdentifer and CameraModel raise no change notice, so set them before the item is
            // bound.
            get
            {
                return _VCAIdentifer;
            }
            set
            {
                _VCAIdentifer = value;
            }
        }

        /// <summary>
        /// Gets or sets the camera model.
        /// </summary>
        /// <value>The camera model.</value>
        public string CameraModel
        {
            get
            {
                return _CameraModel;
            }
            set
            {
                _CameraModel = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the VCA.
        /// </summary>
        /// <value>The type of the VCA.</value>
        public string VCAType { get; set; }

        /// <summary>
        /// Gets or sets the VCA name.
        /// </summary>
        /// <value>The VCA name.</value>
        public string VCAName
        {
            get
            {
                return _VCAName;
            }
            set
            {
                _VCAName = value;
                OnPropertyChanged("EventItemName");
            }
        }

        public bool IsCheckedEvent
        {
            get
            {
                return _IsCheckedEvent;
            }
            // The selection event fires on every assignment, even when the value is unchanged, and
            // after the property notice. Handlers therefore read the new value, but may run more
            // than once for one logical change.
            set
            {
                _IsCheckedEvent = value;
                OnPropertyChanged("IsCheckedEvent");
                OnHandleSelectionChanged?.Invoke();
            }
        }

        public delegate void OnHandleSelectionChangedEventHandler();
    }
}
