/*
 * Registers two UIntRtdbRow rows with the RtdbDataHandler base. On each change it snapshots them
 * into a Pair, with high as First and low as Second.
 */
using Valbetra.Dornezo.Core.Containers;
using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.Models {
    public class MacAddressRtdbDataHandler : RtdbDataHandler {
        private readonly UIntRtdbRow high;
        private readonly UIntRtdbRow low;
        private Pair<uint, uint> val;

        public MacAddressRtdbDataHandler(UIntRtdbRow low, UIntRtdbRow high) : base(new IRtdbRow[] {low,high}) {
            this.low = low;
            this.high = high;
        }

        public Pair<uint,uint> Value {
            get { return val; }
        }

        protected override void OnChanged(IRtdbRow sender) {
            // The pair is rebuilt before base.OnChanged so that handlers read the new values;
            // until the first change, val keeps its default.
            val = new Pair<uint, uint>{First = high.Data, Second = low.Data};
            base.OnChanged(sender);
        }

        protected override object GetValue(){
            return val;
        }
    }
}
