/*
 * Bundles the settings for one export: the fixed export target plus optional format options,
 * orientation, paper size, fit-to-width page count and grid-line printing.
 */
using System.Drawing.Printing;
using DevExpress.Drawing.Printing;
using DevExpress.XtraPrinting;

namespace Garvanex.Shell.PropertyForms
{
    public class ExportParameters
    {
        public ExportParameters( ExportTarget exportTarget)
        {
            ExportTarget = exportTarget;
        }

        public ExportTarget ExportTarget { get; }

        public ExportOptionsBase ExportOptions { get; set; }

        /// <summary>
        /// Each optional setting is nullable, so a caller can leave it unset.
        /// </summary>
        public bool? Landscape { get; set; }

        public DXPaperKind? PaperKind { get; set; }

        public int? AutoFitToPagesWidth { get; set; }

        public bool? PrintHorzLines { get; set; }

        public bool? PrintVertLines { get; set; }
    }
}
