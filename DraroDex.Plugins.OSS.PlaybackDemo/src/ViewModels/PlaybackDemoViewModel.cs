/*
 * Drives a LibVLC player bound to the playback window. The constructor builds the clip path under
 * SampleData\Videos in the current directory, creates LibVLC and the player, and wraps each action
 * in a RelayCommand. It also starts a named-pipe server whose text messages run those same
 * commands. Playback begins only when VideoViewLoaded opens the clip at StartFrom. If the file is
 * missing, the player is set to null and every command that checks for null does nothing. Dispose
 * stops and releases the player and LibVLC once, and later calls do nothing.
 */
using LibVLCSharp.Shared;
using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Drawing;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using DraroDex.Plugins.OSS.Common.Logs;
using DraroDex.Plugins.OSS.Views;
using DraroDex.Plugins.OSS.Properties;
using System.Collections.Generic;
using Constants = DraroDex.Plugins.OSS.Common.Constants;
using Microsoft.Win32;
using DraroDex.Plugins.OSS.NamedPipesServerClient.Server;
using DraroDex.Plugins.OSS.NamedPipesServerClient.Interfaces;
using System.Threading;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.ViewModels;
using MediaPlayer = LibVLCSharp.Shared.MediaPlayer;

namespace DraroDex.Plugins.OSS.PlaybackDemo.ViewModels
{
    public class PlaybackDemoViewModel : Plugins.OSS.ViewModels.ViewModelBase, IDisposable
    {
        /// <summary>
        /// The two icons are loaded through GetImageSourceForPlayButton. The Pause icon is shown
        /// while playing and the Play icon while paused, so the button shows the action it would
        /// perform.
        /// </summary>
        private const string PausePNG = "pack://application:,,,/DraroDex.Plugins.OSS.PlaybackDemo;component/Resources/Pause.png";
        private const string PlayPNG = "pack://application:,,,/DraroDex.Plugins.OSS.PlaybackDemo;component/Resources/Play.png";
        /// <summary>
        /// Clients sending commands must open a pipe with this same name.
        /// </summary>
        private const string PipeName = "PlaybackDemoPipe";
        /// <summary>
        /// PlayPause, Export, Snapshot, Next and Prev must match exactly. Rewind and Fast are
        /// matched as substrings because they carry a "|speed" suffix.
        /// </summary>
        const string messPlayPause = "PlayPause";
        const string messExport = "Export";
        const string messSnapshot = "Snapshot";
        const string messRewind = "Rewind";
        const string messFast = "Fast";
        const string messNext = "Next";
        const string messPrev = "Prev";
        /// <summary>
        /// Owned here and disposed in Dispose, after the player that was created from it.
        /// </summary>
        private LibVLC  _libVLC { get; set; }
        private MediaPlayer _DemoMediaPlayer;
        private PipeServer _server;
        private float _CurrentRate = 1;
        private bool _IsHaveVideo = false;
        private BitmapImage  _PlayImageSource;
        /// <summary>
        /// Stays null until the constructor sets CurrentRate; the CurrentRate setter keeps it in
        /// step after that.
        /// </summary>
        private string _CurrentRateText;
        private string _VideoFileName;
        private bool _DisplayStartTimeBorder = false;
        /// <summary>
        /// Stays 0 until VideoViewLoaded finds the clip and has waited one second.
        /// </summary>
        private int _WindowOpacity = 0;
        private double _StartFrom;

