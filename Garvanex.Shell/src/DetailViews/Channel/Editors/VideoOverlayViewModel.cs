using System;
using System.Collections.Generic;
using CentralServer;
using Garvanex.D2D.VideoOverlay;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors
{
    /// <summary>
    /// The overlay editor over a channel's live video. The view hands it its scene controller
    /// (Attach); when sources were added, the analytics editor (zones, lines, rules, regions) is
    /// created on that controller and loads them. Applying saves the analytics editor back to its
    /// sources and then runs the apply delegate.
    /// </summary>
    public class VideoOverlayViewModel : ChangeableViewModel, IApplyChanges
    {
        private readonly Func<bool> _applyDelegate;
        private readonly List<VideoAnalyticsViewModel.IVideoOverlaysSource> _sources = new List<VideoAnalyticsViewModel.IVideoOverlaysSource>();
        private VideoAnalyticsViewModel _videoAnalytics;

        /// <param name="applyDelegate">Runs on apply; null when there is nothing to apply.</param>
        /// <param name="getIsChangedDelegate">Tells whether the edited data differs from the stored data.</param>
        public VideoOverlayViewModel(DeviceChannel channel, VideoSource videoSource, Func<bool> applyDelegate, Func<bool> getIsChangedDelegate)
        {
            DeviceChannel = channel ?? throw new ArgumentNullException(nameof(channel));
            VideoSource = videoSource;
            _applyDelegate = applyDelegate;
            if (getIsChangedDelegate != null)
            {
                RegisterGetIsChangedDelegate(getIsChangedDelegate);
            }
            Classes = new List<TokenItem>();
        }

        public DeviceChannel DeviceChannel { get; }

        public VideoSource VideoSource { get; }

        /// <summary>
        /// The scene shown when there is no analytics editor.
        /// </summary>
        public VideoOverlayData VideoOverlayData { get; set; }

        /// <summary>
        /// Object classes the analytics rules can choose from.
        /// </summary>
        public IList<TokenItem> Classes { get; set; }

        /// <summary>
        /// The analytics editor; null until the view attached its controller, or when no source
        /// was added.
        /// </summary>
        [NotifyPropertyChanged(false)]
        internal VideoAnalyticsViewModel VideoAnalytics => _videoAnalytics;

        internal void AddSource(VideoAnalyticsViewModel.IVideoOverlaysSource source)
        {
            _sources.Add(source);
        }

        /// <summary>
        /// Gives the model the view's controller: the analytics editor is built on it and loads the
        /// sources, or else the controller shows VideoOverlayData.
        /// </summary>
        internal void Attach(VideoOverlayController controller)
        {
            if (_sources.Count == 0)
            {
                if (VideoOverlayData != null)
                {
                    controller.SetData(VideoOverlayData);
                    controller.EnsureSelection();
                }
                return;
            }
            _videoAnalytics = new VideoAnalyticsViewModel(DeviceChannel, controller, new List<VideoOverlayItemType>(), Classes);
            foreach (var source in _sources)
            {
                _videoAnalytics.AddSource(source);
            }
            _videoAnalytics.LoadSources();
            RegisterGetIsChangedDelegate(() => _videoAnalytics.IsChanged);
            _videoAnalytics.StateChanged += (s, e) => Update();
            Update();
        }

        public bool ApplyChanges()
        {
            if (_videoAnalytics != null)
            {
                if (!_videoAnalytics.ApplyChanges())
                {
                    return false;
                }
                _videoAnalytics.UpdateSources();
            }
            if (_applyDelegate != null && !_applyDelegate())
            {
                return false;
            }
            ResetChanges();
            return true;
        }
    }

    /// <summary>
    /// Wraps the overlay editor for a dialog with a caption and an icon set by the caller.
    /// </summary>
    public class VideoOverlayWrappedViewModel : WrappedDialogViewModel<VideoOverlayViewModel>
    {
        public VideoOverlayWrappedViewModel(VideoOverlayViewModel viewModel)
            : base(viewModel)
        {
        }

        /// <summary>
        /// Set by the caller, since the wrapped editor has no icon of its own.
        /// </summary>
        public new System.Drawing.Bitmap IconBitmap
        {
            get => base.IconBitmap;
            set => base.IconBitmap = value;
        }
    }
}
