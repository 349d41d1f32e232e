/*
 * Contract for a view that can close and accept an IPasswordViewModel.
 */
using Valbetra.Dornezo.Configurator.ViewModels;

namespace Valbetra.Dornezo.Configurator.View {
    public interface IPasswordView {
        void Close();
        void SetViewModel(IPasswordViewModel vm);
    }
}
