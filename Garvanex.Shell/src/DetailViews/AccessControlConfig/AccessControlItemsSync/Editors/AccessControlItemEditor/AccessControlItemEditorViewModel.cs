/*
 * Exposes the kind and title of the grid's current row to the editor page, reading them live from
 * the parent dialog's table. Setting Title writes straight to that row and refreshes the row, the
 * dialog and this view model. Every change of the current row triggers a refresh.
 */
using System;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItemsSync.Grids;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItemsSync.Editors.AccessControlItemEditor
{
    /// <summary>
    /// Details of the dialog's current item: its kind and the title it gets, written to the row as
    /// it is typed.
    /// </summary>
    public class AccessControlItemEditorViewModel : ChangeableViewModel
    {
        private readonly MultipleAccessControlItemsViewModel _parent;

        public AccessControlItemEditorViewModel(MultipleAccessControlItemsViewModel parent)
        {
            _parent = parent;
            // Each change of the current row calls Update, so HasItem, Kind and Title are read
            // again from the new row.
            _parent.AccessControlItemsTable.CurrentChanged += AccessControlItemsTable_CurrentChanged;
        }

        private AccessControlItemGridItem Current => _parent.AccessControlItemsTable.Current;

        public bool HasItem => Current != null;

        public string Kind => Current?.Kind;

        public string Title
        {
            get => Current?.Title;
            set
            {
                // An unchanged value returns early, so re-binding the same text does not mark the
                // row. With no current row the value is dropped.
                if (Current == null || Current.Title == value)
                    return;

                // The row is updated first, then the dialog recomputes its state, such as Apply's
                // changed check, and finally this view model refreshes.
                Current.Title = value;
                Current.Update();
                _parent.UpdateState();
                Update();
            }
        }

        private void AccessControlItemsTable_CurrentChanged(object sender, EventArgs e)
        {
            Update();
        }
    }
}
