using Garvanex.Shell.Views.DetailViews.Channel;

namespace Garvanex.Shell.Views.BulkEdit.MultipleChannel.Pages.VideoConfiguration
{
    /// <summary>
    /// Video configuration page of the channel bulk editor: the stream settings view over the main
    /// stream the edited channels share.
    /// </summary>
    public class StreamEditorView : StreamConfigurationView
    {
    }
}
