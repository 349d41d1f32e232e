using System;
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Rtdb
{
    /// <summary>
    /// Row of a parameter with a floating point (IEEE 754 single) value.
    /// </summary>
    public class FloatRtdbRow : RtdbRow
    {
        private float data;

        public FloatRtdbRow(FloatRtdbConfigEntry config)
            : base(config)
        {
        }

        public float Data
        {
            get { return data; }
        }

        protected override object GetData()
        {
            return data;
        }

        protected override void Decode(RawData raw)
        {
            data = BitConverter.Int32BitsToSingle(unchecked((int)raw.RawValue));
        }
    }
}
