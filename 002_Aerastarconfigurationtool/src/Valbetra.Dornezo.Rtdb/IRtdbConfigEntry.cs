namespace Valbetra.Dornezo.Rtdb
{
    /// <summary>
    /// Constant description of a parameter of the RTDB.
    /// </summary>
    public interface IRtdbConfigEntry
    {
        ParameterNames Parameter { get; }

        ParameterAccess Access { get; }

        ParameterTypes Type { get; }
    }
}
