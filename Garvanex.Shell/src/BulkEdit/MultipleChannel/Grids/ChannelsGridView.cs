using Garvanex.Shell.Views.Wizards;

namespace Garvanex.Shell.Views.BulkEdit.MultipleChannel.Grids
{
    /// <summary>
    /// Grid of the channels the bulk editor changes.
    /// </summary>
    public class ChannelsGridView : WizardChannelsGridView
    {
    }
}
