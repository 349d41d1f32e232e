/*
 * Watches four filter rows and, when any of them changes, decodes all four into cached values. The
 * dirtiness degree is cast to PollutionLevels, period and time are copied as they are, and the
 * alarm row counts as a clog when nonzero. Until the first change these values keep their
 * defaults: zero and false.
 */
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Configurator.ViewModels;

namespace Valbetra.Dornezo.Configurator.Models
{
	public class FilterRtdbDataHandler : RtdbDataHandler
	{
		readonly UIntRtdbRow filterPeriod;
		readonly UIntRtdbRow filterTime;
		readonly UIntRtdbRow filterDirtinessDegree;
		readonly UIntRtdbRow filterAlarm;

		PollutionLevels val;

		public FilterRtdbDataHandler(UIntRtdbRow filterPeriod, UIntRtdbRow filterTime, UIntRtdbRow filterDirtinessDegree, UIntRtdbRow filterAlarm)
			: base(new[] { filterPeriod, filterTime, filterDirtinessDegree, filterAlarm })
		{
			this.filterPeriod = filterPeriod;
			this.filterTime = filterTime;
			this.filterDirtinessDegree = filterDirtinessDegree;
			this.filterAlarm = filterAlarm;
		}

		public PollutionLevels Value
		{
			get { return val; }
		}

		public uint Period { get; private set; }
		public uint Time { get; private set; }
		public bool IsFilterClog { get; private set; }


		protected override void OnChanged(IRtdbRow sender)
		{
			this.val = (PollutionLevels)filterDirtinessDegree.Data;
			this.Period = filterPeriod.Data;
			this.Time = filterTime.Data;
			// Any nonzero alarm value, such as 1 or 5, means clogged.
			this.IsFilterClog = filterAlarm.Data != 0;

			// Runs last, so Changed subscribers read the values already updated.
			base.OnChanged(sender);
		}

		protected override object GetValue()
		{
			return val;
		}
	}
}
