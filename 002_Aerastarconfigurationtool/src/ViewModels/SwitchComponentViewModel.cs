/*
 * Describes one of two selectable switches, A or B, showing a localized caption chosen by its ID
 * and a selection flag that notifies the view.
 */
using System;
using Valbetra.Dornezo.Configurator.Properties;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class SwitchComponentViewModel : ViewModelLocal, IComponentViewModel
    {
        private readonly string name;

        private bool isSelected;

        private readonly SwitchId swid;
        public SwitchComponentViewModel(SwitchId switchId)
        {
            swid = switchId;

            // Any value other than A or B, such as an arbitrary cast integer, throws
            // ArgumentOutOfRangeException.
            switch (switchId)
            {
                case SwitchId.A:
                    name = Resources.MainTabl_SwitchACaption;
                    break;
                case SwitchId.B:
                    name = Resources.MainTabl_SwitchBCaption;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("switchId");
            }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                // The notification is raised even when the value is unchanged.
                isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        public string Name
        {
            get { return name; }
        }

        public SwitchId Id {
            get { return swid; }
        }

        public enum SwitchId
        {
            A,
            B
        }
    }
}
