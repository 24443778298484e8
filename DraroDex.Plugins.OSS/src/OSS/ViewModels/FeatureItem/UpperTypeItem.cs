/*
 * Holds an upper garment type string as bindable state on a FeatureItem. The setter raises
 * PropertyChanged on each assignment, even an unchanged one.
 */
namespace DraroDex.Plugins.OSS.ViewModels.FeatureItem
{
    public class UpperTypeItem : FeatureItem
    {
        private string _UpperType;
        public string UpperType
        {
            get { return _UpperType; }
            set
            {
                _UpperType = value;
                OnPropertyChanged(nameof(UpperType));
            }
        }
        public UpperTypeItem()
        {

        }

        #region IDisposable Support

        /// <summary>
        /// Nulls UpperType through the setter, notifying bindings, before the base Dispose runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            UpperType = null;
            base.Dispose(disposing);
        }
        #endregion

    }
}
