/*
 * Backs the status strip with connection state, an information text, the logged-in role, the board
 * name, the serial number, the business-logic state and a demo flag, and raises a property
 * notification for each change. Connection state arrives two ways: through the Connect, Disconnect
 * and SwitchedToDemo observer objects exposed by InformedObjects, and through
 * UpdateTransportState. Business-logic state and serial number come from data-manager handlers
 * attached in SetDepending. The board name is tracked there only in Board work mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Ektos.Communication.Core;

using GalaSoft.MvvmLight;

using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.Properties;
using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// View model for ShortStatusView (the top side) of ConfiguratorView.
    /// </summary>
    public class GeneralInformationViewModel : ViewModelLocal, IGeneralInformationViewModel, IObserver, IRtdbDependent
    {
        #region Fields

        /// <summary>
        /// Observer objects in the order connect, disconnect, demo, as built in the constructor.
        /// </summary>
        private readonly InformedObject[] informedObjects;

        private Roles roles;

        private String boardName;

        private String boardSerialNumber;

        private BoardBusinessLogicStates boardBusinessLogic;

        private bool isConnected;

        private string information;
        private bool isDemo;
        #endregion Fields

        #region Constructors

        public GeneralInformationViewModel()
        {
            // One observer object per application event type; their Informed events are routed to
            // the three handlers below.
            var connectInfObj = new InformedObject(ApplicationEventTypes.Connect);
            var disconnectInfObj = new InformedObject(ApplicationEventTypes.Disconnect);
            var demoInfObj=new InformedObject(ApplicationEventTypes.SwitchedToDemo);
            informedObjects = new[] { connectInfObj, disconnectInfObj,demoInfObj };
            connectInfObj.Informed += OnConnected;
            disconnectInfObj.Informed += OnDisconnected;
            demoInfObj.Informed += OnDemo;

            isDemo = false;
        }

        /// <summary>
        /// Demo mode only turns on: nothing in this class sets isDemo back to false. Because IsDemo
        /// has no setter, its notification is raised here by hand.
        /// </summary>
        private void OnDemo(object sender, InformedEventArgs args)
        {
            isDemo = true;
            RaisePropertyChanged("IsDemo");

        }

        #endregion Constructors

        #region Private methods

        private void OnDisconnected(object sender, InformedEventArgs args)
        {
            // Disconnect sets the not-connected text and Connect clears the text to empty.
            // UpdateTransportState sets the same flag with its own texts, so the last caller wins.
            IsConnected = false;
            Information = Resources.BoardCommunication_NotConnected;
        }

        private void OnConnected(object sender, InformedEventArgs args)
        {
            IsConnected = true;
            Information = String.Empty;
        }

        #endregion Private methods

        #region Public Properties

        /// <summary>
        /// Logged user role
        /// </summary>
        public Roles Role
        {
            get { return roles; }
            // The role setter also notifies StringRole, because that text is computed from the
            // role.
            set
            {
                roles = value;
                RaisePropertyChanged("Role");
                RaisePropertyChanged("StringRole");
            }
        }

        public string StringRole
        {
            get
            {
                // Admin, Installer and User map to their localized login names; any other role
                // yields an empty string.
                return roles == Roles.Admin ?
                    Resources.Authentication_LoginName_Admin :
                        (roles == Roles.Installer ?
                             Resources.Authentication_LoginName_Installer :
                                 (roles == Roles.User ? Resources.Authentication_LoginName_User : ""));
            }
        }

        /// <summary>
        /// Board name.
        /// </summary>
        public String BoardName
        {
            get { return boardName; }
            set
            {
                boardName = value;
                RaisePropertyChanged("BoardName");
            }
        }

        /// <summary>
        /// Board serial number
        /// </summary>
        public String BoardSerialNumber
        {
            get { return boardSerialNumber; }
            set
            {
                boardSerialNumber = value;
                RaisePropertyChanged("BoardSerialNumber");
            }
        }

        /// <summary>
        /// Current BusinessLogic state
        /// </summary>
        public BoardBusinessLogicStates BoardBusinessLogic
        {
            get { return boardBusinessLogic; }
            private set
            {
                boardBusinessLogic = value;
                RaisePropertyChanged("BoardBusinessLogic");
            }
        }

        [Localizable(false)]
        private void AttachHandlers(BusinessLogicStateRtdbDataHandler currentBlState,
                                    SystemNumberRtdbDataHandler boardSerNum)
        {
            // The lambdas capture the handler objects and read Value or FormatedValue at the
            // moment Changed fires, so the properties take the latest data-manager value.
            currentBlState.Changed += () => BoardBusinessLogic = currentBlState.Value;
            boardSerNum.Changed += () => BoardSerialNumber = boardSerNum.FormatedValue;
        }
        #region IGeneralInformationViewModel

        /// <summary>
        /// Connection status flag.
        /// </summary>
        public bool IsConnected
        {
            get { return isConnected; }
            private set
            {
                isConnected = value;
                RaisePropertyChanged("IsConnected");
            }
        }

        /// <summary>
        /// Useful information text.
        /// </summary>
        public string Information
        {
            get { return information; }
            private set
            {
                information = value;
                RaisePropertyChanged("Information");
            }
        }

        public bool IsDemo
        {
            get { return isDemo; }
        }
        #endregion IGeneralInformationViewModel
        #endregion Public Properties

        #region Public methods

        #region Implement IBoardCommunicationViewModel

        /// <summary>
        /// Ready sets connected with the connected text. NotReady and Failed both set disconnected
        /// but show different messages. Any other state throws ArgumentOutOfRangeException and
        /// leaves the flag and text unchanged.
        /// </summary>
        public void UpdateTransportState(HardwarePeripheryState transportState)
        {
            //// 0 -connected; 1 - port succesfully closed; 2 - port not available.
            switch (transportState)
            {
                case HardwarePeripheryState.Ready:
                    IsConnected = true;
                    Information = Resources.BoardCommunication_Connected;
                    break;
                case HardwarePeripheryState.NotReady:
                    IsConnected = false;
                    Information = Resources.BoardCommunication_ConnectionClosed;
                    break;
                case HardwarePeripheryState.Failed:
                    IsConnected = false;
                    Information = Resources.BoardCommunication_ConnectionToBoardWasLost;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("transportState");
            }
        }

        #endregion

        /// <summary>
        /// Contains objects for Observer pattern
        /// </summary>
        public IEnumerable<IInformedObject> InformedObjects
        {
            get { return informedObjects; }
        }

        #endregion Public methods

        #region Implement IRtdbDependent

        public void SetDepending(DataManager dataManager)
        {
            AttachHandlers(dataManager.CurrentBLState, dataManager.BoardSerNum);
            // The board name is tracked only in Board mode. In any other mode, BoardName keeps
            // whatever was last assigned, which is null by default.
            if (dataManager.AppInfo.Mode == AppWorkMode.Board)
                dataManager.BoardName.Changed += () => BoardName = dataManager.BoardName.Value;
        }

        public IEnumerable<ParameterNames> GetDependending()
        {
            // Returns null rather than an empty sequence, so callers that enumerate the result
            // must check for null.
            return null;
        }
        #endregion

    }
}
