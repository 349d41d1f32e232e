namespace Valbetra.Dornezo.Rtdb.Models
{
    /// <summary>
    /// The 32 bits of a parameter as the board holds them in two 16-bit registers.
    /// </summary>
    public struct RawData
    {
        private readonly ushort high;

        private readonly ushort low;

        public RawData(uint rawValue)
        {
            high = (ushort)(rawValue >> 16);
            low = (ushort)(rawValue & 0xFFFF);
        }

        public RawData(ushort high, ushort low)
        {
            this.high = high;
            this.low = low;
        }

        public uint RawValue
        {
            get { return (uint)high << 16 | low; }
        }

        /// <summary>
        /// The upper 16 bits (second register).
        /// </summary>
        public ushort High
        {
            get { return high; }
        }

        /// <summary>
        /// The lower 16 bits (first register).
        /// </summary>
        public ushort Low
        {
            get { return low; }
        }
    }
}
