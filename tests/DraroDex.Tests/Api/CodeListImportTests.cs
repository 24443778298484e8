using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DraroDex.Plugins.OSS.Common.CSVHelper;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.LicensePlateRequest;
using DraroDex.Plugins.OSS.Models.Class;
using Xunit;

namespace DraroDex.Tests.Api
{
    /// <summary>
    /// The OCR code list's CSV import from a file: the file is checked and read as the code
    /// list's base64 CSV, which goes alone to the AI server (genesis_code_csvfile, as
    /// OCRCodeListViewModel.CreateBodyContentRequest builds it for ImportCSV).
    /// </summary>
    [Collection("AIServer")]
    public class CodeListImportTests
    {
        [Fact]
        public void OcrCodeCsvFileEndsUpInTheServersCodeList()
        {
            var file = Path.Combine(Path.GetTempPath(), "ocr-import-" + Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllLines(file, new[] { "ocr_code", "OCR-IMP-1", "OCR-IMP-2" });
            var errors = new List<CSVErrorDetail>();
            string base64 = null;
            int errorRows = 0, rows = 0;
            bool fileError = false;
            CSVHelper.ReadCSVmportFile("genesis", file, ref errors, ref base64, ref errorRows, ref rows, ref fileError);
            File.Delete(file);
            Assert.Empty(errors);

            var api = RequestApi.GetInstance();
            var response = api.SetLicensePlateList(new SetLicensePlateRequest { OCRCodeCSVFile = base64 }, AIServerFixture.Server);

            Assert.Equal("true", response.StatusBody.Status);
            var codes = api.GetLicensePlateList(new GetLicensePlateRequest { AppType = "genesis", ResultFrom = "1", ResultCount = "100" }, AIServerFixture.Server)
                .ResultBody.LicensePlateList.Select(p => p.LicensePlateNumber).ToList();
            Assert.Contains("OCR-IMP-1", codes);
            Assert.Contains("OCR-IMP-2", codes);
        }
    }
}
