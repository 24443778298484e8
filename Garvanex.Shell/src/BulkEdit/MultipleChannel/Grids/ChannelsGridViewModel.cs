using System.ComponentModel;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.BulkEdit.MultipleChannel.Grids
{
    /// <summary>
    /// The channels of the bulk editor as grid rows.
    /// </summary>
    public class ChannelsGridViewModel : GridViewModel<ChannelsGridItem>
    {
        public ChannelsGridViewModel(BindingList<ChannelsGridItem> channels) : base(channels)
        {
        }
    }
}
