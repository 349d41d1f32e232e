/*
 * Week program made of only two day programs: a WorkDay one covering Monday to Friday and a
 * WeekandDay one covering Saturday and Sunday. Update wraps both and refills the collection that
 * the base class walks to mark the current hour.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Valbetra.Dornezo.Configurator.Models;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class WeekProgramViewModel : BaseWeekProgramViewModel
    {
        private readonly ObservableCollection<DayProgramViewModel> daysprog;
        private DayProgramViewModel workday;
        private DayProgramViewModel dayoff;
        
        /// <summary>
        /// Workday, Dayoff and DayPrograms stay empty until Update is called, so
        /// UpdateCurrentSelectionByTime does nothing before then.
        /// </summary>
        public WeekProgramViewModel(WeekProgramNumbers number, string name)
            : base(number, name)
        {
            daysprog = new ObservableCollection<DayProgramViewModel>();
        }

        public DayProgramViewModel Workday
        {
            get
            {
                return workday;
            }
        }

        public DayProgramViewModel Dayoff
        {
            get
            {
                return dayoff;
            }
        }

        /// <summary>
        /// Builds new view models on every call instead of updating the existing ones, so bindings
        /// to Workday and Dayoff receive new instances.
        /// </summary>
        public void Update(DayProgram workdayProgramm, DayProgram dayoffProgramm)
        {

            workday = new DayProgramViewModel(DayProgramKind.WorkDay, workdayProgramm);
            dayoff = new DayProgramViewModel(DayProgramKind.WeekandDay, dayoffProgramm);

            RefrashProgs();

            RaisePropertyChanged("Workday");
            RaisePropertyChanged("Dayoff");
        }

        /// <summary>
        /// Clearing first keeps the collection at exactly two entries, workday followed by dayoff.
        /// </summary>
        private void RefrashProgs()
        {
            daysprog.Clear();

            daysprog.Add(workday);
            daysprog.Add(dayoff);

            RaisePropertyChanged("DayPrograms");
        }

        public override IEnumerable<DayProgramViewModel> DayPrograms
        {
            get
            {
                return daysprog;
            }
        }

    }
}
