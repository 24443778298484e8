namespace Garvanex.D2D2.Schedule
{
	using System;
	using Garvanex.Infrastructure.Extensions;
	using SharpDX;

	/// <summary>
	/// A half-open span [Start, End) carrying a value.
	/// </summary>
	public class Interval<TKey, TValue>
		where TKey : IComparable<TKey>
	{
		public Interval(TKey start, TKey end, TValue value)
		{
			this.Start = start;
			this.End = end;
			this.Value = value;
		}

		public TKey Start { get; private set; }

		public TKey End { get; private set; }

		public TValue Value { get; private set; }

		/// <summary>
		/// True when the two spans share some length; touching ends do not overlap.
		/// </summary>
		public bool Overlaps(Interval<TKey, TValue> other)
		{
			return this.Start.IsLessThan(other.End) && other.Start.IsLessThan(this.End);
		}

		public override string ToString()
		{
			return "[" + this.Start + ", " + this.End + ") = " + this.Value;
		}
	}

	/// <summary>
	/// One cell of the week grid: a time step of one day, with its place on the screen.
	/// </summary>
	public class Cell
	{
		public Cell(int column, int row, DayOfWeek dayOfWeek, TimeSpan start, TimeSpan end, RectangleF rect)
		{
			this.Column = column;
			this.Row = row;
			this.DayOfWeek = dayOfWeek;
			this.Start = start;
			this.End = end;
			this.Rect = rect;
		}

		public int Column { get; private set; }

		public int Row { get; private set; }

		public DayOfWeek DayOfWeek { get; private set; }

		public TimeSpan Start { get; private set; }

		public TimeSpan End { get; private set; }

		public RectangleF Rect { get; private set; }

		public override bool Equals(object obj)
		{
			var other = obj as Cell;
			return other != null && other.Column == this.Column && other.Row == this.Row;
		}

		public override int GetHashCode()
		{
			return this.Column * 7 + this.Row;
		}
	}

	/// <summary>
	/// The cells between two corner cells, both included.
	/// </summary>
	public class Range
	{
		public Range(Cell cell1, Cell cell2)
		{
			this.Cell1 = cell1;
			this.Cell2 = cell2;
		}

		public Cell Cell1 { get; private set; }

		public Cell Cell2 { get; private set; }

		public override bool Equals(object obj)
		{
			var other = obj as Range;
			return other != null && Equals(other.Cell1, this.Cell1) && Equals(other.Cell2, this.Cell2);
		}

		public override int GetHashCode()
		{
			return (this.Cell1 != null ? this.Cell1.GetHashCode() : 0) * 397 ^ (this.Cell2 != null ? this.Cell2.GetHashCode() : 0);
		}
	}

	/// <summary>
	/// One day row of the week grid.
	/// </summary>
	public class Row
	{
		public Row(int index)
		{
			this.Index = index;
		}

		public int Index { get; private set; }

		public DayOfWeek DayOfWeek { get; set; }

		public string Caption { get; set; }
	}
}
