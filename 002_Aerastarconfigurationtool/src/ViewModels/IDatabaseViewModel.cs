using System;
using System.Collections.Generic;
using System.Windows.Input;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// View model of the database tab: every parameter of the board, read, written, exported and imported.
    /// </summary>
    public interface IDatabaseViewModel : IRtdbDependent
    {
        ICommand SetAsDefaultCommand { get; }

        ICommand ReadCommand { get; }

        ICommand WriteCommand { get; }

        ICommand ExportToXmlCommand { get; }

        ICommand ImportFromXmlCommand { get; }

        ICommand FileReadCommand { get; }

        IEnumerable<IParameterViewModel> ReadOnlyParameters { get; }

        IEnumerable<IParameterViewModel> WritableParameters { get; }

        /// <summary>
        /// Asks the owner to read every parameter from the board.
        /// </summary>
        event Action ReadRequest;

        /// <summary>
        /// Carries the parameter data the owner writes to the board.
        /// </summary>
        event Action<ParameterRawData[]> WriteRequest;
    }
}
