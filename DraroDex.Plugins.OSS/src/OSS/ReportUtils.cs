/*
 * Turns result lists into files. WriteCSV quotes and joins rows. Both HTML writers build a
 * numbered results table and pass it to WriteHtml, which adds the page head and a key-value header
 * table and then writes the file. Cell encodes text and ImageTag embeds base64 PNG data as an
 * inline image. The two public Create helpers build fragments that callers place into header
 * values, which WriteHtml inserts as markup. Null lists and dictionaries produce empty tables.
 */
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace DraroDex.Plugins.OSS
{
    /// <summary>
    /// Writes the result exports: CSV of the alarm list and HTML reports of the alarms and of
    /// the recording-search thumbnails (a header table, then one row per result with its image
    /// embedded as base64), and the small HTML pieces the filter summaries use.
    /// </summary>
    public static class ReportUtils
    {
        /// <summary>
        /// A fixed pattern used with InvariantCulture, so every locale gets the same output: year
        /// first, 24-hour clock.
        /// </summary>
        private const string DateFormat = "yyyy/MM/dd HH:mm:ss";

        /// <summary>Writes a UTF-8 (with BOM) CSV file; fields with commas, quotes or line breaks are quoted.</summary>
        public static void WriteCSV(string fileName, List<string> columnNames, List<List<string>> rows)
        {
            var builder = new StringBuilder();
            // columnNames must not be null. Rows may be null, which gives a header-only file.
            builder.AppendLine(string.Join(",", columnNames.Select(QuoteCsv)));
            foreach (var row in rows ?? new List<List<string>>())
            {
                // Rows may differ in length. Each row is written with as many fields as it holds.
                builder.AppendLine(string.Join(",", row.Select(QuoteCsv)));
            }
            // The true argument makes the encoder write a byte order mark at the start of the
            // file.
            File.WriteAllText(fileName, builder.ToString(), new UTF8Encoding(true));
        }

        /// <summary>Writes the alarm results as an HTML report.</summary>
        public static void WriteEventAsHtml(string fileName, Dictionary<string, string> headerInformation, IEnumerable<AlarmItemViewModel> alarms)
        {
            var body = new StringBuilder();
            body.AppendLine("<table class=\"results\"><tr><th>#</th><th>Date</th><th>Camera</th><th>Event</th><th>Details</th><th>Image</th></tr>");
            // Row numbers start at 1 and count only the rows written.
            var index = 1;
            // An alarm whose BitmapDetection is null, or is not a BitmapImage, gets an empty image
            // cell.
            foreach (var alarm in alarms ?? Enumerable.Empty<AlarmItemViewModel>())
            {
                body.Append("<tr>")
                    .Append(Cell(index++.ToString(CultureInfo.InvariantCulture)))
                    .Append(Cell(alarm.DateItem.ToString(DateFormat, CultureInfo.InvariantCulture)))
                    .Append(Cell(alarm.CameraInfo?.CameraName))
                    .Append(Cell(alarm.EventName))
                    .Append(Cell(alarm.Details))
                    .Append("<td>").Append(ImageTag(ImageToBase64(alarm.BitmapDetection))).Append("</td>")
                    .AppendLine("</tr>");
            }
            body.AppendLine("</table>");
            WriteHtml(fileName, headerInformation, body.ToString());
        }

        /// <summary>Writes the recording-search thumbnails as an HTML report.</summary>
        public static void WriteRecordedThumbnailAsHtml(string fileName, Dictionary<string, string> headerInformation, IEnumerable<ThumbnailSearchItem> items)
        {
            var body = new StringBuilder();
            body.AppendLine("<table class=\"results\"><tr><th>#</th><th>Date</th><th>Camera</th><th>Type</th><th>Image</th></tr>");
            var index = 1;
            // Each search item contributes all of its thumbnails to one numbered list, and an item
            // with a null list adds none. Example: items holding 2 and 3 thumbnails give rows 1 to
            // 5.
            foreach (var thumbnail in (items ?? Enumerable.Empty<ThumbnailSearchItem>()).SelectMany(i => i.ListThumbnail ?? new System.Collections.ObjectModel.ObservableCollection<BaseThumbnail>()))
            {
                body.Append("<tr>")
                    .Append(Cell(index++.ToString(CultureInfo.InvariantCulture)))
                    .Append(Cell(thumbnail.DateThumbnailItem.ToString(DateFormat, CultureInfo.InvariantCulture)))
                    .Append(Cell(thumbnail.CameraInfo?.CameraName))
                    .Append(Cell(thumbnail.SourceType))
                    .Append("<td>").Append(ImageTag(thumbnail.ThumbnailBase64)).Append("</td>")
                    .AppendLine("</tr>");
            }
            body.AppendLine("</table>");
            WriteHtml(fileName, headerInformation, body.ToString());
        }

        /// <summary>A colour swatch for a filter summary; excluded colours are struck through.</summary>
        public static string CreateHtmlImageColor(string colorName, bool isExcluded, bool isVehicle = false)
        {
            // The colour name is lower-cased and HTML-encoded, then used as both the CSS
            // background and the tooltip. The swatch shows a colour only when the name is one CSS
            // understands.
            var color = WebUtility.HtmlEncode((colorName ?? string.Empty).ToLower());
            // Vehicle swatches are 18 px wide and the others 14 px, and all of them are 14 px
            // high.
            var style = $"display:inline-block;width:{(isVehicle ? 18 : 14)}px;height:14px;border:1px solid #808080;background:{color};";
            var title = isExcluded ? $"not {color}" : color;
            return $"<span title=\"{title}\" style=\"{style}{(isExcluded ? "text-decoration:line-through;opacity:0.5;" : string.Empty)}\"></span>";
        }

        /// <summary>The filter's search image (base64) as a small inline image.</summary>
        public static string CreateFaceFilterImage(string base64Image)
        {
            // Null or empty input yields an empty string, so the summary shows nothing. The data
            // URI always declares PNG.
            return string.IsNullOrEmpty(base64Image) ? string.Empty : $"<img style=\"max-width:64px;max-height:64px\" src=\"data:image/png;base64,{base64Image}\"/>";
        }

        private static void WriteHtml(string fileName, Dictionary<string, string> headerInformation, string body)
        {
            var html = new StringBuilder();
            // No byte order mark is written for HTML. The meta tag declares UTF-8 instead.
            html.AppendLine("<!DOCTYPE html><html><head><meta charset=\"utf-8\"/><title>DraroDex</title>");
            html.AppendLine("<style>table{border-collapse:collapse}td,th{border:1px solid #a0a0a0;padding:4px;vertical-align:top}</style></head><body>");
            html.AppendLine("<table class=\"header\">");
            // Keys are encoded but values are not. Each Environment.NewLine in a value becomes a
            // line break, while a lone "\n" is left as is.
            foreach (var pair in headerInformation ?? new Dictionary<string, string>())
            {
                // Values may hold HTML pieces (colour swatches, images) made by this class.
                html.Append("<tr><th>").Append(WebUtility.HtmlEncode(pair.Key)).Append("</th><td>")
                    .Append((pair.Value ?? string.Empty).Replace(Environment.NewLine, "<br/>")).AppendLine("</td></tr>");
            }
            html.AppendLine("</table><br/>");
            html.Append(body);
            html.AppendLine("</body></html>");
            File.WriteAllText(fileName, html.ToString(), new UTF8Encoding(false));
        }

        private static string Cell(string text)
        {
            // Encoding runs before the replacement, so the inserted <br/> tags stay markup while
            // text such as "<b>" shows literally.
            return "<td>" + WebUtility.HtmlEncode(text ?? string.Empty).Replace("\n", "<br/>") + "</td>";
        }

        private static string ImageTag(string base64)
        {
            // The display is capped at 160 by 120 px. The embedded data keeps its full size.
            return string.IsNullOrEmpty(base64) ? string.Empty : $"<img style=\"max-width:160px;max-height:120px\" src=\"data:image/png;base64,{base64}\"/>";
        }

        private static string ImageToBase64(System.Windows.Media.ImageSource image)
        {
            // Null and any ImageSource that is not a BitmapImage yield null, which leads to an
            // empty image cell.
            return image is System.Windows.Media.Imaging.BitmapImage bitmap
                ? BaseViewModel.ToBase64String(bitmap, System.Drawing.Imaging.ImageFormat.Png)
                : null;
        }

        private static string QuoteCsv(string value)
        {
            var text = value ?? string.Empty;
            // Example: He said "hi", ok is written as "He said ""hi"", ok". Text without commas,
            // quotes or line breaks is written unchanged.
            return text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + text.Replace("\"", "\"\"") + "\"" : text;
        }
    }
}
