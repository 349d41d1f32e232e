/*
 * A WPF validation rule that passes a DateTime only when it lies within 300 seconds of the local
 * clock, either ahead of it or behind it.
 */
using System;
using System.Windows.Controls;
using Valbetra.Dornezo.Core;

namespace Valbetra.Dornezo.Configurator.Validation
{
    public class DateTimeBoardValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            if (value == null)
            {
                return new ValidationResult(false, "App error");
            }

            if (!(value is DateTime))
            {
                return new ValidationResult(false, "App error");
            }

            DateTime dateTimeFromTable = (DateTime)value;
            var curTime = DateTime.Now;

            var span = curTime.Subtract(dateTimeFromTable);

            var seconds = span.TotalSeconds;

            // Example: a device time of 12:00:00 with now at 12:04:59 gives 299 s and passes,
            // while now at 12:05:01 gives 301 s and fails. A device clock that is ahead gives a
            // negative value, which is checked the same way.
            if (seconds > 300 || seconds < -300)
            {
                return new ValidationResult(false, "Time of the device is different by more than 5 minutes");
            }
            return new ValidationResult(true, null);
        }
    }
}
