/*
 * Also stores the row's top byte as BoardSystems before the base updates the mask; 0x12345678
 * gives 0x12.
 */
using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.Models
{
	public class SystemIdRtdbDataHandler : SystemComponentsRtdbDataHandler
	{
		int boardSystems;

		public SystemIdRtdbDataHandler(UIntRtdbRow row)
			: base(row)
		{
		}

		public int BoardSystems
		{
			get { return boardSystems; }
		}


		protected override void OnChanged(IRtdbRow sender)
		{
			var val = ((UIntRtdbRow)sender).Data;
			this.boardSystems = (byte)(val >> 24);

			base.OnChanged(sender);
		}
	}

}
