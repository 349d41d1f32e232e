using System;

using Valbetra.Dornezo.Configurator.DeviceLogsManager;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public delegate void LoadRequestCommandEventHandler(LoadRequestCommandEventArgs args);

    /// <summary>
    /// A request to read a log; the handler sets whether the read was accepted.
    /// </summary>
    public class LoadRequestCommandEventArgs : EventArgs
    {
        /// <summary>
        /// Keeps its default unless a handler sets it; read it after raising the event.
        /// </summary>
        public LogReadRequestResult RequestResult { get; set; }
    }
}
