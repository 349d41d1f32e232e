// Stand-in for Ektos' 0x14 sub-response: the registers read from one file record range.
using Ektos.Communication.Modbus.DataTypes;

namespace Ektos.Communication.Modbus.Messages
{
    public class X14RtuSubResponse
    {
        private readonly Word[] registersData;

        public X14RtuSubResponse(Word[] registersData)
        {
            this.registersData = registersData;
        }

        public Word[] RegistersData
        {
            get { return registersData; }
        }
    }
}
