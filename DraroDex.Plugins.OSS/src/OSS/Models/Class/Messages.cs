/*
 * Carries one text message together with how it should be laid out: alignment, font weight, font
 * size and four padding values.
 */
using System.Windows;
using DraroDex.Plugins.OSS.Common;
namespace DraroDex.Plugins.OSS.Models.Class
{
    public class Messages
    {
        public string Message { get; set; }
        public Constants.MessageAlignment Alignment { get; set; } = Constants.MessageAlignment.Center;
        public Constants.MessageFontWeight FontWeight { get; set; } = Constants.MessageFontWeight.Normal;
        public int FontSize { get; set; } = 16;
        public int PaddingLeft { get; set; }
        public int PaddingTop { get; set; }
        public int PaddingRight { get; set; }
        public int PaddingBottom { get; set; }
        /// <summary>
        /// The property initializers run first and these parameters then overwrite them. The
        /// parameter defaults repeat the same values (centered, normal weight, size 16, zero
        /// padding), so changing a default in only one of the two places makes the constructor's
        /// value win.
        /// </summary>
        public Messages(string message, Constants.MessageAlignment alignment = Constants.MessageAlignment.Center,
            Constants.MessageFontWeight fontWeight = Constants.MessageFontWeight.Normal, int fontSize = 16,
            int paddingLeft = 0, int paddingTop = 0, int paddingRight = 0, int paddingBottom = 0)
        {
            Message = message;
            Alignment = alignment;
            FontWeight = fontWeight;
            FontSize = fontSize;
            PaddingLeft = paddingLeft;
            PaddingRight = paddingRight;
            PaddingTop = paddingTop;
            PaddingBottom = paddingBottom;
        }
    }
}
