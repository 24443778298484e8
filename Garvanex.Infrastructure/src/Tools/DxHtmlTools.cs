using System;
using System.Drawing;
using System.Globalization;

namespace Garvanex.Infrastructure.Tools
{
    /// <summary>
    /// Builds the HTML-like markup that the grid and label controls draw (b, i, color, size and
    /// image tags).
    /// </summary>
    public static class DxHtmlTools
    {
        public enum SizeKind
        {
            /// <summary>The size is a point size.</summary>
            Absolute,

            /// <summary>The size is added to the current size.</summary>
            Relative
        }

        public enum ImageVerticalAlignment
        {
            Default,
            Top,
            Middle,
            Bottom
        }

        /// <summary>
        /// Escapes the characters the markup gives a meaning, so the text is drawn as it is.
        /// </summary>
        public static string EscapeHtmlTags(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return text ?? string.Empty;

            return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
        }

        public static string Bold(string text)
        {
            return "<b>" + text + "</b>";
        }

        public static string Italize(string text)
        {
            return "<i>" + text + "</i>";
        }

        public static string Color(this string text, Color color)
        {
            return string.Format(CultureInfo.InvariantCulture, "<color={0},{1},{2}>{3}</color>", color.R, color.G, color.B, text);
        }

        public static string Size(string text, int size, SizeKind kind)
        {
            var value = kind == SizeKind.Relative
                ? (size >= 0 ? "+" : "-") + Math.Abs(size).ToString(CultureInfo.InvariantCulture)
                : size.ToString(CultureInfo.InvariantCulture);
            return "<size=" + value + ">" + text + "</size>";
        }

        /// <summary>
        /// Tag that draws the image registered under the name of the image type member.
        /// </summary>
        public static string CreateImageTag(this Enum imageType, ImageVerticalAlignment alignment = ImageVerticalAlignment.Default)
        {
            var tag = "<image=" + imageType;
            if (alignment != ImageVerticalAlignment.Default)
                tag += ";align=" + alignment.ToString().ToLowerInvariant();
            return tag + ">";
        }

        public static string AppendImageTag(string text, Enum imageType, ImageVerticalAlignment alignment = ImageVerticalAlignment.Default)
        {
            return (text ?? string.Empty) + CreateImageTag(imageType, alignment);
        }
    }
}
