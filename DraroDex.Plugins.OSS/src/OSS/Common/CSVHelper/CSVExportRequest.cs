/*
 * Holds three static GetLicensePlateRequest fields that every caller in the process shares; they
 * stay null until something assigns them.
 */
using DraroDex.Plugins.OSS.Domain.Request.LicensePlateRequest;

namespace DraroDex.Plugins.OSS.Common.CSVHelper
{
    public class CSVExportRequest
    {
        public static GetLicensePlateRequest LicensePlateRequest;
        public static GetLicensePlateRequest OCRRequest;
        public static GetLicensePlateRequest ContainerRequest;
    }
}
