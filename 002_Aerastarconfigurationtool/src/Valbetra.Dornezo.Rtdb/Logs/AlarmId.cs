namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// Code of an alarm log record (bits 0-3 of the record's code).
    /// </summary>
    public enum AlarmId
    {
        AlarmNone = 0,
        Error1 = 1,
        Error2 = 2,
        Error3 = 3,
        Error4 = 4,
        Error5 = 5,
        Error6 = 6,
        Error7 = 7,
        Error8 = 8,
        DataArchive = 9,
        DataResetEAlarm = 10,
        DataResetAlarm = 11,
        DataEAlarm = 12,
        DataNoAlarm = 13
    }
}
