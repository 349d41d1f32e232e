namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// State of a temperature sensor, numbered as the plot's error axis labels them.
    /// </summary>
    public enum TepmeratureErrors
    {
        Ok = 1,
        Incorrect,
        Small,
        Big
    }
}
