namespace Valbetra.Dornezo.Configurator.ViewModels {
    /// <summary>
    /// Whether a settings or tests page may be reset to its defaults.
    /// </summary>
    public enum ResetSettingsAvailable {
        Allowed,
        NotAllowed,
    }
}
