/*
 * Exposes the id and title of the actions table's current row and refreshes whenever that row
 * changes.
 */
using System;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.Gallaher
{
    /// <summary>
    /// Shows the current action of the Gallagher actions table.
    /// </summary>
    [View(typeof(ActionEditor))]
    public class ActionEditorViewModel : ViewModel
    {
        private readonly ActionsTable _table;

        public ActionEditorViewModel(ActionsTable table)
        {
            _table = table;
            // Id, Title and HasAction are read from the current row on each call. Update makes
            // bound controls read them again.
            _table.CurrentChanged += Table_CurrentChanged;
        }

        public bool HasAction => _table.Current != null;

        public string Id => _table.Current?.Id;

        public string Title => _table.Current?.Title;

        private void Table_CurrentChanged(object sender, EventArgs e)
        {
            Update();
        }
    }
}
