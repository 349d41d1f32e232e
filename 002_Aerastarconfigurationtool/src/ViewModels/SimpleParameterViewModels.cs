/*
 * Edits one fan step parameter packed into a 32-bit value. UpdateValue splits the raw value into
 * four byte fields, and GetParamData packs them back into RTDB raw data. Each field setter raises
 * a property notification and the Changed event, so an owner can react to edits.
 */
using System;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class FanStepViewModel : ViewModelLocal
    {
        private byte speedRatio;
        private byte autoSetback;       
        private byte dutyCycle;
        private bool enable;
        private readonly String name;
        private readonly ParameterNames paramName;

        /// <summary>
        /// The layout, from high byte to low, is enable, duty cycle, auto setback, speed ratio.
        /// Example: 0x01503C64 gives IsEnabled true, DutyCycle 80, AutoSetback 60 and SpeedRatio
        /// 100. Any non-zero top byte counts as enabled.
        /// </summary>
        public void UpdateValue(uint paramVal)
        {
            uint enableField = (paramVal >> 24) & 0xff;
            uint dutyCycle = (paramVal >> 16) & 0xff;
            uint seatBackThreshold = (paramVal >>  8) & 0xff;
            uint speedRatio = (paramVal >>  0) & 0xff;

            // Each assignment goes through a setter that fires Changed, so one update raises the
            // event four times.
            SpeedRatio = (byte)speedRatio;
            AutoSetback = (byte)seatBackThreshold;
            DutyCycle = (byte)dutyCycle;            
            IsEnabled = ( (byte)enableField > 0 );
        }

        /// <summary>
        /// Packs the fields in the same layout that UpdateValue reads. The enable byte is written
        /// as exactly 0 or 1, so a raw enable byte of 0x02 comes back as 0x01 after a round trip.
        /// </summary>
        public RawData GetParamData()
        {
            int val = 0;

            val |= SpeedRatio;
            val |= AutoSetback << 8;
            val |= DutyCycle << 16;
            val |= (IsEnabled ? 1 : 0) << 24;

            return (RtdbDataConverter.ToRaw(val));
        }

        public FanStepViewModel(ParameterNames parName, String stepName)
        {
            paramName = parName;
            name = stepName;
        }

        public string Name
        {
            get { return name; }
        }

        public ParameterNames ParamName
        {
            get { return paramName; }
        }

        public byte SpeedRatio
        {
            get { return speedRatio; }
            set
            {
                speedRatio = value;
                RaisePropertyChanged("SpeedRatio");
                OnChanged();
            }
        }

        public byte AutoSetback
        {
            get { return autoSetback; }
            set
            {
                autoSetback = value;
                RaisePropertyChanged("AutoSetback");
                OnChanged();
            }
        }

        public byte DutyCycle
        {
            get { return dutyCycle; }
            set
            {
                dutyCycle = value;
                RaisePropertyChanged("DutyCycle");
                OnChanged();
            }
        }

        public bool IsEnabled
        {
            get { return enable; }
            set
            {
                enable = value;
                RaisePropertyChanged("IsEnabled");
                OnChanged();
            }
        }

        /// <summary>
        /// Unlike the other settable properties, IsEditable raises no change notification.
        /// </summary>
        public bool IsEditable { get; set; }

        private bool isVisible;

        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;
                RaisePropertyChanged("IsVisible");
            }
        }
        /// <summary>
        /// Raised with this instance after every set of SpeedRatio, AutoSetback, DutyCycle or
        /// IsEnabled, but not of IsVisible or IsEditable.
        /// </summary>
        public event Action<FanStepViewModel> Changed;
        private void OnChanged()
        {
            var handler = Changed;
            if (handler != null)
            {
                handler(this);
            }
        }
    }
}
