/*
 * Checks the watchlist CSV import. Each test writes its lines to a file in a temporary folder,
 * runs CSVHelper.ReadCSVmportFile through the Import helper, and checks the returned error list,
 * the counters and the base64 payload decoded back to text. The tests cover how "lpr" rows are
 * reduced to five fields, which rows are rejected and reported by line, the one-column "genesis"
 * list, and the captions GetColumnName gives for header names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DraroDex.Plugins.OSS.Common.CSVHelper;
using DraroDex.Plugins.OSS.Models.Class;
using Xunit;

namespace DraroDex.Tests.Plugin
{
    /// <summary>
    /// Import of the plate / code watchlists from CSV (CSVHelper.ReadCSVmportFile): the rows are
    /// checked and the accepted ones are handed to the AI server as base64 CSV.
    /// </summary>
    public class WatchlistCsvTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own folder; the "N"
        /// format writes the GUID as 32 digits without hyphens.
        /// </summary>
        private readonly string _Folder = Path.Combine(Path.GetTempPath(), "draro-csv-" + Guid.NewGuid().ToString("N"));

        public WatchlistCsvTests()
        {
            Directory.CreateDirectory(_Folder);
        }

        public void Dispose()
        {
            // The delete is recursive because the folder still holds the CSV files the tests
            // wrote.
            Directory.Delete(_Folder, true);
        }

        /// <summary>
        /// appType also names the file, so a second Import with the same type in one test
        /// overwrites the first file. The results come back through ref arguments, which start here
        /// as empty or zero values.
        /// </summary>
        private (string Csv, List<CSVErrorDetail> Errors, int ErrorRows, int Rows, bool FileError) Import(string appType, params string[] lines)
        {
            var file = Path.Combine(_Folder, appType + ".csv");
            // Written as UTF-8 without a byte order mark, so the first header name starts with no
            // BOM in front of it.
            File.WriteAllLines(file, lines, new UTF8Encoding(false));
            var errors = new List<CSVErrorDetail>();
            string base64 = null;
            int errorRows = 0, rows = 0;
            bool fileError = false;
            CSVHelper.ReadCSVmportFile(appType, file, ref errors, ref base64, ref errorRows, ref rows, ref fileError);
            // Null only when the importer left base64 unset; otherwise the payload is turned back
            // into the CSV text for comparison.
            var csv = base64 == null ? null : Encoding.UTF8.GetString(Convert.FromBase64String(base64));
            return (csv, errors, errorRows, rows, fileError);
        }

        [Fact]
        public void PlateRowsWithoutAKnownCountryLoseCountryAndState()
        {
            // (The state lists of known countries are read through Utilities, which Mono cannot
            // load; those rows are not exercised here.)
            var result = Import("lpr",
                "license_plate_number,country,issuing_entity,owner_first_name,owner_last_name",
                "\"X,9\",ZZ,Somewhere,Bo,Kim",
                "Z1,,Bavaria,Di,Wu");

            Assert.False(result.FileError);
            Assert.Empty(result.Errors);
            Assert.Equal(2, result.Rows);
            // Environment.NewLine is mapped to \r\n so the expected text holds whether the
            // platform newline is \n or \r\n. Both rows, one with country ZZ and one with none,
            // come out with empty country and issuing entity.
            Assert.Equal(
                "\"X,9\",,,Bo,Kim\r\n" +   // a quoted comma stays inside its field
                "Z1,,,Di,Wu\r\n",
                result.Csv.Replace(Environment.NewLine, "\r\n"));
        }

        [Fact]
        public void WideLayoutTakesTheOwnerFromItsOwnColumns()
        {
            var result = Import("lpr",
                "plate,a,b,c,d,e,first,last,g",
                "P1,US,x,y,z,w,Eve,Ray,1");

            Assert.Empty(result.Errors);
            // Nine columns: the plate comes from the first column and the owner from the seventh
            // and eighth ("first", "last"); the given country US does not reach the output either.
            Assert.Equal("P1,,,Eve,Ray", result.Csv.TrimEnd());
        }

        [Fact]
        public void BadPlateRowsAreReportedByLineAndStopTheExport()
        {
            var result = Import("lpr",
                "license_plate_number,country,issuing_entity,owner_first_name,owner_last_name",
                "OK1,,,A,B",
                ",,,C,D",
                new string('9', 33) + ",,,E,F",
                "OK2,,," + new string('n', 257) + ",G");

            Assert.Equal(new[] { 3, 4, 5 }, result.Errors.ConvertAll(e => e.LineNumber));
            Assert.Equal(3, result.ErrorRows);
            // Only OK1 is written; none of the rejected rows appear, including OK2, whose first
            // name is too long.
            Assert.Equal("OK1,,,A,B", result.Csv.TrimEnd());
        }

        [Fact]
        public void CodeListNeedsOneColumnAndCodesOfAtMost32Characters()
        {
            var good = Import("genesis", "ocr_code", "C-1", "\"C,2\"");
            Assert.Empty(good.Errors);
            Assert.Equal(2, good.Rows);
            Assert.Equal("C-1\r\n\"C,2\"\r\n", good.Csv.Replace(Environment.NewLine, "\r\n"));

            var bad = Import("genesis", "ocr_code", new string('c', 33), "C-3");
            Assert.Single(bad.Errors);
            Assert.Equal(2, bad.Errors[0].LineNumber);
            Assert.Equal(string.Empty, bad.Csv);
        }

        [Fact]
        public void ExportedHeaderIsShownWithTheColumnCaptions()
        {
            // Five header names come back as five comma-separated captions, none of them the raw
            // name; a name without a caption, code_x, is returned unchanged.
            var plates = CSVHelper.GetColumnName("license_plate_number,country,issuing_entity,owner_first_name,owner_last_name");
            Assert.Equal(5, plates.Split(',').Length);
            Assert.DoesNotContain("license_plate_number", plates);

            Assert.Equal("code_x", CSVHelper.GetColumnName("code_x"));
        }
    }
}
