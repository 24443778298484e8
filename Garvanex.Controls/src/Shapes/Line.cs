using System.Drawing;
using System.Windows.Forms;
using Orientation = Garvanex.Controls.Editors.Orientation;

namespace Garvanex.Controls.Shapes
{
    /// <summary>
    /// A horizontal or vertical line across the control, centred.
    /// </summary>
    public class Line : Control
    {
        private float _lineWidth = 1;
        private Orientation _orientation = Orientation.Horizontal;

        public Line()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            ForeColor = SystemColors.ControlDark;
            BackColor = Color.Transparent;
        }

        /// <summary>
        /// How the line sizes itself when AutoSize is on.
        /// </summary>
        public AutoSizeMode AutoSizeMode
        {
            get => GetAutoSizeMode();
            set => SetAutoSizeMode(value);
        }

        public float LineWidth
        {
            get => _lineWidth;
            set { _lineWidth = value; Invalidate(); }
        }

        public Orientation Orientation
        {
            get => _orientation;
            set { _orientation = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (LineWidth <= 0)
                return;

            using (var pen = new Pen(ForeColor, LineWidth))
            {
                if (Orientation == Orientation.Horizontal)
                    e.Graphics.DrawLine(pen, 0, Height / 2f, Width, Height / 2f);
                else
                    e.Graphics.DrawLine(pen, Width / 2f, 0, Width / 2f, Height);
            }
        }
    }
}
