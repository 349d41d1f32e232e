/*
 * Alarm log view model contract over IAlarmStorage. It exposes entries, acknowledge and erase
 * commands, and whether erase is enabled, and raises AcknowledgeSelected with a DateTime and
 * EraseSelected. It also acts as an observer and a policy citizen.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Windows.Input;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.Utils;
using Valbetra.Dornezo.Rtdb.Logs;
using NLog;

namespace Valbetra.Dornezo.Configurator.ViewModels {
    public interface IAlarmLogViewModel : ILogViewModel<IAlarmStorage>, IObserver, ICitizen{
        ICommand AcknowledgeCommand { get; }
        IEnumerable<AlarmEntryViewModel> Entries { get; }
        ICommand EraseCommand { get; }
        event Action<DateTime> AcknowledgeSelected;
        event Action EraseSelected;
        bool IsEraseEnabled { get; }
    }
}
