/*
 * Holds one timeline per day of the week. Each runs from midnight to TimeSpan.TicksPerDay and has
 * value 0 throughout until intervals are added, and Reset returns all seven days to that state.
 */
namespace Garvanex.D2D2.Schedule
{
	using System;
	using System.Collections.Generic;

	public class ScheduleData
	{
		#region Fields

		public readonly Dictionary<DayOfWeek, IntrvalCollection<TimeSpan, int>> Days;
		#endregion

		public ScheduleData()
		{
			this.Days = new Dictionary<DayOfWeek, IntrvalCollection<TimeSpan, int>>();
			for (int i = 0; i < 7; i++)
			{ this.Days.Add((DayOfWeek)i, new IntrvalCollection<TimeSpan, int>(TimeSpan.FromTicks(0), TimeSpan.FromTicks(TimeSpan.TicksPerDay), 0)); }
		}

		public void Reset()
		{
			foreach (var day in this.Days)
			{ day.Value.Reset(); }
		}
	}
}
