namespace Valbetra.Dornezo.Rtdb
{
    /// <summary>
    /// Constant description of a parameter with a floating point value and its limits.
    /// </summary>
    public class FloatRtdbConfigEntry : IRtdbConfigEntry
    {
        private readonly ParameterNames parameter;

        private readonly ParameterAccess access;

        private readonly float min;

        private readonly float max;

        public FloatRtdbConfigEntry(ParameterNames parameter, ParameterAccess access, float min, float max)
        {
            this.parameter = parameter;
            this.access = access;
            this.min = min;
            this.max = max;
        }

        public ParameterNames Parameter
        {
            get { return parameter; }
        }

        public ParameterAccess Access
        {
            get { return access; }
        }

        public ParameterTypes Type
        {
            get { return ParameterTypes.Float; }
        }

        public float Min
        {
            get { return min; }
        }

        public float Max
        {
            get { return max; }
        }
    }
}
