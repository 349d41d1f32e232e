/*
 * Turns a matching notification into an ordinary .NET event: the distributor calls Inform, and
 * Inform raises Informed for the subscribers.
 */
using System;

namespace Valbetra.Dornezo.Core
{
    /// <summary>
    /// Raises <see cref="Informed"/> when its application event is notified.
    /// </summary>
    public class InformedObject : IInformedObject
    {
        private readonly ApplicationEventTypes eventType;

        public InformedObject(ApplicationEventTypes eventType)
        {
            this.eventType = eventType;
        }

        public event EventHandler<InformedEventArgs> Informed;

        public ApplicationEventTypes EventType
        {
            get { return eventType; }
        }

        public void Inform(object sender, InformedEventArgs args)
        {
            // Copying the delegate into a local first means that a handler removed between the
            // null check and the call cannot leave a null to invoke.
            var handler = Informed;
            if (handler != null)
                handler(sender, args);
        }
    }
}
