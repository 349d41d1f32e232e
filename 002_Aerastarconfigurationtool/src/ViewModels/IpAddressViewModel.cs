/*
 * Edits a 32-bit value as four bindable bytes. Data0 is the most significant byte in GetValue and
 * SetValue, while SetValueLowByteFirst loads the bytes in reverse order. Each setter raises its
 * own change notification, so setting a whole value raises four.
 */
using System;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
  public class IpAddressViewModel : ViewModelLocal
  {
    private byte data0;
    private byte data1;
    private byte data2;
    private byte data3;

    public byte Data0
    {
      get { return data0; }
      set
      {
        data0 = value;
        RaisePropertyChanged("Data0");
      }
    }

    public byte Data1
    {
      get { return data1; }
      set
      {
        data1 = value;
        RaisePropertyChanged("Data1");
      }
    }

    public byte Data2
    {
      get { return data2; }
      set
      {
        data2 = value;
        RaisePropertyChanged("Data2");
      }
    }

    public byte Data3
    {
      get { return data3; }
      set
      {
        data3 = value;
        RaisePropertyChanged("Data3");
      }
    }

    public UInt32 GetValue()
    {      
      var byte0 = Convert.ToUInt32(data0);
      var byte1 = Convert.ToUInt32(data1);
      var byte2 = Convert.ToUInt32(data2);
      var byte3 = Convert.ToUInt32(data3);

      // Data0 goes to the top byte; for example, 192, 168, 1, 10 gives 0xC0A8010A.
      return (((byte0) << 24) | ((byte1) << 16) | ((byte2) << 8) | (byte3));
    }

    public void SetValue(UInt32 val)
    {
      // Shifting right by 24 already leaves only the top byte, so no mask is needed here.
      Data0 = (byte)(val >> 24);
      Data1 = (byte)((val >> 16) & 0xFF);
      Data2 = (byte)((val >> 8) & 0xFF);
      Data3 = (byte)(val & 0xFF);
    }
    public void SetValueLowByteFirst(UInt32 val)
    {
        // This is the reverse of SetValue: 0x0A01A8C0 puts 0xC0 into Data0 and 0x0A into Data3,
        // giving 192, 168, 1, 10 again.
        Data3 = (byte)((val >> 24));
        Data2 = (byte)((val >> 16) & 0xFF);
        Data1 = (byte)((val >> 8) & 0xFF);
        Data0 = (byte)((val ) & 0xFF);
    }
  }
}
