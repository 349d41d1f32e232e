/*
 * Internal view contract that exposes and accepts an ISplashViewModel.
 */
using Valbetra.Dornezo.Configurator.ViewModels;

namespace Valbetra.Dornezo.Configurator.View{
    internal interface ISplashView{
        ISplashViewModel ViewModel { get; }
        void SetViewModel(ISplashViewModel vm);
    }
}
