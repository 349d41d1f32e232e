/*
 * Checks that a notification sent through the container's INotifier reaches an observer registered
 * on its IActionDistributor, which passes each event's arguments to the observer's InformedObject
 * for that event type.
 */
using System.Collections.Generic;
using Unity;
using Unity.Lifetime;
using Valbetra.Dornezo.Core;
using Xunit;

namespace DorviVel.Tests
{
    public class NotificationTests
    {
        /// <summary>
        /// Each InformedObject is bound to one event type, and its handler casts the arguments to
        /// that type's event args, so an event handed to the wrong object would throw an
        /// InvalidCastException.
        /// </summary>
        private sealed class ProgressObserver : IObserver
        {
            private readonly InformedObject[] informedObjects;

            public ProgressObserver()
            {
                var progressChanged = new InformedObject(ApplicationEventTypes.LoadProgressChanged);
                progressChanged.Informed += (sender, args) => Progress.Add(((LoadProgressChangedEventArgs)args).Progress);
                var loadStarted = new InformedObject(ApplicationEventTypes.LoadStarted);
                loadStarted.Informed += (sender, args) => Targets.Add(((LoadStartedEventArgs)args).Target);
                informedObjects = new[] { progressChanged, loadStarted };
            }

            public readonly List<int> Progress = new List<int>();

            public readonly List<TargetLoadTypes> Targets = new List<TargetLoadTypes>();

            public IEnumerable<IInformedObject> InformedObjects
            {
                get { return informedObjects; }
            }
        }

        [Fact]
        public void NotificationThroughTheContainersNotifierReachesTheRegisteredObserver()
        {
            // as RelationsDefine.Designate joins them
            var container = new UnityContainer();
            // A container-controlled lifetime makes every Resolve return one ActionDistributor, so
            // the instance registered as INotifier is the one the observer is registered on; with
            // Unity's default transient lifetime each Resolve would build a separate distributor
            // without the observer.
            container.RegisterType<IActionDistributor, ActionDistributor>(new ContainerControlledLifetimeManager());
            container.RegisterInstance<INotifier>((ActionDistributor)container.Resolve<IActionDistributor>());

            var observer = new ProgressObserver();
            container.Resolve<IActionDistributor>().RegisterObserver(observer);

            // as GeneralController sends them
            var notifier = container.Resolve<INotifier>();
            notifier.Notify(ApplicationEventTypes.LoadStarted, new LoadStartedEventArgs(TargetLoadTypes.AlarmLog));
            notifier.Notify(ApplicationEventTypes.LoadProgressChanged, new LoadProgressChangedEventArgs(40));
            notifier.Notify(ApplicationEventTypes.LoadFinished, new InformedEventArgs());

            // LoadFinished matches neither InformedObject, so the single entries also show it
            // reached neither handler.
            Assert.Equal(new[] { 40 }, observer.Progress);
            Assert.Equal(new[] { TargetLoadTypes.AlarmLog }, observer.Targets);
        }
    }
}
