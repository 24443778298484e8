/*
 * Holds a lower garment type string as bindable state on a FeatureItem. Each assignment raises
 * PropertyChanged, even when the value is the same.
 */
namespace DraroDex.Plugins.OSS.ViewModels.FeatureItem
{
    public class LowerTypeItem : FeatureItem
    {
        private string _LowerType;
        public string LowerType
        {
            get { return _LowerType; }
            set
            {
                _LowerType = value;
                OnPropertyChanged(nameof(LowerType));
            }
        }
        public LowerTypeItem()
        {

        }

        #region IDisposable Support

        /// <summary>
        /// Clears LowerType through the setter, so bindings see null, before the base Dispose runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            LowerType = null;
            base.Dispose(disposing);
        }
        #endregion

    }
}
