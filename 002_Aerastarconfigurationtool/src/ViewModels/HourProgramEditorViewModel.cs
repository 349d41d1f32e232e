namespace Valbetra.Dornezo.Configurator.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using Valbetra.Dornezo.Configurator.Models;

    /// <summary>
    /// Предоставляет доступ для редактирования дненной программы для всех дней недели сразу.
    /// </summary>
    public class HourProgramEditorViewModel : ViewModelLocal
    {
        /// <summary>
        /// Сохраняет строку состояний для редактируемого часа.
        /// </summary>
        private readonly IEnumerable<IWeekProgramHourStateViewModel> hourStates;
        
        /// <summary>
        /// Сохраняет строку временного периода.
        /// </summary>
        private readonly string timePeriod;
        
        /// <summary>
        /// Сохраняет дневную программу подогревателя.
        /// </summary>
        private readonly WeekProgramCollection prg;

        /// <summary>
        /// Сохраняет идентификатор часа времени суток.
        /// </summary>
        private readonly Hours hourId;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="HourProgramEditorViewModel"/>.
        /// Программа первоначально заполняется как первое состояние в строке состояний.
        /// </summary>
        /// <param name="hour">Идентификатор часа времени суток, программу которого надо сохранить.</param>
        /// <param name="hss">Доступнаые состояния для установки программы.</param>
        [Localizable(false)]
        public HourProgramEditorViewModel(Hours hour, IEnumerable<IWeekProgramHourStateViewModel> hss)
        {
            // The sequence is stored as given and enumerated again on every lookup; a lazily built
            // sequence is re-evaluated each time.
            this.hourStates = hss;
            // Every day starts with the first state, and an empty sequence throws
            // InvalidOperationException here. All seven days are added, so the day properties
            // below never miss a key.
            this.prg = new WeekProgramCollection() 
            {
                { DayOfWeek.Monday, hss.First() },
                { DayOfWeek.Tuesday, hss.First() },
                { DayOfWeek.Wednesday, hss.First() },
                { DayOfWeek.Thursday, hss.First() },
                { DayOfWeek.Friday, hss.First() },
                { DayOfWeek.Saturday, hss.First() },
                { DayOfWeek.Sunday, hss.First() }
            };

            this.hourId = hour;
            // The hour id is cast to byte and the end is hour + 1 without wrapping: an hour of
            // value 7 gives "07-08", one of value 23 gives "23-24".
            byte hourbyte = (byte)hour;

            this.timePeriod = string.Format("{0:D2}-{1:D2}", hourbyte, hourbyte + 1);
        }

        /// <summary>
        /// Состояния подогревателя в порядке важности.
        /// </summary>
        public IEnumerable<IWeekProgramHourStateViewModel> HourStates
        {
            get { return this.hourStates; }
        }

        /// <summary>
        /// Индекс часа в дне в который осуществляется просмотр состояний подогревателя.
        /// </summary>
        public Hours HourId
        {
            get
            {
                return this.hourId;
            }
        }

        /// <summary>
        /// Гет аксессор свойства.
        /// </summary>
        public string TimePeriod
        {
            get
            {
                // Computed once in the constructor; HourId cannot change afterwards, so neither
                // can this text.
                return this.timePeriod;
            }
        }
        
        /// <summary>
        /// Обновляет состояния подогревателя в часе.
        /// </summary>
        /// <param name="monday">Состояние для понедельника.</param>
        /// <param name="tuesday">Состояние для вторника.</param>
        /// <param name="wednesday">Состояние для среды.</param>
        /// <param name="thursday">Состояние для четверга.</param>
        /// <param name="friday">Состояние для пятницы.</param>
        /// <param name="saturday">Состояние для субботы.</param>
        /// <param name="sunday">Состояние для воскресенья.</param>
        public void Update(
            WeekProgramHourState monday,
            WeekProgramHourState tuesday,
            WeekProgramHourState wednesday,
            WeekProgramHourState thursday,
            WeekProgramHourState friday,
            WeekProgramHourState saturday,
            WeekProgramHourState sunday)
        {
            // All days are assigned before any notification, so no binding sees a half-updated
            // week. Each lookup throws if its state is absent from HourStates.
            this.prg[DayOfWeek.Monday] = GetItem(monday, this.hourStates);
            this.prg[DayOfWeek.Tuesday] = GetItem(tuesday, this.hourStates);
            this.prg[DayOfWeek.Wednesday] = GetItem(wednesday, this.hourStates);
            this.prg[DayOfWeek.Thursday] = GetItem(thursday, this.hourStates);
            this.prg[DayOfWeek.Friday] = GetItem(friday, this.hourStates);
            this.prg[DayOfWeek.Saturday] = GetItem(saturday, this.hourStates);
            this.prg[DayOfWeek.Sunday] = GetItem(sunday, this.hourStates);

            // Program is raised too, because it returns the same dictionary whose contents just
            // changed.
            this.RaisePropertyChanged(() => this.Program);
            this.RaisePropertyChanged(() => this.MondayProgram);
            this.RaisePropertyChanged(() => this.TuesdayProgram);
            this.RaisePropertyChanged(() => this.WednesdayProgram);
            this.RaisePropertyChanged(() => this.ThursdayProgram);
            this.RaisePropertyChanged(() => this.FridayProgram);
            this.RaisePropertyChanged(() => this.SaturdayProgram);
            this.RaisePropertyChanged(() => this.SundayProgram);

            // Changed fires once per call, after all property notifications.
            this.OnChanged();
        }

        /// <summary>
        /// Обновляет состояние подогревателя для выбранного дня недели.
        /// </summary>
        /// <param name="dof">День недели, состояние которого надо обновить.</param>
        /// <param name="wphs">Состояние подогревателя.</param>
        public void Update(DayOfWeek dof, WeekProgramHourState wphs)
        {
            // Only one day changes, yet every day property is raised, the same as in the full
            // update.
            this.prg[dof] = GetItem(wphs, this.hourStates);

            this.RaisePropertyChanged(() => this.Program);
            this.RaisePropertyChanged(() => this.MondayProgram);
            this.RaisePropertyChanged(() => this.TuesdayProgram);
            this.RaisePropertyChanged(() => this.WednesdayProgram);
            this.RaisePropertyChanged(() => this.ThursdayProgram);
            this.RaisePropertyChanged(() => this.FridayProgram);
            this.RaisePropertyChanged(() => this.SaturdayProgram);
            this.RaisePropertyChanged(() => this.SundayProgram);

            this.OnChanged();
        }

        /// <summary>
        /// Гет аксессор свойства.
        /// </summary>
        public WeekProgramCollection Program
        {
            get
            {
                // Returns the live dictionary; writing through it raises neither property
                // notifications nor Changed.
                return this.prg;
            }
        }

        /// <summary>
        /// Сет и гет аксессоры свойства.
        /// </summary>
        public IWeekProgramHourStateViewModel MondayProgram
        {
            get { return this.Program[DayOfWeek.Monday]; }
            set
            {
                // Day setters notify bindings but do not raise Changed; only the Update methods
                // do.
                this.Program[DayOfWeek.Monday] = value;
                this.RaisePropertyChanged(() => this.MondayProgram);
                this.RaisePropertyChanged(() => this.Program);
            }
        }

        /// <summary>
        /// Сет и гет аксессоры свойства.
        /// </summary>
        public IWeekProgramHourStateViewModel TuesdayProgram
        {
            get { return this.Program[DayOfWeek.Tuesday]; }
            set
            {
                this.Program[DayOfWeek.Tuesday] = value;
                this.RaisePropertyChanged(() => this.TuesdayProgram);
                this.RaisePropertyChanged(() => this.Program);
            }
        }

        /// <summary>
        /// Сет и гет аксессоры свойства.
        /// </summary>
        public IWeekProgramHourStateViewModel WednesdayProgram
        {
            get { return this.Program[DayOfWeek.Wednesday]; }
            set
            {
                this.Program[DayOfWeek.Wednesday] = value;
                this.RaisePropertyChanged(() => this.WednesdayProgram);
                this.RaisePropertyChanged(() => this.Program);
            }
        }

        /// <summary>
        /// Сет и гет аксессоры свойства.
        /// </summary>
        public IWeekProgramHourStateViewModel ThursdayProgram
        {
            get { return this.Program[DayOfWeek.Thursday]; }
            set
            {
                this.Program[DayOfWeek.Thursday] = value;
                this.RaisePropertyChanged(() => this.ThursdayProgram);
                this.RaisePropertyChanged(() => this.Program);
            }
        }

        /// <summary>
        /// Сет и гет аксессоры свойства.
        /// </summary>
        public IWeekProgramHourStateViewModel FridayProgram
        {
            get { return this.Program[DayOfWeek.Friday]; }
            set
            {
                this.Program[DayOfWeek.Friday] = value;
                this.RaisePropertyChanged(() => this.FridayProgram);
                this.RaisePropertyChanged(() => this.Program);
            }
        }

        /// <summary>
        /// Сет и гет аксессоры свойства.
        /// </summary>
        public IWeekProgramHourStateViewModel SaturdayProgram
        {
            get { return this.Program[DayOfWeek.Saturday]; }
            set
            {
                this.Program[DayOfWeek.Saturday] = value;
                this.RaisePropertyChanged(() => this.SaturdayProgram);
                this.RaisePropertyChanged(() => this.Program);
            }
        }

        /// <summary>
        /// Сет и гет аксессоры свойства.
        /// </summary>
        public IWeekProgramHourStateViewModel SundayProgram
        {
            get { return this.Program[DayOfWeek.Sunday]; }
            set
            {
                this.Program[DayOfWeek.Sunday] = value;
                this.RaisePropertyChanged(() => this.SundayProgram);
                this.RaisePropertyChanged(() => this.Program);
            }
        }
        
        /// <summary>
        /// Событие изменения дневной программы.
        /// </summary>
        public event Action Changed;

        /// <summary>
        /// Обрабатывает события изменения дневной программы.
        /// </summary>
        private void OnChanged()
        {
            // The delegate is copied so a handler removed between the check and the call cannot
            // leave a null to invoke.
            Action procs = this.Changed;
            if (procs != null)
            {
                procs();
            }
        }

        /// <summary>
        /// Возвращает состоямние подогревателя по его значению.
        /// </summary>
        /// <param name="hs">Значение состоямния подогревателя.</param>
        /// <param name="items">Строка состояний.</param>
        /// <returns>Состояние подогревателя если оно найдено, в противном случае создает исключения.</returns>
        private static IWeekProgramHourStateViewModel GetItem(WeekProgramHourState hs, IEnumerable<IWeekProgramHourStateViewModel> items)
        {
            // First throws InvalidOperationException when no state matches; if several states
            // share the value, the earliest one is used.
            IWeekProgramHourStateViewModel item =
                items.First(i => i.State == hs);

            if (item == null)
            {
                throw new ArgumentNullException("BUG!");
            }

            return item;
        }
    }
}
