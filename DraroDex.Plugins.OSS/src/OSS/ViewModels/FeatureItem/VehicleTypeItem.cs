/*
 * Holds a vehicle type string as bindable state on a FeatureItem. Each assignment raises
 * PropertyChanged, including repeated or null values.
 */
namespace DraroDex.Plugins.OSS.ViewModels.FeatureItem
{
    public class VehicleTypeItem : FeatureItem
    {
        private string _VehicleType;
        public string VehicleType
        {
            get { return _VehicleType; }
            set
            {
                _VehicleType = value;
                OnPropertyChanged(nameof(VehicleType));
            }
        }
        public VehicleTypeItem()
        {

        }

        #region IDisposable Support

        /// <summary>
        /// Clears VehicleType through the setter, so bindings see null, before the base class
        /// Dispose runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            VehicleType = null;
            base.Dispose(disposing);
        }
        #endregion

    }
}
