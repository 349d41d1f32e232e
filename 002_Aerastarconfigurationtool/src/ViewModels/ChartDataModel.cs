/*
 * Holds one timestamped sample: six boolean flags and thirteen double readings, including
 * temperatures, pressures, tacho values, VOC, CO2 and preheater duty cycle, stored as plain
 * auto-properties.
 */
using System;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// инкапсулирует значения данных записываемых в лог файл и отображаемых на графике.
    /// </summary>
    public class ChartDataModel
    {
        /// <summary>
        /// None of these properties validates input or raises change notifications, so a bound view
        /// will not see edits made after it reads them.
        /// </summary>
        public DateTime TimeStamp { get; set; }
        public bool HALByp_F { get; set; }
        public bool HALByp_R { get; set; }
        public bool HALDI1 { get; set; }
        public bool HALDI2 { get; set; }
        public bool HALLeft { get; set; }
        public bool HALRight { get; set; }
        public double RamIdxT5 { get; set; }
        public double RamIdxT1 { get; set; }
        public double RamIdxT2 { get; set; }
        public double RamIdxT3 { get; set; }
        public double RamIdxT4 { get; set; }
        public double HALPressIN1 { get; set; }
        public double HALPressIN2 { get; set; }
        public double HALTaho1 { get; set; }
        public double HALTaho2 { get; set; }
        public double RamIdxRh3Corrected { get; set; }
        public double VOC { get; set; }
        public double HACCO2Val { get; set; }
        public double PreheaterDutyCycle { get; set; }

    }
}
