using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// Предоставляет методы для определения правила перевода дискретных/аналоговых значений в текст. 
    /// </summary>
    public abstract class AxisValueToLabelConverter : IValueConverter
    {
        /// <summary>
        /// Продоставляет информацию по установке значений/текста.
        /// </summary>
        /// <returns>Массив установочных значений/текста.</returns>
        protected abstract AxisLabels[] GetLabels();

        /// <summary>
        /// Конвертер.
        /// </summary>
        /// <param name="value">Значение.</param>
        /// <param name="targetType">Искомый тип.</param>
        /// <param name="parameter">Параметр.</param>
        /// <param name="culture">Заданная культура.</param>
        /// <returns>Возвращает искомый.</returns>
        [System.ComponentModel.Localizable(false)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null source shows the text "null value" rather than throwing.
            if (value == null)
            {
                return "null value";
            }

            // The source must be a boxed double; an int or any other type throws on this cast.
            double val = (double)value;
            // Labels match within 0.1, so 2.05 finds the label at 2; when two labels both lie
            // within 0.1 of the value, the earlier one in the array wins.
            AxisLabels ax = GetLabels().FirstOrDefault(a => Math.Abs(a.Second - val) < 0.1);

            if (ax != null)
            {
                return ax.First;
            }

            // Values with no label nearby display "not found".
            return "not found";
        }

        /// <summary>
        /// Конвертер.
        /// </summary>
        /// <param name="value">Значение.</param>
        /// <param name="targetType">Искомый тип.</param>
        /// <param name="parameter">Параметр.</param>
        /// <param name="culture">Заданная культура.</param>
        /// <returns>Возвращает искомый.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
