/*
 * Turns raw progress counts into percentages and reports them through ProgressChanged. SetMax sets
 * the raw total before any values are raised.
 */
using System;

namespace Valbetra.Dornezo.Configurator.DeviceLogsManager
{
    internal sealed class ProgressMaster
    {
        private const double MinFactor = 0.0001;

        private double factor;

        public ProgressMaster()
        {
            factor = MinFactor;
        }

        public void SetMax(int rawMax)
        {
            factor = rawMax/100.0;
            // Only a raw maximum of 0 gets this close to zero, so the divisor falls back to
            // MinFactor.
            if (Math.Abs(factor - 0) < MinFactor) factor = MinFactor;
        }

        public event Action<int> ProgressChanged;

        public void RaiseProgressChanged(int rawValue)
        {
            // For example, a max of 500 gives a factor of 5, so a raw 237 is reported as
            // floor(47.4) = 47.
            int progress = (int) Math.Floor(rawValue/factor);
            var handler = ProgressChanged;
            if (handler != null) handler(progress);
        }
    }
}
