namespace Valbetra.Dornezo.Configurator.Models {
    /// <summary>
    /// Week programs 1 to 11; the value is the number the board holds in Current_week_program.
    /// </summary>
    public enum WeekProgramNumbers {
        /// <summary>
        /// Numbered implicitly from 0, so P1 is 0 and P11 is 10.
        /// </summary>
        P1,
        P2,
        P3,
        P4,
        P5,
        P6,
        P7,
        P8,
        P9,
        P10,
        P11,
    }
}
