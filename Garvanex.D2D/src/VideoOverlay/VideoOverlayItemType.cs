namespace Garvanex.D2D.VideoOverlay
{
    /// <summary>
    /// The kinds of shape the video overlay editor can place over a channel's video.
    /// </summary>
    public enum VideoOverlayItemType
    {
        Line,
        Zone,
        Counter,
        Portal,
        PosOverlay,
        Roi,
        RoiRegion,
        GenericRectangle,
        ObjectFilteringRectangle
    }
}
