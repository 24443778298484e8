/*
 * Element kinds with implicit, sequential values from Roi at 0 to Resource at 8.
 */
namespace Garvanex.Shell.Views.DetailViews.Channel.Editors.Elements
{
    public enum ItemType
    {
        Roi,
        RoiRegion,
        PosOutput,
        Counter,
        Portal,
        Line,
        Zone,
        Rule,
        Resource
    }
}
