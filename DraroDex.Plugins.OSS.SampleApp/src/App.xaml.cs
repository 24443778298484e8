using DraroDex.Plugins.OSS.SampleApp.ViewModels;
using DraroDex.Plugins.OSS.SampleApp.Views;
using System.Windows;

namespace DraroDex.Plugins.OSS.SampleApp
{
    /// <summary>
    /// Interaction logic for App.xaml: opens the host window with its view model, which loads the
    /// sample data and hands it to the plug-in.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // The view model first: it hands the sample data to DraroDexFactory, which the setup
            // view's own view models read while the window is being built.
            var viewModel = new SampleAppViewModel();
            var mainWindow = new SampleAppView { DataContext = viewModel };
            MainWindow = mainWindow;
            mainWindow.Show();
        }
    }
}
