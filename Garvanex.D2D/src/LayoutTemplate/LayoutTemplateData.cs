using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Garvanex.D2D.LayoutTemplate
{
    /// <summary>
    /// A layout template: a grid of GridSize cells covered by viewports (cell ranges) and the
    /// current selection rectangle.
    /// </summary>
    public class LayoutTemplateData : GridSceneData
    {
        public LayoutTemplateData()
        {
        }

        protected LayoutTemplateData(LayoutTemplateData other)
            : base(other)
        {
        }

        public IEnumerable<Viewport> Viewports => Items.OfType<Viewport>();

        public override object Clone()
        {
            return new LayoutTemplateData(this);
        }
    }

    /// <summary>
    /// One screen of the template, covering a cell range.
    /// </summary>
    public class Viewport : RectangleItem, ISceneItem
    {
        public readonly SharpDX.Rectangle Cell;

        public Viewport(SharpDX.Rectangle cell, LayoutTemplateData sceneData)
        {
            Cell = cell;
            var cellSize = sceneData.CellSize;
            Location = new Point(cellSize.Width * cell.Left, cellSize.Height * cell.Top);
            Size = new Size(cellSize.Width * cell.Width, cellSize.Height * cell.Height);
            SceneData = sceneData;
        }

        public Viewport(Viewport other)
            : base(other)
        {
            Cell = other.Cell;
            SceneData = other.SceneData;
        }

        /// <summary>
        /// Number shown in the viewport, its place in reading order (1 based); 0 when not set.
        /// </summary>
        public int Number { get; set; }

        public override object Clone()
        {
            return new Viewport(this) { Number = Number };
        }

        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
        {
            return new Viewport(this) { Number = Number };
        }

        public bool IsDrawableOnLayer(ILayer layer)
        {
            var type = ((LayoutTemplateLayer)layer).LayerType;
            return type == LayoutTemplateLayer.LayoutTemplateLayerType.Viewports || type == LayoutTemplateLayer.LayoutTemplateLayerType.Text;
        }
    }

    public class LayoutTemplateLayer : EnumLayer<LayoutTemplateLayer.LayoutTemplateLayerType, LayoutTemplateLayer>
    {
        public enum LayoutTemplateLayerType
        {
            Viewports,
            Selection,
            Text
        }
    }
}
