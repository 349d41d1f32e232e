using System;
using System.Collections.Generic;
using System.Linq;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.ViewModels;
using Xunit;

namespace DorviVel.Tests
{
    /// <summary>
    /// The week program 11 editor as WeekProgramSettingsControl shows it: its hour grid and its speed buttons.
    /// </summary>
    public class WeekProgramEditorTests
    {
        /// <summary>
        /// The demo program holds FanStep3 in every hour, as the assertion of the speed zero test
        /// shows.
        /// </summary>
        private static WeekProgramEditorViewModel EditorWithProgramFromBoard()
        {
            // as BoardInfoViewModal.UpdateWeekProgramEditorDataFromBoard hands it the program 11 read
            var editor = new WeekProgramEditorViewModel();
            editor.SetCurrentRawProgramFromBoard(DayProgramCollection.CreateDemo());
            return editor;
        }

        [Fact]
        public void SpeedZeroButtonLeavesTheSelectedHourOfAPrivateHouse()
        {
            // the control's CommandBinding_Executed calls SetSpeedCommand.Execute with the button's speed, whether or not
            // the command may run (OnSetSpeed itself shows message boxes: it can't run without WPF)
            var editor = EditorWithProgramFromBoard();
            var monday8 = editor.HoursVm.Single(h => h.DayOfWeek == DayOfWeek.Monday && h.HourKind == Hours.Hour8);

            monday8.IsSelected = true;
            // Speed zero is refused for the selected hour, so every hour, Monday 8 too, keeps its
            // FanStep3.
            editor.SetSpeedCommand.Execute(WeekProgramHourState.None);

            Assert.All(editor.HoursVm, h => Assert.Equal(WeekProgramHourState.FanStep3, h.HourState));
        }

        [Fact]
        public void HourGridIsToldOfEachHourStateOnReloadAndReset()
        {
            var editor = EditorWithProgramFromBoard();
            var monday8 = editor.HoursVm.Single(h => h.DayOfWeek == DayOfWeek.Monday && h.HourKind == Hours.Hour8);
            var changed = new List<string>();
            monday8.PropertyChanged += (sender, args) => changed.Add(args.PropertyName);

            var program = DayProgramCollection.CreateDemo();
            program[DayOfWeek.Monday][Hours.Hour8] = WeekProgramHourState.FanStep1;
            // The same program object is handed over again each time, and each call must still
            // refresh the hour view models and raise HourState.
            editor.SetCurrentRawProgramFromBoard(program);
            Assert.Equal(WeekProgramHourState.FanStep1, monday8.HourState);
            Assert.Contains("HourState", changed);

            program[DayOfWeek.Monday][Hours.Hour8] = WeekProgramHourState.Demand3;
            editor.SetCurrentRawProgramFromBoard(program);
            Assert.True(monday8.IsDemand);
            // A demand state counts as demand, not as an incorrect hour.
            Assert.False(monday8.IsIncorrect);

            // Cleared so that only the notification of the reset is counted.
            changed.Clear();
            editor.ResetWeekProgram();
            // Reset brings back FanStep3, as in the demo program.
            Assert.Equal(WeekProgramHourState.FanStep3, monday8.HourState);
            Assert.Contains("HourState", changed);
        }
    }
}
