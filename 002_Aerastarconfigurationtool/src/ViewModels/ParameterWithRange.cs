using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// A parameter's default value with the limits it may be edited within (none if the file gives no limits).
    /// </summary>
    public class ParameterWithRange
    {
        private readonly ParameterRawData parameterRawData;

        private readonly Range range;

        /// <summary>
        /// Stores both values as given; nothing checks that the default lies within the range.
        /// </summary>
        public ParameterWithRange(ParameterRawData parameterRawData, Range range)
        {
            this.parameterRawData = parameterRawData;
            this.range = range;
        }

        public ParameterRawData ParameterRawData
        {
            get { return parameterRawData; }
        }

        public Range Range
        {
            get { return range; }
        }
    }
}
