using System;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// View model of the servoflow calibration: its log, the calibration starts and the nominal flow.
    /// </summary>
    public interface ICalibrationViewModel
    {
        bool IsVisible { get; set; }

        void ChangeExFlow();

        event Action<uint, int> RequestWriteData;

        event Action InitStart;

        event Action WeekStart;

        event Action Exit;
    }
}
