namespace Valbetra.Dornezo.Configurator.Models {
    /// <summary>
    /// Hours of a day program; the value is the hour the span starts at.
    /// </summary>
    public enum Hours : byte {
        /// <summary>
        /// Members are numbered implicitly from 0, so the byte value equals the hour. Reordering or
        /// inserting members shifts every value.
        /// </summary>
        Hour0,
        Hour1,
        Hour2,
        Hour3,
        Hour4,
        Hour5,
        Hour6,
        Hour7,
        Hour8,
        Hour9,
        Hour10,
        Hour11,
        Hour12,
        Hour13,
        Hour14,
        Hour15,
        Hour16,
        Hour17,
        Hour18,
        Hour19,
        Hour20,
        Hour21,
        Hour22,
        Hour23,
    }
}
