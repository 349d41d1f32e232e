/*
 * Read-write pair of the current Account and AppWorkMode.
 */
using Valbetra.Dornezo.Configurator.Policy;

namespace Valbetra.Dornezo.Configurator.Models {
    public interface IApplicationInformation {
        Account Account { get; set; }
        AppWorkMode Mode { get; set; }
    }
}
