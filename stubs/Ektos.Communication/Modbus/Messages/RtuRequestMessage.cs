// Stand-in for Ektos' RTU request message base: builds the frame
// [slave address][function code][data...][CRC low][CRC high].
using System.Collections.Generic;
using Ektos.Communication.Modbus.DataTypes;

namespace Ektos.Communication.Modbus.Messages
{
    public abstract class RtuRequestMessage
    {
        private readonly byte slaveAddress;
        private readonly byte functionCode;

        protected RtuRequestMessage(byte slaveAddress, byte functionCode)
        {
            this.slaveAddress = slaveAddress;
            this.functionCode = functionCode;
        }

        /// <summary>
        /// The whole RTU frame of the request, CRC included.
        /// </summary>
        public byte[] ToBytes()
        {
            var frame = new List<byte>();
            frame.Add(slaveAddress);
            frame.Add(functionCode);
            AddData(frame);

            ushort crc = Crc16.Compute(frame.ToArray(), frame.Count);
            frame.Add((byte)crc);
            frame.Add((byte)(crc >> 8));
            return frame.ToArray();
        }

        /// <summary>
        /// Appends the bytes that follow the function code.
        /// </summary>
        protected abstract void AddData(List<byte> frame);

        /// <summary>
        /// Appends a register value, high byte first.
        /// </summary>
        protected static void AddWord(List<byte> frame, Word word)
        {
            frame.Add((byte)(word.Value >> 8));
            frame.Add((byte)word.Value);
        }
    }
}
