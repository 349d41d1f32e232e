namespace Valbetra.Dornezo.Core
{
    /// <summary>
    /// Keeps the observers that application events are delivered to.
    /// </summary>
    public interface IActionDistributor
    {
        void RegisterObserver(IObserver observer);
    }
}
