/*
 * Serializable view model for one map entry in the camera search. It holds a name, an ID, the
 * camera items on that map and a three-state check value, and it reports each assignment of that
 * value through property change notification and two events.
 */
using DraroDex.Plugins.OSS.Models.Class;
using System;
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.ViewModels.CameraSearch
{
    [Serializable]
    public class MapItemViewModel : ViewModelBase
    {
        /// <summary>
        /// The events' backing fields are excluded from serialization, so subscribers are not
        /// serialized along with the item.
        /// </summary>
        [field: NonSerialized]
        public event OnCheckedChangeMapItemEventHandler OnCheckedChangeMapItem;
        public delegate void OnCheckedChangeMapItemEventHandler(string mapItemID, bool? state);
        [field: NonSerialized]
        public event OnCheckedChangeMapItemMenuEventHandler OnCheckedChangeMapItemMenu;
        public delegate void OnCheckedChangeMapItemMenuEventHandler(bool? isChecked, string mapItemID);

        private string _Name;
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
                OnPropertyChanged("Name");
            }
        }

        private bool? _IsChecked;
        public bool? IsChecked
        {
            get
            {
                return _IsChecked;
            }
            set
            {
                // Every assignment notifies, even when the value is unchanged. PropertyChanged
                // comes first, then both events carry the same ID and state in opposite argument
                // order.
                _IsChecked = value;
                OnPropertyChanged("IsChecked");
                OnCheckedChangeMapItem?.Invoke(MapItemID, _IsChecked);
                OnCheckedChangeMapItemMenu?.Invoke(_IsChecked, MapItemID);
            }
        }

        public string MapItemID { get; set; }
        public List<MapCameraItem> CameraItems { get; set; }

        public MapItemViewModel()
        {
            if (CameraItems == null)
            {
                CameraItems = new List<MapCameraItem>();
            }
        }
    }

}
