/*
 * View contract exposing its WPF Dispatcher, a Show call, and a way to bind an
 * IConfiguratorViewModel.
 */
using System.Windows.Threading;
using Valbetra.Dornezo.Configurator.ViewModels;

namespace Valbetra.Dornezo.Configurator{
    public interface IConfiguratorView {
        Dispatcher Dispatcher { get; }
        void Show();
        void SetViewModel(IConfiguratorViewModel vm);
    }
}