        public ICommand PlayPreviousCommand { get; }
        public ICommand PreviousFrameCommand { get; }
        public ICommand NextFrameCommand { get; }
        public ICommand RewindCommand { get; }
        public ICommand FastPlaybackCommand { get; }
        public ICommand VideoViewLoadedCommand { get; }
        public ICommand VideoViewUnloadedCommand { get; }
        public ICommand ExportVideoCommand { get; }
        public ICommand PlaybackUnloadedCommand { get; }
        public ICommand SnapshotCommand { get; }
        public MediaPlayer DemoMediaPlayer
        {
            get => _DemoMediaPlayer;
            set 
            {
                _DemoMediaPlayer = value;
                OnPropertyChanged(nameof(DemoMediaPlayer));
            }
        }
        public BitmapImage PlayImageSource
        {
            get => _PlayImageSource;
            set
            {
                _PlayImageSource = value;
                OnPropertyChanged(nameof(PlayImageSource));
            }
        }
        public float CurrentRate
        {
            get => _CurrentRate;
            set
            {
                _CurrentRate = value;
                // The text is built with the current culture, which App may have changed, so 0.5f
                // shows as "0.5x" or "0,5x". The backing field is written directly and both
                // notifications are raised.
                _CurrentRateText = _CurrentRate.ToString() +  "x";
                OnPropertyChanged(nameof(CurrentRate));
                OnPropertyChanged(nameof(CurrentRateText));
            }
        }
        public string CurrentRateText
        {
            get => _CurrentRateText;
            // Setting this alone does not change the playback rate, and the next CurrentRate
            // assignment overwrites it.
            set
            {
                _CurrentRateText = value;
                OnPropertyChanged(nameof(CurrentRateText));
            }
        }
        public bool IsHaveVideo
        {
            get => _IsHaveVideo;
            set
            {
                _IsHaveVideo = value;
                OnPropertyChanged(nameof(IsHaveVideo));
            }
        }
        public string VideoFileName
        {
            get => _VideoFileName;
            set
            {
                _VideoFileName = value;
                OnPropertyChanged(nameof(VideoFileName));
            }
        }
        public double StartFrom
        {
            get => _StartFrom;
            set
            {
                _StartFrom = value;
                OnPropertyChanged(nameof(StartFrom));
            }
        }
        public bool DisplayStartTimeBorder
        {
            get => _DisplayStartTimeBorder;
            set
            {
                _DisplayStartTimeBorder = value;
                OnPropertyChanged(nameof(DisplayStartTimeBorder));
            }
        }

