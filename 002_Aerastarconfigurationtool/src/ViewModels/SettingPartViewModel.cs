/*
 * Base for the settings-panel view models. It stores an upper-cased title chosen from the
 * CitizenId and whether reset is allowed, and it offers OnReset as an empty virtual hook that
 * subclasses override.
 */
using Valbetra.Dornezo.Configurator.Policy;
using NLog;
using Valbetra.Dornezo.Configurator.Properties;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class SettingPartViewModel : CitizenViewModel
    {
        #region Fields
        private readonly string title;
        private readonly ResetSettingsAvailable resetAvailable;
        #endregion Fields

        #region Constructors

        public SettingPartViewModel(CitizenId id, ResetSettingsAvailable canReset)
            :base(id)
        {
            // The title is resolved and upper-cased once, here, so it keeps the language that was
            // in effect at construction. ToUpper uses the current culture.
            title = GetTitle(id).ToUpper();
            resetAvailable = canReset;
        }

        #endregion Constructors

        #region Public Methods
        public string Title
        {
            get { return title; }
        }
        /// <summary>
        /// Empty by default, so a part that does not override it does nothing on reset.
        /// </summary>
        public virtual void OnReset()
        { }
        #endregion Public Methods

        /// <summary>
        /// Read from the constructor argument only; nothing in this class consults it.
        /// </summary>
        internal ResetSettingsAvailable ResetAvialable
        {
            get { return this.resetAvailable; }
        }
    
        #region Private Methods

        /// <summary>
        /// Maps fourteen citizen ids to localized resource titles. SettingWeekProg11 is the only
        /// week-program id listed. Any other id logs a warning and falls back to the enum name,
        /// which the constructor then upper-cases.
        /// </summary>
        private static string GetTitle(CitizenId id)
        {
            switch (id)
            {
                case CitizenId.SettingWeekProg11:
                        return Resources.SettingsTab_Parts_WeekProgTitle;
                case CitizenId.SettingFilter:
                    return Resources.SettingsTab_Parts_FilterTitle;
                case CitizenId.SettingDateTime:
                    return Resources.SettingsTab_Parts_DateTimeTitle;
                case CitizenId.SettingAfterheat:
                    return Resources.SettingsTab_Parts_AfterHeaterTitle;
                case CitizenId.SettingTcpIp:
                    return Resources.SettingsTab_Parts_NetworkTitle;
                case CitizenId.SettingUnitType:
                    return Resources.SettingsTab_Parts_TypeTitle;
                case CitizenId.SettingUnitSettings:
                    return Resources.SettingsTab_Parts_UnitTitle;
                case CitizenId.SettingBypass:
                    return Resources.SettingsTab_Parts_BypassTitle;
                case CitizenId.SettingAutoSetpointDemand:
                    return Resources.SettingsTab_Parts_DemandTitle;
                case CitizenId.SettingExternalOverride:
                    return Resources.SettingsTab_Parts_ExtOverrideTitle;
                case CitizenId.SettingFanSteps:
                    return Resources.SettingsTab_Parts_FanStepsTitle;
                case CitizenId.SettingDefrost:
                    return Resources.SettingsTab_Parts_DefrostTitle;
                case CitizenId.SettingNightMode:
                    return Resources.SettingsTab_Parts_NightModeTitle;
                case CitizenId.SettingHouse:
                    return Resources.SettingsTab_Parts_HouseTitle;
            }

            LogManager.GetCurrentClassLogger().Warn("Title of settings part not support.");
            return id.ToString();
        }

        #endregion Private Methods
    }
}
