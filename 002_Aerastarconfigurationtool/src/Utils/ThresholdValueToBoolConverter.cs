/*
 * A one-way WPF converter that reports whether a bound number is strictly greater than the
 * threshold given as the converter parameter.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Valbetra.Dornezo.Configurator.Utils
{
    public class ThresholdValueToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var doubleValue = double.Parse(value.ToString());
            var doubleParameter = double.Parse(parameter.ToString());

            // The test is strictly greater: value 5 with parameter "5" gives false, and 5.1 gives
            // true.
            return doubleValue > doubleParameter;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
