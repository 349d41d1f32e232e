namespace Valbetra.Dornezo.Rtdb
{
    /// <summary>
    /// Constant description of a parameter with an unsigned integer value and its limits.
    /// </summary>
    public class UIntRtdbConfigEntry : RtdbConfigEntry<uint>
    {
        public UIntRtdbConfigEntry(ParameterNames parameter, ParameterAccess access, uint min, uint max)
            : base(parameter, access, ParameterTypes.Uint, min, max)
        {
        }
    }
}
