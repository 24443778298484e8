using System.Collections;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;

namespace Garvanex.Controls.Grids.Helpers
{
    /// <summary>
    /// Reads rows and values of a data source the way the grid does.
    /// </summary>
    internal static class DataHelper
    {
        public static IList GetList(object dataSource)
        {
            if (dataSource is IListSource listSource)
                return listSource.GetList();

            return dataSource as IList;
        }

        /// <summary>
        /// Value of a property path ("A.B") of a row; null when a step is missing.
        /// </summary>
        public static object GetValue(object row, string path)
        {
            var value = row;
            foreach (var name in (path ?? string.Empty).Split('.'))
            {
                if (value == null || name.Length == 0)
                    return null;

                var property = TypeDescriptor.GetProperties(value).Find(name, false);
                if (property == null)
                    return null;

                value = property.GetValue(value);
            }

            return value;
        }
    }

    /// <summary>
    /// The visible text of an HTML string (tags removed, entities decoded).
    /// </summary>
    internal static class Html
    {
        private static readonly Regex Tags = new Regex("<[^>]*>", RegexOptions.Compiled);

        public static string ToPlainText(string html)
        {
            return string.IsNullOrEmpty(html) ? html : WebUtility.HtmlDecode(Tags.Replace(html, string.Empty));
        }
    }
}
