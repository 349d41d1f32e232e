namespace Valbetra.Dornezo.Configurator.ViewModels {
    /// <summary>
    /// Dirtiness degree of the filter, as the board reports it in FilterDirtinessDegree.
    /// </summary>
    public enum PollutionLevels {
        Clean,
        Low,
        Medium,
        High,
    }
}
