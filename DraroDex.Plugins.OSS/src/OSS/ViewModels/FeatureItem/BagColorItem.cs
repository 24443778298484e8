/*
 * Holds a bag's main color and a list of similar colors as bindable state on a FeatureItem. Each
 * setter stores the value and raises PropertyChanged on every assignment, even when the value is
 * unchanged.
 */
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.ViewModels.FeatureItem
{
    public class BagColorItem : FeatureItem
    {
        private string _BagColor;
        public string BagColor
        {
            get { return _BagColor; }
            set
            {
                _BagColor = value;
                OnPropertyChanged(nameof(BagColor));
            }
        }

        /// <summary>
        /// The list reference is stored as given, so bound views are notified only when a new list
        /// is assigned, not when items are added to or removed from it.
        /// </summary>
        private List<string> _BagSimilarColors;
        public List<string> BagSimilarColors
        {
            get { return _BagSimilarColors; }
            set
            {
                _BagSimilarColors = value;
                OnPropertyChanged(nameof(BagSimilarColors));
            }
        }
        public BagColorItem()
        {

        }

        #region IDisposable Support

        /// <summary>
        /// Sets BagColor to null through its setter, so listeners get one last change notice, then
        /// passes the call to the base Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            BagColor = null;
            base.Dispose(disposing);
        }
        #endregion

    }
}
