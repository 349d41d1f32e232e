using System.Collections.Generic;
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// The system settings shipped with the program: the customer's settings, the settings of each unit type
    /// and each unit's default database.
    /// </summary>
    public interface ISystemSettings
    {
        int CurrentUnit { get; set; }

        bool IsDemoSettings { get; set; }

        /// <summary>
        /// Its HousesSettings give the fan step 1 values of each isolation kind.
        /// </summary>
        CustomerSettings CustomerSettings { get; }

        IEnumerable<UnitSettings> UnitsSettings { get; }

        /// <summary>
        /// Settings of the unit type with the given id.
        /// </summary>
        UnitSettings GetUnitSettings(int id);

        IEnumerable<ParameterWithRange> OpenUnitDefaultSettings(string unitName);

        ParameterRawData[] GetParameterRawData(IEnumerable<ParameterWithRange> parameterWithRanges);
    }
}
