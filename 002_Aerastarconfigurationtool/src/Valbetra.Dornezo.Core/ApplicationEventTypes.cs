namespace Valbetra.Dornezo.Core
{
    /// <summary>
    /// Application events. Names of one event from two generations share its value.
    /// </summary>
    public enum ApplicationEventTypes
    {
        ApplicationStarted,
        ApplicationReady,
        ApplicationClosed,
        ChAppClosing = ApplicationClosed,
        Connect,
        Disconnect,
        SwitchedToDemo,
        LoadStarted,
        LoadFinished,
        LoadProgressChanged,
        OperationProgressChanged = LoadProgressChanged,
        MdiLoadStarted,
        MdiLoadFinished
    }
}
