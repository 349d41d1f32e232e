// Stand-in for Ektos' SerialPortWrapper: a serial port (9600 baud, 8 data bits, no parity, one stop bit)
// that reports its state through StateChanged: Ready when opened, NotReady when closed, Failed when it
// can't be opened or is lost.
using System;
using System.IO;
using System.IO.Ports;
using Ektos.Communication.Core;

namespace Ektos.Communication.Serial
{
    public class SerialPortWrapper
    {
        /// <summary>
        /// Milliseconds to wait for a byte (the configurator's ReadTimeout setting).
        /// </summary>
        private const int Timeout = 500;

        private readonly SerialPort port;
        private HardwarePeripheryState state;

        public event Action<HardwarePeripheryState> StateChanged;

        public SerialPortWrapper()
        {
            port = new SerialPort();
            port.ReadTimeout = Timeout;
            port.WriteTimeout = Timeout;
            state = HardwarePeripheryState.NotReady;
        }

        public string PortName
        {
            get { return port.PortName; }
            set { port.PortName = value; }
        }

        public bool IsOpen
        {
            get { return port.IsOpen; }
        }

        /// <summary>
        /// Opens the port; a port that can't be opened reports Failed and throws.
        /// </summary>
        public void Open()
        {
            try
            {
                port.Open();
            }
            catch (Exception)
            {
                SetState(HardwarePeripheryState.Failed);
                throw;
            }
            SetState(HardwarePeripheryState.Ready);
        }

        public void Close()
        {
            port.Close();
            SetState(HardwarePeripheryState.NotReady);
        }

        /// <summary>
        /// Drops what is waiting in the input buffer and writes the bytes.
        /// </summary>
        public void Write(byte[] data)
        {
            port.DiscardInBuffer();
            port.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Reads one byte; throws TimeoutException when none comes in time.
        /// </summary>
        public int ReadByte()
        {
            return port.ReadByte();
        }

        /// <summary>
        /// Closes a port that was lost, so that its next use opens it again, and reports Failed.
        /// </summary>
        internal void Fail()
        {
            try
            {
                port.Close();
            }
            catch (IOException)
            {
            }
            SetState(HardwarePeripheryState.Failed);
        }

        private void SetState(HardwarePeripheryState newState)
        {
            if (state == newState)
                return;

            state = newState;
            var handler = StateChanged;
            if (handler != null)
                handler(newState);
        }
    }
}
