// Stand-in for Ektos' X14RtuSubRequest: one file record range of a 0x14 request.
using Ektos.Communication.Modbus.DataTypes;

namespace Ektos.Communication.Modbus.Messages
{
    public class X14RtuSubRequest
    {
        private readonly Word fileNumber;
        private readonly Word recordNumber;
        private readonly Word recordLength;

        public X14RtuSubRequest(Word fileNumber, Word recordNumber, Word recordLength)
        {
            this.fileNumber = fileNumber;
            this.recordNumber = recordNumber;
            this.recordLength = recordLength;
        }

        public Word FileNumber
        {
            get { return fileNumber; }
        }

        public Word RecordNumber
        {
            get { return recordNumber; }
        }

        /// <summary>
        /// Number of registers to read.
        /// </summary>
        public Word RecordLength
        {
            get { return recordLength; }
        }
    }
}
