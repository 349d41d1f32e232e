using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// An unsigned integer value of a history record, tagged with the parameter it shows.
    /// </summary>
    public class UIntParam
    {
        private readonly uint value;

        private readonly ParameterNames name;

        /// <summary>
        /// From a 16-bit word of a history record.
        /// </summary>
        public UIntParam(ushort raw, ParameterNames name)
        {
            value = raw;
            this.name = name;
        }

        /// <summary>
        /// From a parameter read from the board.
        /// </summary>
        public UIntParam(RawData raw, ParameterNames name)
        {
            value = raw.RawValue;
            this.name = name;
        }

        public UIntParam(double value, ParameterNames name)
        {
            this.value = (uint)value;
            this.name = name;
        }

        public uint Value
        {
            get { return value; }
        }

        public ParameterNames Name
        {
            get { return name; }
        }
    }
}
