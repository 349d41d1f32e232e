namespace Valbetra.Dornezo.Configurator.ViewModels {
    /// <summary>
    /// Series of the history chart, one per value of a history record; indexes ChartViewModel.Series.
    /// </summary>
    public enum SeriesKind {
        RamIdxT5,
        RamIdxT1,
        RamIdxT2,
        RamIdxT3,
        RamIdxT4,
        HALPressIN1,
        HALPressIN2,
        HALTaho1,
        HALTaho2,
        HALByp_F,
        HALByp_R,
        HALDI1,
        HALDI2,
        RamIdxRh3Corrected,
        VOC,
        HACCO2Val,
        PreheaterDutyCycle,
    }
}
