// Stand-in for Ektos' X14RtuRequestMessage: Modbus function 0x14, read file record.
using System.Collections.Generic;

namespace Ektos.Communication.Modbus.Messages
{
    public class X14RtuRequestMessage : RtuRequestMessage
    {
        internal const byte FunctionCode = 0x14;
        internal const byte ReferenceType = 0x06;

        private readonly X14RtuSubRequest[] subRequests;

        public X14RtuRequestMessage(byte slaveAddress, X14RtuSubRequest[] subRequests)
            : base(slaveAddress, FunctionCode)
        {
            this.subRequests = subRequests;
        }

        protected override void AddData(List<byte> frame)
        {
            frame.Add((byte)(subRequests.Length * 7));
            foreach (var subRequest in subRequests)
            {
                frame.Add(ReferenceType);
                AddWord(frame, subRequest.FileNumber);
                AddWord(frame, subRequest.RecordNumber);
                AddWord(frame, subRequest.RecordLength);
            }
        }
    }
}
