using System;
using System.Linq;

namespace Garvanex.Shell.Views
{
    /// <summary>
    ///     Asks the view showing a table for the texts its searchable columns show, so the table can search them.
    /// </summary>
    public class SearchableEventArgs : EventArgs
    {
        public SearchableRowReader RowReader { get; set; }
    }

    /// <summary>
    ///     Reads the shown text of a table row (by its index in the table's items) in each searchable column.
    /// </summary>
    public class SearchableRowReader
    {
        private readonly Func<int, int, string> _getText;

        public SearchableRowReader(string[] searchableColumnsInfo, Func<int, int, string> getText)
        {
            SearchableColumnsInfo = searchableColumnsInfo;
            _getText = getText;
        }

        /// <summary>
        ///     The names of the searchable columns.
        /// </summary>
        public string[] SearchableColumnsInfo { get; }

        public string GetText(int row, int column) => _getText(row, column);
    }

    public static class SearchHelpers
    {
        /// <summary>
        ///     The words of a search text; empty for a blank text.
        /// </summary>
        public static string[] ParseSearchText(this string searchText) =>
            (searchText ?? string.Empty).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);

        /// <summary>
        ///     A row matches when every word appears (ignoring case) in the text of one of its searchable columns.
        /// </summary>
        public static bool CalculateVisibility(SearchableRowReader rowReader, int row, string[] searchCriteria)
        {
            if (searchCriteria == null || searchCriteria.Length == 0)
            {
                return true;
            }

            var texts = Enumerable.Range(0, rowReader.SearchableColumnsInfo.Length).Select(column => rowReader.GetText(row, column) ?? string.Empty).ToArray();
            return searchCriteria.All(word => texts.Any(text => text.IndexOf(word, StringComparison.CurrentCultureIgnoreCase) >= 0));
        }

        /// <summary>
        ///     A text (for example one shown on a dialog page) matches when it holds every word, ignoring case.
        /// </summary>
        public static bool CalculateVisibility(string text, string[] searchCriteria)
        {
            if (searchCriteria == null || searchCriteria.Length == 0)
            {
                return true;
            }

            return searchCriteria.All(word => (text ?? string.Empty).IndexOf(word, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }
    }
}
