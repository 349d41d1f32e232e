namespace Valbetra.Dornezo.Core
{
    /// <summary>
    /// What a load reads from the board.
    /// </summary>
    public enum TargetLoadTypes
    {
        /// <summary>
        /// Values are implicit by position, so reordering changes each member's number.
        /// </summary>
        AlarmLog,
        CalibrationLog,
        HistoryDatabase,
        SettingsDatabase,
        WeekProgram
    }
}
