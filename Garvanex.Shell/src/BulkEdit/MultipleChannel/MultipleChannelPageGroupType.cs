/*
 * Has a single member, Default, whose value 0 is also default(MultipleChannelPageGroupType).
 */
namespace Garvanex.Shell.Views.BulkEdit.MultipleChannel
{
    public enum MultipleChannelPageGroupType
    {
        Default,
    }
}
