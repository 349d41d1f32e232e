/*
 * Folds two switch rows into a SwicthAorBState flag value and raises Changed after every update of
 * either row.
 */
using Valbetra.Dornezo.Rtdb;
using GalaSoft.MvvmLight;

namespace Valbetra.Dornezo.Configurator.Models
{
	public class SwitchAorBRtdbDataHandler : RtdbDataHandler
	{
		readonly UIntRtdbRow left;
		readonly UIntRtdbRow right;
		SwicthAorBState val;

		public SwitchAorBRtdbDataHandler(UIntRtdbRow halLeft, UIntRtdbRow halRight)
			:base(new[]{halLeft, halRight})
		{
			left = halLeft;
			right = halRight;
		}

		public SwicthAorBState Value
		{
			get { return val; }
		}

		public bool Left { get; private set; }

		public bool Right { get; private set; }

		protected override void OnChanged(IRtdbRow sender)
		{
			this.Left = left.Data  != 0;
			this.Right = right.Data  != 0;
			var state = SwicthAorBState.None;

			// A nonzero left row sets PositionB and a nonzero right row sets PositionA. Both set
			// gives PositionB | PositionA, and neither gives None.
			if (this.Left) {
				state = state | SwicthAorBState.PositionB;
			}

			if (this.Right) {
				state = state | SwicthAorBState.PositionA;
			}

			this.val = state;

			base.OnChanged(sender);
		}

		protected override object GetValue()
		{
			return val;
		}
	}
}
