/*
 * Edits three afterheat temperature setpoints (supply air, extract air and room) and exchanges
 * them with the device database. The constructor takes the three range editors from the customer
 * settings once and keeps those references. SetDepending subscribes to DataManager change events
 * that copy incoming setpoints into the editors, where a zero setpoint disables an editor.
 * GetRtdbData turns the editors back into raw parameter values, sending zero for a disabled
 * editor. OnReset restores either customer settings or the stored setpoint parameters, depending
 * on TypeReset.
 */
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;
using Unity;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// AfterheatSettings view model
    /// </summary>
    public class AfterheatSettingsViewModel : SettingPartViewModel, IRtdbDependent, IRtdbUpdates
    {
        private readonly ISystemSettings systemSettings;
        private readonly RangeSettingViewModel supplyAirTemp;
        private readonly RangeSettingViewModel extractAirTemp;
        private readonly RangeSettingViewModel roomTemp;
        private bool isAfterheatActive;

        /// <summary>
        /// Resolves ISystemSettings from the shared container, so it must be registered before this
        /// view model is created.
        /// </summary>
        public AfterheatSettingsViewModel()
            : base(CitizenId.SettingAfterheat, ResetSettingsAvailable.Allowed)
        {
            systemSettings = InstanceManager.Container.Resolve<ISystemSettings>();
            this.supplyAirTemp = systemSettings.CustomerSettings.SupplyAirTemp;
            this.extractAirTemp = systemSettings.CustomerSettings.ExtractAirTemp;
            this.roomTemp = systemSettings.CustomerSettings.RoomTemp;

        }

        /// <summary>
        /// SupplyAirTemp
        /// </summary>
        public RangeSettingViewModel SupplyAirTemp
        {
            get { return this.supplyAirTemp; }
        }

        /// <summary>
        /// ExtractAirTemp
        /// </summary>
        public RangeSettingViewModel ExtractAirTemp
        {
            get { return this.extractAirTemp; }
        }

        /// <summary>
        /// RoomTemp
        /// </summary>
        public RangeSettingViewModel RoomTemp
        {
            get { return this.roomTemp; }
        }

        /// <summary>
        /// Only enables the room temperature editor; it leaves that editor's value and the other
        /// two editors untouched.
        /// </summary>
        public void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            RoomTemp.IsEnabled = true;
        }

        /// <summary>
        /// When TypeReset is 0, the base reset runs first, then the supply value and all three
        /// enabled flags are read back from the customer settings. Otherwise all three editors take
        /// both value and enabled state from the stored afterheat setpoint parameters, and the base
        /// reset is not called.
        /// </summary>
        public override void OnReset()
        {
            if (systemSettings.CustomerSettings.TypeReset == 0)
            {
                base.OnReset();
                SupplyAirTemp.Value = systemSettings.CustomerSettings.SupplyAirTemp.Value;
                SupplyAirTemp.IsEnabled = systemSettings.CustomerSettings.SupplyAirTemp.IsEnabled;

                ExtractAirTemp.IsEnabled = systemSettings.CustomerSettings.ExtractAirTemp.IsEnabled;
                RoomTemp.IsEnabled = systemSettings.CustomerSettings.RoomTemp.IsEnabled;
            }
            else
            {
                SupplyAirTemp.Value = systemSettings.CustomerSettings.prmRomIdxAfterHeaterT2SetPoint.Value;
                SupplyAirTemp.IsEnabled = systemSettings.CustomerSettings.prmRomIdxAfterHeaterT2SetPoint.IsEnabled;

                ExtractAirTemp.Value = systemSettings.CustomerSettings.prmRomIdxAfterHeaterT3SetPoint.Value;
                ExtractAirTemp.IsEnabled = systemSettings.CustomerSettings.prmRomIdxAfterHeaterT3SetPoint.IsEnabled;

                RoomTemp.Value = systemSettings.CustomerSettings.prmRomIdxAfterHeaterT5SetPoint.Value;
                RoomTemp.IsEnabled = systemSettings.CustomerSettings.prmRomIdxAfterHeaterT5SetPoint.IsEnabled;
            }
        }

        /// <summary>
        /// Установка режимов для объектов
        /// </summary>
        public void SetDepending(DataManager dataManager)
        {
            // A setpoint of 0 means off: the editor is disabled and keeps its last value. Any
            // other value enables the editor and copies the value in. For example, T2 = 0 disables
            // SupplyAirTemp, while T2 = 22 enables it with value 22.
            var afterHeaterT2Setpoint = dataManager.AfterHeaterT2Setpoint;
            afterHeaterT2Setpoint.Changed += () =>
            {
                if (afterHeaterT2Setpoint.Value == 0)
                {
                    supplyAirTemp.IsEnabled = false;
                }
                else
                {
                    supplyAirTemp.IsEnabled = true;
                    supplyAirTemp.Value = afterHeaterT2Setpoint.Value;
                }
            };

            var afterHeaterT3Setpoint = dataManager.AfterHeaterT3Setpoint;
            afterHeaterT3Setpoint.Changed += () =>
            {
                if (afterHeaterT3Setpoint.Value == 0)
                {
                    extractAirTemp.IsEnabled = false;
                }
                else
                {
                    extractAirTemp.IsEnabled = true;
                    extractAirTemp.Value = afterHeaterT3Setpoint.Value;
                }
            };

            var afterHeaterT5Setpoint = dataManager.AfterHeaterT5Setpoint;
            afterHeaterT5Setpoint.Changed += () =>
            {
                if (afterHeaterT5Setpoint.Value == 0)
                {
                    roomTemp.IsEnabled = false;
                }
                else
                {
                    roomTemp.IsEnabled = true;
                    roomTemp.Value = afterHeaterT5Setpoint.Value;
                }
            };

            // инициализируем доп. подогрев если HAC1.Components установлен в AfterHeater
            dataManager.Hac1Components.Changed += () =>
            {
                // Re-evaluated on every change of Hac1Components, so the flag follows the
                // AfterHeater check both on and off.
                IsAfterheatActive = dataManager.Hac1Components.CheckComponent(Components.AfterHeater);
            };
        }

        /// <summary>
        /// Создавать ли баттон для проверки дополнительного уставки дополнительного нагрева
        /// </summary>
        public bool IsAfterheatActive
        {
            get
            {
                return isAfterheatActive;
            }

            set
            {
                isAfterheatActive = value;
                RaisePropertyChanged("IsAfterheatActive");
            }
        }

        #region IRtdbDependent

        /// <summary>
        /// Lists the three parameters this view model reads; they are the same three, in the same
        /// T2, T3, T5 order, that GetRtdbData writes.
        /// </summary>
        public IEnumerable<ParameterNames> GetDependending()
        {
            return new[]
            {
                ParameterNames.prmRomIdxAfterHeaterT2SetPoint,
                ParameterNames.prmRomIdxAfterHeaterT3SetPoint,
                ParameterNames.prmRomIdxAfterHeaterT5SetPoint,
            };
        }

        #endregion

        #region IRtdbUpdates

        /// <summary>
        /// A disabled editor is sent as 0, the same value that disables it when it comes back
        /// through SetDepending. Enabled values are rounded by Math.Round with its default
        /// ties-to-even rule, so 21.5 becomes 22 and 22.5 becomes 22.
        /// </summary>
        public IEnumerable<ParameterRawData> GetRtdbData()
        {
            var t2set = 0;
            if (supplyAirTemp.IsEnabled)
                t2set = (int)Math.Round(supplyAirTemp.Value);
            var t3set = 0;
            if (extractAirTemp.IsEnabled)
                t3set = (int)Math.Round(extractAirTemp.Value);
            var t5set = 0;
            if (roomTemp.IsEnabled)
                t5set = (int)Math.Round(roomTemp.Value);

            return new[]
            {
                new ParameterRawData(ParameterNames.prmRomIdxAfterHeaterT2SetPoint, RtdbDataConverter.ToRaw(t2set)),
                new ParameterRawData(ParameterNames.prmRomIdxAfterHeaterT3SetPoint, RtdbDataConverter.ToRaw(t3set)),
                new ParameterRawData(ParameterNames.prmRomIdxAfterHeaterT5SetPoint, RtdbDataConverter.ToRaw(t5set)),
            };
        }

        #endregion
    }
}
