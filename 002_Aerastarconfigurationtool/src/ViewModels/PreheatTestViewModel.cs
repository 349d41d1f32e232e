namespace Valbetra.Dornezo.Configurator.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Input;
    using Valbetra.Dornezo.Configurator.Models;
    using Valbetra.Dornezo.Configurator.Policy;
    using Valbetra.Dornezo.Rtdb;
    using Valbetra.Dornezo.Rtdb.Models;
    using GalaSoft.MvvmLight.Command;

    /// <summary>
    /// Предоставляет модель вида для тестирования подогревателя.
    /// </summary>
    public class PreheatTestViewModel : TestPartViewModel, IRtdbDependent, IRtdbUpdates
    {
        /// <summary>
        /// Формат вывода значений температуры.
        /// </summary>
        private const string DegreeFormat = "0° C";

        /// <summary>
        /// Формат вывода процентных значений.
        /// </summary>
        private const string PercentFormat = "0 %";

        /// <summary>
        /// Команда изменения состояния переключателя в положение "Выключен".
        /// </summary>
        private readonly ICommand zeroPreheaterCommand;

        /// <summary>
        /// Команда изменения состояния переключателя в положение "Включен".
        /// </summary>
        private readonly ICommand maxPreheaterCommand;

        /// <summary>
        /// Команда отправки сообщения об окончании тестирования подогревателя.
        /// </summary>
        private readonly ICommand endPreheaterTestCommand;

        /// <summary>
        /// Сохраняет значение представления информации о состоянии подогревателя (Включен/Выключе/Режим тестирования).
        /// </summary>
        private string preheaterState;

        /// <summary>
        /// Сохраняет значение шкалы прогресса тестирования подогревателя.
        /// </summary>
        private uint preheaterTestProgressMax;

        /// <summary>
        /// Сохраняет текущее значение прогресса тестирования подогревателя.
        /// </summary>
        private uint preheaterTestProgress;

        /// <summary>
        /// Сохраняет значение представления информации о температуре подачи, регистрируемой датчика Т2.
        /// </summary>
        private string preheaterSupply;

        /// <summary>
        /// Сохраняет значение разрешения/запрещения возможности окончания теста подогревателя.
        /// </summary>
        private bool isEndTestEnable;

        /// <summary>
        /// Сохраняет значение идентифицирующее готовность подогревателя к переходу в режим тестирования.
        /// </summary>
        private bool isTestPreparing;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="PreheatTestViewModel"/>.
        /// </summary>
        public PreheatTestViewModel()
            : base(CitizenId.TestPreheat, ResetSettingsAvailable.Allowed)
        {
            // All three commands are always executable, since no can-execute check is given.
            this.zeroPreheaterCommand = new RelayCommand(this.OnPreheaterZeroCommand);
            this.maxPreheaterCommand = new RelayCommand(this.OnPreheaterMaxCommand);
            this.endPreheaterTestCommand = new RelayCommand(this.OnPreheaterEndCommand);
        }

        /// <summary>
        /// Команда изменения состояния переключателя в положение "Выключен".
        /// </summary>
        public ICommand ZeroPreheaterCommand
        {
            get { return this.zeroPreheaterCommand; }
        }

        /// <summary>
        /// Команда изменения состояния переключателя в положение "Включен".
        /// </summary>
        public ICommand MaxPreheaterCommand
        {
            get { return this.maxPreheaterCommand; }
        }

        /// <summary>
        /// Команда отправки сообщения об окончании тестирования подогревателя.
        /// </summary>
        public ICommand EndPreheaterTestCommand
        {
            get { return this.endPreheaterTestCommand; }
        }

        /// <summary>
        /// Отправляет запрос на окончание тестирования подогревателя.
        /// </summary>
        private void OnPreheaterEndCommand()
        {
            // Every test request writes the same parameter, MP_B0_TEST_LMT_T2; only the raw code
            // differs. The PreheaterTestType values are those codes, so renumbering the enum
            // changes what is written.
            ParameterRawData[] prmRawData = 
            {
                new ParameterRawData(ParameterNames.MP_B0_TEST_LMT_T2, RtdbDataConverter.ToRaw((uint)PreheaterTestType.EndTest))
            };

            this.OnSetTestTypeRequest(prmRawData);
        }

        /// <summary>
        /// Отправляет запрос на тестирование подогревателя с мощностью "0".
        /// </summary>
        private void OnPreheaterZeroCommand()
        {
            ParameterRawData[] prmRawData = 
            {
                new ParameterRawData(ParameterNames.MP_B0_TEST_LMT_T2,
                RtdbDataConverter.ToRaw((uint)PreheaterTestType.ZeroPower))
            };

            this.OnSetTestTypeRequest(prmRawData);
        }

        /// <summary>
        /// Отправляет запрос на тестирование подогревателя с максимальной мощностью.
        /// </summary>
        private void OnPreheaterMaxCommand()
        {
            ParameterRawData[] prmRawData = 
            {
                new ParameterRawData(ParameterNames.MP_B0_TEST_LMT_T2,
                    RtdbDataConverter.ToRaw((uint)PreheaterTestType.MaxPower))
            };

            this.OnSetTestTypeRequest(prmRawData);
        }
        
        /// <summary>
        /// Устанавливает события изменения связанных данных.
        /// </summary>
        /// <param name="dataManager">Сервис управления данными RTDB системы.</param>
        public void SetDepending(DataManager dataManager)
        {
            // The handler follows a countdown: the progress scale is armed at 300 and progress is
            // the scale minus the remaining timeout.
            dataManager.PreheaterTestTimeout.Changed += () =>
            {
                // The scale starts at 0, so the first non-zero timeout arms it at 300;
                // uint.MaxValue marks a finished test and re-arms it on the next change. Progress
                // keeps its previous value on this branch.
                if (this.PreheaterProgressMax < dataManager.PreheaterTestTimeout.Value ||
                    this.PreheaterProgressMax == uint.MaxValue)
                {
                    this.PreheaterProgressMax = 300;
                }
                else
                if (dataManager.PreheaterTestTimeout.Value < 300)
                {
                    // Here the scale is at least the timeout, so the unsigned subtraction cannot
                    // wrap. With scale 300 and timeout 240 progress is 60; a timeout of 0 gives 0,
                    // not 300.
                    this.PreheaterTestProgress = dataManager.PreheaterTestTimeout.Value == 0 ? 0 : 
                        this.PreheaterProgressMax - dataManager.PreheaterTestTimeout.Value;
                }
                else
                {
                    // A timeout of 300 or more, with the scale already armed, shows no progress.
                    this.PreheaterTestProgress = 0;
                }

                // When progress meets the scale both reset, and the scale becomes uint.MaxValue so
                // the next change re-arms it at 300. Starting from scale 0 with timeout 0, this
                // happens at once.
                if (this.PreheaterTestProgress == this.PreheaterProgressMax)
                {
                    this.PreheaterTestProgress = 0;
                    this.PreheaterProgressMax = uint.MaxValue;
                }

                // Ending the test is offered only while some progress is shown.
                this.IsEndTestEnable = 0 != this.PreheaterTestProgress;

                // Preparing needs a timeout strictly above 300 and the switch in position B;
                // exactly 300 does not count.
                this.IsTestPreparing = (dataManager.PreheaterTestTimeout.Value > 300)
                    && (dataManager.SwitchAB.Value == SwicthAorBState.PositionB);
            };

            dataManager.PreheaterDutyCycle.Changed += () =>
            {
                // The "%" format multiplies by 100, so dividing first shows the raw number: 45
                // becomes 0.45 and displays as "45 %".
                this.PreheaterState = (dataManager.PreheaterDutyCycle.Value / 100d).ToString(PercentFormat);
            };

            dataManager.T2.Changed += () =>
            {
                // Shown as a whole number of degrees; the degree sign and "C" are literal text.
                this.PreheaterSupply = dataManager.T2.Value.ToString(DegreeFormat);
            };
        }

        /// <summary>
        /// Get и set аксессоры свойства.
        /// </summary>
        public bool IsEndTestEnable
        {
            get
            {
                return this.isEndTestEnable;
            }

            set
            {
                this.isEndTestEnable = value;
                this.RaisePropertyChanged(() => this.IsEndTestEnable);
            }
        }

        /// <summary>
        /// Get и set аксессоры свойства.
        /// </summary>
        public bool IsTestPreparing
        {
            get
            {
                return this.isTestPreparing;
            }

            set
            {
                this.isTestPreparing = value;
                this.RaisePropertyChanged(() => this.IsTestPreparing);
            }
        }
        
        /// <summary>
        /// Get и set аксессоры свойства.
        /// </summary>
        public uint PreheaterTestProgress
        {
            get 
            {
                return this.preheaterTestProgress;
            }

            set
            {
                // Raised on every set; the timeout handler may assign the same value repeatedly.
                this.preheaterTestProgress = value;
                this.RaisePropertyChanged(() => this.PreheaterTestProgress);
            }
        }

        /// <summary>
        /// Get и set аксессоры свойства.
        /// </summary>
        public uint PreheaterProgressMax
        {
            get
            {
                return this.preheaterTestProgressMax;
            }

            set
            {
                // Raised on every set, including the repeated 300 and uint.MaxValue assignments
                // from the timeout handler.
                this.preheaterTestProgressMax = value;
                this.RaisePropertyChanged(() => this.PreheaterProgressMax);
            }
        }

        /// <summary>
        /// Get и set аксессоры свойства.
        /// </summary>
        public string PreheaterState
        {
            get
            {
                return this.preheaterState;
            }

            set
            {
                this.preheaterState = value;
                this.RaisePropertyChanged(() => this.PreheaterState);
            }
        }

        /// <summary>
        /// Get и set аксессоры свойства.
        /// </summary>
        public string PreheaterSupply
        {
            get
            {
                return this.preheaterSupply;
            }

            set
            {
                this.preheaterSupply = value;
                this.RaisePropertyChanged(() => this.PreheaterSupply);
            }
        }

        /// <summary>
        /// Получает зависимые данные.
        /// </summary>
        /// <returns>Список зависимых данных.</returns>
        public IEnumerable<ParameterNames> GetDependending()
        {
            // The only dependency is the parameter that the test commands write.
            return new[]{
                ParameterNames.MP_B0_TEST_LMT_T2,
            };
        }

        /// <summary>
        /// Получает связанные с моделью данные RTDB системы.
        /// </summary>
        /// <returns>Набор описаний данных обновленния. null - если обновлять нечего.</returns>
        public IEnumerable<ParameterRawData> GetRtdbData()
        {
            // Null means this view model has nothing to send on a general update.
            return null;
        }

        /// <summary>
        /// Сохраняет состояния подогревателя.
        /// </summary>
        private enum PreheaterTestType
        {
            /// <summary>
            /// Завершить тестирование.
            /// </summary>
            EndTest = 0,

            /// <summary>
            /// Нулевая мощность.
            /// </summary>
            ZeroPower = 1,

            /// <summary>
            /// Максимальная мощность.
            /// </summary>
            MaxPower = 101,
        }

        #region IRtdbUpdates Members

        /// <summary>
        /// Событие запрос на установку состояния подогревателя.
        /// </summary>
        public event Action<IEnumerable<ParameterRawData>> SetTestType;

        #endregion

        /// <summary>
        /// Отправляет запрос на установку состояния подогревателя.
        /// </summary>
        /// <param name="prmRawData">Данные состояния.</param>
        private void OnSetTestTypeRequest(IEnumerable<ParameterRawData> prmRawData)
        {
            // The delegate is copied so a handler removed between check and call cannot leave a
            // null; with no subscriber the request is dropped silently.
            Action<IEnumerable<ParameterRawData>> proc = this.SetTestType;
            if (proc != null)
            {
                proc(prmRawData);
            }
        }
    }
}
