/*
 * Grid view kinds for multiple-channel bulk edit: None is 0, Channel is 1.
 */
namespace Garvanex.Shell.Views.BulkEdit.MultipleChannel
{
    public enum MultipleChannelGridViewType
    {
        None = 0,
        Channel,
    }
}
