/*
 * Declares the manual calibration wizard's surface. The view drives it through NextCommand and
 * reads Step, IsRunning and InformationMessage. The owner listens to events for entering, exiting
 * and stepping, for speed and flow changes, and for requests to read the board's current speed. As
 * an IRtdbDependent, it also receives board data.
 */
using System;
using System.Windows.Input;
using Valbetra.Dornezo.Configurator.Models;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// View model of the manual calibration wizard.
    /// </summary>
    public interface IManualCalibrationViewModel : IRtdbDependent
    {
        event Action Enter;

        event SupplyExhaustValueChangedHandler SpeedChanged;

        event SupplyExhaustValueChangedHandler FlowChanged;

        event Action RequestReadCurrentBoardSpeed;

        event Action Exit;

        event Action Stepped;

        event InitHandler InitHadler;

        ICommand NextCommand { get; }

        ManualCalibSteps Step { get; }

        AirFlowViewModel ExAirFlowVm { get; }

        AirFlowViewModel SupAirFlowVm { get; }

        bool IsVisible { get; set; }

        bool IsRunning { get; }

        string InformationMessage { get; }
    }
}
