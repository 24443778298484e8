using System;
using System.Collections.Generic;
using System.Linq;
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Models.Class;

namespace DraroDex.Plugins.OSS.Views
{
    /// <summary>
    /// The message box shown when a watchlist CSV import has invalid rows: the summary, then one
    /// line per invalid cell (line number, column and reason).
    /// </summary>
    public class CSVNoticeMessageBox : MessageBoxView
    {
        public CSVNoticeMessageBox(string message, List<CSVErrorDetail> errorDetails, string title, Constants.MessageLayoutType layoutType, bool warning, string headerText)
            : base(message, title, layoutType, FormatDetails(errorDetails), warning, headerText)
        {
        }

        private static string FormatDetails(List<CSVErrorDetail> errorDetails)
        {
            if (errorDetails == null || errorDetails.Count == 0)
            {
                return null;
            }
            return string.Join(Environment.NewLine, errorDetails.Select(x => string.Format("{0} ({1}) {2}: {3}", x.CSVFileName, x.LineNumber, x.ColumnName, x.ErrorDetail)));
        }
    }
}
