/*
 * Turns a rectangle of video-wall grid cells into scene coordinates. Compute produces a copy of it
 * as a scene item that is drawn only on the selection layer.
 */
using System;
using System.Windows;

namespace Garvanex.D2D.VideoWall
{
    public class SelectionRectangle : RectangleItem
    {
        #region Constructors

        public readonly SharpDX.Rectangle Cell;
        public SelectionRectangle(SharpDX.Rectangle cell, VideoWallData sceneData)
        {
            Cell = cell;
            var cellHeight = sceneData.Size.Height / sceneData.GridSize.Height;
            var cellWidth = sceneData.Size.Width / sceneData.GridSize.Width;
            // Cell size is scene size divided by grid size. A 1920x1080 scene on a 4x4 grid has
            // 480x270 cells, so Cell (1,0,2,1) becomes a rectangle at (480,0) sized 960x270.
            var bounds = new Rect(cellWidth*Cell.Left, cellHeight*Cell.Top, cellWidth*Cell.Width, cellHeight*Cell.Height);
            this.Location = bounds.Location;
            this.Size = bounds.Size;
        }
        public SelectionRectangle(SelectionRectangle other)
            : base(other)
        {
            this.Cell = other.Cell;
        }

        #endregion

        public override object Clone()
        {
            return new SelectionRectangle(this);
        }

        /// <summary>
        /// The returned item is a separate copy, so later changes to this rectangle do not alter
        /// it.
        /// </summary>
        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
        {
            var sceneItem = new SelectionRectangleSceneItem(this);

            return sceneItem;
        }
    }

    public class SelectionRectangleSceneItem : SelectionRectangle, ISceneItem
    {
        public SelectionRectangleSceneItem(SelectionRectangle source)
            : base(source)
        {

        }
        public bool IsDrawableOnLayer(ILayer layer)
        {
            // The layer has to be a VideoWallLayer; the cast throws for any other layer type.
            return ((VideoWallLayer)layer).LayerType == VideoWallLayer.VideoWallLayerType.Selection;
        }
    }
}
