/*
 * Holds one related-item thumbnail (a bitmap, its Base64 text and body-region coordinate strings),
 * and groups a people item or a vehicle item under a feature parameter object.
 * RelationThumbnailParam creates only the item that matches the system type given to its
 * constructor, so the other property stays null until it is assigned. The image and the
 * search-by-image flag raise PropertyChanged when set, so bound views refresh. Disposal runs from
 * the parameter object down to whichever items it holds, and the base class cleanup runs after
 * that.
 */
using System;
using System.Windows.Media.Imaging;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.ViewModels.FeatureParam
{
    /// <summary>
    /// Newtonsoft.Json writes only the Base64 string and IsSearchByImage, because the bitmap and
    /// every coordinate string carry JsonIgnore, so a round trip restores just those two values.
    /// </summary>
    public class PeopleRelationThumbnailItem : IDisposable, System.ComponentModel.INotifyPropertyChanged
    {
        private System.Windows.Media.Imaging.BitmapImage _RelationThumbnaiItem;
        private bool _IsSearchByImage;
        /// <summary>
        /// Set by the first Dispose call whatever its argument, so later calls skip the clearing
        /// step.
        /// </summary>
        private bool _DisposedValue;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Callers here pass the name explicitly; with no argument the compiler supplies the
        /// calling member's name.
        /// </summary>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

        protected void OnPropertyChanging([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanging?.Invoke(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
        }

        [Newtonsoft.Json.JsonIgnore]
        public System.Windows.Media.Imaging.BitmapImage RelationThumbnaiItem
        {
            get
            {
                return _RelationThumbnaiItem;
            }

            set
            {
                _RelationThumbnaiItem = value;
                OnPropertyChanged("RelationThumbnaiItem");
            }
        }

        /// <summary>
        /// Plain auto-property, so assigning it raises no change notification.
        /// </summary>
        public string Base64RelationThumbnaiItem { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public string Upperbody1CoordinateX { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public string Upperbody1CoordinateY { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public string Upperbody1Width { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public string Upperbody1Height { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public string Wholebody1CoordinateX { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public string Wholebody1CoordinateY { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public string Wholebody1Width { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public string Wholebody1Height { get; set; }

        public bool IsSearchByImage
        {
            get
            {
                return _IsSearchByImage;
            }

            set
            {
                _IsSearchByImage = value;
                OnPropertyChanged("IsSearchByImage");
            }
        }

        /// <summary>
        /// Starts with no Base64 image and empty upper-body strings; the whole-body strings are
        /// left null.
        /// </summary>
        public PeopleRelationThumbnailItem()
        {
            Base64RelationThumbnaiItem = null;
            Upperbody1CoordinateX = string.Empty;
            Upperbody1CoordinateY = string.Empty;
            Upperbody1Height = string.Empty;
            Upperbody1Width = string.Empty;
        }

        /// <summary>
        /// Puts back the same starting values the constructor sets, leaving the bitmap, the
        /// whole-body strings and IsSearchByImage unchanged.
        /// </summary>
        public void Resetconfig()
        {
            Base64RelationThumbnaiItem = null;
            Upperbody1CoordinateX = string.Empty;
            Upperbody1CoordinateY = string.Empty;
            Upperbody1Height = string.Empty;
            Upperbody1Width = string.Empty;
        }

        protected virtual void Dispose(bool disposing)
        {
            // The non-short-circuit & evaluates both operands, and the clearing runs only on the
            // first call made with disposing true. Setting the bitmap through its property raises
            // PropertyChanged with a null image, so bound views drop it.
            if (!_DisposedValue & disposing)
            {
                Base64RelationThumbnaiItem = null;
                RelationThumbnaiItem = null;
                Upperbody1CoordinateX = null;
                Upperbody1CoordinateY = null;
                Upperbody1Height = null;
                Upperbody1Width = null;
            }

            _DisposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }

    public class RelationThumbnailParam : FeatureParams
    {
        private PeopleRelationThumbnailItem _RelationThumbnailItem1;
        private VehicleRelationThumbnailItem _RelationThumbnailItem2;

        public PeopleRelationThumbnailItem RelationThumbnailItem1
        {
            get { return _RelationThumbnailItem1; }
            // Replacing the item does not dispose the previous one; Dispose releases only the item
            // held at that time.
            set { _RelationThumbnailItem1 = value; OnPropertyChanged("RelationThumbnailItem1"); }
        }

        public VehicleRelationThumbnailItem RelationThumbnailItem2
        {
            get { return _RelationThumbnailItem2; }
            set { _RelationThumbnailItem2 = value; OnPropertyChanged("RelationThumbnailItem2"); }
        }

        /// <summary>
        /// For example, Vehicle leaves RelationThumbnailItem1 null and creates only
        /// RelationThumbnailItem2, and any other system type leaves both null. The fields are set
        /// directly, so no change notification fires during construction.
        /// </summary>
        public RelationThumbnailParam(Constants.SystemType _systemTypeDetect = Constants.SystemType.People) : base()
        {
            switch(_systemTypeDetect)
            {
                case Constants.SystemType.People:
                    _RelationThumbnailItem1 = new PeopleRelationThumbnailItem();
                    break;
                case Constants.SystemType.Vehicle:
                    _RelationThumbnailItem2 = new VehicleRelationThumbnailItem();
                    break;
            }
        }

        /// <summary>
        /// Child items are disposed whether or not disposing is true, and each reference is nulled
        /// so a repeated call skips it; base cleanup runs last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_RelationThumbnailItem1 != null)
            {
                _RelationThumbnailItem1.Dispose();
                _RelationThumbnailItem1 = null;
            }
            if (_RelationThumbnailItem2 != null)
            {
                _RelationThumbnailItem2.Dispose();
                _RelationThumbnailItem2 = null;
            }
            base.Dispose(disposing);
        }
    }
}
