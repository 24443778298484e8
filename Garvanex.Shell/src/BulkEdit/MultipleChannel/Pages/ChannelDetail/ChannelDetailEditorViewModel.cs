namespace Garvanex.Shell.Views.BulkEdit.MultipleChannel.Pages.ChannelDetail
{
    /// <summary>
    /// The bulk channel details of the editor's channels.
    /// </summary>
    public class ChannelDetailEditorViewModel : Channel.ChannelDetailViewModel
    {
        public ChannelDetailEditorViewModel(MultipleChannelViewModel parent) : base(parent)
        {
        }
    }
}
