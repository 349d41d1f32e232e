namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// Предоставляет правило перевода дискретных значений в текст. 
    /// </summary>
    public class DigitAxisValueToLabelConverter : AxisValueToLabelConverter
    {
        /// <summary>
        /// Продоставляет информацию по установке значений/текста.
        /// </summary>
        /// <returns>Массив установочных значений/текста.</returns>
        protected override AxisLabels[] GetLabels()
        {
            // Only the table differs; matching tolerance and fallback texts come from the base
            // Convert.
            return AxisDefine.DigitalAxis;
        }
    }
}
