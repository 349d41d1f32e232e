/*
 * Represents one calibration log entry for display. The constructor stores the time stamp and two
 * integer parameters, and turns the state and result enums into localized text once. Later culture
 * changes therefore do not alter an existing entry. All values are read-only except Flow, which
 * starts at 0 and notifies bindings when set.
 */
using System;
using GalaSoft.MvvmLight;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
  public sealed class CalibrationEntryViewModel : ViewModelBase
  {
    private readonly DateTime timeStamp;
    private readonly string state;
    private readonly string calResult;
    private readonly int prmEx;
    private readonly int prmSup;
    private uint flow;

    public CalibrationEntryViewModel(DateTime timeStamp, CalibrationState calibrationState, CalibrationResult calibrationResult, int prmEx, int prmSup)
    {
      this.timeStamp = timeStamp;
      this.prmEx = prmEx;
      this.prmSup = prmSup;
      flow = 0;

      // Any result other than Ok or Fail, including values not defined in the enum, shows the
      // unknown-result text.
      switch (calibrationResult)
      {
        case CalibrationResult.Ok:
          calResult = Properties.Resources.ServoflowCalibration_CalibrationResultOk;
          break;
        case CalibrationResult.Fail:
          calResult = Properties.Resources.ServoflowCalibration_CalibrationResultFail;
          break;
        default:
          calResult = Properties.Resources.ServoflowCalibration_CalibrationResultUnknown;
          break;
      }

      // Likewise, any state other than Initial or Weekly maps to the unknown-state text.
      switch (calibrationState)
      {

        case CalibrationState.Initial:
          state = Properties.Resources.ServoflowCalibration_CalibrationStateInitial;
          break;
        case CalibrationState.Weekly:
          state = Properties.Resources.ServoflowCalibration_CalibrationStateWeekly;
          break;
        default:
          state = Properties.Resources.ServoflowCalibration_CalibrationStateUnknown;
          break;
      }
    }

    public DateTime TimeStamp
    {
      get { return timeStamp; }
    }

    public string State
    {
      get { return state; }
    }

    public string Result
    {
      get { return calResult; }
    }

    public int PrmExhaust
    {
      get { return prmEx; }
    }

    public int PrmSupply
    {
      get { return prmSup; }
    }

    [System.ComponentModel.Localizable(false)]
    public uint Flow
    {
      get { return flow; }
      // Raises PropertyChanged on every assignment, even when the value does not change.
      set
      {
        flow = value;
        RaisePropertyChanged("Flow");
      }
    }

  }
}
