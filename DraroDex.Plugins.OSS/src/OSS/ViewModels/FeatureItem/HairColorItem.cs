/*
 * Holds a hair color string as bindable state on a FeatureItem. The setter raises PropertyChanged
 * on every assignment, including null.
 */
namespace DraroDex.Plugins.OSS.ViewModels.FeatureItem

{
    public class HairColorItem : FeatureItem
    {
        private string _HairColor;
        public string HairColor
        {
            get { return _HairColor; }
            set
            {
                _HairColor = value;
                OnPropertyChanged(nameof(HairColor));
            }
        }
        public HairColorItem()
        {

        }

        #region IDisposable Support

        /// <summary>
        /// Clears HairColor through its setter, which raises a final change notice, before the base
        /// Dispose runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            HairColor = null;
            base.Dispose(disposing);
        }
        #endregion

    }
}
