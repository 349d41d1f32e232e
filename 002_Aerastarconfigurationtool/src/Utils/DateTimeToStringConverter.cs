/*
 * Formats a bound DateTime for display, using the binding parameter as a format string when one is
 * given and a fixed day-first pattern otherwise.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Valbetra.Dornezo.Configurator.Utils
{
  [ValueConversion(typeof(DateTime), typeof(string))]
  public class DateTimeToStringConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var formatString = parameter as string;
      // A non-empty parameter is used as a composite format such as "{0:HH:mm}", applied with the
      // binding culture to a value of any type.
      if (!string.IsNullOrEmpty(formatString))
      {
        return string.Format(culture, formatString, value);
      }

      // Without a parameter the value must be a DateTime or the cast throws. This path uses the
      // thread's current culture, not the culture argument, for the ':' time separator.
      var dt = (DateTime)value;
      return dt.ToString("dd.MM.yyyy HH:mm:ss");
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return null;
    }
  }
}
