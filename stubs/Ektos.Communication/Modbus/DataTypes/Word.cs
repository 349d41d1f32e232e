// Stand-in for Ektos' Word: one 16-bit Modbus register value.
namespace Ektos.Communication.Modbus.DataTypes
{
    public struct Word
    {
        private readonly ushort value;

        /// <summary>
        /// Keeps the low 16 bits of the value, so a negative short gives the same bits.
        /// </summary>
        public Word(int value)
        {
            this.value = unchecked((ushort)value);
        }

        public ushort Value
        {
            get { return value; }
        }

        public static explicit operator ushort(Word word)
        {
            return word.value;
        }

        public static explicit operator int(Word word)
        {
            return word.value;
        }
    }
}
