/*
 * RTDB-dependent alarm bar contract exposing current and last alarm text, visibility, an
 * acknowledge command, and an acknowledgement request event carrying a uint.
 */
using System;
using System.Windows.Input;
using Valbetra.Dornezo.Configurator.Models;
using NLog;

namespace Valbetra.Dornezo.Configurator.ViewModels {
    public interface IAlarmsBarViewModel : IRtdbDependent{
        string CurrentAlarms { get; }

        bool IsAlarmsVibible { get; }
        ICommand ActiveAcknowledjeCommand { get; }
        string LastAlarm { get; }

        event Action<uint> AcknowledjeLastActiveAlarmRequest;
    }
}
