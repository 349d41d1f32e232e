// Stand-in for Ektos' X03RtuRequestMessage: Modbus function 0x03, read holding registers.
using System.Collections.Generic;
using Ektos.Communication.Modbus.DataTypes;

namespace Ektos.Communication.Modbus.Messages
{
    public class X03RtuRequestMessage : RtuRequestMessage
    {
        internal const byte FunctionCode = 0x03;

        private readonly Word startingAddress;
        private readonly Word quantityOfRegisters;

        public X03RtuRequestMessage(byte slaveAddress, Word startingAddress, Word quantityOfRegisters)
            : base(slaveAddress, FunctionCode)
        {
            this.startingAddress = startingAddress;
            this.quantityOfRegisters = quantityOfRegisters;
        }

        protected override void AddData(List<byte> frame)
        {
            AddWord(frame, startingAddress);
            AddWord(frame, quantityOfRegisters);
        }
    }
}
