namespace Garvanex.Shell.Views.BulkEdit.MultipleChannel.Pages.ChannelDetail
{
    /// <summary>
    /// Details page of the channel bulk editor: the bulk channel details view under the name the
    /// editor's page list uses.
    /// </summary>
    public class ChannelDetailEditorView : Channel.Channel
    {
    }
}
