/*
 * Holds a vehicle's main color and a list of similar colors as bindable state on a FeatureItem.
 * Both setters store the value and raise PropertyChanged on every assignment, whether or not it
 * changed.
 */
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.ViewModels.FeatureItem
{
    public class VehicleColorItem : FeatureItem
    {
        private string _VehicleColor;
        public string VehicleColor
        {
            get { return _VehicleColor; }
            set
            {
                _VehicleColor = value;
                OnPropertyChanged(nameof(VehicleColor));
            }
        }

        /// <summary>
        /// The list reference is kept as given, so bound views refresh only when a new list is
        /// assigned, not when items inside the list change.
        /// </summary>
        private List<string> _VehicleSimilarColors;
        public List<string> VehicleSimilarColors
        {
            get { return _VehicleSimilarColors; }
            set
            {
                _VehicleSimilarColors = value;
                OnPropertyChanged(nameof(VehicleSimilarColors));
            }
        }
        public VehicleColorItem()
        {

        }

        #region IDisposable Support

        /// <summary>
        /// Sets VehicleColor to null through its setter, giving listeners one last notice, then
        /// passes the call to the base Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            VehicleColor = null;
            base.Dispose(disposing);
        }
        #endregion

    }
}
