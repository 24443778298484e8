using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DraroDex.Plugins.OSS.Views.UserControls
{
    /// <summary>
    /// The people section of the forensic filter column: a row with the on/off switch, and a
    /// popup beside it holding the section's filter.
    /// </summary>
    public partial class SearchPeopleControl : FilterSectionControl
    {
        public delegate void OnHandleGetRenderPositionScreenEventHandler(ref Rect rect);

        /// <summary>Asks the screen for the result area, whose height the popup takes.</summary>
        public event OnHandleGetRenderPositionScreenEventHandler OnHandleGetRenderPositionScreen;

        public SearchPeopleControl()
        {
            InitializeComponent();

        }

        protected override Border SectionRow => BorderPeopleSearch;

        protected override Popup SectionPopup => PeoplePopup;

        protected override Border PopupMarker => BorderCommon;

        protected override double PopupHeight()
        {
            var area = Rect.Empty;
            OnHandleGetRenderPositionScreen?.Invoke(ref area);
            return area.IsEmpty || area.Height < 300 ? 500 : area.Height;
        }

    }
}
