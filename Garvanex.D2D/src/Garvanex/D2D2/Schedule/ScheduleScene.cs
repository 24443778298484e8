/*
 * Draws a weekly schedule as a Direct2D grid, with seven rows of days starting at the culture's
 * first day of week and columns of TimeStep width across one day. While IsCalculated is false,
 * each render first lays out the bounds from measured text. It then fills each day's stored
 * intervals in their mapped colors, fills the selection range, draws the grid lines and captions,
 * and outlines the range and the cell under the mouse. GetCell, GetRange and GetRectangle convert
 * between pixel positions in the data area and day/time cells using the layout fields that
 * Calculate fills, so they are meaningful only after a layout pass.
 */
namespace Garvanex.D2D2.Schedule
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using Garvanex.D2D;
	using Garvanex.Infrastructure.Bindings;
	using Garvanex.Infrastructure.Extensions;
	using SharpDX;
	using SharpDX.Direct2D1;
	using SharpDX.DirectWrite;
	using RenderTarget = SharpDX.Direct2D1.RenderTarget;

	public class ScheduleScene : Scene
	{
		#region Fields

		/// <summary>
		/// Keyed by display index, which is also the row number that GetCell, GetRectangle and
		/// DrawTable use.
		/// </summary>
		public readonly Dictionary<int, Row> Rows;
		/// <summary>
		/// Maps interval values to fill colors. Any value missing here draws transparent through
		/// GetColor.
		/// </summary>
		public Dictionary<int, Color> Colors = new Dictionary<int, Color>() { { 0, Color.White }, };
		/// <summary>
		/// Value whose color fills the selection range. Null leaves the range fill transparent.
		/// </summary>
		public int? ColorId;
		public bool DrawOuterLines = true;
		public DayOfWeek FirstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
		public Color GridBrushColor = Color.FromRgba(0xffababab);
		public Color GridLightBrushColor = Color.LightGray;
		public float HeaderColumnWidth;
		public Color HeaderColor = Color.FromRgba(0xff777777);
		public float HeaderFontSize;
		public float HeaderRowHeight;
		public float HeadingWidth;
		public Color4 HighlightCellBorderColor = (Color4)Color.FromRgba(0xff7f00ff);
		public Color HighlightCellColor = Color.BlueViolet;
		public bool IsCalculated;
		public bool IsChanged;
		public float lineWidth = 1f;
		public ScheduleData ScheduleData = new ScheduleData();
		public Color SelectionBorderColor = Color.FromRgba(0xff7f00ff);
		public Color SelectionColor = Color.FromRgba(0xff7f00ff);
		/// <summary>
		/// Time covered by one grid cell. Calculate divides a day by it to get the column count.
		/// </summary>
		public TimeSpan TimeStep;
		public string TimeFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;

		private int _colCount;
		private float _colWidth;
		private RectangleF _dataBounds;
		private RectangleF _gridBounds;
		private RectangleF _headerColumnBounds;
		private float _headerFontSizeDpi;
		private RectangleF _headerRowBounds;
		private Cell _mouseCell;
		private Vector2? _mousePoint;
		private Range _range;
		private int _rowCount = 7;
		private float _rowHeight;
		#endregion

		public ScheduleScene()
		{
			// These header sizes are replaced by measured values in Calculate.
			this.TimeStep = new TimeSpan(0, 0, 15, 0);
			this.HeaderColumnWidth = 200;
			this.HeaderRowHeight = 60;
			this.HeadingWidth = 100;
			this.HeaderFontSize = 9;
			this.Rows = new Dictionary<int, Row>();
			for (int i = 0; i < 7; i++)
			{
				// Rotates the week so that row 0 is FirstDayOfWeek. With Monday (1) first, row 6
				// gets (6+1)%7 = 0, which is Sunday.
				var dayOfWeek = (DayOfWeek)((i + (int)this.FirstDayOfWeek) % 7);
				var row = new Row(i)
				          	{
				          		DayOfWeek = dayOfWeek,
				          		Caption = CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName(dayOfWeek).ToUpper(),
				          	};
				this.Rows.Add(row.Index, row);
			}
		}

		public Cell MouseCell
		{
			get
			{
				return this._mouseCell;
			}

			set
			{
				// Each of the mouse, point and range setters overwrites IsChanged with SetField's
				// result, and OnRender sets it back to false after drawing.
				this.IsChanged = PropertyChangedNotifier.SetField(ref this._mouseCell, value);
			}
		}

		public Vector2? MousePoint
		{
			get
			{
				return this._mousePoint;
			}

			set
			{
				this.IsChanged = PropertyChangedNotifier.SetField(ref this._mousePoint, value);
			}
		}

		public Range SelectionRange
		{
			get
			{
				return this._range;
			}

			set
			{
				this.IsChanged = PropertyChangedNotifier.SetField(ref this._range, value);
			}
		}

		public bool GetCell(Vector2 point, out Cell cell)
		{
			// Clamping turns a point outside the data area into the nearest edge cell. The return
			// value still reports whether the unclamped point was inside.
			Vector2 pt = Garvanex.D2D.Helpers.Clamp(point, this._dataBounds.TopLeft, this._dataBounds.BottomRight);
			cell = this.GetCell(pt);
			return this._dataBounds.Contains(point);
		}

		public Cell GetCell(Vector2 point)
		{
			// A point outside the data area has no cell. The clamps below only guard against a
			// column or row index past the far edges.
			if (!this._dataBounds.Contains(point))
			{ return null; }

			var pt = point - this._dataBounds.Location;
			// Truncating division picks the column. With a 10-pixel column width, an offset of 235
			// gives column 23, which with a 15-minute step spans 5:45 to 6:00.
			int col = (int)(pt.X / this._colWidth);
			if (col < 0)
			{ col = 0; }

			if (col > this._colCount - 1)
			{ col = this._colCount - 1; }

			int row = (int)(pt.Y / this._rowHeight);
			if (row < 0)
			{ row = 0; }

			if (row > this._rowCount - 1)
			{ row = this._rowCount - 1; }

			return this.GetCell(col, row);
		}

		public Cell GetCell(int column, int row)
		{
			if (column > this._colCount - 1 || column < 0)
			{ throw new ArgumentOutOfRangeException("column"); }

			if (row > this._rowCount - 1 || row < 0)
			{ throw new ArgumentOutOfRangeException("row"); }

			// The cell's start and end times come from column times TimeStep, not from pixel
			// positions.
			return new Cell(
				column,
				row,
				this.Rows[row].DayOfWeek,
				new TimeSpan(column * this.TimeStep.Ticks),
				new TimeSpan((column + 1) * this.TimeStep.Ticks),
				new RectangleF(this._dataBounds.Left + this._colWidth * column, this._dataBounds.Top + this._rowHeight * row, this._colWidth, this._rowHeight));
		}

		public IEnumerable<Interval<TimeSpan, int>> GetIntervals(Cell cell)
		{
			// The probe's value plays no part; only its time span is compared with each stored
			// interval of that day.
			var segment = new Interval<TimeSpan, int>(cell.Start, cell.End, 0);
			foreach (var item in this.ScheduleData.Days[cell.DayOfWeek])
			{
				if (segment.Overlaps(item))
				{ yield return item; }
			}
		}

		public Range GetRange(Vector2 point1, Vector2 point2)
		{
			// Both points form a rectangle clipped to the data area. An empty clip means the drag
			// missed the grid and yields null; otherwise the clip's corners pick the first and
			// last cells.
			var rect = point1.GetRectangleF(point2);
			var rect2 = Garvanex.D2D.HelpersD2D.GetIntersection(this._dataBounds, rect);
			if (rect2.IsEmpty)
			{ return null; }
			else
			{ return new Range(this.GetCell(rect2.TopLeft), this.GetCell(rect2.BottomRight)); }
		}

		public RectangleF GetRectangle(int row, TimeSpan start, TimeSpan end)
		{
			// Maps time to x as a share of a whole day, independent of column width. With a
			// 960-pixel data width, 6:00 starts 240 pixels in and a 2-hour span is 80 pixels wide.
			return new RectangleF(this._dataBounds.Left + this._dataBounds.Width * start.Ticks / TimeSpan.TicksPerDay, this._dataBounds.Top + this._rowHeight * row, this._dataBounds.Width * (end.Ticks - start.Ticks) / TimeSpan.TicksPerDay, this._rowHeight);
		}

		protected override void OnRender(RenderTarget renderTarget, Cache cache)
		{
			var args = new RenderEventArgs(renderTarget, cache);
			renderTarget.Transform = this.Transform;
			renderTarget.Clear(this.BackColor);

			// Layout must run before any drawing, because every Draw method reads the bounds and
			// sizes it sets.
			if (!this.IsCalculated)
			{ this.Calculate(args); }

			// The call order sets the layering. Interval fills come first, then the range fill,
			// then the grid and captions over them so the lines stay visible, then the range
			// border and the hover outline on top.
			this.DrawIntervals(args);
			this.DrawRange(args);
			this.DrawTable(args);
			this.DrawRangeSelection(args);
			this.DrawSelection(args);
			this.IsChanged = false;
		}

		private void Calculate(RenderEventArgs args)
		{
			this._headerFontSizeDpi = this.GetFontSizeDpi(this.HeaderFontSize, args.Cache.Direct2D1Factory);
			float width = 0;
			// The header column fits the widest abbreviated day name, plus 20 pixels of padding
			// added below.
			foreach (var row in this.Rows)
			{
				using (var format = new TextFormat(args.Cache.DirectWriteFactory, "Segoe UI", FontWeight.Normal, FontStyle.Normal, this._headerFontSizeDpi) { TextAlignment = TextAlignment.Leading, ParagraphAlignment = ParagraphAlignment.Center })
				using (var layout = new TextLayout(args.Cache.DirectWriteFactory, row.Value.Caption, format, this.Size.Width / 2f, this.Size.Height))
				{ if (width < layout.Metrics.WidthIncludingTrailingWhitespace) { width = layout.Metrics.WidthIncludingTrailingWhitespace; } }
			}
			this.HeaderColumnWidth = width + 20;
			using (var format = new TextFormat(args.Cache.DirectWriteFactory, "Segoe UI", FontWeight.Normal, FontStyle.Normal, this._headerFontSizeDpi) { TextAlignment = TextAlignment.Center, ParagraphAlignment = ParagraphAlignment.Center, WordWrapping = WordWrapping.NoWrap })
			using (var layout = new TextLayout(args.Cache.DirectWriteFactory, new DateTime(1, 1, 1, 12, 0, 0).ToShortTimeString().ToUpper(), format, this.Size.Width / 2f, this.Size.Height))
			{
				this.HeadingWidth = layout.Metrics.WidthIncludingTrailingWhitespace + 10f;
				this.HeaderRowHeight = layout.Metrics.Height + 10f;
			}

			// The data area stops wh short of the right edge, leaving room for the last hour
			// caption, which is HeadingWidth wide and centered on the right end tick.
			var wh = Math.Min(this.HeadingWidth / 2, this.HeaderColumnWidth);
			this._gridBounds = new RectangleF(0f, this.HeaderRowHeight, this.Size.Width, this.Size.Height - this.HeaderRowHeight);
			this._headerColumnBounds = new RectangleF(0f, this.HeaderRowHeight, this.HeaderColumnWidth, this.Size.Height - this.HeaderRowHeight);
			this._dataBounds = new RectangleF(this.HeaderColumnWidth, this.HeaderRowHeight, this.Size.Width - wh - this.HeaderColumnWidth, this.Size.Height - this.HeaderRowHeight);
			this._headerRowBounds = new RectangleF(0f, 0f, this._gridBounds.Width, this.HeaderRowHeight);
			this._rowHeight = (this.Size.Height - this.HeaderRowHeight) / 7;
			this._rowCount = 7;
			// With the default 15-minute step this gives 96 columns. A step that does not divide a
			// day evenly is truncated, and a zero step divides by zero.
			this._colCount = (int)(TimeSpan.TicksPerDay / this.TimeStep.Ticks);
			this._colWidth = this._dataBounds.Width / this._colCount;
		}

		private void DrawIntervals(RenderEventArgs args)
		{
			// Aliased mode draws the fills without edge blending.
			args.RenderTarget.AntialiasMode = AntialiasMode.Aliased;
			foreach (var row in this.Rows)
			{
				foreach (var item in this.ScheduleData.Days[row.Value.DayOfWeek])
				{
					var rect = this.GetRectangle(row.Key, item.Start, item.End);
					var color = this.GetColor(item.Value);
					// A brush is created and disposed for every interval.
					using (var colorBrush = new SolidColorBrush(args.RenderTarget, (Color4)color))
					{ args.RenderTarget.FillRectangle(rect, colorBrush); }
				}
			}
		}

		private void DrawMouse(RenderTarget renderTarget, Cache cache)
		{
			if (!this.MousePoint.HasValue)
			{ return; }

			using (var ellipseBrush = new SolidColorBrush(renderTarget, (Color4)this.HighlightCellBorderColor, new BrushProperties() { Opacity = 0.25f }))
			{ renderTarget.DrawEllipse(new Ellipse(this.MousePoint.Value, 10, 10), ellipseBrush, 2f); }
		}

		private void DrawRange(RenderEventArgs args)
		{
			if (this.SelectionRange == null)
			{ return; }

			// The union of both corner cells covers the selection whichever direction it was
			// dragged.
			var rect = RectangleF.Union(this.SelectionRange.Cell1.Rect, this.SelectionRange.Cell2.Rect);
			var borderColor = this.ColorId.HasValue ? this.GetColor(this.ColorId.Value) : Color.Transparent;
			using (var borderBrush = new SolidColorBrush(args.RenderTarget, (Color4)borderColor, new BrushProperties { Opacity = 0.75f }))
			{ args.RenderTarget.FillRectangle(rect, borderBrush); }
		}

		private void DrawRangeSelection(RenderEventArgs args)
		{
			if (this.SelectionRange == null)
			{ return; }

			var rect = RectangleF.Union(this.SelectionRange.Cell1.Rect, this.SelectionRange.Cell2.Rect);
			using (var borderBrush = new SolidColorBrush(args.RenderTarget, (Color4)this.SelectionBorderColor))
			{ args.RenderTarget.DrawRectangle(rect, borderBrush, 2f); }
		}

		private void DrawSelection(RenderEventArgs args)
		{
			Cell cell;
			if (!this.MousePoint.HasValue)
			{ return; }

			// A point outside the data area gets no outline, even though GetCell still returns a
			// clamped cell for it.
			if (!this.GetCell(this.MousePoint.Value, out cell))
			{ return; }

			using (var lineBrush = new SolidColorBrush(args.RenderTarget, this.HighlightCellBorderColor, new BrushProperties() { Opacity = 0.75f }))
			using (new SolidColorBrush(args.RenderTarget, (Color4)this.HighlightCellColor, new BrushProperties() { Opacity = 0.25f }))
			{ args.RenderTarget.DrawRectangle(cell.Rect, lineBrush, 2f); }
		}

		private void DrawTable(RenderEventArgs args)
		{
			args.RenderTarget.AntialiasMode = AntialiasMode.Aliased;
			args.RenderTarget.TextAntialiasMode = SharpDX.Direct2D1.TextAntialiasMode.Cleartype;
			using (var lineBrush0 = new SolidColorBrush(args.RenderTarget, (Color4)this.HeaderColor))
			using (var lineBrush1 = new SolidColorBrush(args.RenderTarget, (Color4)this.GridBrushColor))
			using (var lineBrush2 = new SolidColorBrush(args.RenderTarget, (Color4)this.GridLightBrushColor))
			using (var format0 = new TextFormat(args.Cache.DirectWriteFactory, "Segoe UI", FontWeight.Normal, FontStyle.Normal, this._headerFontSizeDpi) { TextAlignment = TextAlignment.Leading, ParagraphAlignment = ParagraphAlignment.Center })
			using (var format1 = new TextFormat(args.Cache.DirectWriteFactory, "Segoe UI", FontWeight.Normal, FontStyle.Normal, this._headerFontSizeDpi) { TextAlignment = TextAlignment.Center, ParagraphAlignment = ParagraphAlignment.Center, WordWrapping = WordWrapping.NoWrap })
			{
				// The top line spans the full grid width, and the first day caption sits in the
				// row below it, 10 pixels from the left.
				var line0 = new Line(this._gridBounds.Left, this._gridBounds.Top, this._gridBounds.Right, this._gridBounds.Top);
				args.RenderTarget.DrawLine(line0.Point1.ToVector2(), line0.Point2.ToVector2(), lineBrush1, this.lineWidth);
				args.RenderTarget.DrawText(this.Rows[0].Caption, format0, new RectangleF(10, (float)line0.Point1.Y, this.HeaderColumnWidth, this._rowHeight), lineBrush0);
				for (int i = 1; i < this._rowCount; i++)
				{
					// Separators for rows 1 to 6 run from the left edge to the data area's right
					// edge, and each is followed by that row's caption.
					var line = new Line(this._gridBounds.Left, this._gridBounds.Top + this._rowHeight * i, this._dataBounds.Right, this._gridBounds.Top + this._rowHeight * i);
					args.RenderTarget.DrawLine(line.Point1.ToVector2(), line.Point2.ToVector2(), lineBrush1, this.lineWidth);
					args.RenderTarget.DrawText(this.Rows[i].Caption, format0, new RectangleF(10, (float)line.Point1.Y, this.HeaderColumnWidth, this._rowHeight), lineBrush0);
				}
				if (this.DrawOuterLines)
				{
					var line = new Line(this._gridBounds.Left, this._gridBounds.Top + this._rowHeight * this._rowCount, this._gridBounds.Right, this._gridBounds.Top + this._rowHeight * this._rowCount);
					args.RenderTarget.DrawLine(line.Point1.ToVector2(), line.Point2.ToVector2(), lineBrush1, this.lineWidth);
				}

				// Column lines use the light brush; there is one more line than columns so that
				// both outer edges are drawn.
				for (int i = 0; i < this._colCount + 1; i++)
				{
					var line = new Line(this._dataBounds.Left + this._colWidth * i, this._dataBounds.Top, this._dataBounds.Left + this._colWidth * i, this._dataBounds.Bottom);
					args.RenderTarget.DrawLine(line.Point1.ToVector2(), line.Point2.ToVector2(), lineBrush2, this.lineWidth);
				}

				int HOURS1 = 24;
				float colWidth1 = this._dataBounds.Width / HOURS1;
				// Hour lines, 25 for 24 hours, use the darker grid color and reach 4 pixels above
				// the data area.
				for (int j = 0; j <= HOURS1; j++)
				{
					var line = new Line(this._dataBounds.Left + colWidth1 * j, this._dataBounds.Top - 4f, this._dataBounds.Left + colWidth1 * j, this._dataBounds.Bottom);
					args.RenderTarget.DrawLine(line.Point1.ToVector2(), line.Point2.ToVector2(), lineBrush1, this.lineWidth);
				}
				// Labelled ticks split the day into 8 parts of 24/8 = 3 hours, giving 9 ticks at
				// 0, 3 and so on up to 24. The last one adds 24 hours to the base date, so it
				// formats as midnight.
				int dH = 8;
				int dHCount = HOURS1 / dH;
				float dWidth = this._dataBounds.Width / dH;
				int curHour = 0;
				for (int i = 0; i <= dH; i++)
				{
					var line = new Line(this._dataBounds.Left + dWidth * i, this._dataBounds.Top - 7f, this._dataBounds.Left + dWidth * i, this._dataBounds.Top);
					args.RenderTarget.DrawLine(line.Point1.ToVector2(), line.Point2.ToVector2(), lineBrush1, this.lineWidth);
					var caption = (new DateTime(1, 1, 1).Add(new TimeSpan(curHour, 0, 0))).ToString(this.TimeFormat).ToUpper();
					// Each caption box is HeadingWidth wide, centered on its tick and spans the
					// header row's height.
					args.RenderTarget.DrawText(caption, format1, new RectangleF((float)(line.Point1.X - (this.HeadingWidth / 2)), 0f, this.HeadingWidth, this.HeaderRowHeight), lineBrush0);
					curHour += dHCount;
				}
			}
		}

		/// <summary>
		/// Unknown ids fall back to transparent, so their intervals draw nothing.
		/// </summary>
		private Color GetColor(int colorId)
		{
			Color color;
			if (!this.Colors.TryGetValue(colorId, out color))
			{ color = Color.Transparent; }
			return color;
		}
	}
}
