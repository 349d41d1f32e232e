/*
 * Wraps one BoardComponents value for a selectable list of unit components. The constructor
 * resolves the display name once from the localized resources, and IsSelected is a bindable flag
 * that raises change notification. Name is virtual, so a subclass can supply another label, while
 * the wrapped component stays fixed for the object's life. ComponentVisibility is a plain property
 * with no notification, so the view sees only the value present when it binds.
 */
using System.Windows;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Properties;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class BoardComponentViewModel : ViewModelLocal, IComponentViewModel
    {
        readonly BoardComponents bc;
        readonly string name;
        private bool isSelected;

        public BoardComponentViewModel(BoardComponents bc)
        {
            this.bc = bc;
            // The name is looked up only once and kept in a readonly field, so a later change of
            // the resource culture does not update it.
            this.name = GetNameByValue(bc);
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        public virtual string Name
        {
            get { return name; }
        }

        public Visibility ComponentVisibility { get; set; }

        public BoardComponents BoardComponent
        {
            get { return bc; }
        }

        private static string GetNameByValue(BoardComponents bc)
        {
            switch (bc)
            {
                case BoardComponents.Fp1:
                    return Resources.BoardComponent_Fp1;
                case BoardComponents.Week:
                    return Resources.BoardComponent_Week;
                // Several components take their text from the ActiveComponent_ resource strings
                // rather than the BoardComponent_ ones.
                case BoardComponents.Bypass:
                    return Resources.ActiveComponent_Bypass;
                case BoardComponents.IntPreheater:
                    return Resources.ActiveComponent_PreHeater;
                case BoardComponents.Servoflow:
                    return Resources.ActiveComponent_ServoFan;
                case BoardComponents.RhSens:
                    return Resources.ActiveComponent_RHSensor;
                case BoardComponents.VocSens:
                    return Resources.ActiveComponent_VOC;
                case BoardComponents.ExtOverride:
                    return Resources.BoardComponent_ExtOverride;
                case BoardComponents.Hac1:
                    return Resources.BoardComponent_Hac1;
                case BoardComponents.Hrc2:
                    return Resources.BoardComponent_Hrc2;
                case BoardComponents.Apps:
                    return Resources.BoardComponent_Apps;
                case BoardComponents.ZigBee:
                    return Resources.BoardComponent_ZigBee;
            }
            // Any value without a case falls back to the Unknown text rather than throwing.
            return Resources.BoardComponent_Unknown;
        }
    }
}
