/*
 * Runs a manual airflow calibration wizard. NextCommand advances ManualCalibSteps: reaching
 * ConMenEx requests the board speed and raises Enter, reaching Repeat raises Exit, and stepping
 * past Repeat wraps back to Enter. Board business-logic state reported through the database can
 * also move the step directly. Two AirFlowViewModels, one for exhaust and one for supply, convert
 * flow through flow-pressure tables, and AplyRule chooses those tables and images from the system
 * ID and the A/B switch position. Speed edits are forwarded only while the wizard is running, flow
 * edits always, and SetDepending must run before any database-driven behaviour works.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.Properties;
using Unity;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using System.Collections.Generic;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    [Localizable(true)]
    public class ManualCalibrationViewModel : CitizenViewModel, IManualCalibrationViewModel, IRtdbDependent
    {
        #region Private Class Member Declarations

        private readonly Dictionary<int, SystemFlowPressureDropTable> tables = new Dictionary<int, SystemFlowPressureDropTable>();
        private readonly ISystemSettings systemSettings;
        private readonly AirFlowViewModel exAirFlowVm;
        private readonly ICommand nextCommand;
        private readonly AirFlowViewModel supAirFlowVm;

        /// <summary>
        /// Database handlers are assigned in AttachHadlers and remain null until SetDepending is
        /// called.
        /// </summary>
        private UIntRtdbDataHandler _nominalRpmSetMax;
        private UIntRtdbDataHandler _nominalRpmSetmin;
        private UIntRtdbDataHandler _refValEx;
        private UIntRtdbDataHandler _refValSupl;
        private SwitchAorBRtdbDataHandler _switchAB;
        private SystemIdRtdbDataHandler _systemId;
        private BusinessLogicStateRtdbDataHandler _blState;
        /// <summary>
        /// Null when the current unit has no flow-pressure drop table, in which case AplyRule falls
        /// back to the default table and shows a warning.
        /// </summary>
        private SystemFlowPressureDropTable currentTable;

        private string infoMessage;
        private bool isVisible;
        private ManualCalibSteps step;
        /// <summary>
        /// Starts at AmountStates so that the first reported state counts as a change, unless the
        /// board reports AmountStates itself.
        /// </summary>
        private BoardBusinessLogicStates oldBLState = BoardBusinessLogicStates.AmountStates;
        private SwicthAorBState switchState;
        /// <summary>
        /// Starts at 0, so a first reported system ID of 0 is not treated as a change and leaves
        /// the default tables in place.
        /// </summary>
        private int currentBoardSystem;
        /// <summary>
        /// The last initial nominal flows pushed into the airflow views. They let repeated
        /// identical reports be skipped.
        /// </summary>
        private float initialNominalFlowExValue;
        private float initialNominalFlowSupValue;

        #endregion

        #region Events

        public event Action Enter;
        public event SupplyExhaustValueChangedHandler SpeedChanged;

        public event SupplyExhaustValueChangedHandler FlowChanged;

        public event Action RequestReadCurrentBoardSpeed;

        public event Action Exit;
        public event Action Stepped;
        public event InitHandler InitHadler;

        #endregion

        #region Constructors

        public ManualCalibrationViewModel()
            : base(CitizenId.TabCalibration)
        {
            systemSettings = InstanceManager.Container.Resolve<ISystemSettings>();
            nextCommand = new RelayCommand(OnNext);
            exAirFlowVm = new AirFlowViewModel();
            supAirFlowVm = new AirFlowViewModel();

            exAirFlowVm.Title = Resources.ManualCalib_ExhuestTitle;
            supAirFlowVm.Title = Resources.ManualCalib_SupplyTitle;
            exAirFlowVm.ImagePath = null;
            supAirFlowVm.ImagePath = null;
            exAirFlowVm.SetConvertTable(FlowPressureTable.Default);
            supAirFlowVm.SetConvertTable(FlowPressureTable.Default);
            exAirFlowVm.SpeedChanged += ExhaustSpeedChanged;
            supAirFlowVm.SpeedChanged += SupplySpeedChanged;

            // A flow change on either side raises FlowChanged with both current values, exhaust
            // first.
            exAirFlowVm.Flow.ValueChanged += delegate { RaiseFlowChanged(exAirFlowVm.Flow.Value, supAirFlowVm.Flow.Value); };
            supAirFlowVm.Flow.ValueChanged += delegate { RaiseFlowChanged(exAirFlowVm.Flow.Value, supAirFlowVm.Flow.Value); };

        }

        #endregion

        #region ILayout Implementation

        public ICommand NextCommand
        {
            get { return nextCommand; }
        }

        public ManualCalibSteps Step
        {
            get { return step; }
            // The new step is stored before IsRunning is read, so SpeedEnabled on both airflow
            // views reflects the new step. IsRunning is notified alongside Step because it is
            // derived from it.
            private set
            {
                step = value;
                exAirFlowVm.SpeedEnabled = IsRunning;
                supAirFlowVm.SpeedEnabled = IsRunning;
                RaisePropertyChanged("Step");
                RaisePropertyChanged("IsRunning");
            }
        }

        public AirFlowViewModel ExAirFlowVm { get { return exAirFlowVm; } }
        public AirFlowViewModel SupAirFlowVm { get { return supAirFlowVm; } }

        [Localizable(false)]
        public bool IsVisible {
            get { return isVisible; }
            set
            {
                isVisible = value;
                RaisePropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// The wizard counts as running in every step except Enter and Repeat.
        /// </summary>
        public bool IsRunning { get { return Step != ManualCalibSteps.Enter && Step != ManualCalibSteps.Repeat; } }

        [Localizable(true)]
        public string InformationMessage
        {
            get { return infoMessage; }
            private set
            {
                infoMessage = value; 
                RaisePropertyChanged("InformationMessage");
            }
        }

        #endregion

        #region Private Class Methods

        /// <summary>
        /// The argument is ignored, and both current speeds are sent, exhaust first.
        /// </summary>
        private void SupplySpeedChanged(double obj)
        {
            if(IsRunning) RaiseSpeedChanged(exAirFlowVm.Speed, supAirFlowVm.Speed);
        }

        private void ExhaustSpeedChanged(double obj)
        {
            if(IsRunning) RaiseSpeedChanged(exAirFlowVm.Speed, supAirFlowVm.Speed);
        }

        /// <summary>
        /// Advances by the enum's integer value. On reaching ConMenEx it requests the board speed,
        /// raises Enter, then blocks the calling thread for 1500 ms.
        /// </summary>
        private void OnNext()
        {
            Step = (ManualCalibSteps)((int)Step + 1);

            if (Step == ManualCalibSteps.ConMenEx)
            {
                RaiseRequestReadCurrentBoardSpeed();
                RaiseEnter();
                Thread.Sleep(1500);
            }

            // Repeat raises Exit. One more Next moves past Repeat, so the step wraps to Enter,
            // which sets Step twice in that call. Stepped is raised on every call.
            if(Step == ManualCalibSteps.Repeat) RaiseExit();

             if(Step > ManualCalibSteps.Repeat)Step = ManualCalibSteps.Enter;

            RaiseStepped();
        }

        /// <summary>
        /// Repeated reports of the same state are ignored. Installer jumps to ConMenEx and requests
        /// the board speed without raising Enter. Any other state returns the wizard to Enter.
        /// </summary>
        private void BusinessLogicStateChanged()
        {
            var state = this._blState.Value;
            if (state != oldBLState)
            {
                if (state == BoardBusinessLogicStates.Installer)
                {
                    Step = ManualCalibSteps.ConMenEx;
                    RaiseRequestReadCurrentBoardSpeed();
                }
                else
                {
                    Step = ManualCalibSteps.Enter;
                }
                oldBLState = state;
                RaiseStepped();
            }
        }

        

        /// <summary>
        /// On a new system ID, updates the shared settings' CurrentUnit, reloads that unit's table
        /// and reapplies the table and image mapping.
        /// </summary>
        private void SystemIdChanged()
        {
            var systemTypeIndex = _systemId.BoardSystems;

            if (currentBoardSystem != systemTypeIndex)
            {

                currentBoardSystem = systemTypeIndex;
                systemSettings.CurrentUnit = currentBoardSystem;
                currentTable = systemSettings.GetUnitSettings(systemTypeIndex).SystemFlowPressureDropTable;
                AplyRule();
            }
        }

        /// <summary>
        /// Reapplies the mapping only when the A/B switch position actually changes.
        /// </summary>
        private void HalChanged()
        {
            if (switchState != _switchAB.Value)
            {
                switchState = _switchAB.Value;
                AplyRule();
            }
        }


        /// <summary>
        /// Supply comes from Fan1 and exhaust from Fan2. In position A they are crossed: the
        /// exhaust view gets Fan1's table and the supply view gets Fan2's. Position B maps them
        /// straight. Any other switch value clears both images and uses the default tables, even
        /// when a unit table exists.
        /// </summary>
        private void AplyRule()
        {
            FlowPressureTable supply;
            FlowPressureTable exhaust;
            UnitSettings board = systemSettings.GetUnitSettings(currentBoardSystem);
            if (currentTable == null)
            {
                supply = FlowPressureTable.Default;
                exhaust = FlowPressureTable.Default;
                InformationMessage = Resources.ManualCalib_WarningMessage;
            }
            else
            {
                supply = currentTable.Fan1;
                exhaust = currentTable.Fan2; 
                InformationMessage = string.Empty;
            }

            switch (switchState)
            {
                case SwicthAorBState.PositionA :
                    exAirFlowVm.ImagePath = board.SwitchARightPath;
                    supAirFlowVm.ImagePath = board.SwitchALeftPath;
                    supAirFlowVm.SetConvertTable(exhaust);
                    exAirFlowVm.SetConvertTable(supply);
                    break;
                case SwicthAorBState.PositionB:
                    exAirFlowVm.ImagePath = board.SwitchBRightPath;
                    supAirFlowVm.ImagePath = board.SwitchBLeftPath;
                    supAirFlowVm.SetConvertTable(supply);
                    exAirFlowVm.SetConvertTable(exhaust);
                    break;
                default:
                    exAirFlowVm.ImagePath = null;
                    supAirFlowVm.ImagePath = null;
                    supAirFlowVm.SetConvertTable(FlowPressureTable.Default);
                    exAirFlowVm.SetConvertTable(FlowPressureTable.Default);
                    break;
            }
        }

        /// <summary>
        /// A change in any of the four rpm or reference values re-raises InitHadler with all four
        /// current values, in the order max, min, exhaust, supply.
        /// </summary>
        private void HandlerChanged()
        {
            RaiseInitHadler(_nominalRpmSetMax.Value, _nominalRpmSetmin.Value, _refValEx.Value, _refValSupl.Value);
        }

        private void RaiseFlowChanged(double ex, double sup)
        {
            var cHandler = FlowChanged;
            if (cHandler != null)
                cHandler(ex, sup);
        }

        private void RaiseSpeedChanged(double ex, double sup)
        {
            var cHandler = SpeedChanged;
            if (cHandler != null)
                cHandler(ex, sup);
        }


        private void RaiseEnter()
        {
            var cHandler = Enter;
            if (cHandler != null)
                cHandler();
        }

        private void RaiseExit()
        {
            var cHandler = Exit;
            if (cHandler != null)
                cHandler();
        }

        private void RaiseStepped()
        {
            var cHandler = Stepped;
            if (cHandler != null)
                cHandler();
        }

        private void RaiseInitHadler(double speedmax, double speedmin, double exspeed, double supspeed)
        {
            var cHandler = InitHadler;
            if (cHandler != null)
                cHandler(speedmax, speedmin, exspeed , supspeed);
        }

        private void RaiseRequestReadCurrentBoardSpeed()
        {
            var cHandler = RequestReadCurrentBoardSpeed;
            if (cHandler != null)
                cHandler();
        }

        #endregion

        #region Public Class Methods

        /// <summary>
        /// Arguments are listed min before max, matching AttachHadlers' parameter order.
        /// </summary>
        public void SetDepending(DataManager dataManager)
        {
            AttachHadlers(
                dataManager.NominalRpmSetmin,
                dataManager.NominalRpmSetMax,
                dataManager.RefValEx,
                dataManager.RefValSupl,
                dataManager.SwitchAB,
                dataManager.SystemID,
                dataManager.CurrentBLState,
                dataManager.InitialNominalFlowSup,
                dataManager.InitialNominalFlowEx
                );
        }

        #endregion

        #region IRtdbDependency Implementation

        /// <summary>
        /// Returns null instead of a parameter list. The parameters this view model uses are
        /// attached directly in SetDepending.
        /// </summary>
        public IEnumerable<ParameterNames> GetDependending()
        {
            return null;
        }

        #endregion

        #region Using Class Method Declarations

        /// <summary>
        /// Stores the handlers for later reads and subscribes to them. A second call adds duplicate
        /// subscriptions.
        /// </summary>
        private void AttachHadlers(
            UIntRtdbDataHandler nominalRpmSetmin , 
            UIntRtdbDataHandler nominalRpmSetMax,
            UIntRtdbDataHandler refValEx,
            UIntRtdbDataHandler refValSupl,
            SwitchAorBRtdbDataHandler switchAorB,
            SystemIdRtdbDataHandler systemId,
            BusinessLogicStateRtdbDataHandler blState,
            FloatRtdbDataHandler initialNominalFlowSup,
            FloatRtdbDataHandler initialNominalFlowEx
            )
        {
            this._nominalRpmSetMax = nominalRpmSetMax;
            this._nominalRpmSetmin = nominalRpmSetmin;
            this._refValEx = refValEx;
            this._refValSupl = refValSupl;
            this._switchAB = switchAorB;
            this._systemId = systemId;
            this._blState = blState;
            this._nominalRpmSetMax.Changed += HandlerChanged;
            this._nominalRpmSetmin.Changed += HandlerChanged;
            this._refValEx.Changed += HandlerChanged;
            this._refValSupl.Changed += HandlerChanged;
            this._switchAB.Changed += HalChanged;
            this._systemId.Changed += SystemIdChanged;
            this._blState.Changed += BusinessLogicStateChanged;

            // Only a value different from the last one applied is pushed. The chained assignment
            // records it in the field and sets the supply view's Flow.Value.
            initialNominalFlowSup.Changed += () =>
            {
                if (!initialNominalFlowSup.Value.Equals(initialNominalFlowSupValue))
                {
                    supAirFlowVm.Flow.Value
                        = this.initialNominalFlowSupValue
                        = initialNominalFlowSup.Value;
                }
            };

            // Same rule for the exhaust side.
            initialNominalFlowEx.Changed += () =>
            {
                if (!initialNominalFlowEx.Value.Equals(initialNominalFlowExValue))
                {
                    exAirFlowVm.Flow.Value
                        = this.initialNominalFlowExValue
                        = initialNominalFlowEx.Value;
                }
            };
        }

        #endregion
    }
}
