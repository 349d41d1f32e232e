/*
 * Maps each hour to a week-program hour state.
 */
using System;
using System.Collections.Generic;

namespace Valbetra.Dornezo.Configurator.Models
{
	public class DayProgram : Dictionary<Hours, WeekProgramHourState>, ICloneable
	{
		/// <summary>
		/// Copies every pair into a new DayProgram, so adding or replacing entries in the copy
		/// leaves the original unchanged.
		/// </summary>
		public object Clone()
		{
			var result = new DayProgram();

			foreach (var pair in this) {
				result.Add(pair.Key, pair.Value);
			}

			return result;
		}

		/// <summary>
		/// Adds one entry for every value of Hours, each set to None.
		/// </summary>
		public static DayProgram CreateEmpty()
		{
			var context = new DayProgram();

			var hours = (Hours[])Enum.GetValues(typeof(Hours));
			foreach (var hour in hours) {
				context.Add(hour, WeekProgramHourState.None);
			}
			return context;
		}

		/// <summary>
		/// Same as CreateEmpty, but every hour is set to FanStep3.
		/// </summary>
		public static DayProgram CreateDemo()
		{
			var context = new DayProgram();

			var hours = (Hours[])Enum.GetValues(typeof(Hours));
			foreach (var hour in hours) {
				context.Add(hour, WeekProgramHourState.FanStep3);
			}
			return context;
		}
	}
}
