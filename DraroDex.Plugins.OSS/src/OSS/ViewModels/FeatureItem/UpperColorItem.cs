/*
 * Holds the upper garment's main color and a list of similar colors as bindable state on a
 * FeatureItem. Each setter stores its value and raises PropertyChanged on every assignment.
 */
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.ViewModels.FeatureItem
{
    public class UpperColorItem : FeatureItem
    {
        private string _UpperColor;
        public string UpperColor
        {
            get { return _UpperColor; }
            set
            {
                _UpperColor = value;
                OnPropertyChanged(nameof(UpperColor));
            }
        }

        /// <summary>
        /// The list is stored by reference, so in-place edits to it raise no notice. Assign a new
        /// list to refresh bindings.
        /// </summary>
        private List<string> _UpperSimilarColors;
        public List<string> UpperSimilarColors
        {
            get { return _UpperSimilarColors; }
            set
            {
                _UpperSimilarColors = value;
                OnPropertyChanged(nameof(UpperSimilarColors));
            }
        }
        public UpperColorItem()
        {

        }

        #region IDisposable Support

        /// <summary>
        /// Clears UpperColor through its setter, so listeners get a final null notice, then calls
        /// the base Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            UpperColor = null;
            base.Dispose(disposing);
        }
        #endregion

    }
}
