/*
 * Holds one sample of chart readings: a timestamp kept both as a DateTime and as display text,
 * plus settable numeric channels.
 */
using System;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class CharNormalDataModel
    {
        /// <summary>
        /// The only way to set the timestamp, which keeps TimeStampValue and TimeStamp in step.
        /// </summary>
        public void SetTimeStamp(DateTime dt)
        {
            TimeStampValue = dt;
            // DateTime.MinValue marks a missing time and shows as --:--:--; any other time shows
            // only hours, minutes and seconds in 24-hour form, so the date is dropped.
            TimeStamp = (dt == DateTime.MinValue) ? "--:--:--" : dt.ToString("HH:mm:ss");
        }

        public DateTime TimeStampValue { get; private set; }
        public String TimeStamp { get; private set; }
        public double HALByp_F { get; set; }
        public double HALByp_R { get; set; }
        public double HALDI1 { get; set; }
        public double HALDI2 { get; set; }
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
