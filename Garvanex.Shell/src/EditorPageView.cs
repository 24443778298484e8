using System.Collections;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;

namespace Garvanex.Shell.Views
{
    /// <summary>
    /// A page built in code: its editors one under the other, and its command buttons below them.
    /// Derived pages add the editors and bind them.
    /// </summary>
    public abstract class EditorPageView : GarvanexXtraView
    {
        private readonly GarvanexTableLayoutPanel _table;
        private readonly GarvanexFlowLayoutPanel _commands;

        protected EditorPageView()
        {
            _table = new GarvanexTableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1, Name = "_table" };
            _commands = new GarvanexFlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Name = "_commands" };
            // The last control added docks first, so the editors come above the buttons.
            Controls.Add(_commands);
            Controls.Add(_table);
        }

        protected GarvanexTextBox AddTextBox(string caption)
        {
            return AddEditor(new GarvanexTextBox { Caption = caption });
        }

        /// <summary>
        /// A drop-down over <see cref="Garvanex.Infrastructure.Utililities.ILookupEntry"/> items.
        /// </summary>
        protected GarvanexLookupEditBox2 AddLookup(string caption, IList entries)
        {
            var lookup = AddEditor(new GarvanexLookupEditBox2 { Caption = caption });
            lookup.LookUpEdit.Properties.DefaultUi();
            lookup.LookUpEdit.Properties.FormatForLookupEntry();
            lookup.LookUpEdit.Properties.DataSource = entries;
            return lookup;
        }

        protected GarvanexCheckBox AddCheckBox(string caption)
        {
            var checkBox = AddEditor(new GarvanexCheckBox());
            checkBox.CheckEdit.Properties.Caption = caption;
            return checkBox;
        }

        protected GarvanexDateTimeEdit AddDateTimeEdit()
        {
            return AddEditor(new GarvanexDateTimeEdit());
        }

        protected GarvanexSimpleButton AddButton(string text)
        {
            var button = new GarvanexSimpleButton { Text = text, AutoSize = true };
            _commands.Controls.Add(button);
            return button;
        }

        protected T AddEditor<T>(T editor) where T : Control
        {
            editor.Dock = DockStyle.Fill;
            // The row takes the editor's own height (caption and field) rather than a default size.
            editor.AutoSize = true;
            _table.RowCount++;
            _table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            _table.Controls.Add(editor, 0, _table.RowCount - 1);
            return editor;
        }
    }
}
