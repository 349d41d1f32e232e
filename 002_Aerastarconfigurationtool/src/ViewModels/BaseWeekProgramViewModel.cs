/*
 * Base for week-program view models that carry a fixed number and display name and get their day
 * programs from a subclass. UpdateCurrentSelectionByTime takes a weekday and an hour and walks
 * every day program. It marks as current the hour entries of kind h in day programs whose kind
 * covers that weekday, and clears IsCurrent on every other entry. FindMatch decides coverage.
 */
using System;
using System.Collections.Generic;
using Valbetra.Dornezo.Configurator.Models;
using GalaSoft.MvvmLight;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public abstract class BaseWeekProgramViewModel : ViewModelLocal
    {
        private readonly string name;
        private readonly WeekProgramNumbers number;

        protected BaseWeekProgramViewModel(WeekProgramNumbers number, string name)
        {
            this.name = name;
            this.number = number;
        }

        public string Name
        {
            get { return name; }
        }

        public WeekProgramNumbers Number
        {
            get { return number; }
        }

        /// <summary>
        /// Example: for Tuesday and hour h, a WorkDay program marks its h entry current, while a
        /// WeekandDay program clears all of its entries.
        /// </summary>
        public void UpdateCurrentSelectionByTime(DayOfWeek dof, Hours h)
        {
            foreach (DayProgramViewModel dp in DayPrograms)
            {
                Fill(dp, dof, h);
            }
        }

        /// <summary>
        /// Only entries whose kind equals h can end up current, and only in a day program that
        /// covers dof.
        /// </summary>
        private static void Fill(DayProgramViewModel dp, DayOfWeek dof, Hours h)
        {
            foreach (ProgramHourViewModel hour in dp.HourProgram)
            {
                // Update selection only if it time to update
                if (hour.HourKind != h)
                {
                    // IsCurrent is written only when it differs from the target value, here and
                    // below.
                    if (hour.IsCurrent)
                        hour.IsCurrent = false;
                    continue;
                }
                if (FindMatch(dof, dp.Kind) && hour.HourKind == h)
                {
                    if (!hour.IsCurrent)
                    {
                        hour.IsCurrent = true;
                    }
                   
                }
                else
                {
                    if (hour.IsCurrent)
                    {
                        hour.IsCurrent = false;
                    }

                }
            }
        }

        /// <summary>
        /// Single-day kinds match only their own weekday, WorkDay matches Monday to Friday and
        /// WeekandDay matches Saturday and Sunday. Any other kind throws
        /// ArgumentOutOfRangeException instead of returning false.
        /// </summary>
        private static Boolean FindMatch(DayOfWeek dof, DayProgramKind dpk)
        {
            switch (dpk)
            {
                case DayProgramKind.Sunday:
                    if (dof == DayOfWeek.Sunday)
                        return true;
                    break;
                case DayProgramKind.Monday:
                    if (dof == DayOfWeek.Monday)
                        return true;
                    break;
                case DayProgramKind.Tuesday:
                    if (dof == DayOfWeek.Tuesday)
                        return true;
                    break;
                case DayProgramKind.Wednesday:
                    if (dof == DayOfWeek.Wednesday)
                        return true;
                    break;
                case DayProgramKind.Thursday:
                    if (dof == DayOfWeek.Thursday)
                        return true;
                    break;
                case DayProgramKind.Friday:
                    if (dof == DayOfWeek.Friday)
                        return true;
                    break;
                case DayProgramKind.Saturday:
                    if (dof == DayOfWeek.Saturday)
                        return true;
                    break;
                case DayProgramKind.WorkDay:
                    if (dof == DayOfWeek.Monday ||
                        dof == DayOfWeek.Tuesday ||
                        dof == DayOfWeek.Wednesday ||
                        dof == DayOfWeek.Thursday ||
                        dof == DayOfWeek.Friday)
                        return true;
                    break;
                case DayProgramKind.WeekandDay:
                    if (dof == DayOfWeek.Sunday ||
                        dof == DayOfWeek.Saturday)
                        return true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("dpk");
            }
            return false;
        }

        /// <summary>
        /// Supplied by subclasses; UpdateCurrentSelectionByTime walks every entry it yields.
        /// </summary>
        public abstract IEnumerable<DayProgramViewModel> DayPrograms { get; }
    }
}
