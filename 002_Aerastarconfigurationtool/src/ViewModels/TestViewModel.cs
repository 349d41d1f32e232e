/*
 * Backs the tests tab, which offers a bypass test and a preheater test and drops either one that
 * the customer settings exclude. Selecting a test part raises PartChanged and asks WPF to re-query
 * command states. Two informed objects exposed through InformedObjects listen for the MDI load
 * started and finished events. They toggle isCanChange, clearing it while loading and setting it
 * again afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.Utils;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;
using Unity;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class TestViewModel : CitizenViewModel, ITestViewModel
    {
        private readonly IBoardInfoViewModal boardInfoViewModal;
        private readonly ObservableCollection<TestPartViewModel> testParts;
        private TestPartViewModel currentTestPart;
        private readonly BypassTestViewModel bypassViewModel;
        private readonly PreheatTestViewModel preheat;
        private readonly IEnumerable<IInformedObject> informedObjects;
        private readonly ISystemSettings systemSettings;
        private bool isCanChange;

        /// <summary>
        /// Both test view models are always created. The Bypass and Preheater properties return
        /// them even when the customer settings remove them from TestParts.
        /// </summary>
        public TestViewModel(IBoardInfoViewModal bivm)
            : base(CitizenId.TabTests)
        {
            systemSettings = InstanceManager.Container.Resolve<ISystemSettings>();

            boardInfoViewModal = bivm;
            bypassViewModel = new BypassTestViewModel();
            preheat = new PreheatTestViewModel();
            var tp = new ObservableCollection<TestPartViewModel>
            {
                bypassViewModel,
                preheat,
            };
            // Removal happens before testParts is assigned, so TestParts only ever contains the
            // included parts, with the bypass test first when present.
            if(!systemSettings.CustomerSettings.IsBypassInclude)
            {
                tp.Remove(bypassViewModel);
            }
            if(!systemSettings.CustomerSettings.IsPreheaterInclude)
            {
                tp.Remove(preheat);
            }
            testParts = tp;
            // If both parts are excluded, CurrentTestPart stays null and PartChanged is never
            // raised from the constructor.
            if (tp.Count > 0) CurrentTestPart = testParts[0];

            // The event types are bound here, but the code that raises these events works through
            // InformedObjects. The handlers are attached before the objects are exposed, so no
            // notification arrives unhandled.
            var loadFinished = new InformedObject(ApplicationEventTypes.MdiLoadFinished);
            loadFinished.Informed += OnLoadFinished;
            var loadStarted = new InformedObject(ApplicationEventTypes.MdiLoadStarted);
            loadStarted.Informed += OnLoadStarted;
            informedObjects = new InformedObject[] { loadFinished, loadStarted };
            // Starts true, so changes are allowed until a load starts.
            isCanChange = true;
        }

        public IBoardInfoViewModal BoardInfoViewModal 
        {
            get { return boardInfoViewModal; }
        }

        public BypassTestViewModel Bypass
        {
            get { return bypassViewModel; }
        }

        public PreheatTestViewModel Preheater
        {
            get { return preheat; }
        }

        public IEnumerable<TestPartViewModel> TestParts
        {
            get { return testParts; }
        }

        /// <summary>
        /// The setter does no equality check, so assigning the same part again still raises both
        /// notifications. PartChanged fires before PropertyChanged. InvalidateRequerySuggested then
        /// makes WPF re-evaluate every command's CanExecute.
        /// </summary>
        public TestPartViewModel CurrentTestPart 
        {
            get
            {
                return currentTestPart;
            }
            set
            {
                currentTestPart = value;
                OnPartChanged(currentTestPart);
                RaisePropertyChanged("CurrentTestPart");
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public event Action<TestPartViewModel> PartChanged;
        public event Action<IEnumerable<ParameterNames>> LoadRequest;

        /// <summary>
        /// The handler is copied to a local before invoking, so a concurrent unsubscribe cannot
        /// cause a null call.
        /// </summary>
        private void RaiseLoadRequest(IEnumerable<ParameterNames> parameterNamesForReadDataFromRtdb)
        {
            var rec = LoadRequest;
            if (rec != null)
                rec(parameterNamesForReadDataFromRtdb);
        }

        private void OnPartChanged(TestPartViewModel partVM)
        {
            var rec = PartChanged;
            if (rec != null)
                rec(partVM);
        }

        #region IInformed'er

        public IEnumerable<IInformedObject> InformedObjects
        {
            get { return informedObjects; }
        }

        /// <summary>
        /// Clears isCanChange when an MDI load starts and forces a command requery, so CanExecute
        /// results based on the flag update immediately.
        /// </summary>
        private void OnLoadStarted(object sender, InformedEventArgs args)
        {
            isCanChange = false;
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Sets isCanChange back to true when the load finishes and requeries commands again. If a
        /// start event is not followed by a finish event, the flag stays false.
        /// </summary>
        private void OnLoadFinished(object sender, InformedEventArgs args)
        {
            isCanChange = true;
            CommandManager.InvalidateRequerySuggested();
        }

        #endregion
    }
}
