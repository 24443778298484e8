using System.Globalization;

namespace Garvanex.Shell.Helpers
{
    public static class TextHelpers
    {
        /// <summary>
        /// A text as the screen shows captions: with its first letter in upper case, as the grids show their
        /// column captions.
        /// </summary>
        public static string ToUi(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            return CultureInfo.CurrentCulture.TextInfo.ToUpper(text[0]) + text.Substring(1);
        }
    }
}
