/*
 * Represents a selected block of exclusion-grid cells as a rectangle in scene units. Compute turns
 * it into a copy that draws only on the selection layer.
 */
using System;
using System.Windows;

namespace Garvanex.D2D.ExclusionGrid
{
    public class SelectionRectangle : RectangleItem
    {
        #region Constructors

        public readonly SharpDX.Rectangle Cell;
        /// <summary>
        /// Cell size is scene size divided by grid size. For example, a 400x300 scene on a 4x3 grid
        /// gives 100x100 cells, so Cell (1,2,2,1) maps to a rectangle at (100,200) sized 200x100.
        /// </summary>
        public SelectionRectangle(SharpDX.Rectangle cell, ExclusionGridData sceneData)
        {
            Cell = cell;
            var cellHeight = sceneData.Size.Height / sceneData.GridSize.Height;
            var cellWidth = sceneData.Size.Width / sceneData.GridSize.Width;
            var bounds = new Rect(cellWidth*Cell.Left, cellHeight*Cell.Top, cellWidth*Cell.Width, cellHeight*Cell.Height);
            this.Location = bounds.Location;
            this.Size = bounds.Size;
        }
        public SelectionRectangle(SelectionRectangle other)
            : base(other)
        {
            Cell = other.Cell;
            // Unlike the grid constructor, which leaves SelectionMode at its default, this copy
            // carries the mode over.
            this.SelectionMode = other.SelectionMode;
        }

        #endregion
        public SelectionMode SelectionMode { get; set; }

        public override object Clone()
        {
            return new SelectionRectangle(this);
        }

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
            // The layer has to be an ExclusionGridLayer; the cast throws for any other layer type.
            return ((ExclusionGridLayer)layer).LayerType == ExclusionGridLayer.ExclusionGridLayerType.Selection;
        }
    }
}
