namespace Valbetra.Dornezo.Rtdb
{
    /// <summary>
    /// Constant description of a parameter with an unsigned integer value and its limits.
    /// </summary>
    public class UIntRtdbConfigEntry : IRtdbConfigEntry
    {
        private readonly ParameterNames parameter;

        private readonly ParameterAccess access;

        private readonly uint min;

        private readonly uint max;

        public UIntRtdbConfigEntry(ParameterNames parameter, ParameterAccess access, uint min, uint max)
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
            get { return ParameterTypes.Uint; }
        }

        public uint Min
        {
            get { return min; }
        }

        public uint Max
        {
            get { return max; }
        }
    }
}
