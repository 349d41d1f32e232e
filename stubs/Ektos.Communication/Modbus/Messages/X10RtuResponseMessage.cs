// Stand-in for Ektos' X10RtuResponseMessage: the device's echo of a 0x10 request
// (the misspelt OuantityOfRegisters is the name its callers use).
using Ektos.Communication.Modbus.DataTypes;

namespace Ektos.Communication.Modbus.Messages
{
    public class X10RtuResponseMessage
    {
        private readonly Word startingAddress;
        private readonly Word quantityOfRegisters;

        public X10RtuResponseMessage(Word startingAddress, Word quantityOfRegisters)
        {
            this.startingAddress = startingAddress;
            this.quantityOfRegisters = quantityOfRegisters;
        }

        public Word StartingAddress
        {
            get { return startingAddress; }
        }

        public Word OuantityOfRegisters
        {
            get { return quantityOfRegisters; }
        }
    }
}
