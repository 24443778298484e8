namespace Garvanex.Shell.Views.BulkEdit.MultipleChannel.Pages.MotionDetector
{
    /// <summary>
    /// Motion detector page of the channel bulk editor: the bulk motion detector view under the name
    /// the editor's page list uses.
    /// </summary>
    public class MotionDetectorEditorView : Channel.MotionDetector
    {
    }
}
