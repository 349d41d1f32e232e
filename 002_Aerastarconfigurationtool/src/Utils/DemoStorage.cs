/*
 * Keeps an in-memory value for each parameter listed by the RtdbConstStorage, keyed by parameter
 * name, and each value starts from RtdbDataConverter.ToRaw(0). Each StorageEntry pairs its value
 * with a getter and a setter delegate. By default these return the stored value and store the
 * incoming data. Three parameters get custom delegates: reading ReservesExportHeadOfficeTime
 * increments it, writing CmdExecContolSetup also writes ReservesExportHeadOfficeTime, and writing
 * ParameterProcTrigger copies the value to ParameterProcTriggerComand and maps the mode onto
 * SclcStateActive. GetValue and SetValue look entries up by name and go through these delegates.
 */
using System;
using System.Collections.Generic;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Configurator.Utils
{
    internal sealed class DemoStorage
    {
        #region Delegates

        /// <summary>
        /// Computes the value a read returns from the stored value. The result is written back as
        /// the new stored value, so a getter can change state on every read.
        /// </summary>
        private delegate RawData ValueGetter(RawData currentData, DemoStorage storage, IRtdbConfigEntry config);

        /// <summary>
        /// Computes the value to store on a write from the old value and the incoming data. The
        /// storage argument lets a setter write to other entries as a side effect.
        /// </summary>
        private delegate RawData ValueSetter(RawData currentData, ParameterRawData newPrd, DemoStorage storage, IRtdbConfigEntry config);

        #endregion

        /// <summary>
        /// Owns one parameter's current value and routes every read and write through its
        /// delegates, so per-parameter behaviour needs no subclass.
        /// </summary>
        private sealed class StorageEntry
        {
            private RawData data;

            private readonly DemoStorage Storage;

            private readonly ValueGetter Getter;

            private readonly ValueSetter Setter;

            private readonly IRtdbConfigEntry Config;

            public StorageEntry(RawData initRaw, DemoStorage storage, IRtdbConfigEntry config, ValueGetter getter, ValueSetter setter)
            {
                // Getter and setter may be null and fall back to the defaults. Storage and config
                // are required because both are handed to every delegate call.
                if (storage == null) throw new ArgumentNullException("storage");
                if (config == null) throw new ArgumentNullException("config");

                this.data = initRaw;

                this.Storage = storage;
                this.Getter = getter ?? DefaultGetter;
                this.Setter = setter ?? DefaultSetter;
                this.Config = config;
            }

            public RawData Get()
            {
                // The getter's result replaces the stored value before it is returned. For
                // ReservesExportHeadOfficeTime a stored 5 gives 6 on one read, then 7 on the next.
                this.data = this.Getter(this.data, this.Storage, this.Config);

                return this.data;
            }

            public void Set(ParameterRawData prd)
            {
                this.data = this.Setter(this.data, prd, this.Storage, this.Config);
            }

            private static RawData DefaultGetter(RawData currentData, DemoStorage storage, IRtdbConfigEntry config)
            {
                return currentData;
            }

            private static RawData DefaultSetter(RawData currentData, ParameterRawData newPrd, DemoStorage storage, IRtdbConfigEntry config)
            {
                return newPrd.Data;
            }
        }

        #region Fields

        private readonly RtdbConstStorage rtdbConfig;
        private readonly Dictionary<ParameterNames, StorageEntry> storage;

        #endregion

        public DemoStorage(RtdbConstStorage rtdbConfig)
        {
            if (rtdbConfig == null) throw new ArgumentNullException("rtdbConfig");

            this.rtdbConfig = rtdbConfig;

            this.storage = new Dictionary<ParameterNames, StorageEntry>();

            // Entries are built in the order the storage yields them. Dictionary.Add throws if the
            // same parameter appears twice.
            foreach (var rce in this.rtdbConfig.GetStorage())
            {
                ValueGetter getter = null;
                ValueSetter setter = null;

                if (rce.Parameter == ParameterNames.ReservesExportHeadOfficeTime)
                {
                    getter = (currentData, storage, config) =>
                        {
                            return new RawData(currentData.RawValue + 1);
                        };
                }
                else if (rce.Parameter == ParameterNames.CmdExecContolSetup)
                {
                    setter = (currentData, newPrd, storage, config) =>
                             {
                                 // The sibling entry is looked up when the setter runs, so a
                                 // missing ReservesExportHeadOfficeTime throws
                                 // KeyNotFoundException then. The copied value is returned plus
                                 // one on the next read, because that entry's getter increments
                                 // it.
                                 storage.storage[ParameterNames.ReservesExportHeadOfficeTime].Set(new ParameterRawData(ParameterNames.ReservesExportHeadOfficeTime, newPrd.Data));

                                 return newPrd.Data;
                             };
                }
                else if (rce.Parameter == ParameterNames.ParameterProcTrigger)
                {
                    setter = (currentData, newPrd, storage, config) =>
                             {
                                 storage.storage[ParameterNames.ParameterProcTriggerComand].Set(new ParameterRawData(ParameterNames.ParameterProcTriggerComand, newPrd.Data));

                                 // The raw value is cast to the mode enum. Any value other than
                                 // the five listed cases leaves SclcStateActive unchanged, while
                                 // ParameterProcTriggerComand has already been written.
                                 BoardBusinessLogicStates currentMode = (BoardBusinessLogicStates)newPrd.Data.RawValue;
                                 switch (currentMode)
                                 {
                                     case BoardBusinessLogicStates.Manual:
                                         storage.storage[ParameterNames.SclcStateActive].Set(new ParameterRawData(ParameterNames.SclcStateActive, new RawData((uint)SclcStates.Manual)));
                                         break;
                                     case BoardBusinessLogicStates.Demand:
                                         storage.storage[ParameterNames.SclcStateActive].Set(new ParameterRawData(ParameterNames.SclcStateActive, new RawData((uint)SclcStates.Automat)));
                                         break;
                                     case BoardBusinessLogicStates.WeekProgram:
                                         storage.storage[ParameterNames.SclcStateActive].Set(new ParameterRawData(ParameterNames.SclcStateActive, new RawData((uint)SclcStates.WeekProcess)));
                                         break;
                                     case BoardBusinessLogicStates.Away:
                                         storage.storage[ParameterNames.SclcStateActive].Set(new ParameterRawData(ParameterNames.SclcStateActive, new RawData((uint)SclcStates.Vacation)));
                                         break;
                                     case BoardBusinessLogicStates.Fireplace:
                                         storage.storage[ParameterNames.SclcStateActive].Set(new ParameterRawData(ParameterNames.SclcStateActive, new RawData((uint)SclcStates.Fireplace)));
                                         break;
                                 }

                                 return newPrd.Data;
                             };
                }

                // Passes this instance so the custom delegates can reach sibling entries through
                // storage.storage.
                this.storage.Add(rce.Parameter, new StorageEntry(RtdbDataConverter.ToRaw(0), this, rce, getter, setter));
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a parameter the configuration did not list. A read can
        /// change the stored value through the entry's getter.
        /// </summary>
        public RawData GetValue(ParameterNames pn)
        {
            return this.storage[pn].Get();
        }

        public void SetValue(ParameterRawData prd)
        {
            // Dispatches by prd.Name to that entry's setter, which may also rewrite other entries.
            this.storage[prd.Name].Set(prd);
        }
    }
}
