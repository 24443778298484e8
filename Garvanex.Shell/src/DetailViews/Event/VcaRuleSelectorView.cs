/*
 * Dialog view that lists VcaRule rows in a grid by title, allows a single selection and greys out
 * rows that are not enabled. VcaRule is the plain row type the event view model fills from the
 * server's rule definitions.
 */
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace Garvanex.Shell.Views.DetailViews.Event
{
    public class VcaRuleSelectorView : Garvanex.Shell.Views.Common.GridSelectorViewBase<VcaRule>
    {
        public VcaRuleSelectorView()
        {
            GridViewBinder.AddColumn(c => c.NewTextColumn<VcaRule, string>(Garvanex.Shell.Properties.Resources.TitleColumn_Caption, 200, x => x.Title));

            _gridView.SingleSelect();
            _gridView.RowStyle += View_RowStyle;
        }

        private void View_RowStyle(object sender, RowStyleEventArgs e)
        {
            VcaRule vcaRule = _gridView.GetRow(e.RowHandle) as VcaRule;
            if (vcaRule == null)
            {
                return;
            }

            if (!vcaRule.Enabled)
            {
                e.Appearance.ForeColor = Garvanex.Controls.UiGlobals.DisabledTextColor;
                // HighPriority lets this colour take precedence over the grid's other appearance
                // settings for the row.
                e.HighPriority = true;
            }
        }
    }

    public class VcaRule
    {
        /// <summary>
        /// False for rules the server flags as Unknown; such rows are drawn in the disabled colour.
        /// </summary>
        public bool Enabled { get; set; }
        public string Id { get; set; }
        public string Title { get; set; }
    }
}
