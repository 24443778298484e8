/*
 * Builds the rule editor rows for a MappingsViewModel. When a view model is bound, one label and
 * one text editor are created per item in a two-column table, and each editor is two-way bound to
 * that item's RuleEditor.Text. The rows are rebuilt on every binding, so the table always follows
 * the items of the view model attached.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Layouts;

namespace Garvanex.Shell.Views.DetailViews.DataSourceProfile
{
    /// <summary>
    /// One row a rule: its caption and the text it finds, in an editor <see cref="EditorWidth"/> wide.
    /// </summary>
    public class MappingsView : GarvanexXtraView
    {
        private readonly GarvanexTableLayoutPanel _table;

        public MappingsView()
        {
            Name = "MappingsView";
            _table = new GarvanexTableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2, Padding = new Padding(10) };
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            Controls.Add(_table);
            AutoScroll = true;
            ViewModelBinding += OnViewModelBinding;
        }

        /// <summary>
        /// Read only while rows are built. Set it before the view model is attached; later changes
        /// do not resize existing editors.
        /// </summary>
        public int EditorWidth { get; set; }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            // Must be a MappingsViewModel, or the cast throws.
            var viewModel = (MappingsViewModel)ViewModel;
            // ToArray copies the controls first because disposing a control removes it from the
            // table. The old rows are cleared this way so that a second binding does not stack new
            // rows under them.
            foreach (var control in _table.Controls.Cast<Control>().ToArray())
                control.Dispose();
            _table.RowCount = viewModel.Items.Count;
            for (var row = 0; row < viewModel.Items.Count; row++)
            {
                var item = viewModel.Items[row];
                // Named after the flag, so each editor has a distinct name.
                var editor = new GarvanexTextEdit { Name = item.Flags.ToString(), Width = EditorWidth };
                _table.Controls.Add(new GarvanexLabel { Text = item.Caption, Anchor = AnchorStyles.Left }, 0, row);
                _table.Controls.Add(editor, 1, row);
                ControlBindings.AddBinding(editor, x => x.EditValue, item.RuleEditor, x => x.Text);
            }
        }
    }
}
