using DevExpress.XtraRichEdit;

namespace Garvanex.Controls.Controls
{
    /// <summary>
    /// Rich text control used to show (and, where allowed, edit) logs and templates.
    /// </summary>
    public class GarvanexRichEditViewerControl : RichEditControl
    {
        /// <summary>
        /// The text of the current selection.
        /// </summary>
        public string GetSelectionText()
        {
            return Document.GetText(Document.Selection);
        }
    }
}
