namespace Valbetra.Dornezo.Core
{
    /// <summary>
    /// Application events. Names of one event from two generations share its value.
    /// </summary>
    public enum ApplicationEventTypes
    {
        ApplicationStarted,
        ApplicationReady,
        SwitchedToDemo = ApplicationReady,
        ApplicationClosed,
        ChAppClosing = ApplicationClosed,
        Connect,
        Disconnect,
        LoadStarted,
        LoadFinished,
        LoadProgressChanged,
        OperationProgressChanged = LoadProgressChanged,
        MdiLoadStarted,
        MdiLoadFinished
    }
}
