/*
 * Wraps an unsigned-integer database row as a boolean. Each change of the row passes through the
 * supplied converter, the result is cached for Value and GetValue, and the base handler then
 * handles the change.
 */
using System;
using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.Models
{
    public class BoolRtdbDataHandler : RtdbDataHandler
    {
        private readonly Func<uint, bool> conv;
        
        private bool val;

        public BoolRtdbDataHandler(UIntRtdbRow row, Func<uint, bool> converter): base(row)
        {
            conv = converter;
        }
        public bool Value { get { return val; } }

        protected override void OnChanged(IRtdbRow sender)
        {
            val = conv(((UIntRtdbRow)sender).Data);
            base.OnChanged(sender);
        }

        protected override object GetValue()
        {
            return val;
        }
    }
}
