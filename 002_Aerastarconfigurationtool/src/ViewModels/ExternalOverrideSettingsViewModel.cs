/*
 * Edits the override modes of two digital inputs as one settings part. SetDepending keeps the DI1
 * and DI2 selectors in step with the RTDB values DI1_OVERRIDING_MODE and DI2_OVERRIDING_MODE.
 * GetDependending names those same two parameters, and GetRtdbData turns the current selections
 * back into raw data for them. OnReset restores either fixed defaults or the customer's stored
 * modes, depending on the customer's reset type.
 */
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.Properties;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;
using Unity;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using  Valbetra.Dornezo.Configurator.Utils;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class ExternalOverrideSettingsViewModel : SettingPartViewModel, IRtdbDependent, IRtdbUpdates
    {
        private readonly ISystemSettings systemSettings;
        private readonly Di1ViewModelManager di1;
        private readonly Di2ViewModelManager di2;

        public ExternalOverrideSettingsViewModel()
            : base(CitizenId.SettingExternalOverride, ResetSettingsAvailable.Allowed)
        {
            systemSettings = InstanceManager.Container.Resolve<ISystemSettings>();
            di1 = new Di1ViewModelManager();
            di2 = new Di2ViewModelManager();
        }

        /// <summary>
        /// TypeReset 0 runs the base reset and sets both inputs to FanStepZero. TypeReset 1 skips
        /// the base reset and casts the customer's stored mode numbers to the input enums. Any
        /// other value leaves the selections unchanged.
        /// </summary>
        public override void OnReset()
        {
            if (systemSettings.CustomerSettings.TypeReset == 0)
            {
                base.OnReset();
                DI1.SetSelected(DigitalInput1Kind.FanStepZero);
                DI2.SetSelected(DigitalInput2Kind.FanStepZero);
            }
            if (systemSettings.CustomerSettings.TypeReset == 1)
            {
                DI1.SetSelected((DigitalInput1Kind)systemSettings.CustomerSettings.prmDI1OverrideUsingMode);
                DI2.SetSelected((DigitalInput2Kind)systemSettings.CustomerSettings.prmDI2OverrideUsingMode);
            }
        }

        public Di1ViewModelManager DI1 { get { return di1; } }
        public Di2ViewModelManager DI2 { get { return di2; } }

        /// <summary>
        /// Each Changed event casts the raw RTDB value straight to the enum, so the selector
        /// follows whatever number the device reports.
        /// </summary>
        public void SetDepending(DataManager dataManager)
        {
            dataManager.DI1OverrideUsingMode.Changed += () => DI1.SetSelected((DigitalInput1Kind)dataManager.DI1OverrideUsingMode.Value);
            dataManager.DI2OverrideUsingMode.Changed += () => DI2.SetSelected((DigitalInput2Kind)dataManager.DI2OverrideUsingMode.Value);
        }

        /// <summary>
        /// Lists the same two parameters that GetRtdbData writes, so what is read and what is
        /// written stay paired.
        /// </summary>
        public IEnumerable<ParameterNames> GetDependending()
        {
            return new[] { ParameterNames.DI1_OVERRIDING_MODE, ParameterNames.DI2_OVERRIDING_MODE };
        }

        /// <summary>
        /// Reads Selected.Value from each manager, converts it to uint and then to raw form, and
        /// returns DI1 first and DI2 second.
        /// </summary>
        public IEnumerable<ParameterRawData> GetRtdbData()
        {
            return new[]
                       {
                           new ParameterRawData(ParameterNames.DI1_OVERRIDING_MODE,
                                                RtdbDataConverter.ToRaw((uint) di1.Selected.Value)),
                           new ParameterRawData(ParameterNames.DI2_OVERRIDING_MODE,
                                                RtdbDataConverter.ToRaw((uint) di2.Selected.Value))
                       };
        }

        /// <summary>
        /// The sender argument is not used. The same OK-only message box is shown each time.
        /// </summary>
        public void ShowMessage(object sender)
        {
            CustomMessageBox.Show(Resources.ExtOverrideSettings_AttensionMessage,Resources.ErrorMessageDialogTitel,MessageBoxButton.OK);
        }
    }
}
