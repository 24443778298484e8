/*
 * Opens the playback window from command-line arguments. With exactly four arguments (file name,
 * date, start offset, language id), the language picks the culture before the date is parsed, and
 * a date that fails to parse shuts the application down. Any other argument count opens the window
 * with no file and the current time. Startup exceptions are logged and not rethrown.
 */
using DraroDex.Plugins.OSS.Common.Logs;
using System;
using System.Windows;
using System.Globalization;

namespace DraroDex.Plugins.OSS.PlaybackDemo
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                base.OnStartup(e);
                if (e.Args.Length == 4)
                {
                    string fileName = e.Args[0];
                    string date = e.Args[1];
                    double startFrom = 0;
                    double.TryParse(e.Args[2], out startFrom);
                    int language = 1;
                    // TryParse writes its out value even on failure, so an unparsable id leaves 0,
                    // not the initial 1.
                    int.TryParse(e.Args[3], out language);
                    if (AppConstant.Language.TryGetValue(language, out string langGuid))
                    {
                        CultureInfo.CurrentCulture = new CultureInfo(langGuid);
                    }
                    // If the date does not parse, no window is shown and the application shuts down.
                    if (DateTime.TryParse(date, CultureInfo.CurrentCulture, DateTimeStyles.AdjustToUniversal, out DateTime playDate))
                    {
                        MainWindow mainWindow = new MainWindow(fileName, playDate, startFrom);
                        mainWindow.Show();
                    }
                    else
                    {
                        Shutdown();
                    }
                }
                else
                {
                    // An empty file name makes the view model's path the SampleData\Videos folder
                    // itself, which File.Exists rejects, so no clip plays.
                    MainWindow mainWindow = new MainWindow("", DateTime.Now, 0);
                    mainWindow.Show();
                }
                
            }
            catch (Exception ex)
            {
                Logger.WriteInfo(ex.Message + ":" + ex.StackTrace);
            }

        }
    }
}
