/*
 * Observer exposing load progress, message and visibility, with UpdateState to set progress and
 * message.
 */
using Valbetra.Dornezo.Core;

namespace Valbetra.Dornezo.Configurator.ViewModels {
    public interface IBoardCommunicationViewModel : IObserver {
        int Progress { get; }
        string Message { get; }
        bool IsShown { get; }

        void UpdateState(string message, int progress);
    }
}
