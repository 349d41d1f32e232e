using System;
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// A floating point value of a history record, tagged with the parameter it shows.
    /// </summary>
    public class FloatParam
    {
        private readonly float value;

        private readonly ParameterNames name;

        /// <summary>
        /// From a 16-bit word of a history record: temperatures are signed tenths of a degree,
        /// pressure sensor inputs millivolts, tachometers revolutions per minute.
        /// </summary>
        public FloatParam(ushort raw, ParameterNames name)
        {
            switch (name)
            {
                case ParameterNames.Temp1:
                case ParameterNames.Temp2:
                case ParameterNames.Temp3:
                case ParameterNames.Temp4:
                case ParameterNames.Temp5:
                    value = (short)raw / 10f;
                    break;
                case ParameterNames.HalPressIN1:
                case ParameterNames.HalPressIN2:
                    value = raw / 1000f;
                    break;
                default:
                    value = raw;
                    break;
            }

            this.name = name;
        }

        /// <summary>
        /// From a float parameter read from the board.
        /// </summary>
        public FloatParam(RawData raw, ParameterNames name)
        {
            value = BitConverter.Int32BitsToSingle(unchecked((int)raw.RawValue));
            this.name = name;
        }

        public FloatParam(double value, ParameterNames name)
        {
            this.value = (float)value;
            this.name = name;
        }

        public float Value
        {
            get { return value; }
        }

        public ParameterNames Name
        {
            get { return name; }
        }
    }
}
