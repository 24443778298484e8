using System.Net;
using System.Text.RegularExpressions;

namespace Garvanex.Shell.Views.Common
{
    /// <summary>
    ///     Turns a plain resource text into the HTML string that banner and page labels (AllowHtmlString) show:
    ///     markup characters are escaped and line breaks become &lt;br&gt;.
    /// </summary>
    public static class UiTextExtensions
    {
        public static string ToUi(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            return Regex.Replace(WebUtility.HtmlEncode(text), @"\r\n|\r|\n", "<br>");
        }
    }
}
