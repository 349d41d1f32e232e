/*
 * Two selectable view models wrap a Components value and expose a localized display name, which a
 * switch over the enum computes once in the constructor. ActiveComponentViewModel and
 * Hac1ComponentsViewModel have the same shape and share most resource strings. They differ in the
 * text for CO2Sensor and PreHeater, and the Hac1 variant adds a settable ComponentVisibility.
 * Selection changes raise IsSelected notifications through the base class. The name and Id are
 * readonly, so they are fixed at construction.
 */
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Properties;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class ActiveComponentViewModel : ViewModelLocal, IComponentViewModel
    {
        readonly Components bc;
        readonly string name;
        private bool isSelected;

        public ActiveComponentViewModel(Components bc)
        {
            this.bc = bc;
            // The name is resolved once here, so it reflects the resource culture in effect at
            // construction; a later culture change does not update it.
            this.name = GetNameByValue(bc);
        }

        public bool IsSelected
        {
            get { return isSelected; }
            // The setter raises the notification on every assignment, even when the value is
            // unchanged.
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

        public Components Id
        {
            get { return bc; }
        }

        /// <summary>
        /// Unlisted enum values, such as an integer cast to Components that matches no case, fall
        /// back to the unknown-component text instead of throwing, unlike the day-kind converter.
        /// </summary>
        private static string GetNameByValue(Components bc)
        {
            switch (bc)
            {
                // In this view model CO2Sensor is shown with the VOC resource text.
                case Components.CO2Sensor:
                    return Resources.ActiveComponent_VOC;
                case Components.Bypass:
                    return Resources.ActiveComponent_Bypass;
                case Components.PreHeater:
                    return Resources.ActiveComponent_PreHeater;
                case Components.PreCooler:
                    return Resources.ActiveComponent_PreCooler;
                case Components.AfterHeater:
                    return Resources.ActiveComponent_AfterHeater;
                case Components.AfterCooler:
                    return Resources.ActiveComponent_AfterCooler;
                case Components.Hygrostat:
                    return Resources.ActiveComponent_Hydrostat;
                case Components.ServoFan:
                    return Resources.ActiveComponent_ServoFan;
                case Components.RHSensor:
                    return Resources.ActiveComponent_RHSensor;
            }
            return Resources.BoardComponent_Unknown;
        }
    }

    public class Hac1ComponentsViewModel : ViewModelLocal, IComponentViewModel
    {
        readonly Components bc;
        readonly string name;
        private bool isSelected;

        public Hac1ComponentsViewModel(Components bc)
        {
            this.bc = bc;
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

        /// <summary>
        /// This is a plain auto-property with no change notification, so a value set after the view
        /// has bound will not reach the view.
        /// </summary>
        public System.Windows.Visibility ComponentVisibility { get; set; }

        public Components Id
        {
            get { return bc; }
        }

        private static string GetNameByValue(Components bc)
        {
            switch (bc)
            {
                // Here CO2Sensor and PreHeater use Hac1-specific resources; the other seven cases
                // use the same text as ActiveComponentViewModel.
                case Components.CO2Sensor:
                    return Resources.Hac1Component_CO2;
                case Components.Bypass:
                    return Resources.ActiveComponent_Bypass;
                case Components.PreHeater:
                    return Resources.Hac1Component_PreHeater;
                case Components.PreCooler:
                    return Resources.ActiveComponent_PreCooler;
                case Components.AfterHeater:
                    return Resources.ActiveComponent_AfterHeater;
                case Components.AfterCooler:
                    return Resources.ActiveComponent_AfterCooler;
                case Components.Hygrostat:
                    return Resources.ActiveComponent_Hydrostat;
                case Components.ServoFan:
                    return Resources.ActiveComponent_ServoFan;
                case Components.RHSensor:
                    return Resources.ActiveComponent_RHSensor;
            }
            return Resources.BoardComponent_Unknown;
        }
    }
}
