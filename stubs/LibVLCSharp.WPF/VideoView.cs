// Stands in for LibVLCSharp.WPF's VideoView (the LibVLCSharp.WPF package is not served by NuGet here).
// Only what the playback demo uses: the MediaPlayer property, which draws the player's video into a
// native child window, and the Content, which is laid over the video in a transparent window that
// follows the view (a WPF element cannot be drawn over a native child window).
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using LibVLCSharp.Shared;
using MediaPlayer = LibVLCSharp.Shared.MediaPlayer;

namespace LibVLCSharp.WPF
{
    public class VideoView : ContentControl, IDisposable
    {
        public static readonly DependencyProperty MediaPlayerProperty = DependencyProperty.Register(nameof(MediaPlayer),
            typeof(MediaPlayer), typeof(VideoView), new PropertyMetadata(null, (d, e) => ((VideoView)d).Attach((MediaPlayer)e.OldValue)));

        private readonly System.Windows.Forms.Panel _videoPanel = new System.Windows.Forms.Panel { BackColor = System.Drawing.Color.Black };
        private readonly WindowsFormsHost _host = new WindowsFormsHost();
        private object _overlayContent;
        private Window _overlay;
        private Window _owner;

        public MediaPlayer MediaPlayer
        {
            get => (MediaPlayer)GetValue(MediaPlayerProperty);
            set => SetValue(MediaPlayerProperty, value);
        }

        public VideoView()
        {
            _host.Child = _videoPanel;
            _videoPanel.HandleCreated += (s, e) => Attach(null);
            Content = _host;
            Loaded += (s, e) => ShowOverlay();
            Unloaded += (s, e) => _overlay?.Hide();
            LayoutUpdated += (s, e) => PlaceOverlay();
        }

        /// <summary>The view itself shows the video host; any other content goes to the overlay window.</summary>
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            if (ReferenceEquals(newContent, _host)) return;
            _overlayContent = newContent;
            if (_overlay != null) _overlay.Content = newContent;
            Content = _host;
        }

        private void Attach(MediaPlayer oldPlayer)
        {
            if (oldPlayer != null) oldPlayer.Hwnd = IntPtr.Zero;
            if (MediaPlayer != null && _videoPanel.IsHandleCreated) MediaPlayer.Hwnd = _videoPanel.Handle;
        }

        private void ShowOverlay()
        {
            _owner = Window.GetWindow(this);
            if (_owner == null || _overlayContent == null) return;
            if (_overlay == null)
            {
                _overlay = new Window
                {
                    WindowStyle = WindowStyle.None,
                    AllowsTransparency = true,
                    Background = Brushes.Transparent,
                    ShowInTaskbar = false,
                    ShowActivated = false,
                    ResizeMode = ResizeMode.NoResize,
                    Owner = _owner,
                    Content = _overlayContent
                };
                _overlay.SetBinding(DataContextProperty, new System.Windows.Data.Binding(nameof(DataContext)) { Source = this });
                _owner.LocationChanged += (s, e) => PlaceOverlay();
                _owner.Closed += (s, e) => Dispose();
            }
            _overlay.Show();
            PlaceOverlay();
        }

        private void PlaceOverlay()
        {
            if (_overlay == null || !_overlay.IsVisible || PresentationSource.FromVisual(this) == null) return;
            var topLeft = PointToScreen(new Point(0, 0));
            var toDip = PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice;
            topLeft = toDip.Transform(topLeft);
            _overlay.Left = topLeft.X;
            _overlay.Top = topLeft.Y;
            _overlay.Width = ActualWidth;
            _overlay.Height = ActualHeight;
        }

        /// <summary>Closes the overlay and the video host; the player itself belongs to its owner.</summary>
        public void Dispose()
        {
            _overlay?.Close();
            _overlay = null;
            _host.Dispose();
        }
    }
}
