namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// Steps of the manual calibration wizard, in their order.
    /// </summary>
    public enum ManualCalibSteps
    {
        /// <summary>
        /// Enter is 0, the default value of this type.
        /// </summary>
        Enter,
        ConMenEx,
        EntDesEx,
        AdjEx,
        ConMenSp,
        EntDesSp,
        AnjSp,
        Messs,
        Exit,
        Repeat
    }
}
