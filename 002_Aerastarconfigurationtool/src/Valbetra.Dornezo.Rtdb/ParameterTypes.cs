namespace Valbetra.Dornezo.Rtdb
{
    /// <summary>
    /// Type of the 32-bit value of a parameter.
    /// </summary>
    public enum ParameterTypes
    {
        Uint,
        Int,
        Float
    }
}
