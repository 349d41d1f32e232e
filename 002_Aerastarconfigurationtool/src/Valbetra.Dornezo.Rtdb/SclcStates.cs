namespace Valbetra.Dornezo.Rtdb
{
    /// <summary>
    /// Control states of the board (parameter SclcStateActive).
    /// </summary>
    public enum SclcStates
    {
        Manual,
        Automat,
        WeekProcess,
        Vacation,
        Fireplace
    }
}
