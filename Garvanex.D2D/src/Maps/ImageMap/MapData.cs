/*
 * Map data whose items are a Background followed by the base class's Items; Clone makes a copy
 * through the protected copy constructor, which clones the background too.
 */
using System.Collections.Generic;
using Garvanex.D2D.Maps;

namespace Garvanex.D2D.Maps.ImageMap
{
    public class ImageMapData : Maps.MapData
    {
        public ImageMapData()
        {
            // The new background takes the data's current size.
            Background = new Background {Size = Size};
        }

        protected ImageMapData(ImageMapData other) : base(other)
        {
            Background = (Background) other.Background.Clone();
        }

        public Background Background { get; set; }

        public override IUiProperties GetUiProperties(object context)
        {
            return new MapUiProperties(this);
        }

        public override IEnumerable<MapItem> GetAllItems()
        {
            // The background is yielded first, so reverse hit-testing reaches it last.
            yield return Background;
            foreach (MapItem item in Items)
            {
                yield return item;
            }
        }

        public override object Clone()
        {
            return new ImageMapData(this);
        }
    }
}
