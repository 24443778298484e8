using System;
using Garvanex.D2D.VideoOverlay;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors
{
    /// <summary>
    /// The data overlay of a channel over its live video: the scene with the data text box, applied
    /// and reset through the delegates of the page that opened it.
    /// </summary>
    public class DataOverlayViewModel : ChangeableViewModel, IApplyChanges
    {
        private readonly Func<bool> _applyDelegate;
        private readonly System.Action _resetToDefaultsDelegate;

        /// <param name="applyDelegate">Writes the scene back; false keeps the dialog open.</param>
        /// <param name="resetToDefaultsDelegate">Puts the scene back to the default overlay.</param>
        /// <param name="getIsChangedDelegate">Tells whether the scene differs from the stored overlay.</param>
        public DataOverlayViewModel(VideoSource videoSource, Func<bool> applyDelegate, System.Action resetToDefaultsDelegate, Func<bool> getIsChangedDelegate)
        {
            VideoSource = videoSource;
            _applyDelegate = applyDelegate ?? throw new ArgumentNullException(nameof(applyDelegate));
            _resetToDefaultsDelegate = resetToDefaultsDelegate ?? throw new ArgumentNullException(nameof(resetToDefaultsDelegate));
            RegisterGetIsChangedDelegate(getIsChangedDelegate ?? throw new ArgumentNullException(nameof(getIsChangedDelegate)));
            ResetToDefaultsCommand = new HardCommand(ExecuteResetToDefaultsCommand);
        }

        public VideoSource VideoSource { get; }

        /// <summary>
        /// The scene shown over the video.
        /// </summary>
        public VideoOverlayData VideoOverlayData { get; set; }

        public ICommand ResetToDefaultsCommand { get; }

        public bool ApplyChanges()
        {
            if (!_applyDelegate())
            {
                return false;
            }
            Update();
            return true;
        }

        private void ExecuteResetToDefaultsCommand()
        {
            _resetToDefaultsDelegate();
            Update();
        }
    }
}
