/*
 * Keeps a timeline over a fixed range from start to end in which every point has a value. It
 * starts as one interval holding the default value. Add paints a new interval over the timeline
 * and builds a new list. It copies the intervals that end before the new one, trims the interval
 * it starts inside, inserts it, keeps the tail of the interval it ends inside, copies the rest,
 * and then swaps the new list in. InternalAdd joins each appended piece to the previous one when
 * their values are equal, so neighbouring intervals never share a value. Reset returns the
 * timeline to the single default interval.
 */
namespace Garvanex.D2D2.Schedule
{
	using System;
	using System.Collections.Generic;
	using Garvanex.Infrastructure.Extensions;

	public class IntrvalCollection<TKey, TValue> : IEnumerable<Interval<TKey, TValue>>
		where TKey : IComparable<TKey>
	{
		#region Fields

		private readonly TKey _end;
		/// <summary>
		/// Sorted, touching intervals that cover _start to _end. Add and Reset replace the whole
		/// contents, and Add relies on the list never being empty.
		/// </summary>
		private readonly List<Interval<TKey, TValue>> _list = new List<Interval<TKey, TValue>>();
		private readonly TKey _start;
		private readonly TValue _value;
		#endregion

		public IntrvalCollection(TKey start, TKey end, TValue value)
		{
			// Reversed bounds throw before any state is set. Equal bounds are accepted.
			if (start.IsGreaterThan(end))
			{ throw new InvalidOperationException(); }

			this._start = start;
			this._end = end;
			this._value = value;
			// Seeds the single covering interval, so the first Add always finds an oldItem.
			this.Reset();
		}

		public TKey End
		{
			get
			{
				return this._end;
			}
		}

		public TKey Start
		{
			get
			{
				return this._start;
			}
		}

		public IEnumerator<Interval<TKey, TValue>> GetEnumerator()
		{
			return this._list.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		public void Add(TKey start, TKey end, TValue id)
		{
			var interval = new Interval<TKey, TValue>(start, end, id);
			this.Add(interval);
		}

		public void Add(TKey start, TValue id)
		{
			// Open-ended form: the interval runs from start to the collection's own end.
			var interval = new Interval<TKey, TValue>(start, this._end, id);
			this.Add(interval);
		}

		public void Add(Interval<TKey, TValue> item)
		{
			// Out-of-range items throw before the rebuild starts, so the list stays unchanged.
			if (item.Start.IsLessThan(this._start))
			{ throw new ArgumentOutOfRangeException("item"); }

			if (item.End.IsGreaterThan(this._end))
			{ throw new ArgumentOutOfRangeException("item"); }

			var result = new List<Interval<TKey, TValue>>();
			Interval<TKey, TValue> oldItem = null;
			int i = 0;
			// Copies each interval that ends at or before item.Start unchanged. The first interval
			// that ends past item.Start becomes oldItem and stops the loop.
			for (; i < this._list.Count; i++)
			{
				oldItem = this._list[i];
				if (oldItem.End.IsGreaterThan(item.Start))
				{ break; }

				InternalAdd(result, oldItem);
			}
			// When item starts inside oldItem, the part of oldItem before item.Start is kept.
			// Example: over [0,24)=0, adding [8,12)=1 keeps [0,8)=0, adds [8,12)=1, then keeps
			// [12,24)=0 as the tail.
			if (item.Start.IsGreaterThan(oldItem.Start))
			{ InternalAdd(result, new Interval<TKey, TValue>(oldItem.Start, item.Start, oldItem.Value)); }

			InternalAdd(result, item);
			// Skips the intervals that item covers completely, stopping at the first one that
			// reaches item.End.
			for (; i < this._list.Count; i++)
			{
				oldItem = this._list[i];
				if (oldItem.End.IsGreaterThanOrEqualTo(item.End))
				{ break; }
			}
			if (oldItem.End.IsGreaterThan(item.End))
			{ InternalAdd(result, new Interval<TKey, TValue>(item.End, oldItem.End, oldItem.Value)); }

			// Steps past the interval that was just split or that ended exactly at item.End, since
			// the tail step already handled it.
			i++;
			for (; i < this._list.Count; i++)
			{
				oldItem = this._list[i];
				InternalAdd(result, oldItem);
			}
			this._list.Clear();
			this._list.AddRange(result);
		}

		public void Reset()
		{
			this._list.Clear();
			this._list.Add(new Interval<TKey, TValue>(this._start, this._end, this._value));
		}

		/// <summary>
		/// Appends item. When the last appended interval has the same value, it replaces that
		/// interval with one running from its start to item's end instead, which assumes the two
		/// touch.
		/// </summary>
		private static void InternalAdd(IList<Interval<TKey, TValue>> items, Interval<TKey, TValue> item)
		{
			if (items.Count == 0)
			{
				items.Add(item);
				return;
			}

			var newItem = items[items.Count - 1];
			if (object.Equals(newItem.Value, item.Value))
			{
				items.RemoveAt(items.Count - 1);
				var resultItem = new Interval<TKey, TValue>(newItem.Start, item.End, newItem.Value);
				items.Add(resultItem);
			}
			else
			{ items.Add(item); }
		}
	}

	public struct ScheduleItem
	{
		public int StartTime;
		public int EndTime;
		public int Value;
	}
}
