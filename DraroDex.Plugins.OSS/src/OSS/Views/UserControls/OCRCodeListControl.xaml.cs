/*
 * Hosts the OCR code list of one AI server. The view model is built for that single server name,
 * linked to the camera and group models, opened with that server selected and disposed on
 * Unloaded. Search reads from the server on a worker thread. Import checks a CSV locally and sends
 * it only when every row passes, then searches again. Export fetches the server's CSV for the
 * stored OCR request and saves it.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Common.CSVHelper;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.ViewModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace DraroDex.Plugins.OSS.Views.UserControls
{
    /// <summary>
    /// The OCR code list of one AI server (OCRCodeListViewModel): search, CSV import and export,
    /// edit and save, opened from the OCR watchlist screen.
    /// </summary>
    public partial class OCRCodeListControl : UserControl
    {
        private readonly OCRCodeListViewModel _ViewModel;

        public OCRCodeListControl(CameraSearchViewModel cameraSearchModel, OCRGroupViewModel groupViewModel, string serverName)
        {
            InitializeComponent();
            _ViewModel = new OCRCodeListViewModel(new List<string> { serverName })
            {
                CameraOCRWatchlistModel = cameraSearchModel,
                GroupViewModel = groupViewModel
            };
            _ViewModel.OpenDefaultAIServerSelected(serverName);
            DataContext = _ViewModel;
            // The view model lives only as long as the control stays in the visual tree.
            Unloaded += (sender, e) => _ViewModel.Dispose();
        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            var token = new CancellationTokenSource().Token;
            // The read runs off the UI thread and is not awaited, so the click returns at once.
            Task.Run(() => _ViewModel.GetLicensePlateFromServer(token));
        }

        /// <summary>
        /// Reads a code CSV file; a file whose rows all pass is sent to the server as the code list
        /// import, and the list is searched again. Rows that fail are listed and nothing is sent.
        /// </summary>
        private async void BtnImport_Click(object sender, RoutedEventArgs e)
        {
            var openFileDlg = new System.Windows.Forms.OpenFileDialog { RestoreDirectory = true, Filter = "CSV File (.csv)|*.csv" };
            if (openFileDlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            var errorDetails = new List<CSVErrorDetail>();
            string base64 = string.Empty;
            int errorRowCount = 0, rowCount = 0;
            bool isAborted = false;
            // Through its ref arguments, the reader fills the error list, the file as base64, the
            // failed and total row counts, and the abort flag.
            CSVHelper.ReadCSVmportFile(Constants.SystemType.Genesis.ToString().ToLower(), openFileDlg.FileName, ref errorDetails, ref base64, ref errorRowCount, ref rowCount, ref isAborted);
            // An aborted read shows nothing further and sends nothing.
            if (isAborted)
            {
                return;
            }
            if (errorDetails.Count > 0)
            {
                // Any failed row blocks the whole import; the message is formatted with the failed
                // and total row counts, for example 3 and 40, and lists the error details.
                new CSVNoticeMessageBox(string.Format(Properties.Resources.ImportCSVErrorMessage, errorRowCount, rowCount, Environment.NewLine), errorDetails, string.Empty, Constants.MessageLayoutType.YesNoLayout, true, null).ShowDialog();
                return;
            }
            _ViewModel.OCRCodeCSVFile = base64;
            var imported = await Task.Run(() => _ViewModel.ImportCSV());
            // Cleared after the call whatever its result, so the file is held only for this
            // import.
            _ViewModel.OCRCodeCSVFile = null;
            if (imported)
            {
                new MessageBoxView(Properties.Resources.FileImportSuccessful, Properties.Resources.OCRCodeTitle, Constants.MessageLayoutType.OKLayout).ShowDialog();
                // Reuses the search handler to show the list with the imported codes.
                BtnSearch_Click(sender, e);
            }
        }

        /// <summary>Writes the codes the last search found (the server's CSV export) to a file.</summary>
        private void BtnExport_Click(object sender, RoutedEventArgs e)
        {
            // With no stored OCR request, export does nothing.
            var request = CSVExportRequest.OCRRequest;
            if (request == null)
            {
                return;
            }
            request.GetCSVFile = "on";
            var csvData = CSVHelper.ExportCSVFile(request, _ViewModel.AIServerSelectedItem);
            // The server is asked for the CSV before the save dialog opens, so cancelling the
            // dialog still costs that request.
            var saveFileDlg = new System.Windows.Forms.SaveFileDialog { RestoreDirectory = true, Filter = "CSV|*.csv", FileName = "ocr_code_info.csv" };
            if (saveFileDlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            try
            {
                // Written as UTF-8 without a byte-order mark; write errors are logged and no
                // message is shown.
                File.WriteAllText(saveFileDlg.FileName, csvData, new UTF8Encoding(false));
                new MessageBoxView(Properties.Resources.ExportDataToCSVSuccessMessage, Properties.Resources.OCRCodeTitle, Constants.MessageLayoutType.OKLayout).ShowDialog();
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
