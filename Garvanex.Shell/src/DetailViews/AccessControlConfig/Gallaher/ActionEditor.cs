/*
 * Builds a form with the current action's title and id, both read-only, in a one-column table.
 * BindViewModel binds both fields one way and hides the whole editor while no action is current.
 */
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.UserControls;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.Gallaher
{
    /// <summary>
    /// Shows an <see cref="ActionEditorViewModel"/>: title and id of the current Gallagher action.
    /// </summary>
    public class ActionEditor : GarvanexXtraView
    {
        private readonly TableLayoutPanel _table;
        private readonly GarvanexTextBox _title;
        private readonly GarvanexTextBox _id;

        public ActionEditor()
        {
            _table = new TableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1, Padding = new Padding(12) };
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            _title = new GarvanexTextBox { Name = "_title", Caption = Resources.TitleColumn_Caption, AutoSize = true, EditMaximumSize = new Size(300, 0) };
            _id = new GarvanexTextBox { Name = "_id", Caption = Resources.Table_Column_Code, AutoSize = true, EditMaximumSize = new Size(300, 0) };
            // Both fields are read-only because the page only shows what the server reports.
            _title.Edit.Properties.ReadOnly = true;
            _id.Edit.Properties.ReadOnly = true;
            _table.Controls.Add(_title, 0, 0);
            _table.Controls.Add(_id, 0, 1);
            Controls.Add(_table);
            Name = "ActionEditor";
            ViewModelType = typeof(ActionEditorViewModel);
        }

        protected override void BindViewModel()
        {
            var viewModel = (ActionEditorViewModel)ViewModel;
            // One-way bindings, since the view model offers no setters.
            ControlBindings.AddOneWayBinding(_title.Edit, x => x.EditValue, viewModel, x => x.Title, x => (object)x);
            ControlBindings.AddOneWayBinding(_id.Edit, x => x.EditValue, viewModel, x => x.Id, x => (object)x);
            // The whole editor is hidden, not just disabled, while the table has no current
            // action.
            ControlBindings.AddOneWayBinding(this, x => x.Visible, viewModel, x => x.HasAction);
        }

        protected override void UnbindViewModel()
        {
            // Removes the bindings, so the editor no longer follows the old view model.
            ControlBindings.Clear();
        }
    }
}
