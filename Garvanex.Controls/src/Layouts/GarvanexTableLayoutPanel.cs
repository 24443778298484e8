using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Helpers;

namespace Garvanex.Controls.Layouts
{
    /// <summary>
    /// Table layout that can draw separator lines between its rows (and around the table).
    /// </summary>
    public class GarvanexTableLayoutPanel : TableLayoutPanel, IGarvanexControl
    {
        private Color _lineColor = SystemColors.ControlLight;
        private float _lineWidth;
        private bool _drawLines;
        private bool _drawOuterLines;

        public GarvanexTableLayoutPanel()
        {
            GarvanexControlProperties = new GarvanexControlProperties(this);
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IGarvanexControlProperties GarvanexControlProperties { get; }

        /// <summary>
        /// Designer resources give the column and row styles through this property; Mono's base property refuses
        /// such settings, so their styles are copied here (the designer code places the controls).
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new TableLayoutSettings LayoutSettings
        {
            get => base.LayoutSettings;
            set
            {
                ColumnStyles.Clear();
                foreach (ColumnStyle style in value.ColumnStyles)
                    ColumnStyles.Add(new ColumnStyle(style.SizeType, style.Width));
                RowStyles.Clear();
                foreach (RowStyle style in value.RowStyles)
                    RowStyles.Add(new RowStyle(style.SizeType, style.Height));
            }
        }

        public Color LineColor
        {
            get => _lineColor;
            set { _lineColor = value; Invalidate(); }
        }

        /// <summary>
        /// Width of the separator lines in pixels; 0 draws none.
        /// </summary>
        public float LineWidth
        {
            get => _lineWidth;
            set { _lineWidth = value; Invalidate(); }
        }

        /// <summary>
        /// Draws a line between visible rows.
        /// </summary>
        public bool DrawLines
        {
            get => _drawLines;
            set { _drawLines = value; Invalidate(); }
        }

        /// <summary>
        /// Also draws the lines above the first and below the last row.
        /// </summary>
        public bool DrawOuterLines
        {
            get => _drawOuterLines;
            set { _drawOuterLines = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (!DrawLines || LineWidth <= 0)
                return;

            var heights = GetRowHeights();
            if (heights.Length == 0)
                return;

            using (var pen = new Pen(LineColor, LineWidth))
            {
                var y = Padding.Top;

                if (DrawOuterLines)
                    e.Graphics.DrawLine(pen, Padding.Left, y, Width - Padding.Right, y);

                for (var row = 0; row < heights.Length; row++)
                {
                    y += heights[row];

                    var isLast = row == heights.Length - 1;
                    if (heights[row] == 0 || (isLast && !DrawOuterLines))
                        continue;

                    e.Graphics.DrawLine(pen, Padding.Left, y - 1, Width - Padding.Right, y - 1);
                }
            }
        }
    }

    /// <summary>
    /// Flow layout carrying the Garvanex style settings.
    /// </summary>
    public class GarvanexFlowLayoutPanel : FlowLayoutPanel, IGarvanexControl
    {
        public GarvanexFlowLayoutPanel()
        {
            GarvanexControlProperties = new GarvanexControlProperties(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IGarvanexControlProperties GarvanexControlProperties { get; }
    }
}
