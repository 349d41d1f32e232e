namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// A view model that shows a log read from the board.
    /// </summary>
    /// <typeparam name="T">The log's storage.</typeparam>
    public interface ILogViewModel<T>
    {
        /// <summary>
        /// Asks for the log to be read; the handler tells in the args whether the read was accepted.
        /// </summary>
        event LoadRequestCommandEventHandler LoadRequestCommand;

        /// <summary>
        /// Shows a log that has been read.
        /// </summary>
        void UpdateLogData(T storage);
    }
}
