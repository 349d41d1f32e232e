namespace Valbetra.Dornezo.Rtdb
{
    /// <summary>
    /// Service commands written to MRW_COMMAND.
    /// </summary>
    public enum MrwCOMMANDs
    {
        /// <summary>
        /// Explicit values are the numbers sent as the command; keep them fixed.
        /// </summary>
        ENTER_MANUAL_MODE_COMMAND = 1,
        EXIT_MANUAL_MODE_COMMAND = 2
    }
}
