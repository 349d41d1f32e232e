/*
 * Maps days of the week to their DayProgram. The two factories fill all seven days with empty or
 * demo programs. Clone builds a new collection holding a clone of each program, so editing the
 * copy's programs leaves the original's untouched.
 */
using System;
using System.Collections.Generic;

namespace Valbetra.Dornezo.Configurator.Models
{
    /// <summary>
	/// Коллекция программ для каждого дня недели.
	/// </summary>
	public sealed class DayProgramCollection : Dictionary<DayOfWeek, DayProgram>, ICloneable
	{
		#region ICloneable Members

		public object Clone()
		{
			var daysProgramsCollection = new DayProgramCollection();
			// Only keys present in this collection are copied, so a collection that lacks some
			// days is cloned without them too.
			foreach (var kvp in this)
				daysProgramsCollection.Add(kvp.Key, (DayProgram)kvp.Value.Clone());
			return daysProgramsCollection;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Создать пустой контейнер.
		/// </summary>
		/// <returns>Новый экземпляр класса.</returns>
		public static DayProgramCollection CreateEmpty()
		{
			return new DayProgramCollection
			{
				{ DayOfWeek.Monday, DayProgram.CreateEmpty() },
				{ DayOfWeek.Tuesday, DayProgram.CreateEmpty() },
				{ DayOfWeek.Wednesday, DayProgram.CreateEmpty() },
				{ DayOfWeek.Thursday, DayProgram.CreateEmpty() },
				{ DayOfWeek.Friday, DayProgram.CreateEmpty() },
				{ DayOfWeek.Saturday, DayProgram.CreateEmpty() },
				{ DayOfWeek.Sunday, DayProgram.CreateEmpty() }
			};
		}

		/// <summary>
		/// Создать демо-контейнер.
		/// </summary>
		/// <returns>Новый экземпляр класса.</returns>
		public static DayProgramCollection CreateDemo()
		{
			// Each day gets the result of a separate CreateDemo call.
			return new DayProgramCollection
			{
				{ DayOfWeek.Monday, DayProgram.CreateDemo() },
				{ DayOfWeek.Tuesday, DayProgram.CreateDemo() },
				{ DayOfWeek.Wednesday, DayProgram.CreateDemo() },
				{ DayOfWeek.Thursday, DayProgram.CreateDemo() },
				{ DayOfWeek.Friday, DayProgram.CreateDemo() },
				{ DayOfWeek.Saturday, DayProgram.CreateDemo() },
				{ DayOfWeek.Sunday, DayProgram.CreateDemo() }
			};
		}

		#endregion
	}
}
