/*
 * Base for log tabs. It exposes a load command and three informed objects for the load-started,
 * load-finished and progress application events. The start and finish events toggle an isReading
 * flag that disables loading while a read is running. Executing the command raises
 * LoadRequestCommand for whoever performs the load.
 */
using System.Collections.Generic;
using System.Windows.Input;

using GalaSoft.MvvmLight.Command;

using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Configurator.Policy;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public abstract class LogManagerViewModel : CitizenViewModel, IObserver
    {
        private readonly ICommand loadCmd;
        private bool isReading;
        private readonly IEnumerable<IInformedObject> infObjs;
        protected bool IsMonitoring;

        protected LogManagerViewModel(CitizenId id)
            : base(id)
        {
            loadCmd = new RelayCommand(OnLoad, CanLoad);
            isReading = false;

            // Each informed object routes one application event type to a handler here. They are
            // exposed through InformedObjects so the observer side can deliver the events.
            var loadStarted = new InformedObject(ApplicationEventTypes.LoadStarted);
            loadStarted.Informed += LoadStartedInformed;
            var loadFinished = new InformedObject(ApplicationEventTypes.LoadFinished);
            loadFinished.Informed += LoadFinishedInformed;
            var loadProgressChanged = new InformedObject(ApplicationEventTypes.LoadProgressChanged);
            loadProgressChanged.Informed += LoadProgressChangedInformed;

            infObjs = new InformedObject[] { loadStarted, loadFinished, loadProgressChanged };
        }

        public event LoadRequestCommandEventHandler LoadRequestCommand;

        public ICommand LoadCommand
        {
            get
            {
                return loadCmd;
            }
        }

        public IEnumerable<IInformedObject> InformedObjects
        {
            get
            {
                return infObjs;
            }
        }

        private void LoadProgressChangedInformed(object sender, InformedEventArgs args)
        {
        }

        /// <summary>
        /// Re-enables loading. The requery makes WPF recheck LoadCommand at once instead of waiting
        /// for its next input event.
        /// </summary>
        private void LoadFinishedInformed(object sender, InformedEventArgs args)
        {
            isReading = false;
            CommandManager.InvalidateRequerySuggested();
        }

        private void LoadStartedInformed(object sender, InformedEventArgs args)
        {
            isReading = true;
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Loading is refused while a read is in progress; derived classes can override this to add
        /// conditions.
        /// </summary>
        protected virtual bool CanLoad()
        {
            return !IsReading;
        }

        protected bool IsReading
        {
            get
            {
                return isReading;
            }
        }

        /// <summary>
        /// Raises LoadRequestCommand with fresh arguments and does nothing without subscribers. It
        /// does not set isReading itself; that waits for the load-started event.
        /// </summary>
        protected virtual void OnLoad()
        {
            var handler = LoadRequestCommand;
            if (handler != null)
            {
                handler(new LoadRequestCommandEventArgs());
            }
        }
    }
}
