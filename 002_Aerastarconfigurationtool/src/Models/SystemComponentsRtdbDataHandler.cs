/*
 * Caches a row's raw value on each change and keeps its low 16 bits as a component mask.
 */
using Valbetra.Dornezo.Rtdb;
using System.Runtime.CompilerServices;
namespace Valbetra.Dornezo.Configurator.Models
{
	public class SystemComponentsRtdbDataHandler : RtdbDataHandler
	{
		uint components;
		uint val;

		public SystemComponentsRtdbDataHandler(UIntRtdbRow row)
			: base(row)
		{
		}

		public uint Value
		{
			get { return val; }
		}


		protected override void OnChanged(IRtdbRow sender)
		{
			this.val = ((UIntRtdbRow)sender).Data ;
			// For example, 0x00120005 leaves a mask of 0x0005.
			this.components = val & 0xFFFF;
			base.OnChanged(sender);
		}

		protected override object GetValue()
		{
			return val;
		}


		/// <summary>
		/// True when any bit of the flag is in the mask.
		/// </summary>
		public bool CheckComponent(BoardComponents bc)
		{
			return (components & (uint)bc) != 0;
		}

	}

}
