using Ektos.Communication.Core;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// View model of the status bar: the role, the board and the state of the connection.
    /// </summary>
    public interface IGeneralInformationViewModel
    {
        Roles Role { get; set; }

        string StringRole { get; }

        string BoardName { get; set; }

        string BoardSerialNumber { get; set; }

        BoardBusinessLogicStates BoardBusinessLogic { get; }

        bool IsConnected { get; }

        string Information { get; }

        bool IsDemo { get; }

        /// <summary>
        /// Called when the transport changes state, so the bar can show the connection.
        /// </summary>
        void UpdateTransportState(HardwarePeripheryState transportState);
    }
}
