/*
 * Builds chart samples for a history plot. CreateData turns a HistoryLogEntry of raw parameters
 * into a ChartDataModel, clamping temperatures, voltages and tacho readings into fixed ranges.
 * NormalizeData then maps that model into a CharNormalDataModel, where boolean channels become 0/1
 * values lifted onto separate baselines. CreateRandomData produces demo samples of the same shape.
 * The file also holds small chart and fan-table types: an axis label pair, a table that splits
 * flow-pressure-drop rows into one table per fan, and an immutable flow/pressure point.
 */
using System;
using Valbetra.Dornezo.Rtdb.Logs;
using Valbetra.Dornezo.Core.Containers;
using Valbetra.Dornezo.Configurator.Models;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public static class ChartDataFactory
    {
        #region random
        /// <summary>
        /// Single shared generator, used only by CreateRandomData.
        /// </summary>
        static readonly Random random = new Random();
        public const int ChartMaxValue = 10000;
        public const int ChartMinValue = 0;
        /// <summary>
        /// Clamp bounds for ConvertToTemp. CreateRandomData uses only the upper bound, so random
        /// temperatures fall in [0, 100).
        /// </summary>
        public const double MaxTemper = 100.0;
        public const double MinTemper = -35.0;
        /// <summary>
        /// ConvertToVoltage clamps pressure inputs from 0 up to MaxVolt.
        /// </summary>
        public const double MaxVolt = 3.3;
        public const double MinVolt = 0.0;

        #endregion

        #region NormalizeData
        public static CharNormalDataModel NormalizeData(ChartDataModel cdm)
        {
            // Each boolean becomes 0 or 1 and is then offset, so the four digital traces sit on
            // separate bands: HALByp_F at 3–4, HALByp_R at 5–6, HALDI1 at 9–10 and HALDI2 at
            // 11–12. Analog channels pass through the identity Normal* helpers unchanged. The
            // other four values are copied as they are.
            CharNormalDataModel res= new CharNormalDataModel
            {
                HALByp_F = NormalBool(cdm.HALByp_F) + 3.00,
                HALByp_R = NormalBool(cdm.HALByp_R) + 5.00,
                HALDI1 = NormalBool(cdm.HALDI1) + 9.00,
                HALDI2 = NormalBool(cdm.HALDI2) + 11.00,
                RamIdxT5 = NormalTemp(cdm.RamIdxT5),
                RamIdxT1 = NormalTemp(cdm.RamIdxT1),
                RamIdxT2 = NormalTemp(cdm.RamIdxT2),
                RamIdxT3 = NormalTemp(cdm.RamIdxT3),
                RamIdxT4 = NormalTemp(cdm.RamIdxT4),
                HALPressIN1 = NormalVoltage(cdm.HALPressIN1),
                HALPressIN2 = NormalVoltage(cdm.HALPressIN2),
                HALTaho1 = NormalTaho(cdm.HALTaho1),
                HALTaho2 = NormalTaho(cdm.HALTaho2),
                RamIdxRh3Corrected = cdm.RamIdxRh3Corrected,
                VOC = cdm.VOC,
                HACCO2Val = cdm.HACCO2Val,
                PreheaterDutyCycle=cdm.PreheaterDutyCycle
            };
            // Carries the source sample's time over, so the normalized point lines up with the
            // original on the time axis.
            res.SetTimeStamp(cdm.TimeStamp);

            return res;
        }

        /// <summary>
        /// Identity mapping. When data comes from CreateData, temperatures are already limited to
        /// -35..100 by ConvertToTemp.
        /// </summary>
        public static double NormalTemp(double temp)
        {
            return temp;
        }

        public static double NormalVoltage(double volt)
        {
            return volt;
        }

        public static double NormalBool(bool value)
        {
            return value ? 1 : 0;
        }

        /// <summary>
        /// Converts the enum to its underlying number; for example, a member whose value is 2
        /// yields 2.0.
        /// </summary>
        public static double NormalError(TepmeratureErrors error)
        {
            return Convert.ToDouble(error);
        }

        public static double NormalTaho(double value)
        {
            return value;
        }

        #endregion



        /// <summary>
        /// Demo data. Each bool is true with roughly even odds, temperatures lie in [0, 100),
        /// pressures in [0, 3.3) and tacho values in [0, 5000), all inside the ranges CreateData
        /// clamps to.
        /// </summary>
        internal static ChartDataModel CreateRandomData()
        {
            return new ChartDataModel()
            {
                TimeStamp = DateTime.Now,
                HALByp_F = random.NextDouble() > 0.5,
                HALByp_R = random.NextDouble() > 0.5,
                HALDI1 = random.NextDouble() > 0.5,
                HALDI2 = random.NextDouble() > 0.5,
                RamIdxT5 = random.NextDouble() * MaxTemper,
                RamIdxT1 = random.NextDouble() * MaxTemper,
                RamIdxT2 = random.NextDouble() * MaxTemper,
                RamIdxT3 = random.NextDouble() * MaxTemper,
                RamIdxT4 = random.NextDouble() * MaxTemper,
                HALPressIN1 = random.NextDouble() * MaxVolt,
                HALPressIN2 = random.NextDouble() * MaxVolt,
                RamIdxRh3Corrected = random.NextDouble() * 1000.0,
                VOC = random.NextDouble() * 1000.0,
                HACCO2Val = random.NextDouble() * 1000.0,
                HALTaho1 = random.NextDouble() * 5000,
                HALTaho2 = random.NextDouble() * 5000,
                PreheaterDutyCycle=random.NextDouble() * 10000.0
            };
        }

        public static ChartDataModel CreateData(HistoryLogEntry entry)
        {
            if (entry == null)
            {
                throw new ArgumentNullException("entry");
            }

            // The four nullable readings (RamIdxRh3Corrected, VOC, HACCO2Val, PreheaterDutyCycle)
            // become 0 when absent, so a gap is charted as zero. All other parameters go through
            // the Convert* helpers.
            return new ChartDataModel
            {
                TimeStamp = entry.TimeStamp,
                HALByp_F = ConvertToBool(entry.HALByp_F),
                HALByp_R = ConvertToBool(entry.HALByp_R),
                HALDI1 = ConvertToBool(entry.HALDI1),
                HALDI2 = ConvertToBool(entry.HALDI2),
                RamIdxT5 = ConvertToTemp(entry.RamIdxT5),
                RamIdxT1 = ConvertToTemp(entry.RamIdxT1),
                RamIdxT2 = ConvertToTemp(entry.RamIdxT2),
                RamIdxT3 = ConvertToTemp(entry.RamIdxT3),
                RamIdxT4 = ConvertToTemp(entry.RamIdxT4),
                HALPressIN1 = ConvertToVoltage(entry.HALPressIN1),
                HALPressIN2 = ConvertToVoltage(entry.HALPressIN2),
                HALTaho1 = ConvertToTaho(entry.HALTaho1),
                HALTaho2 = ConvertToTaho(entry.HALTaho2),
                RamIdxRh3Corrected=entry.RamIdxRh3Corrected == null ? 0 : entry.RamIdxRh3Corrected.Value,
                VOC= entry.VOC == null ? 0 : entry.VOC.Value,
                HACCO2Val=entry.HACCO2Val == null ? 0 : entry.HACCO2Val.Value,
                PreheaterDutyCycle = entry.PreheaterDutyCycle == null ? 0 : entry.PreheaterDutyCycle.Value
            };
        }

        /// <summary>
        /// Any non-zero raw value counts as true.
        /// </summary>
        public static bool ConvertToBool(UIntParam prm)
        {
            return prm.Value != 0;
        }

        /// <summary>
        /// Casts the raw number straight to the enum, so values with no named member pass through
        /// as unnamed enum values.
        /// </summary>
        public static TepmeratureErrors ConvertToTempError(UIntParam prm)
        {
            return (TepmeratureErrors)prm.Value;
        }

        /// <summary>
        /// Clamps to [0, 5000]: 6200 gives 5000 and -3 gives 0. A NaN fails both comparisons and is
        /// returned as it is.
        /// </summary>
        public static double ConvertToTaho(FloatParam prm)
        {
            float value = prm.Value;

            if (value > 5000.0f)
            {
                return 5000.0;
            }

            if (value < 0.0)
            {
                return 0.0;
            }

            return value;
        }

        /// <summary>
        /// Clamps to [0, MaxVolt]: 4.1 becomes 3.3 and -0.2 becomes 0. The float is widened to
        /// double for the comparison with MaxVolt.
        /// </summary>
        public static double ConvertToVoltage(FloatParam prm)
        {
            var value = prm.Value;
            if (value > MaxVolt)
            {
                return MaxVolt;
            }

            if (value < 0.0f)
            {
                return 0.0f;
            }

            return value;
        }

        /// <summary>
        /// Clamps to [MinTemper, MaxTemper], that is -35 to 100: 120 yields 100 and -40 yields -35.
        /// </summary>
        public static double ConvertToTemp(FloatParam prm)
        {
            var value = prm.Value;
            if (value > MaxTemper)
            {
                return MaxTemper;
            }

            if (value < MinTemper)
            {
                return MinTemper;
            }

            return value;
        }
    }


    /// <summary>
    /// Axis label that pairs a display string in First with an axis position in Second. The
    /// constructor stores a string in First, and ToString casts it back so bound controls show the
    /// text.
    /// </summary>
    public class AxisLabels : Pair<object, double>
    {
        public AxisLabels(string f, double s)
        {
            First = f;
            Second = s;
        }

        public override string ToString()
        {
            return (string)First;
        }
    };

    /// <summary>
    /// Keeps the raw rows and builds two FlowPressureTable views over the same array, one selecting
    /// each row's Fan1 data and one its Fan2 data.
    /// </summary>
    public class SystemFlowPressureDropTable
    {
        private readonly FlowPressureTable fan2Table;
        private readonly FlowPressureTable fan1Table;

        public SystemFlowPressureDropTable(params FlowPresDropTableRow[] data)
        {
            // The array reference is stored as passed, and both fan tables receive that same
            // array.
            RawTableData = data;
			fan1Table = new FlowPressureTable(data, row => row.Fan1);
            fan2Table = new FlowPressureTable(data, row => row.Fan2);
        }

        public FlowPresDropTableRow[] RawTableData
        {
            get; 
            private set;
        }

        public FlowPressureTable Fan1
        {
            get { return fan1Table; }
        }

        public FlowPressureTable Fan2
        {
            get { return fan2Table; }
        }
    }

    /// <summary>
    /// Flow/pressure point whose readonly fields are set once in the constructor. A default
    /// instance has both values at 0.
    /// </summary>
    public struct FlowPressurePair
    {
		private readonly double flow;
        private readonly double pressure;

        public FlowPressurePair(double flow, double pressure)
        {
			this.flow = flow;
            this.pressure = pressure;
        }

		public double Flow
		{
			get { return flow; }
		}

        public double Pressure
        {
            get { return pressure; }
        }
    }
}
