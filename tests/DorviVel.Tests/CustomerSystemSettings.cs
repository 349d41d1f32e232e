/*
 * Gives tests an ISystemSettings whose customer settings come from the constructor, with one unit
 * (id 1, name "1") and no unit defaults. Unit lookup ignores its id, default settings are always
 * empty, and raw data are taken straight from the given ranges.
 */
using System.Collections.Generic;
using System.Linq;
using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;

namespace DorviVel.Tests
{
    // SystemSettings reads its files from a Windows path: the customer's settings are handed over here
    internal sealed class CustomerSystemSettings : ISystemSettings
    {
        private readonly CustomerSettings customer;
        private readonly UnitSettings[] units = { new UnitSettings { UnitId = 1, UnitName = "1" } };

        public CustomerSystemSettings(CustomerSettings customer)
        {
            this.customer = customer;
        }

        public int CurrentUnit { get; set; }

        public bool IsDemoSettings { get; set; }

        public CustomerSettings CustomerSettings
        {
            get { return customer; }
        }

        public IEnumerable<UnitSettings> UnitsSettings
        {
            get { return units; }
        }

        /// <summary>
        /// Any id, including one that no unit has, returns the single unit.
        /// </summary>
        public UnitSettings GetUnitSettings(int id)
        {
            return units[0];
        }

        public IEnumerable<ParameterWithRange> OpenUnitDefaultSettings(string unitName)
        {
            return new ParameterWithRange[0];
        }

        public ParameterRawData[] GetParameterRawData(IEnumerable<ParameterWithRange> parameterWithRanges)
        {
            // ToArray runs the projection at once: one raw record per range, in input order.
            return parameterWithRanges.Select(p => p.ParameterRawData).ToArray();
        }
    }
}
