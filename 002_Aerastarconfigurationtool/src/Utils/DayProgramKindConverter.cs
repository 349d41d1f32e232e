/*
 * A one-way WPF value converter that turns a DayProgramKind into the localized column-header text
 * of the week program editor. Each single day, plus the work-day and weekend groupings, maps to
 * one resource string.
 */
using System;
using System.Windows.Data;

using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Configurator.Properties;

namespace Valbetra.Dornezo.Configurator.Utils
{
    public class DayProgramKindConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast expects the bound value to be a DayProgramKind. A value of another type
            // throws InvalidCastException before the switch. An enum value outside the nine listed
            // cases falls through to the ArgumentOutOfRangeException below.
            switch ((DayProgramKind)value)
            {
                case DayProgramKind.Sunday:
                    return Resources.WeekProgramEditor_SundayColumnHeader;
                case DayProgramKind.Monday:
                    return Resources.WeekProgramEditor_MondayColumnHeader;
                case DayProgramKind.Tuesday:
                    return Resources.WeekProgramEditor_TuesdayColumnHeader;
                case DayProgramKind.Wednesday:
                    return Resources.WeekProgramEditor_WednesdayColumnHeader;
                case DayProgramKind.Thursday:
                    return Resources.WeekProgramEditor_ThursdayColumnHeader;
                case DayProgramKind.Friday:
                    return Resources.WeekProgramEditor_FridayColumnHeader;
                case DayProgramKind.Saturday:
                    return Resources.WeekProgramEditor_SaturdayColumnHeader;

                case DayProgramKind.WorkDay:
                    return Resources.WeekProgramEditor_WorkDaysColumnHeader;
                case DayProgramKind.WeekandDay:
                    return Resources.WeekProgramEditor_WeekendColumnHeader;
            }
            throw new ArgumentOutOfRangeException("value");
        }

        /// <summary>
        /// Only the forward direction is implemented, so a binding that writes back through this
        /// converter throws NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
