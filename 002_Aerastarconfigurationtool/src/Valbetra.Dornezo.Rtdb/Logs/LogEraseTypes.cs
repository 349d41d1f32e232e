namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// Logs erased by a write to LOG_ERASE.
    /// </summary>
    public enum LogEraseTypes
    {
        Alarms = 1
    }
}
