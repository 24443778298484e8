using System;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace Garvanex.Controls.Editors.GlyphSkinnedTextEdit
{
    /// <summary>
    /// Text editor settings for cells that draw HTML text with icons: &lt;image=N&gt; tags take their image from
    /// <see cref="HtmlImages"/>, or from <see cref="StringImageProvider"/> for named images.
    /// </summary>
    public class RepositoryItemGlyphSkinnedTextEdit : RepositoryItemTextEdit
    {
        public DefaultBoolean AllowHtmlDraw { get; set; }

        public ImageCollection HtmlImages { get; set; }

        /// <summary>
        /// Paints the icons in the text colour.
        /// </summary>
        public DefaultBoolean AllowGlyphSkinning { get; set; }

        /// <summary>
        /// Gives the image of a named &lt;image=name&gt; tag; null uses HtmlImages only.
        /// </summary>
        public Func<string, Image> StringImageProvider { get; set; }

        /// <summary>
        /// Writes the edited text to the value at every key press.
        /// </summary>
        public bool IsInstantUpdate { get; set; }
    }
}

namespace Garvanex.Controls.Editors.GlyphSkinnedMemoEdit
{
    /// <summary>
    /// Memo (multi-line) editor settings for HTML text with icons.
    /// </summary>
    public class RepositoryItemGlyphSkinnedMemoEdit : RepositoryItemMemoEdit
    {
        public DefaultBoolean AllowHtmlDraw { get; set; }

        public ImageCollection HtmlImages { get; set; }

        public DefaultBoolean AllowGlyphSkinning { get; set; }

        public Func<string, Image> StringImageProvider { get; set; }
    }
}
