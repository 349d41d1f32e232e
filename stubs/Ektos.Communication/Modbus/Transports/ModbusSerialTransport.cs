// Stand-in for Ektos' ModbusSerialTransport: Modbus RTU over a serial port. The port is opened on
// first use; a response frame ends where its own header says; a silent or lost device is answered
// with the bytes received so far (an empty frame when none), never with an exception.
using System;
using System.Collections.Generic;
using System.Threading;
using Ektos.Communication.Core;
using Ektos.Communication.Serial;

namespace Ektos.Communication.Modbus.Transports
{
    public class ModbusSerialTransport : ITransport
    {
        /// <summary>
        /// Silence before a request, in milliseconds: 3.5 characters at 9600 baud.
        /// </summary>
        private const int FrameSilence = 4;

        /// <summary>
        /// Slave address, function code and the byte that tells the frame's length.
        /// </summary>
        private const int HeaderLength = 3;

        private readonly SerialPortWrapper port;

        public ModbusSerialTransport(SerialPortWrapper port)
        {
            if (port == null)
                throw new ArgumentNullException("port");

            this.port = port;
        }

        public bool IsConnected
        {
            get { return port.IsOpen; }
        }

        public void Connect()
        {
            port.Open();
        }

        public byte[] Send(byte[] request)
        {
            var response = new List<byte>();
            try
            {
                if (!port.IsOpen)
                    port.Open();

                Thread.Sleep(FrameSilence);
                port.Write(request);

                int length = HeaderLength;
                while (response.Count < length)
                {
                    int next = port.ReadByte();
                    if (next < 0)
                        break;

                    response.Add((byte)next);
                    if (response.Count == HeaderLength)
                        length = FrameLength(response);
                }
            }
            catch (TimeoutException)
            {
                // the device stopped answering: what came is the answer
            }
            catch (Exception)
            {
                port.Fail();
            }
            return response.ToArray();
        }

        /// <summary>
        /// Length of a response frame from its first three bytes.
        /// </summary>
        private static int FrameLength(List<byte> header)
        {
            byte functionCode = header[1];

            // exception response: address, function | 0x80, exception code, CRC
            if ((functionCode & 0x80) != 0)
                return 5;

            // 0x10 echoes address and quantity
            if (functionCode == 0x10)
                return 8;

            // 0x03 and 0x14: address, function, byte count, data, CRC
            return 5 + header[2];
        }
    }
}
