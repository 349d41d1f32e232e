/*
 * Supplies the selectable kinds for digital input 2, each with a localized title, plus an
 * IsEnabled flag that raises change notification. The constructor passes the base manager a value
 * cast from -1, the six offered kinds in display order and GetTitle as the title function.
 * IsEnabled starts as true.
 */
using Valbetra.Dornezo.Configurator.Models;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    using Properties;

    /// <summary>
    /// Di2 view model manager
    /// </summary>
    public class Di2ViewModelManager : EnumViewModelManager<DigitalInput2Kind, Di2ItemViewModel>
    {
        private bool isEnabled;

        /// <summary>
        /// Initializes a new instance of the <see cref="Di2ViewModelManager"/> class.
        /// </summary>
        public Di2ViewModelManager()
            : base((DigitalInput2Kind)(-1),
                new[]
                {
                    DigitalInput2Kind.FanStepZero, DigitalInput2Kind.FanStepOne, DigitalInput2Kind.FanStepTwo,
                    DigitalInput2Kind.FanStepThree, DigitalInput2Kind.FanStepFour, DigitalInput2Kind.SmokeAlarm
                },
                GetTitle)
        {
            isEnabled = true;
        }

        /// <summary>
        /// Maps each offered kind to its localized title. Any other value falls back to the enum's
        /// ToString text; for example, the value cast from -1 yields "-1".
        /// </summary>
        private static string GetTitle(DigitalInput2Kind value)
        {
            switch (value)
            {
                case DigitalInput2Kind.FanStepZero:
                    return Resources.SettingsTab_ExtOver_FanStepZero;
                case DigitalInput2Kind.FanStepOne:
                    return Resources.SettingsTab_ExtOver_FanStepOne;
                case DigitalInput2Kind.FanStepTwo:
                    return Resources.SettingsTab_ExtOver_FanStepTwo;
                case DigitalInput2Kind.FanStepThree:
                    return Resources.SettingsTab_ExtOver_FanStepThree;
                case DigitalInput2Kind.FanStepFour:
                    return Resources.SettingsTab_ExtOver_FanStepFour;
                case DigitalInput2Kind.SmokeAlarm:
                    return Resources.SettingsTab_ExtOver_SmokeAlarm;
                default:
                    return value.ToString();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
        public bool IsEnabled
        {
            get { return this.isEnabled; }
            // Raises IsEnabled change notification on every set, even when the value is unchanged.
            set
            {
                this.isEnabled = value;
                this.RaisePropertyChanged("IsEnabled");
            }
        }
    }

    /// <summary>
    /// Di2 view model
    /// </summary>
    public class Di2ItemViewModel : EnumItemViewModel<DigitalInput2Kind>
    {
    }
}
