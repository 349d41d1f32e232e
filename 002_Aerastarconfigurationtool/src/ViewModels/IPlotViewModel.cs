/*
 * Shows the board's history log as a chart, observes changes and signals WatchChanged.
 */
using System;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb.Logs;

namespace Valbetra.Dornezo.Configurator.ViewModels {
    public interface IPlotViewModel : ILogViewModel<IHistoryStorage>, IObserver{
        ChartViewModel Chart { get; }
        event Action WatchChanged;
    }
}
