namespace Valbetra.Dornezo.Core
{
    /// <summary>
    /// Waits for one application event.
    /// </summary>
    public interface IInformedObject
    {
        ApplicationEventTypes EventType { get; }

        void Inform(object sender, InformedEventArgs args);
    }
}
