using System;
using System.Collections.Generic;
using Valbetra.Dornezo.Configurator.Models;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// Коллекция запрограммированого состояния подогревателя на неделю.
    /// </summary>
    public class WeekProgramCollection : Dictionary<DayOfWeek, IWeekProgramHourStateViewModel>
    {
    }
}
