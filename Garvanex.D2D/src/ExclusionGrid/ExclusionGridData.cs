using System.Linq;

namespace Garvanex.D2D.ExclusionGrid
{
    /// <summary>
    /// Whether a selection adds cells to the exclusion area or takes them out of it.
    /// </summary>
    public enum SelectionMode
    {
        Add,
        Remove
    }

    /// <summary>
    /// The motion exclusion grid: cell ranges marked as excluded from motion detection.
    /// </summary>
    public class ExclusionGridData : GridSceneData
    {
        public ExclusionGridData()
        {
        }

        protected ExclusionGridData(ExclusionGridData other)
            : base(other)
        {
        }

        /// <summary>
        /// True when the cell lies in an Add range and in no later Remove range.
        /// </summary>
        public bool IsExcluded(int column, int row)
        {
            var excluded = false;
            foreach (var range in Items.OfType<SelectionRectangle>())
            {
                if (range.Cell.Contains(column, row))
                {
                    excluded = range.SelectionMode == SelectionMode.Add;
                }
            }
            return excluded;
        }

        public override object Clone()
        {
            return new ExclusionGridData(this);
        }
    }

    public class ExclusionGridLayer : EnumLayer<ExclusionGridLayer.ExclusionGridLayerType, ExclusionGridLayer>
    {
        public enum ExclusionGridLayerType
        {
            Grid,
            Selection
        }
    }
}
