using System;
using System.Collections.Generic;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// The day programs of a week program, by day of the week.
    /// </summary>
    public class DaysProgramViewModelCollection : Dictionary<DayOfWeek, DayProgramViewModel>
    {
    }
}
