namespace Valbetra.Dornezo.Rtdb
{
    /// <summary>
    /// Constant description of a parameter with a signed integer value and its limits.
    /// </summary>
    public class IntRtdbConfigEntry : RtdbConfigEntry<int>
    {
        public IntRtdbConfigEntry(ParameterNames parameter, ParameterAccess access, int min, int max)
            : base(parameter, access, ParameterTypes.Int, min, max)
        {
        }
    }
}
