/*
 * Turns a set of bound values into a single Visibility: the element is shown only when every value
 * reads as a true boolean, and collapsed otherwise. Conversion back is refused.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Valbetra.Dornezo.Configurator.ViewModels;

namespace Valbetra.Dornezo.Configurator.Utils
{
    public sealed class BooleanToVisibilityMultyConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Each value is turned into text and parsed, so both a bool true and the string "true"
            // count as true. A null value becomes an empty string, which fails to parse and
            // collapses the element. An empty values array skips the loop and gives Visible.
            foreach (var val in values)
            {
                bool b;
                var success = Boolean.TryParse(System.Convert.ToString(val), out b);
                if (!success || !b)
                {
                    return Visibility.Collapsed;
                }
            }
            return Visibility.Visible;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The binding is one-way only, so any attempt to write back throws.
            throw new NotSupportedException("Not supported");
        }
    }
}
