namespace Valbetra.Dornezo.Configurator.ViewModels {
    /// <summary>
    /// Pollution sensor a setpoint limit is for.
    /// </summary>
    public enum PoluttionSensorKinde {
        VOC,
        CO2,
    }
}
