/*
 * Holds a shoe color and a list of similar colors as bindable state on a FeatureItem. Both setters
 * store the value and raise PropertyChanged on every assignment, even when the value is unchanged.
 */
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.ViewModels.FeatureItem
{
    public class ShoesColorItem : FeatureItem
    {
        private string _ShoesColor;
        public string ShoesColor
        {
            get { return _ShoesColor; }
            set
            {
                _ShoesColor = value;
                OnPropertyChanged(nameof(ShoesColor));
            }
        }

        /// <summary>
        /// Only the list reference is held, so bound views refresh when a new list is assigned but
        /// not when the existing list's items change.
        /// </summary>
        private List<string> _ShoesSimilarColors;
        public List<string> ShoesSimilarColors
        {
            get { return _ShoesSimilarColors; }
            set
            {
                _ShoesSimilarColors = value;
                OnPropertyChanged(nameof(ShoesSimilarColors));
            }
        }
        public ShoesColorItem()
        {

        }

        #region IDisposable Support

        /// <summary>
        /// Sets ShoesColor to null through the setter, raising a last change notice, before the
        /// base Dispose runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            ShoesColor = null;
            base.Dispose(disposing);
        }
        #endregion

    }
}
