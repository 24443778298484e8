/*
 * Bulk-edit view kinds: None is explicitly 0, and the others count up to
 * SubstreamVideoConfiguration at 4.
 */
namespace Garvanex.Shell.Views.BulkEdit.MultipleChannel
{
    public enum MultipleChannelViewType
    {
        None = 0,
        Details,
        MotionDetector,
        MainstreamVideoConfiguration,
        SubstreamVideoConfiguration,
    }
}
