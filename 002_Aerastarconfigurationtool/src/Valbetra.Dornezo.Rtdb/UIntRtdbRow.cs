/*
 * Row for unsigned parameters. Decode keeps the 32 raw bits unchanged, so Data is 0 until the
 * first Update.
 */
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Rtdb
{
    /// <summary>
    /// Row of a parameter with an unsigned integer value.
    /// </summary>
    public class UIntRtdbRow : RtdbRow
    {
        private uint data;

        public UIntRtdbRow(UIntRtdbConfigEntry config)
            : base(config)
        {
        }

        public uint Data
        {
            get { return data; }
        }

        /// <summary>
        /// Boxes the uint for the untyped IRtdbRow.Data.
        /// </summary>
        protected override object GetData()
        {
            return data;
        }

        protected override void Decode(RawData raw)
        {
            data = raw.RawValue;
        }
    }
}
