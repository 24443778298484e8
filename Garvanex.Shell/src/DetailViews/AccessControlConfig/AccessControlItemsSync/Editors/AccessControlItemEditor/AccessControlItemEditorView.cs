/*
 * Builds a small form with the current item's editable title and its read-only kind, stacked in a
 * one-column table. BindViewModel writes title edits straight to the view model and takes the kind
 * one way. The whole table is disabled while there is no current item.
 */
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.UserControls;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItemsSync.Editors.AccessControlItemEditor
{
    /// <summary>
    /// Shows an <see cref="AccessControlItemEditorViewModel"/>: the kind and the title of the current item.
    /// </summary>
    public class AccessControlItemEditorView : GarvanexXtraView
    {
        private readonly TableLayoutPanel _table;
        private readonly GarvanexTextBox _title;
        private readonly GarvanexTextBox _kind;

        public AccessControlItemEditorView()
        {
            _table = new TableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1, Padding = new Padding(12) };
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            _title = new GarvanexTextBox { Name = "_title", Caption = Resources.TitleColumn_Caption, AutoSize = true, EditMaximumSize = new Size(300, 0) };
            _kind = new GarvanexTextBox { Name = "_kind", Caption = Resources.Column_Type, AutoSize = true, EditMaximumSize = new Size(300, 0) };
            // The kind is shown only for information; only the title can be edited.
            _kind.Edit.Properties.ReadOnly = true;
            _table.Controls.Add(_title, 0, 0);
            _table.Controls.Add(_kind, 0, 1);
            Controls.Add(_table);
            Name = "AccessControlItemEditorView";
            ViewModelType = typeof(AccessControlItemEditorViewModel);
        }

        protected override void BindViewModel()
        {
            var viewModel = (AccessControlItemEditorViewModel)ViewModel;
            // The converters box the string for the editor and read it back with as, so a
            // non-string value reaches the view model as null. OnPropertyChanged sends each
            // keystroke through the view model's Title setter to the current row.
            ControlBindings.AddBinding(_title.Edit, x => x.EditValue, viewModel, x => x.Title, x => (object)x, x => x as string, DataSourceUpdateMode.OnPropertyChanged);
            // One-way, because Kind has no setter.
            ControlBindings.AddOneWayBinding(_kind.Edit, x => x.EditValue, viewModel, x => x.Kind, x => (object)x);
            // With no current item the table is disabled. Typing is then impossible, where the
            // setter would drop the input anyway.
            ControlBindings.AddOneWayBinding(_table, x => x.Enabled, viewModel, x => x.HasItem);
        }

        protected override void UnbindViewModel()
        {
            // Removes every binding added in BindViewModel, so a later view model starts from
            // none.
            ControlBindings.Clear();
        }
    }
}
