/*
 * Shows the manual calibration procedure as a column of nine step items, in which earlier steps
 * are marked done and the active one current, and highlights the matching part of the exhaust or
 * supply air flow control. The constructor sets the step captions from resources. Once a
 * DataContext implementing IManualCalibrationViewModel arrives, the control subscribes to its
 * events and gives the two air flow controls their view models. The view model then drives the
 * display: each Stepped event re-reads its Step and redraws through SetStepView, while InitHadler
 * pushes the fan speed limits and current speeds into both air flow controls.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Valbetra.Dornezo.Configurator.Properties;
using Valbetra.Dornezo.Configurator.ViewModels;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Interaction logic for ManualCalibrationControl.xaml
    /// </summary>
    public partial class ManualCalibrationControl : UserControl
    {
        /// <summary>
        /// Captions are set here, so the items have text even before any view model is attached.
        /// </summary>
        public ManualCalibrationControl()
        {
            InitializeComponent();

            // Until a view model is attached, the list shows the first step as done and the
            // manometer step as current. SetStepView replaces this state once the DataContext
            // arrives.
            sivEnter.ViewModel.Message = Properties.Resources.ManualCalib_Step_EnterInstallerCaption;
            sivEnter.ViewModel.IsDone = true;

            sivConManEx.ViewModel.Message = Properties.Resources.ManualCalib_Step_ConnectManometerCaption;
            sivConManEx.ViewModel.IsCurrent = true;

            sivEnDesEx.ViewModel.Message = Properties.Resources.ManualCalib_Step_EnterExhaustFlowCaption;

            sivAdjEx.ViewModel.Message = Properties.Resources.ManualCalib_Step_AdjustExhaustFanSpeedCaption;

            sivConManSp.ViewModel.Message = Properties.Resources.ManualCalib_Step_ConnectManometerCaption2;

            sivEnDesSp.ViewModel.Message = Properties.Resources.ManualCalib_Step_EnterSupplyFlowCaption;

            sivAdjSp.ViewModel.Message = Properties.Resources.ManualCalib_Step_AdjustSupplyFanSpeedCaption;

            sivMesss.ViewModel.Message = Properties.Resources.ManualCalib_Step_MessstutzenWiederAnbringe;

            sivExit.ViewModel.Message = Properties.Resources.ManualCalib_Step_ExitInstallerCaption;

            // All wiring to the view model waits for DataContext, because the control cannot reach
            // the view model before then.
            DataContextChanged += ManualCalibrationControlDataContextChanged;
        }

        /// <summary>
        /// Subscribes to the new view model's events and connects the air flow controls. The air
        /// flow controls must get their view models before SetStepView runs, because SetStepView
        /// calls SetSelected on them.
        /// </summary>
        private void ManualCalibrationControlDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Returns when DataContext is null or does not implement the interface, so a plain
            // object as DataContext leaves the control in its constructor state.
            if (ViewModel == null) return;
            ViewModel.Stepped += Stepped;
            afcExhaust.ViewModel = ViewModel.ExAirFlowVm;
            afcSupply.ViewModel = ViewModel.SupAirFlowVm;
            ViewModel.InitHadler += ViewModelInitHadler;
            // The first call draws the Enter state. The Stepped call right after it redraws with
            // the view model's actual Step, and that second result is what stays on screen.
            SetStepView(ManualCalibSteps.Enter);
            Stepped();
        }

        /// <summary>
        /// Both fans share one min/max range, and each gets its own current speed. For example,
        /// with speedMax 100, speedMin 20, exSpeed 60 and supSpeed 55, both controls span 20 to 100
        /// while their values differ.
        /// </summary>
        private void ViewModelInitHadler(double speedMax, double speedMin, double exSpeed, double supSpeed)
        {
            afcExhaust.ViewModel.Speed = exSpeed;
            afcExhaust.ViewModel.SpeedMax = speedMax;
            afcExhaust.ViewModel.SpeedMin = speedMin;
            afcSupply.ViewModel.Speed = supSpeed;
            afcSupply.ViewModel.SpeedMax = speedMax;
            afcSupply.ViewModel.SpeedMin = speedMin;
        }

        /// <summary>
        /// Returns null when DataContext is missing or of another type. Stepped dereferences this
        /// property without a check, so it relies on a view model being present.
        /// </summary>
        private IManualCalibrationViewModel ViewModel
        {
            get { return DataContext as IManualCalibrationViewModel; }
        }

        private void Stepped()
        {
            SetStepView(ViewModel.Step);
        }

        /// <summary>
        /// Redraws the whole list from scratch. Every item and both air flow selections are cleared
        /// first, and then only the chosen step's case sets flags, so no state carries over from
        /// the previous step. Each case marks every earlier item done and its own item current. For
        /// example, AdjEx leaves the first three items done, the fourth current and the last five
        /// cleared, and it selects Speed on the exhaust control.
        /// </summary>
        private void SetStepView(ManualCalibSteps step)
        {
            sivEnter.ViewModel.IsCurrent = false;
            sivConManEx.ViewModel.IsCurrent = false;
            sivEnDesEx.ViewModel.IsCurrent = false;
            sivAdjEx.ViewModel.IsCurrent = false;
            sivConManSp.ViewModel.IsCurrent = false;
            sivEnDesSp.ViewModel.IsCurrent = false;
            sivAdjSp.ViewModel.IsCurrent = false;
            sivMesss.ViewModel.IsCurrent = false;
            sivExit.ViewModel.IsCurrent = false;

            sivEnter.ViewModel.IsDone = false;
            sivConManEx.ViewModel.IsDone = false;
            sivEnDesEx.ViewModel.IsDone = false;
            sivAdjEx.ViewModel.IsDone = false;
            sivConManSp.ViewModel.IsDone = false;
            sivEnDesSp.ViewModel.IsDone = false;
            sivAdjSp.ViewModel.IsDone = false;
            sivMesss.ViewModel.IsDone = false;
            sivExit.ViewModel.IsDone = false;

            afcExhaust.ViewModel.SetSelected(AirFlowSelection.None);
            afcSupply.ViewModel.SetSelected(AirFlowSelection.None);

            // The button border is hidden by default. Only the Enter and Exit cases give it a
            // 1-pixel border with a -5 margin, so it stands out on those two steps.
            brdButton.BorderThickness = new Thickness(0);
            brdButton.Margin = new Thickness(0);

            switch (step)
            {
                case ManualCalibSteps.Enter:
                    sivEnter.ViewModel.IsCurrent = true;
                    nextButton.Content = new TextBlock() {Text = Properties.Resources.ManualCalib_EnterButtonCaption};
                    brdButton.BorderThickness = new Thickness(1);
                    brdButton.Margin = new Thickness(-5);
                    break;
                case ManualCalibSteps.ConMenEx:
                    sivEnter.ViewModel.IsDone = true;
                    sivConManEx.ViewModel.IsCurrent = true;
                    // Only Enter, ConMenEx, Exit and Repeat set the button caption. The middle
                    // steps keep whatever caption was set before, normally the Next caption from
                    // ConMenEx.
                    nextButton.Content = new TextBlock() {Text = Properties.Resources.ManualCalib_NextButtonCaption};
                    afcExhaust.ViewModel.SetSelected(AirFlowSelection.Image);
                    break;
                case ManualCalibSteps.EntDesEx:
                    sivEnter.ViewModel.IsDone = true;
                    sivConManEx.ViewModel.IsDone = true;
                    sivEnDesEx.ViewModel.IsCurrent = true;
                    afcExhaust.ViewModel.SetSelected(AirFlowSelection.Pair);
                    break;
                case ManualCalibSteps.AdjEx:
                    sivEnter.ViewModel.IsDone = true;
                    sivConManEx.ViewModel.IsDone = true;
                    sivEnDesEx.ViewModel.IsDone = true;
                    sivAdjEx.ViewModel.IsCurrent = true;
                    afcExhaust.ViewModel.SetSelected(AirFlowSelection.Speed);
                    break;
                case ManualCalibSteps.ConMenSp:
                    sivEnter.ViewModel.IsDone = true;
                    sivConManEx.ViewModel.IsDone = true;
                    sivEnDesEx.ViewModel.IsDone = true;
                    sivAdjEx.ViewModel.IsDone = true;
                    sivConManSp.ViewModel.IsCurrent = true;
                    afcSupply.ViewModel.SetSelected(AirFlowSelection.Image);
                    break;
                case ManualCalibSteps.EntDesSp:
                    sivEnter.ViewModel.IsDone = true;
                    sivConManEx.ViewModel.IsDone = true;
                    sivEnDesEx.ViewModel.IsDone = true;
                    sivAdjEx.ViewModel.IsDone = true;
                    sivConManSp.ViewModel.IsDone = true;
                    sivEnDesSp.ViewModel.IsCurrent = true;
                    afcSupply.ViewModel.SetSelected(AirFlowSelection.Pair);
                    break;
                case ManualCalibSteps.AnjSp:
                    sivEnter.ViewModel.IsDone = true;
                    sivConManEx.ViewModel.IsDone = true;
                    sivEnDesEx.ViewModel.IsDone = true;
                    sivAdjEx.ViewModel.IsDone = true;
                    sivConManSp.ViewModel.IsDone = true;
                    sivEnDesSp.ViewModel.IsDone = true;
                    sivAdjSp.ViewModel.IsCurrent = true;
                    afcSupply.ViewModel.SetSelected(AirFlowSelection.Speed);
                    break;
                // No air flow part is selected on this step, because both selections were reset to
                // None above.
                case ManualCalibSteps.Messs:
                    sivEnter.ViewModel.IsDone = true;
                    sivConManEx.ViewModel.IsDone = true;
                    sivEnDesEx.ViewModel.IsDone = true;
                    sivAdjEx.ViewModel.IsDone = true;
                    sivConManSp.ViewModel.IsDone = true;
                    sivEnDesSp.ViewModel.IsDone = true;
                    sivAdjSp.ViewModel.IsDone = true;
                    sivMesss.ViewModel.IsCurrent = true;    
                    break;
                case ManualCalibSteps.Exit:
                    sivEnter.ViewModel.IsDone = true;
                    sivConManEx.ViewModel.IsDone = true;
                    sivEnDesEx.ViewModel.IsDone = true;
                    sivAdjEx.ViewModel.IsDone = true;
                    sivConManSp.ViewModel.IsDone = true;
                    sivEnDesSp.ViewModel.IsDone = true;
                    sivAdjSp.ViewModel.IsDone = true;
                    sivMesss.ViewModel.IsDone = true;
                    sivExit.ViewModel.IsCurrent = true;
                    nextButton.Content = new TextBlock() { Text = Properties.Resources.ManualCalib_ExitButtonCaption };
                    brdButton.BorderThickness = new Thickness(1);
                    brdButton.Margin = new Thickness(-5);
                    break;
                // All nine items are done and none is current. The button changes to the Repeat
                // caption, and its border stays hidden.
                case ManualCalibSteps.Repeat:
                    sivEnter.ViewModel.IsDone = true;
                    sivConManEx.ViewModel.IsDone = true;
                    sivEnDesEx.ViewModel.IsDone = true;
                    sivAdjEx.ViewModel.IsDone = true;
                    sivConManSp.ViewModel.IsDone = true;
                    sivEnDesSp.ViewModel.IsDone = true;
                    sivAdjSp.ViewModel.IsDone = true;
                    sivMesss.ViewModel.IsDone = true;
                    sivExit.ViewModel.IsDone = true;
                    nextButton.Content = new TextBlock() { Text = Properties.Resources.ManualCalib_RepeatButtonCaption };
                    break;
                // A Step value outside the listed enum members throws, and this can happen from
                // Stepped as well as during DataContext handling.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
