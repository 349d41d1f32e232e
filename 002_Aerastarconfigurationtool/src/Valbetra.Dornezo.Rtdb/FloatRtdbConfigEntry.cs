namespace Valbetra.Dornezo.Rtdb
{
    /// <summary>
    /// Constant description of a parameter with a floating-point value and its limits.
    /// </summary>
    public class FloatRtdbConfigEntry : RtdbConfigEntry<float>
    {
        public FloatRtdbConfigEntry(ParameterNames parameter, ParameterAccess access, float min, float max)
            : base(parameter, access, ParameterTypes.Float, min, max)
        {
        }
    }
}
