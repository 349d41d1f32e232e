/*
 * Translates week program hour states to the text shown in the GUI and back again. GetGuiName is
 * an extension method on the enum. ConvertToValue reverses it by matching the same constant
 * strings, so a name produced by GetGuiName reads back as the state it came from. A state matching
 * none of the ten named cases shows as "BUG", which reads back as Incorrect.
 */
using System;
using Valbetra.Dornezo.Configurator.Models;

namespace Valbetra.Dornezo.Configurator.Utils
{
    public static class WeepProgramHourStateUtility
    {
        /// <summary>
        /// These constants are both the returned names and the case labels in ConvertToValue, so
        /// editing one string changes both directions at once. Two equal strings would fail to
        /// compile as duplicate case labels.
        /// </summary>
        private const string NoneName = "Speed 0";
        private const string Fs1Name  = "Speed 1";
        private const string Fs2Name  = "Speed 2";
        private const string Fs3Name  = "Speed 3";
        private const string Fs4Name  = "Speed 4";
        private const string D1Name   = "Auto";
        private const string D2Name   = "D 2";
        private const string D3Name   = "D 3";
        private const string D4Name   = "D 4";
        private const string D5Name   = "D 5";
        private const string IncorrectName = "BUG";

        public static string GetGuiName(this WeekProgramHourState wphs)
        {
            switch (wphs)
            {
                case WeekProgramHourState.None: return NoneName;
                case WeekProgramHourState.FanStep1: return Fs1Name;
                case WeekProgramHourState.FanStep2: return Fs2Name;
                case WeekProgramHourState.FanStep3: return Fs3Name;
                case WeekProgramHourState.FanStep4: return Fs4Name;
                // Demand1 is shown as "Auto", not in the "D n" pattern of the other demand states.
                case WeekProgramHourState.Demand1: return D1Name;
                case WeekProgramHourState.Demand2: return D2Name;
                case WeekProgramHourState.Demand3: return D3Name;
                case WeekProgramHourState.Demand4: return D4Name;
                case WeekProgramHourState.Demand5: return D5Name;
                // Any unnamed value, Incorrect included, lands here, so the exact state is lost in
                // the round trip.
                default: return IncorrectName;
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive. "Speed 1" gives FanStep1, while "speed 1", any
        /// other text or null falls to default and throws ArgumentOutOfRangeException.
        /// </summary>
        public static WeekProgramHourState ConvertToValue(string guiName)
        {
            switch (guiName)
            {
                case NoneName: return WeekProgramHourState.None;
                case Fs1Name: return WeekProgramHourState.FanStep1;
                case Fs2Name: return WeekProgramHourState.FanStep2;
                case Fs3Name: return WeekProgramHourState.FanStep3;
                case Fs4Name: return WeekProgramHourState.FanStep4;
                case D1Name: return WeekProgramHourState.Demand1;
                case D2Name: return WeekProgramHourState.Demand2;
                case D3Name: return WeekProgramHourState.Demand3;
                case D4Name: return WeekProgramHourState.Demand4;
                case D5Name: return WeekProgramHourState.Demand5;
                case IncorrectName: return WeekProgramHourState.Incorrect;
                default: throw new ArgumentOutOfRangeException(guiName);
            }
        }
    }
}
