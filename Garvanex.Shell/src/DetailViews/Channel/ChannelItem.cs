using System.Collections.Generic;
using System.Windows;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// An item drawn over a channel's video that shows a linked resource's value: a counter box or
    /// a portal shape.
    /// </summary>
    public class ChannelItem
    {
        public enum ItemTypes
        {
            Counter,
            Portal
        }

        /// <summary>
        /// The channel the item belongs to.
        /// </summary>
        public int ResourceId { get; set; }

        public int Id { get; set; }

        public int LinkedResourceId { get; set; }

        public ItemTypes ItemType { get; set; }

        public Overlay DataOverlay { get; set; } = new Overlay();
    }

    /// <summary>
    /// Placement and look of a channel item. Position and ShapePoints are relative to the frame.
    /// </summary>
    public class Overlay
    {
        public Rect Position { get; set; }

        /// <summary>
        /// The outline of a polygon portal; null for a rectangle.
        /// </summary>
        public List<Point> ShapePoints { get; set; }

        public int ArgbColorBackground { get; set; }

        public int ArgbColorForeground { get; set; }

        public double FontSize { get; set; }

        public string FontName { get; set; }

        public string Label { get; set; }

        public bool IsLabelSet { get; set; }
    }
}
