using System.Collections.Generic;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views
{
    /// <summary>
    /// Adds an "Insert field" entry to an editor's context menu. Each field is a pair of the text
    /// shown in the menu and the placeholder inserted at the caret (for example
    /// "{HTTP_API_PORT}"), which the server replaces with its value.
    /// </summary>
    public static partial class FieldMenu
    {
        /// <summary>
        /// The entry is added each time the menu opens, and left out while the editor is read-only
        /// or there are no fields.
        /// </summary>
        public static void CreateAndAttach(TextEdit edit, ICollection<KeyValuePair<string, string>> fields)
        {
            edit.Properties.BeforeShowMenu += (sender, e) =>
            {
                if (edit.Properties.ReadOnly || fields.Count == 0)
                {
                    return;
                }

                var insertField = new DXSubMenuItem { Caption = Resources.FieldMenu_InsertField, BeginGroup = true };
                foreach (var field in fields)
                {
                    var text = field.Value;
                    insertField.Items.Add(new DXMenuItem(field.Key, (s, a) => InsertText(edit, text, 0)));
                }
                e.Menu.Items.Add(insertField);
            };
        }

        /// <summary>
        /// Puts <paramref name="text"/> in place of the selection, after first removing the
        /// <paramref name="removeBefore"/> characters in front of the caret. The editor takes the
        /// new text as typed, so its value follows.
        /// </summary>
        internal static void InsertText(TextEdit edit, string text, int removeBefore)
        {
            var box = edit.MaskBox;
            if (removeBefore > 0 && box.SelectionStart >= removeBefore)
            {
                box.SelectionStart -= removeBefore;
                box.SelectionLength += removeBefore;
            }
            box.SelectedText = text;
            box.Focus();
        }
    }
}
