/*
 * Builds week program view models from an XML document. Each "program" element under the root
 * becomes one WeekProgramViewModel. Its workday and day-off schedules come from comma-separated
 * lists of hour-state names. Parse reads and converts both lists, and Convert turns each state
 * array into a DayProgram keyed by hour position.
 */
namespace Valbetra.Dornezo.Configurator.Utils
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using Valbetra.Dornezo.Configurator.Models;
    using Valbetra.Dornezo.Configurator.ViewModels;

    internal static class WeekProgramsParser
    {
        public static BaseWeekProgramViewModel[] Parse(XDocument xdoc)
        {
            List<BaseWeekProgramViewModel> forReturn = new List<BaseWeekProgramViewModel>();

            var schedules = xdoc.Root.Elements("program");
            foreach (var schedule in schedules)
            {
                var wd = schedule.Element("workday").Value;
                var df = schedule.Element("dayoff").Value;
                var workDayHourStates = wd.Split(',');
                var dayOffHourStates = df.Split(',');

                // Every token must name a WeekProgramHourState, and the match is case-sensitive;
                // an unknown or empty token makes Enum.Parse throw, so one bad entry aborts the
                // whole parse.
                WeekProgramHourState[] wdProgramArray = workDayHourStates.Select(wf => (WeekProgramHourState)System.Enum.Parse(typeof(WeekProgramHourState), wf)).ToArray();
                WeekProgramHourState[] dfProgramArray = dayOffHourStates.Select(ds => (WeekProgramHourState)System.Enum.Parse(typeof(WeekProgramHourState), ds)).ToArray();

                var stringId = schedule.Attributes("id").First().Value;
                var numberId = int.Parse(stringId);
                // The id attribute is 1-based: id "3" maps to WeekProgramNumbers value 2, while
                // the caption appends the raw string "3".
                var wpvm = new WeekProgramViewModel((WeekProgramNumbers)(numberId - 1), Properties.Resources.WeekPrograms_ProgramCaption + stringId);
                wpvm.Update(Convert(wdProgramArray), Convert(dfProgramArray));
                forReturn.Add(wpvm);
            }

            return forReturn.ToArray();
        }

        private static DayProgram Convert(WeekProgramHourState[] wss)
        {
            DayProgram forReturn = new DayProgram();
            for (int i = 0; i < wss.Length; ++i)
            {
                // The array position becomes the hour, so a 24-entry list fills hours 0 to 23 in
                // the order the states were written.
                forReturn.Add((Hours)(byte)i, wss[i]);
            }
            return forReturn;
        }
    }
}
