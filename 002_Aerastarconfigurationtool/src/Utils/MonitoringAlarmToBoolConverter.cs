/*
 * Multi-value converter that returns true only when the first bound value is a MonitoringAlarms
 * value containing every flag set in the second value; otherwise it returns false.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Valbetra.Dornezo.Configurator.Utils
{
    /// <summary>
    /// Checks on specified flags
    /// </summary>
    public class MonitoringAlarmToBoolConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values != null && values.Length == 2)
            {
                if(!(values[0] is ViewModels.MonitoringAlarms))
                    return false;
                var arg = (ViewModels.MonitoringAlarms)(values[0]);
                // The second value is cast without a type check, so it must be a MonitoringAlarms
                // value.
                var par = (ViewModels.MonitoringAlarms)(values[1]);
                // Example: arg = A|B and par = B gives (A|B)&B == B, so true. A par of zero
                // matches any arg.
                return ((arg & par) == par);
            }
            return false;
        }

        /// <summary>
        /// Is not used.
        /// </summary>
        /// <returns></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("It isn't need.");
        }
    }
}
