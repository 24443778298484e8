/*
 * Runs an external playback demo executable and hosts its window inside this control.
 * HandlePlaybackdemo first asks the view model to end any earlier demo process. It then looks for
 * the executable in the current directory or its PlaybackDemo subfolder and passes it the video
 * file, a rewound time, the start time and the language. It waits for a main window to appear and
 * hosts it in winformPlayback. Exceptions are logged and retried through the view model's
 * RetryCount.
 */
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Views;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using DraroDex.Plugins.OSS.SampleApp.Libs;
using Process = System.Diagnostics.Process;
using DraroDex.Plugins.OSS.Common.Utitlity;
using Constants = DraroDex.Plugins.OSS.Common.Constants;
using DraroDex.Plugins.OSS.SampleApp.ViewModels;
using System.Globalization;

namespace DraroDex.Plugins.OSS.SampleApp.Views
{
    /// <summary>
    /// Interaction logic for SampleAppPlaybackControl.xaml
    /// </summary>
    public partial class SamplePlaybackControl : System.Windows.Controls.UserControl
    {
        public SamplePlaybackControl(string cameraId, DateTime playDate)
        {
            InitializeComponent();

            // Appends the date to the text textPlaybackTime already holds.
            textPlaybackTime.Text += playDate.ToString();
        }

        public void HandlePlaybackdemo(BaseThumbnail curThumb)
        {
            try
            {
                // The path in the current directory wins when both exist.
                string strPlaybackdemo1 = Environment.CurrentDirectory + "\\DraroDex.Plugins.OSS.PlaybackDemo.exe";
                string strPlaybackdemo2 = Environment.CurrentDirectory + @"\PlaybackDemo\DraroDex.Plugins.OSS.PlaybackDemo.exe";

                if (this.DataContext is SampleAppViewModel) {
                    ((SampleAppViewModel)this.DataContext).KillPlaybackDemoProcess();
                }

                if (File.Exists(strPlaybackdemo1) || File.Exists(strPlaybackdemo2))
                {
                    var playbackTime = DraroDexFactory.CurrentUser.StartPlaybackTime;
                    // Starts StartPlaybackTime seconds before the thumbnail, e.g. 10:00:30 with 10
                    // gives 10:00:20, then converts server time to UTC.
                    var rewindTime = Utilities.ConvertServerTimeToUTCTime(curThumb.DateThumbnailItem.AddSeconds(-playbackTime));

                    // The pattern comes from the current culture, but formatting uses the
                    // invariant culture.
                    string customDateTimeFormat = string.Intern(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern +
                       " " + CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern);
                    var newDate = rewindTime.ToString(customDateTimeFormat, CultureInfo.InvariantCulture);

                    System.Diagnostics.ProcessStartInfo procStartInfo;
                    if (File.Exists(strPlaybackdemo1))
                    {
                        procStartInfo = new System.Diagnostics.ProcessStartInfo()
                        {
                            FileName = strPlaybackdemo1,
                            Arguments = $"{QuoteArgument(curThumb.DemoVideoFileName)} {QuoteArgument(newDate)} {QuoteArgument(curThumb.PlaybackStartTime)} {QuoteArgument(DraroDexFactory.CurrentUser.Language)}",
                            UseShellExecute = false
                        };
                    }
                    else
                    {
                        procStartInfo = new System.Diagnostics.ProcessStartInfo()
                        {
                            FileName = strPlaybackdemo2,
                            Arguments = $"{QuoteArgument(curThumb.DemoVideoFileName)} {QuoteArgument(newDate)} {QuoteArgument(curThumb.PlaybackStartTime)} {QuoteArgument(DraroDexFactory.CurrentUser.Language)}",
                            UseShellExecute = false
                        };
                    }
                    
                    using (Process proc = Process.Start(procStartInfo))
                    {
                        // After up to one second waiting for idle, the handle is polled every 500
                        // ms. iterations counts milliseconds, so polling stops after 15000 ms, or
                        // 30 sleeps.
                        proc.WaitForInputIdle(1000);
                        int iterations = 0;
                        int sleepTime = 500;
                        while (proc.MainWindowHandle == IntPtr.Zero)
                        {
                            if (iterations >= 15000) // timeout
                            {
                                try
                                {
                                    // A failed kill is ignored so the timeout message still shows.
                                    proc.Kill();
                                }
                                catch
                                {

                                }
                                var messageBoxView = new MessageBoxView("Timeout waiting for the playback window to become available.", string.Empty, Constants.MessageLayoutType.OkOnly);
                                Utilities.ShowMessageBox(messageBoxView);
                                return;
                            }
                            System.Threading.Thread.Sleep(sleepTime);
                            iterations += sleepTime;
                            // Refresh discards the process's cached details so MainWindowHandle is
                            // read again.
                            proc.Refresh();
                        }

                        //get window handle.
                        var t = new HwndHostEx(proc.MainWindowHandle);
                        if (t != null)
                        {   
                            // The panel's children are replaced, so only the newest window is
                            // hosted.
                            winformPlayback.Dispatcher.Invoke(
                               new Action(() => { winformPlayback.Children.Clear(); winformPlayback.Children.Add(t); })
                               );
                        }

                    }
                }
                // Reached on success and when neither executable exists; both reset the count.
                var viewModel = this.DataContext as SampleAppViewModel;
                if (viewModel != null)
                    viewModel.RetryCount = 0;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodBase.GetCurrentMethod().Name);
                var retryModel = this.DataContext as SampleAppViewModel;
                // Counts 0 to 3 allow a retry, so at most four retries run before the count resets
                // to 0.
                if (retryModel != null && retryModel.RetryCount <= 3)
                {
                    retryModel.RetryCount++;
                    HandlePlaybackdemo(curThumb);
                }
                else if (retryModel != null)
                    retryModel.RetryCount = 0; // Reset retry count
            }
        }

        /// <summary>
        /// Quotes one command-line argument by the Windows rules, with null giving "". Backslashes
        /// stay as they are except before a quote, where they are doubled plus one, e.g. a\"b
        /// becomes "a\\\"b".
        /// </summary>
        private static string QuoteArgument(object value)
        {
            string text = Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;
            var builder = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in text)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (c == '"')
                    builder.Append('\\', backslashes * 2 + 1);
                else
                    builder.Append('\\', backslashes);
                builder.Append(c);
                backslashes = 0;
            }
            // Trailing backslashes are doubled so the closing quote stays unescaped, e.g. C:\x\
            // becomes "C:\x\\".
            builder.Append('\\', backslashes * 2);
            builder.Append('"');
            return builder.ToString();
        }
    }
}
