/*
 * Board information contract that depends on and produces RTDB data and takes part in the role
 * policy as an ICitizen. It exposes the selected board system and its component lists, week
 * program selection and editing, network settings, and the board clock, time zone, name, serial
 * number, work time and filter settings. User-driven changes surface as events: mode, date-time as
 * a uint, board type, week program, and filter and exploitation resets. GetRtdbDataForUnitTypeTab
 * supplies a separate set of parameter data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Configurator.ViewModels{
    public interface IBoardInfoViewModal : IRtdbDependent, IRtdbUpdates, ICitizen {
        /// <summary>
        /// Settable, while Boards lists the available choices.
        /// </summary>
        BoardSystem CurrentBoard { get; set; }
        IEnumerable<BoardComponentViewModel> BoardComponents { get; }
        IEnumerable<IComponentViewModel> Components { get; }
        int ComponentsWitdh { get; }
        IEnumerable<IComponentViewModel> Hac1Components { get; }
        IComponentViewModel ServoflowBoardComponent { get; }
        IComponentViewModel PreheaterBoardComponent { get; }
        IComponentViewModel Hac1 { get; }
        IEnumerable<BoardSystem> Boards { get; }

        event Action<BoardBusinessLogicStates> ModeChanged;
        /// <summary>
        /// Carries the new date-time as a uint, not a DateTime.
        /// </summary>
        event Action<uint> DateTimeChanged;
        event Action ResetFilterTime;
        event Action<WeekProgramNumbers> WeekProgramChanged;
        event Action<BoardSystem> BoardTypeChanged;
        event Action ExploitationDateTimeReset;

        IEnumerable<ParameterRawData> GetRtdbDataForUnitTypeTab();
        BaseWeekProgramViewModel CurrentProgram { get; }
        IEnumerable<BaseWeekProgramViewModel> Programs { get; }
        bool IsWeekProgramState { get; }

        void OnResetSettings();
        void OnResetBoardName();
        void OnResetDayLightSaving();
        void ResetSystemType();
        WeekProgramEditorViewModel WeekProgramEditorViewModel { get; }
        NetworkSettingsViewModel NetworkSettingsViewModel { get; }
        ReadOnlyCollection<TimeZoneInfo> TimeZones { get; }

        DateTime BoardDateTime { get; }
        TimeSpan BoardWorkTime { get; }
        DateTime StartExploitationDate { get; }
        bool IsDataTimeSync { get; }
        TimeZoneInfo CurrentTimeZone { get; set; }
        string BoardName { get; set; }
        string BoardSerialNumber { get; }
        void UpdateProgramm11BySocial(HousingKind hk);
        ICommand DateTimeCommand { get; }
        ICommand ResetExploitationDateCommand { get; }
        /// <summary>
        /// Takes the same DayProgramCollection type that IBoardCommunicator reads and writes.
        /// </summary>
        void UpdateWeekProgramEditorDataFromBoard(DayProgramCollection wp11);
        int FilterTime { get; set; }
        double FilterPeriod { get; set; }
        ICommand ResetFilterTimeCommand { get; }
        SplButtonViewModel SystemModeViewModel { get; }
        ICommand EditTimeCommand { get; }
    }
}
