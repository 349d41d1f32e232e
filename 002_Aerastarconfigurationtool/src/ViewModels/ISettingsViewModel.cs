/*
 * Declares the settings tab's contract. The view picks a CurrentSettingPart from SettingParts, and
 * the owner answers PartChanged and LoadRequest by reading the named parameters. Saving and
 * resetting leave the view model as raw parameter values through SaveRequest and
 * RestoreToDefaults, while the week program 11 has its own save and load events. It also exposes a
 * view model for each settings page and is an IObserver.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// View model of the settings tab: its pages, the requests to read and write their parameters
    /// and the week program 11.
    /// </summary>
    public interface ISettingsViewModel : IObserver
    {
        IBoardInfoViewModal BoardInfoViewModal { get; }

        NetworkSettingsViewModel NetworkSettingsViewModel { get; }

        WeekProgramEditorViewModel WeekProgramEditorViewModel { get; }

        IEnumerable<SettingPartViewModel> SettingParts { get; }

        SettingPartViewModel CurrentSettingPart { get; set; }

        NightModeViewModal NightMode { get; }

        AfterheatSettingsViewModel Afterheat { get; }

        HouseSettingsViewModel House { get; }

        ExternalOverrideSettingsViewModel ExternalOverride { get; }

        bool Is04Hours { get; }

        bool Is44Hours { get; }

        BypassSettingsViewModel Bypass { get; }

        AutoSetpointSettingsViewModel AutoSetpoint { get; }

        DefrostSettingsViewModel Defrost { get; }

        ICommand SaveSettingsCommand { get; }

        ICommand LoadSettingsCommand { get; }

        ICommand ResetSettingsCommand { get; }

        /// <summary>
        /// Both write events carry ParameterRawData, whose values are already in the board's 32-bit
        /// raw form of two 16-bit halves.
        /// </summary>
        event Action<IEnumerable<ParameterRawData>> RestoreToDefaults;

        event Action<IEnumerable<ParameterRawData>> SaveRequest;

        event Action SaveWp11Request;

        event Action LoadWp11Request;

        event Action<SettingPartViewModel> PartChanged;

        event Action<IEnumerable<ParameterNames>> LoadRequest;
    }
}
