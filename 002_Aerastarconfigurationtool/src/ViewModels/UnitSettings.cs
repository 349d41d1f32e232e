/*
 * Plain property bag for one unit: its id and name, four switch path strings, its
 * flow-pressure-drop table, a configuration flow row, two calibration flow values and a
 * supply-imbalance range setting. None of the setters notify or validate.
 */
namespace Valbetra.Dornezo.Configurator.ViewModels
{
	public class UnitSettings
	{
		public int UnitId
		{
			get;
			set;
		}

		public string UnitName
		{
			get;
			set;
		}

		public string SwitchBLeftPath
		{
			get;
			set;
		}

		public string SwitchBRightPath
		{
			get;
			set;
		}

		public string SwitchALeftPath
		{
			get;
			set;
		}

		public string SwitchARightPath
		{
			get;
			set;
		}

		public SystemFlowPressureDropTable SystemFlowPressureDropTable
		{
			get;
			set;
		}

		public Row ConfigarationFlowTable
		{
			get;
			set;
		}

		public int CalibFlowHigh
		{
			get;
			set;
		}

		public int CalibFlowLow
		{
			get;
			set;
		}

		public RangeSettingViewModel SupplyFlowImbalance
		{
			get;
			set;
		}
	}
}
