// Stand-in for Ektos' X03RtuResponseMessage: the registers a 0x03 request read.
using Ektos.Communication.Modbus.DataTypes;

namespace Ektos.Communication.Modbus.Messages
{
    public class X03RtuResponseMessage
    {
        private readonly Word[] registersData;

        public X03RtuResponseMessage(Word[] registersData)
        {
            this.registersData = registersData;
        }

        public Word[] RegistersData
        {
            get { return registersData; }
        }
    }
}
