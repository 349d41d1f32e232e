/*
 * Wraps one DayProgram for display. The constructor builds one ProgramHourViewModel per entry, in
 * the DayProgram's enumeration order, and tags the set with its DayProgramKind.
 */
namespace Valbetra.Dornezo.Configurator.ViewModels
{
    using System.Collections.ObjectModel;
    using Valbetra.Dornezo.Configurator.Models;

    public class DayProgramViewModel
    {
        private readonly ObservableCollection<ProgramHourViewModel> hoursVm;
        private readonly DayProgramKind kind;

        public DayProgramViewModel(DayProgramKind dpk, DayProgram day)
        {
            this.kind = dpk;
            this.hoursVm = new ObservableCollection<ProgramHourViewModel>();
            // The hour list is filled only here, so later changes to the DayProgram do not reach
            // this view model.
            foreach (var hour in day)
            {
                this.hoursVm.Add(new ProgramHourViewModel(hour.Key, hour.Value));
            }
        }

        public System.Collections.Generic.IEnumerable<ProgramHourViewModel> HourProgram
        {
            get { return this.hoursVm; }
        }

        public DayProgramKind Kind
        {
            get { return this.kind; }
        }
    }
}
