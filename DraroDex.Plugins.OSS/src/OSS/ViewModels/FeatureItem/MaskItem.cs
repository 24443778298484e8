/*
 * Holds a mask type string as bindable state on a FeatureItem. The setter raises PropertyChanged
 * on every assignment.
 */
namespace DraroDex.Plugins.OSS.ViewModels.FeatureItem
{
    public class MaskItem : FeatureItem
    {
        private string _MaskType;
        public string MaskType
        {
            get { return _MaskType; }
            set
            {
                _MaskType = value;
                OnPropertyChanged(nameof(MaskType));
            }
        }
        public MaskItem()
        {

        }

        #region IDisposable Support

        /// <summary>
        /// Clears MaskType through its setter, so listeners see one final null, then hands off to
        /// the base Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            MaskType = null;
            base.Dispose(disposing);
        }
        #endregion

    }
}
