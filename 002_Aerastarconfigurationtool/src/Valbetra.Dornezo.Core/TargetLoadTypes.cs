namespace Valbetra.Dornezo.Core
{
    /// <summary>
    /// What a load reads from the board. Names of one target from two generations share its value.
    /// </summary>
    public enum TargetLoadTypes
    {
        AlarmLog,
        CalibrationLog,
        HistoryDatabase,
        SettingsDatabase,
        WeekProgram,
        Alarms = AlarmLog,
        Sealing = CalibrationLog,
        Database = HistoryDatabase,
        DatabaseP11 = WeekProgram
    }
}
