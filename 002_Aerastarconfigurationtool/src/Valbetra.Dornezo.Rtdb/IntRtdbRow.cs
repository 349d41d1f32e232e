using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Rtdb
{
    /// <summary>
    /// Row of a parameter with a signed integer (two's complement) value.
    /// </summary>
    public class IntRtdbRow : RtdbRow
    {
        private int data;

        public IntRtdbRow(IntRtdbConfigEntry config)
            : base(config)
        {
        }

        public int Data
        {
            get { return data; }
        }

        protected override object GetData()
        {
            return data;
        }

        protected override void Decode(RawData raw)
        {
            data = unchecked((int)raw.RawValue);
        }
    }
}
