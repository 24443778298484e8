namespace Garvanex.D2D.VideoOverlay
{
    /// <summary>
    /// How a list of points is drawn.
    /// </summary>
    public enum ShapeType
    {
        Polygon,
        Polyline,
        Line,
        Rectangle
    }
}
