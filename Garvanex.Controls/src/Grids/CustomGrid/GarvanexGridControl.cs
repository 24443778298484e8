/*
 * Lets a host pass key presses to the grid. CanPerformKeyDown decides whether a key applies, and
 * PerformKeyDown acts on it. Both work only when MainView is a GridView. Navigation keys move the
 * focused row within clamped bounds, Ctrl+A selects all rows, Ctrl+C copies the focused row's
 * text, and Enter reports the focused row. A key that is acted on is marked handled, so the host
 * does not process it again.
 */
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace Garvanex.Controls.Grids.CustomGrid
{
    /// <summary>
    /// Grid control whose keys can be handed in from outside (the host forwards keys of the active view).
    /// </summary>
    public class GarvanexGridControl : GridControl
    {
        /// <summary>
        /// The grid handles navigation, selection and copy keys itself.
        /// </summary>
        public bool CanPerformKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.Home:
                case Keys.End:
                case Keys.Enter:
                    // Navigation keys and Enter count only for a GridView main view; other view
                    // types get no keys.
                    return MainView is GridView;
                case Keys.A:
                case Keys.C:
                    // A and C count only with Ctrl held, as Ctrl+A and Ctrl+C.
                    return e.Control && MainView is GridView;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Moves the focused row (or selects all) as the key says.
        /// </summary>
        public void PerformKeyDown(KeyEventArgs e)
        {
            // Checking CanPerformKeyDown here too means keys that are not handled leave e.Handled
            // unchanged.
            if (!(MainView is GridView view) || !CanPerformKeyDown(e))
                return;

            var count = view.RowCount;
            var focused = view.FocusedRowHandle;
            switch (e.KeyCode)
            {
                case Keys.Up:
                    // Up stops at the first row.
                    view.FocusedRowHandle = focused > 0 ? focused - 1 : 0;
                    break;
                case Keys.Down:
                    // Down stops at the last row, count - 1.
                    view.FocusedRowHandle = focused < count - 1 ? focused + 1 : count - 1;
                    break;
                case Keys.PageUp:
                    // Steps 10 rows up. Example: from row 3, PageUp goes to max(0, -7) = 0.
                    view.FocusedRowHandle = System.Math.Max(0, focused - 10);
                    break;
                case Keys.PageDown:
                    // Steps 10 rows down. Example: with 25 rows and focus on row 20, PageDown goes
                    // to min(24, 30) = 24.
                    view.FocusedRowHandle = System.Math.Min(count - 1, focused + 10);
                    break;
                case Keys.Home:
                    view.FocusedRowHandle = 0;
                    break;
                case Keys.End:
                    view.FocusedRowHandle = count - 1;
                    break;
                case Keys.A:
                    view.SelectAll();
                    break;
                case Keys.C:
                    var row = view.GetFocusedRow();
                    if (row != null)
                        Clipboard.SetText(row.ToString());
                    break;
                case Keys.Enter:
                    // Enter is only passed on when the view is a GarvanexGridView. It passes the
                    // focused row handle read before the switch.
                    if (view is GarvanexGridView garvanexView)
                        garvanexView.RaiseRowDoubleClicked(focused);
                    break;
            }

            // Reached for every key that passed CanPerformKeyDown, even when Enter or Ctrl+C had
            // nothing to act on.
            e.Handled = true;
        }
    }
}
