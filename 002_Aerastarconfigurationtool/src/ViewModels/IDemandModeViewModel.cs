using System;
using System.Windows.Input;
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// View model of the demand mode tab: the demand program to write to the board.
    /// </summary>
    public interface IDemandModeViewModel
    {
        event Action<ParameterRawData[]> WriteParameters;

        bool IsVisible { get; set; }

        DemandModePrograms Program { get; set; }

        ICommand SaveCommand { get; }
    }
}
