using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Garvanex.Views
{
    public static class Tools
    {
        /// <summary>
        /// The texts a user sees on a view (labels, buttons, check box captions, edited texts), hidden pages included, passwords left out, for
        /// finding the page that holds a searched word.
        /// </summary>
        public static IEnumerable<string> GetSearchableText(this Control control)
        {
            if (control == null)
                yield break;

            var isPassword = control is TextEdit edit && (edit.Properties.UseSystemPasswordChar || edit.Properties.PasswordChar != '\0');
            if ((control is BaseEdit || control is Label || control is ButtonBase) && !isPassword && !string.IsNullOrEmpty(control.Text))
                yield return control.Text;

            foreach (Control child in control.Controls)
            {
                foreach (var text in GetSearchableText(child))
                    yield return text;
            }
        }
    }
}
