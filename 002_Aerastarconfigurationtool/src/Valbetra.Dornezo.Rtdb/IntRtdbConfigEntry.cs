namespace Valbetra.Dornezo.Rtdb
{
    /// <summary>
    /// Constant description of a parameter with a signed integer value and its limits.
    /// </summary>
    public class IntRtdbConfigEntry : IRtdbConfigEntry
    {
        private readonly ParameterNames parameter;

        private readonly ParameterAccess access;

        private readonly int min;

        private readonly int max;

        public IntRtdbConfigEntry(ParameterNames parameter, ParameterAccess access, int min, int max)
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
            get { return ParameterTypes.Int; }
        }

        public int Min
        {
            get { return min; }
        }

        public int Max
        {
            get { return max; }
        }
    }
}
