using System;
using System.Collections.Generic;
using System.Text;
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Rtdb
{
    /// <summary>
    /// Converts values to and from the 32 raw bits of a parameter.
    /// </summary>
    public static class RtdbDataConverter
    {
        public static RawData ToRaw(this uint value)
        {
            return new RawData(value);
        }

        /// <summary>
        /// Two's complement bits of the value.
        /// </summary>
        public static RawData ToRaw(this int value)
        {
            return new RawData(unchecked((uint)value));
        }

        /// <summary>
        /// IEEE 754 single precision bits of the value.
        /// </summary>
        public static RawData ToRaw(this float value)
        {
            return new RawData(unchecked((uint)BitConverter.SingleToInt32Bits(value)));
        }

        /// <summary>
        /// The value as a float parameter (IEEE 754 single precision bits).
        /// </summary>
        public static RawData ToRaw(this double value)
        {
            return ToRaw((float)value);
        }

        /// <summary>
        /// Raw bits of the row's current value, encoded by the row's type.
        /// </summary>
        public static RawData ToRaw(IRtdbRow row)
        {
            if (row == null)
                throw new ArgumentNullException("row");

            switch (row.Config.Type)
            {
                case ParameterTypes.Int:
                    return ToRaw(((IntRtdbRow)row).Data);
                case ParameterTypes.Float:
                    return ToRaw(((FloatRtdbRow)row).Data);
                default:
                    return ToRaw(((UIntRtdbRow)row).Data);
            }
        }

        /// <summary>
        /// Reads a UTF-8 text packed four bytes a word, the first byte in the high byte; the text ends at the first zero byte.
        /// </summary>
        public static string ToUtf8String(uint[] raw)
        {
            if (raw == null)
                throw new ArgumentNullException("raw");

            var bytes = new List<byte>();
            foreach (var word in raw)
            {
                for (int shift = 24; shift >= 0; shift -= 8)
                {
                    var b = (byte)(word >> shift);
                    if (b == 0)
                        return Encoding.UTF8.GetString(bytes.ToArray());

                    bytes.Add(b);
                }
            }

            return Encoding.UTF8.GetString(bytes.ToArray());
        }

        /// <summary>
        /// Packs a text as UTF-8, four bytes a word, the first byte in the high byte (the inverse of <see cref="ToUtf8String"/>).
        /// </summary>
        public static uint[] Utf8StringToRaw(this string value)
        {
            var bytes = Encoding.UTF8.GetBytes(value);
            var raw = new uint[(bytes.Length + 3) / 4];
            for (int i = 0; i < bytes.Length; i++)
            {
                raw[i / 4] |= (uint)bytes[i] << (24 - (i % 4) * 8);
            }

            return raw;
        }

        /// <summary>
        /// Formats a firmware version packed one byte a part as "major.minor.build.revision".
        /// </summary>
        public static string GetFirmvareVersion(this uint packed)
        {
            return string.Format("{0}.{1}.{2}.{3}", packed >> 24, (packed >> 16) & 0xFF, (packed >> 8) & 0xFF, packed & 0xFF);
        }
    }
}
