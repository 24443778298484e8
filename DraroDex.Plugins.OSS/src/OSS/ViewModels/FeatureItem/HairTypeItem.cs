/*
 * Holds a hair type string as bindable state on a FeatureItem. Every assignment raises
 * PropertyChanged, even when the value is unchanged.
 */
namespace DraroDex.Plugins.OSS.ViewModels.FeatureItem
{
    public class HairTypeItem : FeatureItem
    {
        private string _HairType;
        public string HairType
        {
            get { return _HairType; }
            set
            {
                _HairType = value;
                OnPropertyChanged(nameof(HairType));
            }
        }
        public HairTypeItem()
        {

        }

        #region IDisposable Support

        /// <summary>
        /// Resets HairType to null through the setter, so listeners are notified before the base
        /// Dispose runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            HairType = null;
            base.Dispose(disposing);
        }
        #endregion

    }
}
