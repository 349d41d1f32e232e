/*
 * Keeps the latest unsigned value of an RTDB row and reads it as a Components bit set. OnChanged
 * stores the value before the base handler runs.
 */
using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.Models
{
    public class ActiveComponetsRtdbDataHandler : RtdbDataHandler
    {
        private uint val;
        
        public ActiveComponetsRtdbDataHandler(UIntRtdbRow row) : base (row)
        {
        }

        public Components Value
        {
            get { return (Components) val; }
        }

        protected override void OnChanged(IRtdbRow sender)
        {
            val = ((UIntRtdbRow) sender).Data;
            base.OnChanged(sender);
        }

        protected override object GetValue()
        {
            return val;
        }


        public bool CheckComponent(Components bc)
        {
            // True when any bit of bc is set in val. For example, with val 6, bc 2 gives true and
            // bc 1 gives false.
            return !((val & (uint) bc) == 0);
        }
    }
}
