namespace Valbetra.Dornezo.Core
{
    /// <summary>
    /// Sends application events to the observers.
    /// </summary>
    public interface INotifier
    {
        void Notify(ApplicationEventTypes eventType, InformedEventArgs args);
    }
}
