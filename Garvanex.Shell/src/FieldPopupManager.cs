using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;

namespace Garvanex.Shell.Views
{
    /// <summary>
    /// Offers the fields of <see cref="FieldMenu"/> while typing: a '{' typed in a registered
    /// editor opens a list of the fields under the caret, and the one chosen takes the place of
    /// the '{'. Closing the list keeps the '{' as typed.
    /// </summary>
    public class FieldPopupManager
    {
        private readonly Control _owner;
        private readonly ICollection<KeyValuePair<string, string>> _fields;

        private FieldPopupManager(Control owner, ICollection<KeyValuePair<string, string>> fields)
        {
            _owner = owner;
            _fields = fields;
        }

        /// <summary>
        /// The list is shown within <paramref name="owner"/>, the view that holds the editors.
        /// </summary>
        public static FieldPopupManager Create(Control owner, ICollection<KeyValuePair<string, string>> fields)
        {
            return new FieldPopupManager(owner, fields);
        }

        public void Register(TextEdit edit)
        {
            edit.MaskBox.KeyPress += (sender, e) =>
            {
                if (e.KeyChar != '{' || edit.Properties.ReadOnly || _fields.Count == 0)
                {
                    return;
                }

                // Shown after the key is processed, so the '{' is already in the text and can be
                // replaced.
                _owner.BeginInvoke(new Action(() => ShowPopup(edit)));
            };
        }

        private void ShowPopup(TextEdit edit)
        {
            if (_owner.IsDisposed || edit.IsDisposed)
            {
                return;
            }

            var menu = new DXPopupMenu();
            foreach (var field in _fields)
            {
                var text = field.Value;
                menu.Items.Add(new DXMenuItem(field.Key, (s, a) => FieldMenu.InsertText(edit, text, 1)));
            }

            var box = edit.MaskBox;
            var caret = box.GetPositionFromCharIndex(Math.Max(0, box.SelectionStart - 1));
            var location = _owner.PointToClient(box.PointToScreen(new Point(caret.X, box.Height)));
            menu.ShowPopup(_owner, location);
        }
    }
}
