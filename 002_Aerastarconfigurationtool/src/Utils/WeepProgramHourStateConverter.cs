/*
 * A one-way WPF value converter: Convert returns null for any input, and ConvertBack throws
 * NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Valbetra.Dornezo.Configurator.Utils
{
    public sealed class WeepProgramHourStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
