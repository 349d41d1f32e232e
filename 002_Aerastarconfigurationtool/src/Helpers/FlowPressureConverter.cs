/*
 * Converts between flow and pressure by linear interpolation over a FlowPressureTable.
 * ConvertToPressure and ConvertToFlow each ask FindRangeByFlow or FindRangeByPressure for the two
 * table points that bracket the input, then interpolate between them. An input at or beyond the
 * table's Min or Max comes back as that end point paired with itself, so the result is clamped to
 * that point's value. An input that no adjacent pair brackets causes ArgumentOutOfRangeException.
 */
using Valbetra.Dornezo.Core.Containers;
using System;
using Valbetra.Dornezo.Configurator.ViewModels;

namespace Valbetra.Dornezo.Configurator.Helpers
{
    public class FlowPressureConverter
    {
        public double ConvertToPressure(FlowPressureTable table, double flow)
        {
            // Example: points (10, 100) and (20, 200) with flow 15 give dFlow 10, dPress 100 and
            // offset 100 * 5 / 10 = 50, so the result is 150.
            var rangePair = FindRangeByFlow(table, flow);
            double dFlow = rangePair.Second.Flow - rangePair.First.Flow;
            double dPress = rangePair.Second.Pressure - rangePair.First.Pressure;
            double offset = 0;

            // A clamped range pairs one point with itself, so dFlow is zero; the guard avoids
            // dividing by zero and returns that point's pressure.
            if (dFlow != 0)
            {
                offset = dPress * (flow - rangePair.First.Flow) / dFlow;
            }
            return offset + rangePair.First.Pressure;
        }

        public double ConvertToFlow(FlowPressureTable table, double pressure)
        {
            var rangePair = FindRangeByPressure(table, pressure);
            double dFlow = rangePair.Second.Flow - rangePair.First.Flow;
            double dPress = rangePair.Second.Pressure - rangePair.First.Pressure;

            double offset = 0;

            // A zero dPress happens for a clamped range or a flat segment; the result is then the
            // first point's flow.
            if (dPress != 0)
            {
                offset = dFlow * (pressure - rangePair.First.Pressure) / dPress;
            }

            return offset + rangePair.First.Flow;
        }

        public Pair<FlowPressurePair, FlowPressurePair> FindRangeByFlow(FlowPressureTable table, double flow)
        {
            // The bound checks compare the rounded input, so flow 10.4 with Min.Flow 10 is clamped
            // to Min, while the loop below compares the unrounded value.
            if (Math.Round(flow) <= table.Min.Flow)
            {
                return new Pair<FlowPressurePair, FlowPressurePair>
                {
                    First = table.Min,
                    Second = table.Min
                };
            }
            else if (Math.Round(flow) >= table.Max.Flow)
            {
                return new Pair<FlowPressurePair, FlowPressurePair>
                {
                    First = table.Max,
                    Second = table.Max
                };
            }
            else
            {
                // Returns the first adjacent pair whose flows enclose the input, comparing
                // inclusively at both ends.
                for (int i = 0; i < table.Count - 1; i++)
                {
                    var currentRange = table[i];
                    var nextRange = table[i + 1];
                    if (currentRange.Flow <= flow && nextRange.Flow >= flow)
                    {
                        return new Pair<FlowPressurePair, FlowPressurePair>
                        {
                            First = currentRange,
                            Second = nextRange
                        };
                    }
                }
            }

            // Reached only when no adjacent pair encloses the flow.
            throw new ArgumentOutOfRangeException("flow");
        }

        public Pair<FlowPressurePair, FlowPressurePair> FindRangeByPressure(FlowPressureTable table, double pressure)
        {
            // Same clamping and scan as FindRangeByFlow, applied to the pressure values of the
            // table points.
            if (Math.Round(pressure) <= table.Min.Pressure)
            {
                return new Pair<FlowPressurePair, FlowPressurePair>
                {
                    First = table.Min,
                    Second = table.Min
                };
            }
            else if (Math.Round(pressure) >= table.Max.Pressure)
            {
                return new Pair<FlowPressurePair, FlowPressurePair>
                {
                    First = table.Max,
                    Second = table.Max
                };
            }
            else
            {
                for (int i = 0; i < table.Count - 1; i++)
                {
                    var currentRange = table[i];
                    var nextRange = table[i + 1];
                    if (currentRange.Pressure <= pressure && nextRange.Pressure >= pressure)
                    {
                        return new Pair<FlowPressurePair, FlowPressurePair>
                        {
                            First = currentRange,
                            Second = nextRange
                        };
                    }
                }
            }
            throw new ArgumentOutOfRangeException("pressure");
        }
    }
}
