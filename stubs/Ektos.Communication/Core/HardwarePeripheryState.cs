// Stand-in for Ektos' HardwarePeripheryState: the state a port reports through StateChanged.
namespace Ektos.Communication.Core
{
    public enum HardwarePeripheryState
    {
        /// <summary>The port is open.</summary>
        Ready,

        /// <summary>The port was closed normally.</summary>
        NotReady,

        /// <summary>The port is not available or was lost.</summary>
        Failed
    }
}
