/*
 * Lists the events an INotifier sends; each IInformedObject waits for one of them through its
 * EventType.
 */
namespace Valbetra.Dornezo.Core
{
    /// <summary>
    /// Application events.
    /// </summary>
    public enum ApplicationEventTypes
    {
        ApplicationStarted,
        SwitchedToDemo,
        ApplicationClosed,
        Connect,
        Disconnect,
        LoadStarted,
        LoadFinished,
        LoadProgressChanged,
        MdiLoadStarted,
        MdiLoadFinished
    }
}
