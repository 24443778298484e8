namespace Garvanex.Shell.Views.BulkEdit.MultipleChannel.Pages.MotionDetector
{
    /// <summary>
    /// The bulk motion detector settings of the editor's channels.
    /// </summary>
    public class MotionDetectorEditorViewModel : Channel.MotionDetectorDetailViewModel
    {
        public MotionDetectorEditorViewModel(MultipleChannelViewModel parent) : base(parent)
        {
        }
    }
}
