namespace Valbetra.Dornezo.Configurator.Utils
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Представляет правила преобразоавания данных: True to False or False to True.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(bool))]
    public class BoolNotConverter : IValueConverter
    {
        /// <summary>
        /// Преобразует значение источника, предоставляемое привязкой, для использования в качестве значения объекта привязки.
        /// </summary>
        /// <param name="value">Значение, созданное исходным связанным объектом.</param>
        /// <param name="targetType">Тип свойства цели привязки.</param>
        /// <param name="parameter">Дополнительный параметр преобразования, который используется.</param>
        /// <param name="culture">Культурно-зависимая информация о языке и региональных параметрах, используемая в процессе преобразования.</param>
        /// <returns>Преобразованное значение.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only boolean targets are accepted; binding this converter to a property of any other
            // type throws instead of returning a wrong-typed value.
            if (targetType != typeof(bool))
            {
                throw new InvalidOperationException("The target must be a boolean");
            }

            // The source must be a boxed bool; a null or non-boolean value throws on this cast.
            return !(bool)value;
        }

        /// <summary>
        /// Конвертировать значение цели обратно к исходному значению привязки.
        /// </summary>
        /// <param name="value">Значение, которое создается привязки объекта, как целевое значение.</param>
        /// <param name="targetType">Тип свойства исходной связанного объекта.</param>
        /// <param name="parameter">Дополнительный параметр преобразования, который используется.</param>
        /// <param name="culture">Культурно-зависимая информация о языке и региональных параметрах, используемая в процессе преобразования.</param>
        /// <returns>Преобразованное значение.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion is one way only, so a binding using this converter must not write back to
            // its source.
            throw new NotSupportedException();
        }
    }
}
