using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit.API.Native;

namespace Garvanex.Controls.Helpers
{
    /// <summary>
    /// Ties an editor to the error manager of its view: the editor's error follows its value as the user types.
    /// </summary>
    public static class DxBiningUtils
    {
        public static void SetupErrorProvider(BaseEdit edit, DxPropertyErrorManager errorManager)
        {
            edit.EditValueChanged += (s, e) => errorManager.Refresh();
            errorManager.Refresh();
        }
    }

    /// <summary>
    /// Document range arithmetic for the rich text views.
    /// </summary>
    public static class RichEditHelpers
    {
        /// <summary>
        /// Whether the two ranges share at least one character (an empty range shares one when it lies inside the other).
        /// </summary>
        public static bool Intersects(DocumentRange first, DocumentRange second)
        {
            if (first == null || second == null)
                return false;

            return first.Start.CompareTo(second.End) <= 0 && second.Start.CompareTo(first.End) <= 0
                   && (first.Length == 0 || second.Length == 0 || (first.Start.CompareTo(second.End) < 0 && second.Start.CompareTo(first.End) < 0));
        }
    }
}
