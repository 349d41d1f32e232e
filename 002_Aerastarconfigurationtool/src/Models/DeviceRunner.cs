/*
 * Scans every serial port name the system reports and builds a DeviceDescriptor for each port
 * whose Modbus slave 1 answers function 03 reads. FindDevice creates a wrapper per port, passes it
 * through a ModbusSerialTransport to ReadDescriptor, and closes it whether or not the reads work.
 * A port where any read throws is logged and skipped. ReadDescriptor assembles the descriptor from
 * ReadParameter calls, each reading one 32-bit parameter as two registers.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using Ektos.Communication.Core;
using Ektos.Communication.Modbus.DataTypes;
using Ektos.Communication.Modbus.Messages;
using Ektos.Communication.Modbus.Transports;
using Ektos.Communication.Serial;
using NLog;
using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.Models
{
    /// <summary>
    /// Finds the boards attached to the serial ports of the machine: a port whose Modbus slave answers is a board.
    /// </summary>
    public class DeviceRunner : IDeviceRunner
    {
        #region Fields

        private const byte ModbusSlaveAddress = 1;
        /// <summary>
        /// The system type is the top byte of BrdSystemInfo: 0x05000000 &gt;&gt; 24 gives 5.
        /// </summary>
        private const int UnitTypeShift = 24;

        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// These eight parameters hold the board name in this order; their values are joined by
        /// RtdbDataConverter.ToUtf8String.
        /// </summary>
        private static readonly ParameterNames[] boardNameParameters =
            new[]
                {
                    ParameterNames.BoardName1,
                    ParameterNames.BoardName2,
                    ParameterNames.BoardName3,
                    ParameterNames.BoardName4,
                    ParameterNames.BoardName5,
                    ParameterNames.BoardName6,
                    ParameterNames.BoardName7,
                    ParameterNames.BoardName8
                };

        #endregion Fields

        #region Methods

        public IList<DeviceDescriptor> FindDevice()
        {
            var descriptors = new List<DeviceDescriptor>();

            foreach (string portName in SerialPort.GetPortNames())
            {
                var port = new SerialPortWrapper { PortName = portName };
                try
                {
                    // An exception from any read drops the whole port, so a descriptor is added
                    // only when every read succeeded.
                    descriptors.Add(ReadDescriptor(new ModbusSerialTransport(port), portName));
                }
                catch (Exception ex)
                {
                    logger.Warn(string.Format("No board answers on port {0}.", portName), ex);
                }
                finally
                {
                    port.Close();
                }
            }

            return descriptors;
        }

        private static DeviceDescriptor ReadDescriptor(ITransport transport, string portName)
        {
            uint generationId = ReadParameter(transport, ParameterNames.RTDBgenerateVers);

            var name = new uint[boardNameParameters.Length];
            for (int i = 0; i < name.Length; i++)
            {
                name[i] = ReadParameter(transport, boardNameParameters[i]);
            }

            // The serial spans two parameters, with BoardSerialNum2 as the high 32 bits. High 0x1
            // and low 0x2 give 0x100000002 before formatting.
            ulong serialLow = ReadParameter(transport, ParameterNames.BoardSerialNum1);
            ulong serialHigh = ReadParameter(transport, ParameterNames.BoardSerialNum2);

            return new DeviceDescriptor
                       {
                           Port = portName,
                           RtdbGenerateVersion = generationId,
                           FirmwareVersion = ReadParameter(transport, ParameterNames.FWVersion).GetFirmvareVersion(),
                           SystemType = (int)(ReadParameter(transport, ParameterNames.BrdSystemInfo) >> UnitTypeShift),
                           BoardName = RtdbDataConverter.ToUtf8String(name),
                           Serial = SystemNumberRtdbDataHandler.ToFormatString((serialHigh << 32) | serialLow),
                           CustomerId = ReadParameter(transport, ParameterNames.CustomerId)
                       };
        }

        /// <summary>
        /// Reads a parameter's two registers, low word first; throws when the board does not answer.
        /// </summary>
        private static uint ReadParameter(ITransport transport, ParameterNames pn)
        {
            // The start register is the parameter number times two, since each parameter takes two
            // 16-bit registers: parameter 10 starts at register 20.
            var request = new X03RtuRequestMessage(ModbusSlaveAddress, new Word((int)pn * 2), new Word(2));

            var response = MessageParser.ParseToX03RtuResponse(transport.Send(request.ToBytes()));

            // The ushort casts hold each register to 16 bits before the two are combined.
            // Registers 0x1234 and 0xABCD give 0xABCD1234.
            return ((uint)(ushort)response.RegistersData[1] << 16) | (ushort)response.RegistersData[0];
        }

        #endregion Methods
    }
}