        public int WindowOpacity
        {
            get
            {
                return _WindowOpacity;
            }
            set
            {
                _WindowOpacity = value;
                OnPropertyChanged(nameof(WindowOpacity));
            }
        }
        public PlaybackDemoViewModel(string videoFileName, double startFrom)
        {
            try
            {
                WindowOpacity = 0;
                // The path is joined by plain concatenation and is relative to the current
                // directory, not the executable's folder.
                VideoFileName = Directory.GetCurrentDirectory() + @"\SampleData\Videos\" + videoFileName;                
                StartFrom = startFrom;
                // The repeat option makes the player replay the input when it ends.
                _libVLC = new LibVLC("--input-repeat=" + 65535.ToString());
                DemoMediaPlayer = new MediaPlayer(_libVLC);

                VideoViewLoadedCommand = new RelayCommand<object>((param) => true, param => VideoViewLoaded(param));
                VideoViewUnloadedCommand = new RelayCommand<object>((param) => true, param => VideoViewUnloaded(param));
                PlayPreviousCommand = new RelayCommand<object>((param) => true, param => PlayPrevious(param));
                PreviousFrameCommand = new RelayCommand<object>((param) => true, param => PreviousFrame(param));
                NextFrameCommand = new RelayCommand<object>((param) => true, param => NextFrame(param));
                RewindCommand = new RelayCommand<object>((param) => true, param => Rewind(param));
                FastPlaybackCommand = new RelayCommand<object>((param) => true, param => FastPlayback(param));
                ExportVideoCommand = new RelayCommand<object>((param) => true, param => ExportVideo(param));
                PlaybackUnloadedCommand = new RelayCommand<object>((param) => true, param => PlaybackUnloaded(param));
                SnapshotCommand = new RelayCommand<object>((param) => true, param => Snapshot(param));
                // Playback starts automatically once the view loads, so the initial state is rate
                // 1, the Pause icon and "1x".
                DemoMediaPlayer.SetRate(1);
                GetImageSourceForPlayButton(PausePNG);
                CurrentRate = 1f;

                _server = new PipeServer(PipeName);
                string message = null;
                AutoResetEvent autoEvent = new AutoResetEvent(false);
                // Commands are executed so that pipe requests take the same paths as the on-screen
                // buttons. The server raises the event on its listening thread; the commands open
                // dialogs and set bound images, so they run on the UI thread, in arrival order.
                _server.MessageReceivedEvent +=  (sender, args) => Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    message = args.Message;
                    // Exact names are checked first, then substrings for Rewind and Fast, then
                    // Next and Prev. "Rewind|2" runs RewindCommand with the whole message, and
                    // unknown messages are ignored.
                    switch (message)
                    {
                        case messPlayPause: PlayPreviousCommand.Execute(null); break;
                        case messExport: ExportVideoCommand.Execute(null); break;
                        case messSnapshot: SnapshotCommand.Execute(null); break;
                        default:
                            if (message.Contains(messRewind))
                            { RewindCommand.Execute(message); }
                            else if (message.Contains(messFast))
                            { FastPlaybackCommand.Execute(message); }
                            else { switch (message) { case messNext: NextFrameCommand.Execute(null); break; case messPrev: PreviousFrameCommand.Execute(null); break; } }
                            break;
                    }
                    autoEvent.Set();
                }));
                // Starting the server after the handler is attached means the first message
                // already has a subscriber.
                _server.Start();

            }
            catch (Exception ex)
            {
                // A failure leaves later fields, including the commands, null. MainWindow's ?. on
                // VideoViewLoadedCommand covers that case.
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        #region Method
        private void VideoViewLoaded(object e)
        {
            // Runs on a thread-pool task so the one-second wait does not block the UI, and the
            // property setters raise their notifications from that thread.
            Task.Factory.StartNew(() =>
            {
                if (File.Exists(VideoFileName))
                {                    
                    #region Start Play with Repeat (Infinity time)
                    // The window stays transparent for one second and is then shown as playback
                    // starts.
                    System.Threading.Thread.Sleep(1000);
                    WindowOpacity = 1;
                    using (var media = new Media(_libVLC, new Uri(VideoFileName)))
                    {
                        // VLC reads start-time in seconds. string.Format uses the current culture,
                        // so a StartFrom of 12.5 becomes ":start-time=12.5", or "12,5" under a
                        // comma culture.
                        media.AddOption(string.Format(":start-time={0}", StartFrom));
                        // Any playback already running is stopped so the new media replaces it.
                        if (_DemoMediaPlayer.IsPlaying)
                        {
                            _DemoMediaPlayer.Stop();
                        }
                        _DemoMediaPlayer.Play(media);
                    }
                    #endregion           
                }
                else
                {
                    // With the player null, the commands and PlaybackClosing do nothing and
                    // Dispose skips it through ?.; the border is still shown below.
                    if (DemoMediaPlayer != null) DemoMediaPlayer = null;
                }
                DisplayStartTimeBorder = true;
            });
        }
        private void VideoViewUnloaded(object e)
        {

        }
        /// <summary>
        /// Only stops playback and hides the border; releasing the player is left to Dispose.
        /// </summary>
        public void PlaybackClosing()
        {
            if (DemoMediaPlayer != null && DemoMediaPlayer.IsPlaying)
            {
                DemoMediaPlayer.Stop();
            }
            DisplayStartTimeBorder = false;
        }
        /// <summary>
        /// Toggles between play and pause, and the pipe's PlayPause message maps here. After each
        /// toggle the icon switches to the opposite action.
        /// </summary>
        private void PlayPrevious(object e)
        {
            if (DemoMediaPlayer == null) return;
            if (!DemoMediaPlayer.IsPlaying)
            {
                DemoMediaPlayer.Play();
                GetImageSourceForPlayButton(PausePNG);
            }
            else
            {
                DemoMediaPlayer.Pause();
                GetImageSourceForPlayButton(PlayPNG);
            }
        }
        private void PreviousFrame(object e)
        {
            if (DemoMediaPlayer == null) return;
            // Steps only while paused. Time is in milliseconds, so 350 becomes 250, and 60 becomes
            // 0 instead of going negative.
            if (_DemoMediaPlayer.IsPlaying || _DemoMediaPlayer.Time == 0) return;
            _DemoMediaPlayer.Time = _DemoMediaPlayer.Time < 100 ? 0 : _DemoMediaPlayer.Time - 100;
        }
        private void NextFrame(object e)
        {
            if (DemoMediaPlayer == null) return;
            // Steps 100 ms forward only while paused and before Length is reached; for example,
            // Time 4000 becomes 4100.
            if (_DemoMediaPlayer.IsPlaying || !(_DemoMediaPlayer.Time < _DemoMediaPlayer.Length)) return;
            _DemoMediaPlayer.Time += 100;
        }
        private void Rewind(object e)
        {
            if (DemoMediaPlayer == null) return;
            // Speed requests are ignored while paused, so the rate only changes during playback.
            if (!_DemoMediaPlayer.IsPlaying) return;
            float speed = 0;
            // The speed is the text after the first '|', so "Rewind|0.5" gives 0.5x, read with the
            // invariant culture the host writes it in. If it does not parse, the speed is 0. The
            // request is ignored while paused.
            float.TryParse(e.ToString().Split('|')[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out speed);
            // CurrentRate is assigned first so the displayed text matches the rate sent to the
            // player.
            CurrentRate = speed;
            _DemoMediaPlayer.SetRate(CurrentRate);
        }
        /// <summary>
        /// Parses its speed exactly like Rewind, so "Fast|2" gives 2x. Both set an absolute rate
        /// and differ only in the message name that selects them.
        /// </summary>
        private void FastPlayback(object e)
        {
            if (DemoMediaPlayer == null) return;
            if (!_DemoMediaPlayer.IsPlaying) return;
            float speed = 0;
            float.TryParse(e.ToString().Split('|')[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out speed);
            CurrentRate = speed;
            _DemoMediaPlayer.SetRate(CurrentRate);
        }
        private void ExportVideo(object p)
        {
            HandleExportVideo();
        }
        private void Snapshot(object p)
        {
            if (DemoMediaPlayer != null)
            {
                // The tick count makes each snapshot name distinct. In TakeSnapshot, 0 picks the
                // first video output, and a width and height of 0 keep the video's own size.
                var savePath = @"C:\Temp\snapshot_" + DateTime.Now.Ticks + ".jpg";
                DemoMediaPlayer.TakeSnapshot(0, savePath, 0, 0);
                // If the player wrote no file, no dialog is shown.
                if (!File.Exists(savePath)) return;
                // Image.FromFile keeps the file open until the image is disposed, so the delete
                // comes after this block, once the dialog has closed.
                using (System.Drawing.Image snapshot = Image.FromFile(savePath))
                {
                    SnapshotView snapshotView = new SnapshotView();
                    SnapshotViewModel snapshotViewModel = new SnapshotViewModel(snapshot);
                    snapshotView.DataContext = snapshotViewModel;
                    snapshotView.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                    Plugins.OSS.Utilities.ShowDialog(snapshotView);
                }
                File.Delete(savePath);
            }
        }
        private void HandleExportVideo()
        {
            // With no clip on disk, the user gets a message box and no save dialog opens.
            if (!File.Exists(VideoFileName))
            {
                var messageBoxView = new MessageBoxView(Resources.NoVideoExport, Resources.ExportVideoClip, Constants.MessageLayoutType.OkOnly);
                Plugins.OSS.Utilities.ShowMessageBox(messageBoxView);
                return;
            }
            // The extension is the text after the last '.' of the whole path, so
            // "...\Videos\clip.mp4" gives "mp4".
            string[] listFileName = VideoFileName.Split('.');
            string ex = listFileName[listFileName.Length - 1];
            string fName = Path.GetFileNameWithoutExtension(VideoFileName);

            var videoFile = new VideoFile()
            {
                FilePath = VideoFileName,
                Filename = fName,
                Extension = ex
            };
            if (videoFile != null)
            {
                var dialog = new SaveFileDialog
                {
                    Title = Properties.Resources.SaveFileDialogTitle,
                    Filter = "All Files|*.*",
                    FileName = videoFile.Filename + "." + videoFile.Extension,
                    InitialDirectory = @"C:\Temp\"
                };

                // ShowDialog returns a bool?, and Value is true only when the user confirms a file
                // name.
                if (dialog.ShowDialog().Value)
                {
                    // The extension is appended only if missing, compared without case, so "out"
                    // becomes "out.mp4" and "OUT.MP4" is kept.
                    var filePath = dialog.FileName.EndsWith("." + videoFile.Extension, StringComparison.OrdinalIgnoreCase) ? dialog.FileName : dialog.FileName + "." + videoFile.Extension;
                    var videoPath = videoFile.FilePath;
                    try
                    {
                        // An existing target is replaced only after the user confirms; Cancel
                        // copies nothing.
                        if (File.Exists(filePath))
                        {
                            var confirmReplaceExistsFileView = new MessageBoxView(string.Format(Resources.ReplaceExistsFileConfirm, videoFile.Filename + "." + videoFile.Extension), Resources.ExportVideoClip, Constants.MessageLayoutType.OkCancelButton);
                            var result = Plugins.OSS.Utilities.ShowDialog(confirmReplaceExistsFileView);
                            if (result.Value)
                            {
                                File.Copy(videoPath, filePath, true);
                                var messageBoxView = new MessageBoxView(Resources.ExportedSuccessfully, Resources.ExportVideoClip, Constants.MessageLayoutType.OkOnly);
                                Plugins.OSS.Utilities.ShowMessageBox(messageBoxView);
                            }
                        }
                        else
                        {
                            File.Copy(videoPath, filePath, true);
                            var messageBoxView = new MessageBoxView(Resources.ExportedSuccessfully, Resources.ExportVideoClip, Constants.MessageLayoutType.OkOnly);
                            Plugins.OSS.Utilities.ShowMessageBox(messageBoxView);                          
                        }
                    }
                    catch (Exception exception)
                    {
                        // Copy failures are only logged, and the user sees no message.
                        Logger.WriteException(exception, MethodBase.GetCurrentMethod().Name);
                    }
                }
            }
        }

        private void PlaybackUnloaded(object p)
        {
        }
        /// <summary>
        /// A missing resource leaves the current icon unchanged. OnLoad caching reads the whole
        /// stream during EndInit, so the using block can dispose the stream afterwards.
        /// </summary>
        private void GetImageSourceForPlayButton(string buttonName)
        {
            Uri resourceUri = new Uri(buttonName);
            System.Windows.Resources.StreamResourceInfo sri = System.Windows.Application.GetResourceStream(resourceUri);
            if(sri != null)
            {
                using (Stream imageStreamSource = sri.Stream)
                {
                    var bmp = new BitmapImage();
                    bmp.BeginInit();
                    bmp.StreamSource = imageStreamSource;
                    bmp.CacheOption = BitmapCacheOption.OnLoad;
                    bmp.EndInit();
                    PlayImageSource = bmp;
                }
            }                               
        }
        /// <summary>
        /// Depth-first: a folder's own files come before those of its subfolders, and a missing
        /// folder gives an empty list.
        /// </summary>
        private List<string> GetAllFilesInDirectory(string  directory) 
        {
            List<string> fileNameList = new List<string>();
            if (Directory.Exists(directory))
            {                
                string[] files = Directory.GetFiles(directory);
                fileNameList.AddRange(files);
                string[] subDirectories = Directory.GetDirectories(directory);
                foreach (string subDirectory in subDirectories)
                {
                    fileNameList.AddRange(GetAllFilesInDirectory(subDirectory));
                }
            }
            return fileNameList;
        }
        #endregion

        #region Dispose

        private bool _DisposedValue = false; // To detect redundant calls

        /// <summary>
        /// Standard dispose pattern. The flag makes a second call a no-op, and resources are
        /// released only when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    Plugins.OSS.Common.Utitlity.DraroDexFactory.ClosePlaybackCB();
                    // The player is null when no clip was found (see VideoViewLoaded).
                    _DemoMediaPlayer?.Stop();
                    // The player is disposed before the LibVLC instance it was created from.
                    _DemoMediaPlayer?.Dispose();
                    _libVLC?.Dispose();
                }
                _DisposedValue = true;
            }
        }


        /// <summary>
        /// MainWindow calls this from its Closing handler.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
    /// <summary>
    /// Holds the path, name and extension that HandleExportVideo uses to fill the save dialog and
    /// copy the clip; CamIP is not set there.
    /// </summary>
    public class VideoFile
    {
        public string FilePath { get; set; }
        public string Filename { get; set; }        
        public string CamIP { get; set; }
        public string Extension { get; set; }
    }
}
