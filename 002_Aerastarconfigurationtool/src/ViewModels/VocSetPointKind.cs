namespace Valbetra.Dornezo.Configurator.ViewModels {
    /// <summary>
    /// Sensitivity of the demand setpoints of a pollution sensor (the setpoint table's columns).
    /// </summary>
    public enum VocSetPointKind {
        None,
        Low,
        Medium,
        High,
    }
}
