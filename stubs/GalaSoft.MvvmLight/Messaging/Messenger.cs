// Stand-in for MVVM Light's Messenger: delivers a message synchronously to the recipients
// registered for its type, in registration order.
using System;
using System.Collections.Generic;

namespace GalaSoft.MvvmLight.Messaging
{
    public class Messenger
    {
        private static readonly Messenger defaultMessenger = new Messenger();

        private readonly List<KeyValuePair<Type, Delegate>> actions = new List<KeyValuePair<Type, Delegate>>();

        public static Messenger Default
        {
            get { return defaultMessenger; }
        }

        /// <summary>
        /// This stub ignores the recipient and holds the action strongly, unlike MVVM Light, which
        /// keys registrations by recipient and keeps them through weak references.
        /// </summary>
        public void Register<TMessage>(object recipient, Action<TMessage> action)
        {
            if (action == null)
                throw new ArgumentNullException("action");

            lock (actions)
            {
                actions.Add(new KeyValuePair<Type, Delegate>(typeof(TMessage), action));
            }
        }

        public void Send<TMessage>(TMessage message)
        {
            var targets = new List<Action<TMessage>>();
            lock (actions)
            {
                foreach (var pair in actions)
                {
                    if (pair.Key == typeof(TMessage))
                        targets.Add((Action<TMessage>)pair.Value);
                }
            }

            foreach (var action in targets)
                action(message);
        }
    }
}
