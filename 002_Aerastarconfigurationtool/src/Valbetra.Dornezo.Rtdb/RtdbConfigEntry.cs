/*
 * Keeps one parameter's name, access mode, type tag and minimum and maximum in readonly fields; a
 * subclass fixes the value type T and passes all five values through the protected constructor,
 * after which the fields cannot be reassigned.
 */
namespace Valbetra.Dornezo.Rtdb
{
    /// <summary>
    /// Constant description of a parameter with a value of type <typeparamref name="T"/> and its limits.
    /// </summary>
    public abstract class RtdbConfigEntry<T> : IRtdbConfigEntry
    {
        private readonly ParameterNames parameter;

        private readonly ParameterAccess access;

        private readonly ParameterTypes type;

        private readonly T min;

        private readonly T max;

        /// <summary>
        /// Stores the arguments as given: it checks neither that min is at most max nor that type
        /// agrees with T.
        /// </summary>
        protected RtdbConfigEntry(ParameterNames parameter, ParameterAccess access, ParameterTypes type, T min, T max)
        {
            this.parameter = parameter;
            this.access = access;
            this.type = type;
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
            get { return type; }
        }

        public T Min
        {
            get { return min; }
        }

        public T Max
        {
            get { return max; }
        }
    }
}
