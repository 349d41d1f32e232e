/*
 * Projects rows through a selector into FlowPressurePair entries and keeps the entries with the
 * lowest and highest flow as Min and Max, plus a count and indexed access.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valbetra.Dornezo.Configurator.ViewModels {
    public class FlowPressureTable{
        /// <summary>
        /// Shared fallback holding a single row projected through Fan1.
        /// </summary>
        public static readonly FlowPressureTable Default =new FlowPressureTable(new [] {new FlowPresDropTableRow(0,0d,0d)},r=>r.Fan1);
        private readonly FlowPressurePair max;
        private readonly FlowPressurePair min;
        private readonly FlowPressurePair[] table;
        public FlowPressureTable(IEnumerable<FlowPresDropTableRow> data, Func<FlowPresDropTableRow, FlowPressurePair> selector){
            table = data.Select(selector).ToArray();
            // The seeds are int extremes, so any ordinary flow replaces them. Strict comparisons
            // keep the first of tied rows; e.g. flows 3, 1, 1 pick the second row as Min.
            double minFlow = int.MaxValue;
            double maxFlow = int.MinValue;
            foreach (var row in table){
                if (minFlow > row.Flow){
                    minFlow = row.Flow;
                    min = row;
                }
                if (maxFlow < row.Flow){
                    maxFlow = row.Flow;
                    max = row;
                }
            }
            // Reached only when no row replaced the seed, such as when every flow is NaN; an empty
            // sequence makes First throw.
            if (Math.Abs(minFlow - int.MaxValue) < 0.0001){
                min = table.First();
            }
            if (Math.Abs(maxFlow - int.MinValue) < 0.0001){
                max = table.Last();
            }
        }
        public FlowPressurePair Min{ get { return min; }}
        public FlowPressurePair Max{ get { return max; }}
        public int Count { get { return table.Length; } }
        public FlowPressurePair this[int index]{ get { return table[index]; } }
    }
}
