/*
 * Backs the automatic demand settings part. It holds an RH setpoint editor and a Low/Medium/High
 * preset choice each for VOC and for CO2. SetDepending subscribes to data-manager change events
 * that push device values in: the RH setpoint, the VOC and CO2 ppm triples (matched to a preset
 * against the customer setpoints table), and the sensor-presence flags. GetRtdbData works the
 * other way and turns the current state into seven raw parameters, in the same order that
 * GetDependending lists their names. When no preset is selected, the last triples received from
 * the device are written back unchanged.
 */
using System.Collections.Generic;
using Unity;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class AutoSetpointSettingsViewModel : SettingPartViewModel, IRtdbDependent, IRtdbUpdates
    {
        #region Fields
        /// <summary>
        /// Takes whatever CustomerSettings.SetDemand returns at construction; SetDepending writes
        /// the device RH setpoint and enabled state into it.
        /// </summary>
        private readonly RangeSettingViewModel rh;
        /// <summary>
        /// The VOC and CO2 managers are separate instances of the same type, and both select with
        /// VocSetPointKind values.
        /// </summary>
        private readonly CO2SetpointViewModelManager voc;
        private readonly CO2SetpointViewModelManager co2;
        private readonly ISystemSettings systemSettings;

        /// <summary>
        /// Preset table whose Low, Medium and High columns each carry a Voc and a Co2 ppm triple;
        /// both the preset matching and GetRtdbData read from it.
        /// </summary>
        private Table setpointsTable;
        /// <summary>
        /// Last triples received from the device: only the Voc part of this column and the Co2 part
        /// of the next are ever written. They are the fallback in GetTableColumn and
        /// GetTableColumnCO2.
        /// </summary>
        private Table.Collumn currentSetpointState;
        private Table.Collumn currentSetpointStateCO2;

        /// <summary>
        /// Sensor-presence flags set from the component change handlers in SetDepending.
        /// </summary>
        private bool rHEnabled;
        private bool vOCEnabled;
        private bool cO2Enabled;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// The demand citizen id also picks the panel title in the base class, and reset is allowed
        /// for this part.
        /// </summary>
        public AutoSetpointSettingsViewModel()
            : base(CitizenId.SettingAutoSetpointDemand, ResetSettingsAvailable.Allowed)
        {
            systemSettings = InstanceManager.Container.Resolve<ISystemSettings>();
            setpointsTable = systemSettings.CustomerSettings.SetpointsTable;
            rh = systemSettings.CustomerSettings.SetDemand;
            voc = new CO2SetpointViewModelManager();
            co2 = new CO2SetpointViewModelManager();

            currentSetpointState = new Table.Collumn();
            currentSetpointStateCO2 = new Table.Collumn();
        }
        #endregion Constructors

        #region Public Methods


        public RangeSettingViewModel Rh
        {
            get { return rh; }
        }

        public CO2SetpointViewModelManager Voc 
        {
            get { return voc; }
        }

        public CO2SetpointViewModelManager CO2
        {
            get { return co2; }
        }

        /// <summary>
        /// Each set raises PropertyChanged, even when the value is unchanged.
        /// </summary>
        public bool RHEnabled
        {
            get { return rHEnabled; }
            set
            {
                rHEnabled = value;
                RaisePropertyChanged("RHEnabled");
            }
        }

        public bool VOCEnabled
        {
            get { return vOCEnabled; }
            set
            {
                vOCEnabled = value;
                RaisePropertyChanged("VOCEnabled");
            }
        }

        public bool CO2Enabled
        {
            get { return cO2Enabled; }
            set
            {
                cO2Enabled = value;
                RaisePropertyChanged("CO2Enabled");
            }
        }

        /// <summary>
        /// Only when TypeReset is 0 does this run base.OnReset (empty in SettingPartViewModel) and
        /// reload RH from SetDemand. Any other TypeReset takes RH from prmRomIdxRhSetPointval. Both
        /// branches then select Medium for VOC and CO2.
        /// </summary>
        public override void OnReset()
        {
            if ( systemSettings.CustomerSettings.TypeReset == 0 )
            {
                base.OnReset();
                Rh.Value = systemSettings.CustomerSettings.SetDemand.Value;
            }
            else
            {
                Rh.Value = systemSettings.CustomerSettings.prmRomIdxRhSetPointval;
            }
            Voc.SetSelected(VocSetPointKind.Medium);
            CO2.SetSelected(VocSetPointKind.Medium);
        }
        #endregion Public Methods

        #region IRtdbDependent Implementation

        /// <summary>
        /// Only subscribes: nothing changes until the data manager raises the events.
        /// </summary>
        public void SetDepending(DataManager dataManager)
        {
            var rhSetpoint = dataManager.RhSetpoint;
            rhSetpoint.Changed += () =>
            {
                // A device RH setpoint of 0 disables the editor and keeps its old value.
                // GetRtdbData then writes 0 while the editor is disabled, so 0 comes back as 0.
                // Any other value is copied and enables the editor.
                if (rhSetpoint.Value == 0)
                {
                    rh.IsEnabled = false;
                    return;
                }
                rh.Value = rhSetpoint.Value;
                rh.IsEnabled = true;
            };

            var sp = dataManager.VocSetpoint;
            sp.Changed += () =>
            {
                // A single VocSetpoint event feeds both gases: the Unit ppm values go to the CO2
                // state and the External ppm values go to the VOC state. Both selections are then
                // re-matched.
                currentSetpointStateCO2.Co2.Ppm1 = sp.PPM1Unit;
                currentSetpointStateCO2.Co2.Ppm2 = sp.PPM2Unit;
                currentSetpointStateCO2.Co2.Ppm3 = sp.PPM3Unit;

                currentSetpointState.Voc.Ppm1 = sp.PPM1External;
                currentSetpointState.Voc.Ppm2 = sp.PPM2External;
                currentSetpointState.Voc.Ppm3 = sp.PPM3External;

                Voc.SetSelected(GetSetPoint(currentSetpointState));
                CO2.SetSelected(GetSetPointCO2(currentSetpointStateCO2));
            };

            var cmpnts = dataManager.Components;
            cmpnts.Changed += () =>
                {
                    // VOC and RH presence come from the board components, while CO2 presence comes
                    // from Hac1Components.
                    VOCEnabled = cmpnts.CheckComponent(BoardComponents.VocSens);
                    RHEnabled = cmpnts.CheckComponent(BoardComponents.RhSens);
                };
            var hacCmpn = dataManager.Hac1Components;
            hacCmpn.Changed += () =>
            {
                CO2Enabled = hacCmpn.CheckComponent(Components.CO2Sensor);
            };
        }

        /// <summary>
        /// Names this part depends on. The order matches the array built in GetRtdbData.
        /// </summary>
        public IEnumerable<ParameterNames> GetDependending()
        {
            return new[]
                       {
                           ParameterNames.SaveSetpoint, 
                           ParameterNames.prmIdxCO2_SetDemandLow,
                           ParameterNames.prmIdxCO2_SetDemandMedium,
                           ParameterNames.prmIdxCO2_SetDemandHigh,
                           ParameterNames.prmIdxVOC_SetDemandLow, 
                           ParameterNames.prmIdxVOC_SetDemandMedium,
                           ParameterNames.prmIdxVOC_SetDemandHigh
                       };
        }

        /// <summary>
        /// A disabled RH editor is written as 0. The (int) cast drops any fractional part, so 45.7
        /// would be sent as 45.
        /// </summary>
        public IEnumerable<ParameterRawData> GetRtdbData()
        {
            double setRH = 0;
            if (rh.IsEnabled)
                setRH =  rh.Value;

            // A selected preset returns that table column; otherwise the last device triple is
            // sent back as it was.
            var setpointState = GetTableColumn();
            var setpointStateCO2 = GetTableColumnCO2();

            return new[]
                       {
                           new ParameterRawData(ParameterNames.SaveSetpoint, RtdbDataConverter.ToRaw((int)setRH)),
                           new ParameterRawData(ParameterNames.prmIdxCO2_SetDemandLow, RtdbDataConverter.ToRaw(setpointStateCO2.Co2.Ppm1)),
                           new ParameterRawData(ParameterNames.prmIdxCO2_SetDemandMedium, RtdbDataConverter.ToRaw(setpointStateCO2.Co2.Ppm2)), 
                           new ParameterRawData(ParameterNames.prmIdxCO2_SetDemandHigh, RtdbDataConverter.ToRaw(setpointStateCO2.Co2.Ppm3)),
                           new ParameterRawData(ParameterNames.prmIdxVOC_SetDemandLow, RtdbDataConverter.ToRaw(setpointState.Voc.Ppm1)), 
                           new ParameterRawData(ParameterNames.prmIdxVOC_SetDemandMedium, RtdbDataConverter.ToRaw(setpointState.Voc.Ppm2)),
                           new ParameterRawData(ParameterNames.prmIdxVOC_SetDemandHigh, RtdbDataConverter.ToRaw(setpointState.Voc.Ppm3))
                       };
        }

        /// <summary>
        /// A null selection, or any value other than Low, Medium or High, falls back to
        /// currentSetpointState.
        /// </summary>
        private Table.Collumn GetTableColumn()
        {
            if (voc.Selected == null) return currentSetpointState;
            switch (voc.Selected.Value)
            {
                case VocSetPointKind.Low:
                    return setpointsTable.Low;
                case VocSetPointKind.Medium:
                    return setpointsTable.Medium;
                case VocSetPointKind.High:
                    return setpointsTable.High;
            }
            return currentSetpointState;
        }

        /// <summary>
        /// Same mapping as GetTableColumn, driven by the CO2 selection and falling back to
        /// currentSetpointStateCO2.
        /// </summary>
        private Table.Collumn GetTableColumnCO2()
        {
            if (co2.Selected == null) return currentSetpointStateCO2;
            switch (co2.Selected.Value)
            {
                case VocSetPointKind.Low:
                    return setpointsTable.Low;
                case VocSetPointKind.Medium:
                    return setpointsTable.Medium;
                case VocSetPointKind.High:
                    return setpointsTable.High;
            }
            return currentSetpointStateCO2;
        }

        /// <summary>
        /// Tests High, then Medium, then Low, and the first match wins. High matches when every ppm
        /// is at or below the High column, e.g. High (500,600,700) and input (400,600,700) gives
        /// High. Medium needs an exact match of all three. Low needs all three at or above the Low
        /// column. Any triple that passes none of the tests returns -1 cast to VocSetPointKind.
        /// </summary>
        private VocSetPointKind GetSetPoint(Table.Collumn clmn)
        {
            if (clmn.Voc.Ppm1 <= setpointsTable.High.Voc.Ppm1 &&
                clmn.Voc.Ppm2 <= setpointsTable.High.Voc.Ppm2 &&
                clmn.Voc.Ppm3 <= setpointsTable.High.Voc.Ppm3)
            {
                return VocSetPointKind.High;
            }
            if (clmn.Voc.Ppm1 == setpointsTable.Medium.Voc.Ppm1 &&
                clmn.Voc.Ppm2 == setpointsTable.Medium.Voc.Ppm2 &&
                clmn.Voc.Ppm3 == setpointsTable.Medium.Voc.Ppm3)
            {
                return VocSetPointKind.Medium;
            }
            if (clmn.Voc.Ppm1 >= setpointsTable.Low.Voc.Ppm1 &&
                clmn.Voc.Ppm2 >= setpointsTable.Low.Voc.Ppm2 &&
                clmn.Voc.Ppm3 >= setpointsTable.Low.Voc.Ppm3)
            {
                return VocSetPointKind.Low;
            }

            return (VocSetPointKind)(-1);
        }

        /// <summary>
        /// Same ordered High, Medium, Low test as GetSetPoint, applied to the Co2 parts of the
        /// columns.
        /// </summary>
        private VocSetPointKind GetSetPointCO2(Table.Collumn clmn)
        {
            if (clmn.Co2.Ppm1 <= setpointsTable.High.Co2.Ppm1 &&
                clmn.Co2.Ppm2 <= setpointsTable.High.Co2.Ppm2 &&
                clmn.Co2.Ppm3 <= setpointsTable.High.Co2.Ppm3)
            {
                return VocSetPointKind.High;
            }
            if (clmn.Co2.Ppm1 == setpointsTable.Medium.Co2.Ppm1 &&
                clmn.Co2.Ppm2 == setpointsTable.Medium.Co2.Ppm2 &&
                clmn.Co2.Ppm3 == setpointsTable.Medium.Co2.Ppm3)
            {
                return VocSetPointKind.Medium;
            }
            if (clmn.Co2.Ppm1 >= setpointsTable.Low.Co2.Ppm1 &&
                clmn.Co2.Ppm2 >= setpointsTable.Low.Co2.Ppm2 &&
                clmn.Co2.Ppm3 >= setpointsTable.Low.Co2.Ppm3)
            {
                return VocSetPointKind.Low;
            }

            return (VocSetPointKind)(-1);
        }
        #endregion IRtdbDependent Implementation
    }
}
