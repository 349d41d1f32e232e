/*
 * Keeps the uint Data of the single row it is built with: OnChanged copies that Data into a field
 * before calling the base handler, and Value and GetValue both return it, 0 until a change
 * arrives.
 */
using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.Models
{
    public class UIntRtdbDataHandler : RtdbDataHandler
    {
        private uint val;

        public UIntRtdbDataHandler(UIntRtdbRow row)
            : base(new IRtdbRow[] { row }) { }

        public uint Value
        {
            get { return val; }
        }

        protected override void OnChanged(IRtdbRow sender)
        {
            val = ((UIntRtdbRow)sender).Data;
            base.OnChanged(sender);
        }

        protected override object GetValue()
        {
            return val;
        }
    }
}
