/*
 * Holds the two version strings shown on the software tab: the controller firmware version, which
 * is assigned from outside, and this application's assembly version, read once at construction.
 * Both setters raise PropertyChanged so bound views refresh.
 */
using System;
using System.Reflection;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.Properties;
using Valbetra.Dornezo.Core.Containers;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class SoftwareUpgradeViewModel : CitizenViewModel, ISoftwareUpgradeViewModel
    {
        public SoftwareUpgradeViewModel()
            : base(CitizenId.TabSoftware)
        {
            pcappVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        #region Implementation of ISoftwareUpgradeViewModel

        /// <summary>
        /// Версия прошивки контроллера
        /// </summary>
        private string firmwareVersion;
        public string FirmwareVersion
        {
            get { return firmwareVersion; }
            set
            {
                firmwareVersion = value;
                RaisePropertyChanged("FirmwareVersion");
            }
        }

        /// <summary>
        /// Версия самой программы
        /// </summary>
        private string pcappVersion;
        public string PCAppVersion
        {
            get { return pcappVersion; }
            set
            {
                pcappVersion = value;
                RaisePropertyChanged("PCAppVersion");
            }
        }

        #endregion

    }
}
