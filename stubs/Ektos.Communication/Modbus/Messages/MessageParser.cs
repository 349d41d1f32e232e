// Stand-in for Ektos' MessageParser: checks an RTU response frame (length, CRC, function code,
// Modbus exception response) and reads its big-endian registers.
using System;
using System.Collections.Generic;
using System.IO;
using Ektos.Communication.Modbus.DataTypes;

namespace Ektos.Communication.Modbus.Messages
{
    public static class MessageParser
    {
        private const int MinFrameLength = 5;
        private const byte ExceptionFlag = 0x80;

        public static MessageParseResult TryParseToX03RtuResponse(byte[] frame)
        {
            var error = CheckFrame(frame, X03RtuRequestMessage.FunctionCode);
            if (error != null)
                return new MessageParseResult(null, error);

            int byteCount = frame[2];
            if (byteCount % 2 != 0 || frame.Length != byteCount + MinFrameLength)
                return Broken(string.Format("Byte count {0} does not fit a frame of {1} bytes.", byteCount, frame.Length));

            return new MessageParseResult(new X03RtuResponseMessage(ReadWords(frame, 3, byteCount / 2)), null);
        }

        /// <summary>
        /// Like <see cref="TryParseToX03RtuResponse"/>, but throws the reason a frame gives no message.
        /// </summary>
        public static X03RtuResponseMessage ParseToX03RtuResponse(byte[] frame)
        {
            var result = TryParseToX03RtuResponse(frame);
            if (result.IsException)
                throw result.Exception;
            return (X03RtuResponseMessage)result.Message;
        }

        public static MessageParseResult TryParseToX10RtuResponse(byte[] frame)
        {
            var error = CheckFrame(frame, X10RtuRequestMessage.FunctionCode);
            if (error != null)
                return new MessageParseResult(null, error);

            if (frame.Length != 8)
                return Broken(string.Format("A 0x10 response has 8 bytes, not {0}.", frame.Length));

            var words = ReadWords(frame, 2, 2);
            return new MessageParseResult(new X10RtuResponseMessage(words[0], words[1]), null);
        }

        public static MessageParseResult TryParseToX14RtuResponse(byte[] frame)
        {
            var error = CheckFrame(frame, X14RtuRequestMessage.FunctionCode);
            if (error != null)
                return new MessageParseResult(null, error);

            int end = 3 + frame[2];
            if (end != frame.Length - 2)
                return Broken(string.Format("Data length {0} does not fit a frame of {1} bytes.", frame[2], frame.Length));

            var subResponses = new List<X14RtuSubResponse>();
            int position = 3;
            while (position < end)
            {
                // [file response length = 1 + 2 * registers][reference type][registers...]
                int length = frame[position];
                if (length % 2 == 0 || position + 1 + length > end || frame[position + 1] != X14RtuRequestMessage.ReferenceType)
                    return Broken(string.Format("Broken file sub-response at byte {0}.", position));

                subResponses.Add(new X14RtuSubResponse(ReadWords(frame, position + 2, length / 2)));
                position += 1 + length;
            }
            return new MessageParseResult(new X14RtuResponseMessage(subResponses.ToArray()), null);
        }

        private static Exception CheckFrame(byte[] frame, byte functionCode)
        {
            if (frame == null || frame.Length == 0)
                return new TimeoutException("The device did not answer.");

            if (frame.Length < MinFrameLength)
                return new InvalidDataException(string.Format("A frame of {0} bytes is too short.", frame.Length));

            ushort crc = Crc16.Compute(frame, frame.Length - 2);
            if (frame[frame.Length - 2] != (byte)crc || frame[frame.Length - 1] != (byte)(crc >> 8))
                return new InvalidDataException("CRC error in the response frame.");

            if (frame[1] == (functionCode | ExceptionFlag))
                return new InvalidOperationException(string.Format(
                    "Modbus exception response to function 0x{0:X2}: exception code {1}.", functionCode, frame[2]));

            if (frame[1] != functionCode)
                return new InvalidDataException(string.Format(
                    "Response to function 0x{0:X2} came with function 0x{1:X2}.", functionCode, frame[1]));

            return null;
        }

        private static MessageParseResult Broken(string reason)
        {
            return new MessageParseResult(null, new InvalidDataException(reason));
        }

        /// <summary>
        /// Reads registers, high byte first.
        /// </summary>
        private static Word[] ReadWords(byte[] frame, int offset, int count)
        {
            var words = new Word[count];
            for (int i = 0; i < count; i++)
                words[i] = new Word((frame[offset + 2 * i] << 8) | frame[offset + 2 * i + 1]);
            return words;
        }
    }
}
