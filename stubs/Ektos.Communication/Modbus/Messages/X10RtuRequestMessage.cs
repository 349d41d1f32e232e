// Stand-in for Ektos' X10RtuRequestMessage: Modbus function 0x10, write multiple registers.
using System.Collections.Generic;
using Ektos.Communication.Modbus.DataTypes;

namespace Ektos.Communication.Modbus.Messages
{
    public class X10RtuRequestMessage : RtuRequestMessage
    {
        internal const byte FunctionCode = 0x10;

        private readonly Word startingAddress;
        private readonly Word quantityOfRegisters;
        private readonly Word[] registersValue;

        public X10RtuRequestMessage(byte slaveAddress, Word startingAddress, Word quantityOfRegisters, Word[] registersValue)
            : base(slaveAddress, FunctionCode)
        {
            this.startingAddress = startingAddress;
            this.quantityOfRegisters = quantityOfRegisters;
            this.registersValue = registersValue;
        }

        protected override void AddData(List<byte> frame)
        {
            AddWord(frame, startingAddress);
            AddWord(frame, quantityOfRegisters);
            frame.Add((byte)(registersValue.Length * 2));
            foreach (var word in registersValue)
                AddWord(frame, word);
        }
    }
}
