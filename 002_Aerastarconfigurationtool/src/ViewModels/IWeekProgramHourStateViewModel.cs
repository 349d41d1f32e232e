using Valbetra.Dornezo.Configurator.Models;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// A state an hour of the week program can take.
    /// </summary>
    public interface IWeekProgramHourStateViewModel
    {
        /// <summary>
        /// State shown for an hour of the week program.
        /// </summary>
        WeekProgramHourState State { get; }
    }
}
