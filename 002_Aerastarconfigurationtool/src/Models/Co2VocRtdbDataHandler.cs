using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.Models
{
	public class Co2VocRtdbDataHandler : RtdbDataHandler
	{
		readonly UIntRtdbRow co2;
		readonly UIntRtdbRow voc;

		public Co2VocRtdbDataHandler(UIntRtdbRow hacCo2, UIntRtdbRow voc)
			: base(new[] { hacCo2, voc })
		{
			this.co2 = hacCo2;
			this.voc = voc;
		}

		/// <summary>
		/// The air quality reading: CO2 while the CO2 sensor measures, VOC otherwise (ppm).
		/// </summary>
		public uint Value { get; private set; }

		public bool IsCo2 { get; private set; }

		protected override void OnChanged(IRtdbRow sender)
		{
			this.IsCo2 = co2.Data != 0;
			this.Value = this.IsCo2 ? co2.Data : voc.Data;

			base.OnChanged(sender);
		}

		protected override object GetValue()
		{
			return Value;
		}
	}
}
