/*
 * Holds the latest value of an RTDB unsigned row, cast to BoardBusinessLogicStates. OnChanged
 * updates it before calling the base handler, so Value and GetValue already see the new state.
 */
using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.Models
{
    public class BusinessLogicStateRtdbDataHandler : RtdbDataHandler
    {
        private BoardBusinessLogicStates val;

        public BusinessLogicStateRtdbDataHandler(UIntRtdbRow row) : base(row)
        {

        }

        public BoardBusinessLogicStates Value
        {
            get { return val; }
        }

        protected override void OnChanged(IRtdbRow sender)
        {
            val = (BoardBusinessLogicStates) ((UIntRtdbRow) sender).Data;
            base.OnChanged(sender);
        }

        protected override object GetValue()
        {
            return val;
        }
    }
}
