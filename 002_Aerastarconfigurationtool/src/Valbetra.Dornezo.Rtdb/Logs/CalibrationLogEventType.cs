namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// Event of a calibration log record.
    /// </summary>
    public enum CalibrationLogEventType
    {
        SetDuty,
        ButtonDecrease
    }
}
