/*
 * Export takes ExportParameters and a caller-supplied Stream, and returns nothing.
 */
using System.IO;
using Garvanex.Shell.PropertyForms;

namespace Garvanex.Shell.Views.TableViews
{
    public interface IExport 
    {
        void Export(ExportParameters parameters, Stream stream);
    }
}
