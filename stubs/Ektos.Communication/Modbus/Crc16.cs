// Stand-in for Ektos' frame check: CRC-16/Modbus (polynomial 0xA001 reflected, start 0xFFFF).
namespace Ektos.Communication.Modbus
{
    internal static class Crc16
    {
        /// <summary>
        /// CRC of the first <paramref name="count"/> bytes; a frame carries it low byte first.
        /// </summary>
        public static ushort Compute(byte[] data, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < count; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    if ((crc & 1) != 0)
                        crc = (ushort)((crc >> 1) ^ 0xA001);
                    else
                        crc = (ushort)(crc >> 1);
                }
            }
            return crc;
        }
    }
}
