/*
 * Holds one error found in a CSV file, located by file name, line number and column name, with its
 * description.
 */
namespace DraroDex.Plugins.OSS.Models.Class
{
    public class CSVErrorDetail
    {
        public string CSVFileName { get; set; }
        public int LineNumber { get; set; }
        public string ColumnName { get; set; }
        public string ErrorDetail { get; set; }
    }
}
