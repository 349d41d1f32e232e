namespace Valbetra.Dornezo.Rtdb
{
    /// <summary>
    /// Access of the configurator to a parameter.
    /// </summary>
    public enum ParameterAccess
    {
        /// <summary>
        /// RO is zero, so an unset ParameterAccess defaults to read-only.
        /// </summary>
        RO,
        RW
    }
}
