using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DraroDex.Plugins.OSS.Views
{
    /// <summary>
    /// The licence-plate section of the forensic filter column: a row with the on/off switch, and a
    /// popup beside it holding the section's filter.
    /// </summary>
    public partial class SearchLPRControl : FilterSectionControl
    {

        public SearchLPRControl()
        {
            InitializeComponent();

        }

        protected override Border SectionRow => BorderLPRSearch;

        protected override Popup SectionPopup => LPRFilterPopup;

        protected override Border PopupMarker => BorderCommon;

    }
}
