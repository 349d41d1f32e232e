/*
 * Holds six bytes as bindable properties and packs them into, or unpacks them from, a pair of
 * unsigned integers. First carries Data0 and Data1 in its low 16 bits. Second carries Data2
 * through Data5, most significant byte first.
 */
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Core.Containers;
using System;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class MacAddressViewModel : ViewModelLocal
    {
        /// <summary>
        /// In the packed form, Data0 is the most significant byte and Data5 the least.
        /// </summary>
        private byte data0;
        private byte data1;
        private byte data2;
        private byte data3;
        private byte data4;
        private byte data5;

        public byte Data0
        {
            get { return this.data0; }
            set
            {
                this.data0 = value;

                RaisePropertyChanged("Data0");
            }
        }

        public byte Data1
        {
            get { return this.data1; }
            set
            {
                this.data1 = value;

                RaisePropertyChanged("Data1");
            }
        }

        public byte Data2
        {
            get { return this.data2; }
            set
            {
                this.data2 = value;

                RaisePropertyChanged("Data2");
            }
        }

        public byte Data3
        {
            get { return this.data3; }
            set
            {
                this.data3 = value;

                RaisePropertyChanged("Data3");
            }
        }

        public byte Data4
        {
            get { return this.data4; }
            set
            {
                this.data4 = value;

                RaisePropertyChanged("Data4");
            }
        }

        public byte Data5
        {
            get { return this.data5; }
            set
            {
                this.data5 = value;

                RaisePropertyChanged("Data5");
            }
        }

        /// <summary>
        /// Example: bytes 0x12, 0x34, 0x56, 0x78, 0x9A, 0xBC give First = 0x1234 and Second =
        /// 0x56789ABC. The Convert.ToByte calls return each byte unchanged.
        /// </summary>
        public Pair<uint, uint> GetValue()
        {
            var d0 = Convert.ToByte(this.data0);
            var d1 = Convert.ToByte(this.data1);
            var d2 = Convert.ToByte(this.data2);
            var d3 = Convert.ToByte(this.data3);
            var d4 = Convert.ToByte(this.data4);
            var d5 = Convert.ToByte(this.data5);

            var p = new Pair<uint, uint>();
            p.Second = ((uint)d2) << 24 | ((uint)d3) << 16 | ((uint)d4) << 8 | d5;
            p.First = ((uint)d0) << 8 | d1;

            return p;
        }

        /// <summary>
        /// Reverses GetValue. Bits of First above the low 16 are dropped, so First = 0x11234 still
        /// yields Data0 = 0x12 and Data1 = 0x34. Each assignment goes through its property setter
        /// and raises its own change notification.
        /// </summary>
        public void SetValue(Pair<uint, uint> data)
        {
            Data2 = (byte)(data.Second >> 24);
            Data3 = (byte)((data.Second >> 16) & 0xFF);
            Data4 = (byte)((data.Second >> 8) & 0xFF);
            Data5 = (byte)(data.Second & 0xFF);

            Data0 = (byte)((data.First >> 8) & 0xFF);
            Data1 = (byte)(data.First & 0xFF);
        }
    }
}
