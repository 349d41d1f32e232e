namespace Valbetra.Dornezo.Configurator.ViewModels {
    /// <summary>
    /// Day a day program is for: the days of the week with the values of <see cref="System.DayOfWeek"/>, then work days and weekend.
    /// </summary>
    public enum DayProgramKind {
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        WorkDay,
        WeekandDay,
    }
}
