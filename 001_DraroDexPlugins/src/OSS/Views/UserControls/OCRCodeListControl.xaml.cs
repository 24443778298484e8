using DraroDex.Plugins.OSS.ViewModels;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace DraroDex.Plugins.OSS.Views.UserControls
{
    /// <summary>
    /// The OCR code list of one AI server (OCRCodeListViewModel): search, CSV import, edit and
    /// save, opened from the OCR watchlist screen.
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
            Unloaded += (sender, e) => _ViewModel.Dispose();
        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            var token = new CancellationTokenSource().Token;
            Task.Run(() => _ViewModel.GetLicensePlateFromServer(token));
        }

        private void BtnImport_Click(object sender, RoutedEventArgs e)
        {
            _ViewModel.ImportCSV();
        }
    }
}
