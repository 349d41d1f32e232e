/*
 * Groups six rows, three ...Unit and three ...External, and reads each one directly from its row
 * on every property get instead of caching it. A change to any of the six raises Changed through
 * the base.
 */
using System;
using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.Models
{
	public class VocSetpointRtdbDataHandler : RtdbDataHandler
	{
		readonly UIntRtdbRow u1;
		readonly UIntRtdbRow u2;
		readonly UIntRtdbRow u3;
		readonly UIntRtdbRow e1;
		readonly UIntRtdbRow e2;
		readonly UIntRtdbRow e3;

		public VocSetpointRtdbDataHandler(UIntRtdbRow u1, UIntRtdbRow u2, UIntRtdbRow u3, UIntRtdbRow e1, UIntRtdbRow e2, UIntRtdbRow e3)
			:base(u1, u2, u3, e1, e2, e3)
		{
			this.u1 = u1;
			this.u2 = u2;
			this.u3 = u3;
			this.e1 = e1;
			this.e2 = e2;
			this.e3 = e3;
		}

		protected override object GetValue()
		{
			// The untyped base Value therefore throws for this handler, so callers must use the
			// six properties.
			throw new NotSupportedException();
		}

		public uint PPM1Unit { get { return this.u1.Data; } }
		public uint PPM2Unit { get { return this.u2.Data; } }
		public uint PPM3Unit { get { return this.u3.Data; } }
		public uint PPM1External { get { return this.e1.Data; } }
		public uint PPM2External { get { return this.e2.Data; } }
		public uint PPM3External { get { return this.e3.Data; } }
	}

}
