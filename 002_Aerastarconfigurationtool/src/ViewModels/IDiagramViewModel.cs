/*
 * Makes the diagram view model an IRtdbDependent without adding any members of its own.
 */
using Valbetra.Dornezo.Configurator.Models;

namespace Valbetra.Dornezo.Configurator.ViewModels {
    public interface IDiagramViewModel : IRtdbDependent{
    }
}
