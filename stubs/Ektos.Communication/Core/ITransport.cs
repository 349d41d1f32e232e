// Stand-in for Ektos' ITransport: sends one request frame and answers the device's response frame.
namespace Ektos.Communication.Core
{
    public interface ITransport
    {
        /// <summary>
        /// True while the transport's channel is open.
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// Opens the transport's channel.
        /// </summary>
        void Connect();

        /// <summary>
        /// Sends a request frame and returns the response frame; a device that stays silent
        /// is answered with the bytes received so far (an empty frame), not with an exception.
        /// </summary>
        byte[] Send(byte[] request);
    }
}
