/*
 * Holds one history record: a time stamp fixed at construction plus settable measured values. Each
 * value is a UIntParam or a FloatParam that carries its own parameter name, and any value left
 * unset stays null.
 */
using System;

namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// A record of the history log: the unit's measurements at one moment.
    /// </summary>
    public class HistoryLogEntry
    {
        private readonly DateTime timeStamp;

        public HistoryLogEntry(DateTime timeStamp)
        {
            this.timeStamp = timeStamp;
        }

        public DateTime TimeStamp
        {
            get { return timeStamp; }
        }

        public UIntParam HALByp_F { get; set; }

        public UIntParam HALByp_R { get; set; }

        public UIntParam HALDI1 { get; set; }

        public UIntParam HALDI2 { get; set; }

        /// <summary>
        /// When built from a 16-bit record word with a Temp name, FloatParam reads the word as
        /// signed tenths: raw 0xFF9C is -100, which gives -10.0.
        /// </summary>
        public FloatParam RamIdxT1 { get; set; }

        public FloatParam RamIdxT2 { get; set; }

        public FloatParam RamIdxT3 { get; set; }

        public FloatParam RamIdxT4 { get; set; }

        public FloatParam RamIdxT5 { get; set; }

        /// <summary>
        /// When built from a record word, the pressure inputs are divided by 1000, so raw 1500
        /// gives 1.5.
        /// </summary>
        public FloatParam HALPressIN1 { get; set; }

        public FloatParam HALPressIN2 { get; set; }

        public FloatParam HALTaho1 { get; set; }

        public FloatParam HALTaho2 { get; set; }

        public UIntParam RamIdxRh3Corrected { get; set; }

        public UIntParam VOC { get; set; }

        public UIntParam HACCO2Val { get; set; }

        public UIntParam PreheaterDutyCycle { get; set; }
    }
}
