/*
 * Drives a board-load progress panel from three observer notifications. A load start picks a
 * message for its target and shows the panel at 0%. Progress notifications change only the
 * percentage, and a load finish hides the panel. Every change goes through UpdateState or the
 * IsShown setter, so bound views get PropertyChanged for Message, Progress and IsShown.
 */
using System.Collections.Generic;

using Ektos.Communication.Core;

using GalaSoft.MvvmLight;

using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Configurator.Properties;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// Models for BoardCommunicationView.
    /// </summary>
    public class BoardCommunicationViewModel : ViewModelLocal, IBoardCommunicationViewModel, IObserver
    {
        #region Fields

        /// <summary>
        /// Current percentage, which is set only through UpdateState.
        /// </summary>
        private int prgrss;

        /// <summary>
        /// Current status text; LoadStartedInformed chooses it and progress updates pass it back
        /// unchanged.
        /// </summary>
        private string mssg;

        /// <summary>
        /// The three informed objects, one per load event type, exposed through InformedObjects.
        /// </summary>
        private readonly IEnumerable<IInformedObject> infObjs; 

        private bool isShown;

        #endregion Fields

        #region Constructors

        public BoardCommunicationViewModel()
        {
            // Each InformedObject is bound to one event type and routes its Informed event to the
            // matching handler below.
            var loadStartedInfObj = new InformedObject(ApplicationEventTypes.LoadStarted);
            loadStartedInfObj.Informed += LoadStartedInformed;
            var loadFinishedInfObj = new InformedObject(ApplicationEventTypes.LoadFinished);
            loadFinishedInfObj.Informed += LoadFinishedInformed;
            var loadProgressChangedInfObj = new InformedObject(ApplicationEventTypes.LoadProgressChanged);
            loadProgressChangedInfObj.Informed += LoadProgressChangedInformed;
            infObjs = new[] {loadStartedInfObj, loadFinishedInfObj, loadProgressChangedInfObj};

            // Goes through the setter, so PropertyChanged for IsShown is raised even during
            // construction.
            IsShown = false;
        }

        #endregion Constructors

        #region Private methods
        
        private void LoadProgressChangedInformed(object sender, InformedEventArgs args)
        {
            // Arguments of other types are ignored and leave the state unchanged.
            var obj = args as LoadProgressChangedEventArgs;
            if (obj != null)
            {
                // Passes the current message back in so that only the percentage changes; e.g.
                // progress 40 keeps the start text and sets Progress to 40.
                UpdateState(mssg, obj.Progress); 
            }
        }
        
        private void LoadFinishedInformed(object sender, InformedEventArgs args)
        {
           // Hides the panel without resetting the message or the progress.
           IsShown = false; 
        }

        private void LoadStartedInformed(object sender, InformedEventArgs args)
        {
            // Arguments that are not LoadStartedEventArgs fall back to the generic message.
            var obj = args as LoadStartedEventArgs;
           if (obj != null)
           {
               switch (obj.Target)
               {
                   case TargetLoadTypes.AlarmLog:
                       mssg = Resources.BoardCommunication_Load_AlarmsLog;
                       break;
                   case TargetLoadTypes.CalibrationLog:
                       mssg = Resources.BoardCommunication_Load_CalibLog;
                       break;
                   case TargetLoadTypes.HistoryDatabase:
                       mssg = Resources.BoardCommunication_Load_HistoryLog;
                       break;
                   case TargetLoadTypes.SettingsDatabase:
                       mssg = Resources.BoardCommunication_Load_Database;
                       break;
                   case TargetLoadTypes.WeekProgram:
                       mssg = Resources.BoardCommunication_Load_WeekProgrammProcessing;
                       break;
                   default:
                       // An unlisted target throws here, before the message or visibility changes.
                       throw new System.ArgumentOutOfRangeException();
               }
           }
            else
           {
               mssg = Resources.BoardCommunication_Load_Other;
           }
            // Progress is reset to 0 before the panel is shown, so the panel appears at 0% rather
            // than at the previous load's value.
            UpdateState(mssg, 0);
            IsShown = true;
        }

        #endregion Private methods

        #region Public Properties

        #region IBoardCommunicationViewModel

        /// <summary>
        /// Load progress 0 - 100 %.
        /// </summary>
        public int Progress
        {
            get { return prgrss; }
        }

        /// <summary>
        /// Load status message.
        /// </summary>
        public string Message
        {
            get { return mssg; }
        }

        /// <summary>
        /// Update Models state.
        /// </summary>
        /// <param name="message">Load status Message.</param>
        /// <param name="progress">Load progress.</param>
        public void UpdateState(string message, int progress)
        {
            // Both values are stored before any notification, so a handler reading either property
            // sees the new pair.
            mssg = message;
            prgrss = progress;
            RaisePropertyChanged("Message");
            RaisePropertyChanged("Progress");
        }

        /// <summary>
        /// Contains objects for Observer pattern
        /// </summary>
        public IEnumerable<IInformedObject> InformedObjects
        {
            get { return infObjs; }
        }

        /// <summary>
        /// If true, the Models shows Communication with board.
        /// </summary>
        public bool IsShown
        {
            get
            {
                return isShown;
            }
            // Private, so only the constructor and the load start and finish handlers change
            // visibility.
            private set
            {
                isShown = value;
                RaisePropertyChanged("IsShown");
            }
        }

        #endregion IBoardCommunicationViewModel
        #endregion Public Properties
    }
}
