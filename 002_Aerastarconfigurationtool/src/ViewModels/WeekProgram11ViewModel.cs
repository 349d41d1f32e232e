/*
 * Presents a week program as seven day programs keyed by weekday, each starting empty. Updates
 * replace whole day view models instead of editing them. They then rebuild the observable
 * DayPrograms list from Days, in Days' enumeration order, and raise change notices for both.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class WeekProgram11ViewModel : BaseWeekProgramViewModel
    {
        private readonly DaysProgramViewModelCollection days;

        private readonly ObservableCollection<DayProgramViewModel> daysprog;

        public WeekProgram11ViewModel(Models.WeekProgramNumbers number, string name) : base(number, name)
        {
            days = new DaysProgramViewModelCollection {
                {DayOfWeek.Monday, 
                new DayProgramViewModel(DayProgramKind.Monday, Models.DayProgram.CreateEmpty())}, 
                {DayOfWeek.Tuesday, 
                new DayProgramViewModel(DayProgramKind.Tuesday, Models.DayProgram.CreateEmpty())}, 
                {DayOfWeek.Wednesday, 
                new DayProgramViewModel(DayProgramKind.Wednesday, Models.DayProgram.CreateEmpty())}, 
                {DayOfWeek.Thursday, 
                new DayProgramViewModel(DayProgramKind.Thursday, Models.DayProgram.CreateEmpty() )}, 
                {DayOfWeek.Friday, 
                new DayProgramViewModel(DayProgramKind.Friday, Models.DayProgram.CreateEmpty())}, 
                {DayOfWeek.Saturday, 
                new DayProgramViewModel(DayProgramKind.Saturday, Models.DayProgram.CreateEmpty())}, 
                {DayOfWeek.Sunday, 
                new DayProgramViewModel(DayProgramKind.Sunday, Models.DayProgram.CreateEmpty())} 
            };

            daysprog = new ObservableCollection<DayProgramViewModel>();
            // Fills the list once, so DayPrograms is not empty before the first update.
            RefrashDayProgs();
        }

        public DaysProgramViewModelCollection Days { get { return days; } }

        public void Update(Models.DayProgramCollection programms)
        {
            // Walks every DayOfWeek value, so programms must supply a program for all seven days.
            var DaysCollecttion = (DayOfWeek[])Enum.GetValues(typeof(DayOfWeek));
            foreach (var day in DaysCollecttion)
                UpdatePrivate(day, programms[day]);

            RefrashDayProgs();
            RaisePropertyChanged("Days");
        }

        private void UpdatePrivate(DayOfWeek dof, Models.DayProgram dp)
        {
            // The cast relies on DayProgramKind using the same numeric value as DayOfWeek for each
            // day.
            days[dof] = new DayProgramViewModel((DayProgramKind)dof, dp);
        }

        /// <summary>
        /// Single-day update, followed by the same rebuild and notices as the full update.
        /// </summary>
        public void Update(DayOfWeek dof, Models.DayProgram dp)
        {
            UpdatePrivate(dof, dp);
            RefrashDayProgs();
            RaisePropertyChanged("Days");
        }

        private void RefrashDayProgs()
        {
            // Clearing and refilling keeps the same collection instance, so bindings to
            // DayPrograms learn of the change through its collection events.
            daysprog.Clear();
            foreach (var dayprog in Days)
                daysprog.Add(dayprog.Value);

            RaisePropertyChanged("DayPrograms");
        }

        public override IEnumerable<DayProgramViewModel> DayPrograms
        {
            get { return daysprog; }
        }
    }
}
