/*
 * Shows live fan status during calibration as display strings: pressures, fan control values and
 * estimated flows. SetDepending takes data handlers from a DataManager and subscribes to their
 * change events. Each event handler reformats the affected strings. Flow estimates appear only
 * once initial calibration is done and no calibration is in progress. Otherwise they show "-".
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Rtdb;
using GalaSoft.MvvmLight;
using System.ComponentModel;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    [Localizable(false)]
    public sealed class CalibrationFansStatusViewModel : ViewModelBase, IRtdbDependent
    {
        private string supplySpeed;
        private string exhaustSpeed;
        private string supplyPressure;
        private string exhaustPressure;
        private string exhaustFlow;
        private string supplyFlow;
        FloatRtdbDataHandler po1, po2;
        UIntRtdbDataHandler supFanCtrl, extFanCtrl;
        UIntRtdbDataHandler nominalFlowEx;
        UIntRtdbDataHandler calFlow, weeklyCalFlowEx, weeklyCalFlowSupl;
        bool isCalibration;
        bool isCalibrationDone;
        /// <summary>
        /// The pressure and speed fields start with a dash placeholder, and the flow fields start
        /// with a hyphen. Both show that no value has arrived yet.
        /// </summary>
        public CalibrationFansStatusViewModel()
        {
            SupplyPressure = "—";
            ExhaustPressure = "—";
            SupplySpeed = "—";
            ExhaustSpeed = "—";
            ExhaustFlow = "-";
            SupplyFlow = "-";
            
        }

        public string ExhaustFlow
        {
            get { return exhaustFlow; }
            private set
            {
                exhaustFlow = value;
                RaisePropertyChanged("ExhaustFlow");
            }
        }
        public string SupplyFlow
        {
            get { return supplyFlow; }
            private set
            {
                supplyFlow = value;
                RaisePropertyChanged("SupplyFlow");
            }
        }
        public string SupplySpeed
        {
            get { return supplySpeed; }
            private set
            {
                supplySpeed = value;
                RaisePropertyChanged("SupplySpeed");
            }
        }
        public string ExhaustSpeed
        {
            get { return exhaustSpeed; }
            private set
            {
                exhaustSpeed = value;
                RaisePropertyChanged("ExhaustSpeed");
            }
        }
        public string SupplyPressure
        {
            get { return supplyPressure; }
            private set
            {
                supplyPressure = value;
                RaisePropertyChanged("SupplyPressure");
            }
        }
        public string ExhaustPressure
        {
            get { return exhaustPressure; }
            private set
            {
                exhaustPressure = value;
                RaisePropertyChanged("ExhaustPressure");
            }
        }
        /// <summary>
        /// Each call adds another set of subscriptions, so calling it again makes every handler run
        /// twice per change.
        /// </summary>
        public void SetDepending(DataManager dataManager)
        {
            calFlow = dataManager.CalibrationFlow;
            weeklyCalFlowEx = dataManager.WeeklyCalibrationFlowEx;
            weeklyCalFlowSupl = dataManager.WeeklyCalibrationFlowSupl;
            nominalFlowEx = dataManager.NominalFlowEx;
            po1 = dataManager.PressOut1;
            po2 = dataManager.PressOut2;
            supFanCtrl = dataManager.SupplyFanCtrl;
            extFanCtrl = dataManager.ExtractFANCtrl;

            po1.Changed += PressureChanged;
            po2.Changed += PressureChanged;
            supFanCtrl.Changed += FanCtrlChanged;
            extFanCtrl.Changed += FanCtrlChanged;
            nominalFlowEx.Changed += FlowChanged;
            // The fan control handlers also trigger FlowChanged, because the flow estimates are
            // computed from the fan control values.
            supFanCtrl.Changed += FlowChanged;
            extFanCtrl.Changed += FlowChanged;
            // isCalibrationDone starts false, so flows stay "-" until this reports true. A change
            // back to not done clears the flows and ends the in-progress flag.
            dataManager.InitialCalDone.Changed += () =>
            {
                isCalibrationDone = dataManager.InitialCalDone.Value;
                if (!isCalibrationDone)
                    ChangeCalibrationStatus(false);
            };

        }

        /// <summary>
        /// Both pressures are refreshed together on either sensor's change. Each is rounded to a
        /// whole number in the current culture.
        /// </summary>
        void PressureChanged()
        {
            string p1 = string.Format("{0:0}", po1.Value);
            string p2 = string.Format("{0:0}", po2.Value);
            SupplyPressure = p1;
            ExhaustPressure = p2;
        }
        /// <summary>
        /// Flow is the fan control value scaled by calibration flow over that fan's weekly
        /// calibration flow, then rounded. For example, exhaust control 60, calibration flow 300
        /// and weekly exhaust flow 70 give 18000 / 70 = 257.14, shown as "257".
        /// </summary>
        void FlowChanged()
        {
            if (isCalibrationDone && !isCalibration)
            {

                double exf;
                // A zero divisor skips the update, and the previous text stays on display.
                if (weeklyCalFlowEx.Value != 0)
                {
                    exf = (double)(extFanCtrl.Value * calFlow.Value) / weeklyCalFlowEx.Value;
                    ExhaustFlow = Math.Round(exf).ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                double spf;
                if (weeklyCalFlowSupl.Value != 0)
                {
                    spf = (double)(supFanCtrl.Value * calFlow.Value) / weeklyCalFlowSupl.Value;
                    SupplyFlow = Math.Round(spf).ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }


        }
        /// <summary>
        /// Starting or ending calibration clears the shown flows. They stay "-" until the next
        /// flow-related change arrives while calibration is done and not in progress.
        /// </summary>
        public void ChangeCalibrationStatus(bool isCalibr)
        {
            isCalibration = isCalibr;
            ExhaustFlow = "-";
            SupplyFlow = "-";
        }
        /// <summary>
        /// Both speeds are refreshed together whichever fan changed. They are formatted with the
        /// invariant culture, unlike the pressures.
        /// </summary>
        void FanCtrlChanged()
        {
            string suc, euc;
            suc = supFanCtrl.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            euc = extFanCtrl.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);


            SupplySpeed = suc;
            ExhaustSpeed = euc;
        }

        /// <summary>
        /// Reports no parameter names, so this view model adds no parameters of its own to the
        /// dependency list.
        /// </summary>
        public IEnumerable<ParameterNames> GetDependending()
        {
                return new ParameterNames[0];
        }
    }
}
