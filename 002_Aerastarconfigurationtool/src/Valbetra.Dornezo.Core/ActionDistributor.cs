/*
 * Fans application events out to observers. Observers register once, and Notify hands each event
 * to every informed object of theirs whose event type matches it. The observer list is locked only
 * while it is changed or copied, so the handlers run outside the lock.
 */
using System.Collections.Generic;

namespace Valbetra.Dornezo.Core
{
    /// <summary>
    /// Delivers each notified event to the informed objects of every registered observer that wait for it.
    /// </summary>
    public class ActionDistributor : IActionDistributor, INotifier
    {
        private readonly List<IObserver> observers = new List<IObserver>();

        public void RegisterObserver(IObserver observer)
        {
            if (observer == null)
                throw new System.ArgumentNullException("observer");

            lock (observers)
            {
                observers.Add(observer);
            }
        }

        public void Notify(ApplicationEventTypes eventType, InformedEventArgs args)
        {
            IObserver[] current;
            lock (observers)
            {
                // Handlers work on this copy, so one that registers a new observer during Notify
                // does not change the list being walked; the new observer is reached from the next
                // Notify.
                current = observers.ToArray();
            }

            foreach (var observer in current)
            {
                var informedObjects = observer.InformedObjects;
                // An observer whose InformedObjects is null is skipped, and the remaining
                // observers are still informed.
                if (informedObjects == null)
                    continue;

                foreach (var informedObject in informedObjects)
                {
                    if (informedObject.EventType == eventType)
                        informedObject.Inform(this, args);
                }
            }
        }
    }
}
