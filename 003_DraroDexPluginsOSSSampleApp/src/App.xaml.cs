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
            var mainWindow = new SampleAppView { DataContext = new SampleAppViewModel() };
            MainWindow = mainWindow;
            mainWindow.Show();
        }
    }
}
