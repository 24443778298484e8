using System.Windows;

namespace DraroDex.Plugins.OSS.Domain.Models
{
    /// <summary>
    /// One hit placed on the timeline: the row of its camera and its offset from the start of the
    /// searched period.
    /// </summary>
    public class ThumbnailModel
    {
        public BaseThumbnail Thumbnail { get; set; }
        public int RowIndex { get; set; }
        public Thickness ItemMargin { get; set; }
    }
}
