using DraroDex.Plugins.OSS.PlaybackDemo.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DraroDex.Plugins.OSS.PlaybackDemo
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        public MainWindow(string videoFileName, DateTime playDate, double startFrom)
        {
            InitializeComponent();
            // The date is appended to the block's existing text in the current culture's default
            // format.
            textPlaybackTime.Text += playDate.ToString();
            // The view model supplies DemoMediaPlayer, which the VideoView binds to.
            DataContext = new PlaybackDemoViewModel(videoFileName, startFrom);
            // The clip starts once the video view is loaded; closing the window stops the player
            // and releases LibVLC.
            VideoView.Loaded += (s, e) => ((PlaybackDemoViewModel)DataContext).VideoViewLoadedCommand?.Execute(e);
            Closing += (s, e) => ((PlaybackDemoViewModel)DataContext).Dispose();
        }
    }
}
