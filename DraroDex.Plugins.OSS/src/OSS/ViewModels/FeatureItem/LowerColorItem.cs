/*
 * Holds the lower garment's main color and a list of similar colors as bindable state on a
 * FeatureItem. Both setters store the value and raise PropertyChanged on every assignment.
 */
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.ViewModels.FeatureItem

{
    public class LowerColorItem : FeatureItem
    {
        private string _LowerColor;
        public string LowerColor
        {
            get { return _LowerColor; }
            set
            {
                _LowerColor = value;
                OnPropertyChanged(nameof(LowerColor));
            }
        }

        /// <summary>
        /// The list is kept by reference, so changing its contents raises no notice. Only assigning
        /// a new list refreshes bindings.
        /// </summary>
        private List<string> _LowerSimilarColors;
        public List<string> LowerSimilarColors
        {
            get { return _LowerSimilarColors; }
            set
            {
                _LowerSimilarColors = value;
                OnPropertyChanged(nameof(LowerSimilarColors));
            }
        }
        public LowerColorItem()
        {

        }

        #region IDisposable Support

        /// <summary>
        /// Nulls LowerColor through its setter, giving listeners a last change notice, then calls
        /// the base Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            LowerColor = null;
            base.Dispose(disposing);
        }
        #endregion

    }
}
