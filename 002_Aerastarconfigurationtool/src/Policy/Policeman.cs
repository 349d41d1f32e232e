/*
 * Decides which registered UI elements are available for the current user role. Elements
 * implementing ICitizen are added with Register, and SetRole stores the role. Raid walks every
 * registered element and calls Release when the rules table holds a pair of that element's Id and
 * the current role, or Arrest otherwise. Neither Register nor SetRole applies anything by itself,
 * so Raid must be called after them for a change to take effect. The role starts as None and no
 * rule names None, so a Raid before any SetRole arrests every element.
 */
using System.Collections.Generic;
using System.Linq;

namespace Valbetra.Dornezo.Configurator.Policy
{    
    public class Policeman : IPoliceman
    {
        /// <summary>
        /// Registered elements in registration order. Nothing removes them and duplicates are kept,
        /// so an element registered twice is released or arrested twice on each Raid.
        /// </summary>
        private readonly List<ICitizen> tabs;                
        /// <summary>
        /// Allowed pairs of element Id and role; any pair not listed is denied.
        /// </summary>
        private readonly Rule[] rules;
                
        /// <summary>
        /// The role that Raid checks against; only SetRole changes it.
        /// </summary>
        private Roles role;

        /// <summary>
        /// The rules table is built once here, and no member of this class adds or removes rules,
        /// so a change in access means editing this list.
        /// </summary>
        public Policeman()        
        {
            // A whitelist in which each entry allows one role to use one element. Most ids are
            // open to Admin, Installer and User. Some, such as TabCalibration and the TrandHAL
            // ids, are open only to Admin and Installer. TabDataBase, TabDemand, SettingFanSteps,
            // SettingDefrost and ResetDateTimeExpFunction are open only to Admin. An element whose
            // Id has no entry here, such as a newly added CitizenId, is arrested for every role.
            // Listing a pair twice is harmless, since Raid only asks whether any match exists.
            rules = new[]
            {                                        
                new Rule(CitizenId.TabMain, Roles.Admin),
                new Rule(CitizenId.TabMain, Roles.Installer),
                new Rule(CitizenId.TabMain, Roles.User),

                new Rule(CitizenId.TabAbout, Roles.Admin),
                new Rule(CitizenId.TabAbout, Roles.Installer),
                new Rule(CitizenId.TabAbout, Roles.User),

                new Rule(CitizenId.TabAlarm, Roles.Admin),
                new Rule(CitizenId.TabAlarm, Roles.Installer),
                new Rule(CitizenId.TabAlarm, Roles.User),

                new Rule(CitizenId.TabPlot, Roles.Admin),
                new Rule(CitizenId.TabPlot, Roles.Installer),
                new Rule(CitizenId.TabPlot, Roles.User),

                new Rule(CitizenId.TabCalibration, Roles.Admin),
                new Rule(CitizenId.TabCalibration, Roles.Installer),

                new Rule(CitizenId.TabSoftware, Roles.Admin),
                new Rule(CitizenId.TabSoftware, Roles.Installer),
                new Rule(CitizenId.TabSoftware, Roles.User),

                new Rule(CitizenId.TabDataBase, Roles.Admin),
                new Rule(CitizenId.TabDemand, Roles.Admin),

                new Rule(CitizenId.TabSettings, Roles.Admin),
                new Rule(CitizenId.TabSettings, Roles.Installer),
                new Rule(CitizenId.TabSettings, Roles.User),

                new Rule(CitizenId.SettingWeekProg11, Roles.Admin),
                new Rule(CitizenId.SettingWeekProg11, Roles.Installer),
                new Rule(CitizenId.SettingWeekProg11, Roles.User),

                new Rule(CitizenId.SettingFilter, Roles.Admin),
                new Rule(CitizenId.SettingFilter, Roles.Installer),
                new Rule(CitizenId.SettingFilter, Roles.User),

                new Rule(CitizenId.SettingDateTime, Roles.Admin),
                new Rule(CitizenId.SettingDateTime, Roles.Installer),
                new Rule(CitizenId.SettingDateTime, Roles.User),

                new Rule(CitizenId.SettingAfterheat, Roles.Admin),
                new Rule(CitizenId.SettingAfterheat, Roles.Installer),
                new Rule(CitizenId.SettingAfterheat, Roles.User),

                new Rule(CitizenId.SettingTcpIp, Roles.Admin),
                new Rule(CitizenId.SettingTcpIp, Roles.Installer),
                new Rule(CitizenId.SettingTcpIp, Roles.User),

                new Rule(CitizenId.SettingUnitType, Roles.Admin),
                new Rule(CitizenId.SettingUnitType, Roles.Installer),

                new Rule(CitizenId.SettingUnitSettings, Roles.Admin),
                new Rule(CitizenId.SettingUnitSettings, Roles.Installer),

                new Rule(CitizenId.SettingHouse, Roles.Admin),
                new Rule(CitizenId.SettingHouse, Roles.Installer),

                new Rule(CitizenId.SettingBypass, Roles.Admin),
                new Rule(CitizenId.SettingBypass, Roles.Installer),
                new Rule(CitizenId.SettingBypass, Roles.User),

                new Rule(CitizenId.SettingAutoSetpointDemand, Roles.Admin),
                new Rule(CitizenId.SettingAutoSetpointDemand, Roles.Installer),
                new Rule(CitizenId.SettingAutoSetpointDemand, Roles.User),

                new Rule(CitizenId.SettingExternalOverride, Roles.Admin),
                new Rule(CitizenId.SettingExternalOverride, Roles.Installer),

                new Rule(CitizenId.SettingFanSteps, Roles.Admin), 
                new Rule(CitizenId.SettingDefrost, Roles.Admin),

                new Rule(CitizenId.SettingNightMode, Roles.Admin),
                new Rule(CitizenId.SettingNightMode, Roles.Installer),
                new Rule(CitizenId.SettingNightMode, Roles.User),

                new Rule(CitizenId.TabTests, Roles.Admin),
                new Rule(CitizenId.TabTests, Roles.Installer),

                new Rule(CitizenId.TestBypass, Roles.Admin),
                new Rule(CitizenId.TestBypass, Roles.Installer),
                new Rule(CitizenId.TestBypass, Roles.User),

                new Rule(CitizenId.TestPreheat, Roles.Admin),
                new Rule(CitizenId.TestPreheat, Roles.Installer),

                new Rule(CitizenId.TrandRamIdxT5, Roles.Admin),
                new Rule(CitizenId.TrandRamIdxT5, Roles.Installer),
                new Rule(CitizenId.TrandRamIdxT5, Roles.User),

                new Rule(CitizenId.TrandRamIdxT1, Roles.Admin),
                new Rule(CitizenId.TrandRamIdxT1, Roles.Installer),
                new Rule(CitizenId.TrandRamIdxT1, Roles.User),

                new Rule(CitizenId.TrandRamIdxT2, Roles.Admin),
                new Rule(CitizenId.TrandRamIdxT2, Roles.Installer),
                new Rule(CitizenId.TrandRamIdxT2, Roles.User),

                new Rule(CitizenId.TrandRamIdxT3, Roles.Admin),
                new Rule(CitizenId.TrandRamIdxT3, Roles.Installer),
                new Rule(CitizenId.TrandRamIdxT3, Roles.User),

                new Rule(CitizenId.TrandRamIdxT4, Roles.Admin),
                new Rule(CitizenId.TrandRamIdxT4, Roles.Installer),
                new Rule(CitizenId.TrandRamIdxT4, Roles.User),

                new Rule(CitizenId.TrandHALTI1, Roles.Admin),
                new Rule(CitizenId.TrandHALTI1, Roles.Installer),

                new Rule(CitizenId.TrandHALTI2, Roles.Admin),
                new Rule(CitizenId.TrandHALTI2, Roles.Installer),

                new Rule(CitizenId.TrandHALTI3, Roles.Admin),
                new Rule(CitizenId.TrandHALTI3, Roles.Installer),

                new Rule(CitizenId.TrandHALTI4, Roles.Admin),
                new Rule(CitizenId.TrandHALTI4, Roles.Installer),

                new Rule(CitizenId.TrandHALTaho1, Roles.Admin),
                new Rule(CitizenId.TrandHALTaho1, Roles.Installer),

                new Rule(CitizenId.TrandHALTaho2, Roles.Admin),
                new Rule(CitizenId.TrandHALTaho2, Roles.Installer),

                new Rule(CitizenId.TrandPreheaterDutyCycle, Roles.Admin),
                new Rule(CitizenId.TrandPreheaterDutyCycle, Roles.Installer),

                new Rule(CitizenId.TrandHALFAN_Pow, Roles.Admin), 
                new Rule(CitizenId.TrandHALFAN_Pow, Roles.Installer),

                new Rule(CitizenId.TrandHALByp_F, Roles.Admin), 
                new Rule(CitizenId.TrandHALByp_F, Roles.Installer),

                new Rule(CitizenId.TrandHALByp_R, Roles.Admin), 
                new Rule(CitizenId.TrandHALByp_R, Roles.Installer),

                new Rule(CitizenId.TrandHALNTC_Enable, Roles.Admin), 
                new Rule(CitizenId.TrandHALNTC_Enable, Roles.Installer),

                new Rule(CitizenId.TrandHALDI1, Roles.Admin), 
                new Rule(CitizenId.TrandHALDI1, Roles.Installer),

                new Rule(CitizenId.TrandHALDI2, Roles.Admin),
                new Rule(CitizenId.TrandHALDI2, Roles.Installer),

                new Rule(CitizenId.TrandHALLeft, Roles.Admin),
                new Rule(CitizenId.TrandHALLeft, Roles.Installer),

                new Rule(CitizenId.TrandHALRight, Roles.Admin),
                new Rule(CitizenId.TrandHALRight, Roles.Installer),

                new Rule(CitizenId.TrandRamIdxRh3Corrected, Roles.Admin), 
                new Rule(CitizenId.TrandRamIdxRh3Corrected, Roles.Installer),
                new Rule(CitizenId.TrandRamIdxRh3Corrected, Roles.User),

                new Rule(CitizenId.TrandRomIdxRhSetPoint, Roles.Admin), 
                new Rule(CitizenId.TrandRomIdxRhSetPoint, Roles.Installer),

                new Rule(CitizenId.TrandVOC, Roles.Admin),
                new Rule(CitizenId.TrandVOC, Roles.Installer),
                new Rule(CitizenId.TrandVOC, Roles.User),

                new Rule(CitizenId.TrandHACCO2Val, Roles.Admin),
                new Rule(CitizenId.TrandHACCO2Val, Roles.Installer),
                new Rule(CitizenId.TrandHACCO2Val, Roles.User),

                new Rule(CitizenId.AlarmEraseFunction, Roles.Admin), 
                new Rule(CitizenId.AlarmEraseFunction, Roles.Installer),

                new Rule(CitizenId.EditSerialNumberFunction, Roles.Admin),
                new Rule(CitizenId.EditSerialNumberFunction, Roles.Installer),

               new Rule(CitizenId.ResetDateTimeExpFunction, Roles.Admin)
            };

            role = Roles.None;

            tabs = new List<ICitizen>();
        }

        /// <summary>
        /// Applies the current role to every registered element. Calling it again after SetRole
        /// re-evaluates all of them, so an element can move from arrested to released and back.
        /// </summary>
        public void Raid()
        {
            // The loop enumerates tabs directly, so calling Register from inside Release or Arrest
            // during a Raid makes the List enumerator throw InvalidOperationException.
            foreach (ICitizen citizen in tabs)
            {
                // Scans the whole rules array for each element. For example, TabDataBase with role
                // Installer finds only the Admin rule for that Id, so seeked is false and the
                // element is arrested; with role Admin it is released.
                bool seeked = rules.Any(rule => citizen.Id == rule.Id && role == rule.Role);
                
                if (seeked)
                {
                    citizen.Release();
                }
                else
                {
                    citizen.Arrest();
                }
            }
        }

        /// <summary>
        /// Only records the element; its state stays as it is until the next Raid.
        /// </summary>
        public void Register(ICitizen citizen)
        {
            tabs.Add(citizen);
        }

        /// <summary>
        /// Does not re-evaluate registered elements; call Raid afterwards.
        /// </summary>
        public void SetRole(Roles newRole)
        {
            role = newRole;
        }

    }
}
