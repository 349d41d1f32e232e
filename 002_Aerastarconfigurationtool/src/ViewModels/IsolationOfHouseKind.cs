namespace Valbetra.Dornezo.Configurator.ViewModels {
    /// <summary>
    /// Insulation of the house the unit ventilates.
    /// </summary>
    public enum IsolationOfHouseKind {
        Undefined,
        Good,
        Poor,
    }
}
