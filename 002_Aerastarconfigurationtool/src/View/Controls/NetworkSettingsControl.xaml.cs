using System.Windows;
using System.Windows.Controls;
using Valbetra.Dornezo.Configurator.ViewModels;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Interaction logic for NetworkSettingsControl.xaml
    /// </summary>
    public partial class NetworkSettingsControl : UserControl
    {
        private bool FirstView;
        private RoutedEventHandler applyHandler;
        public NetworkSettingsControl()
        {
            // Set before InitializeComponent so the flag is already true during construction.
            FirstView = true;
            InitializeComponent();
            DataContextChanged +=
                (s, e) =>
                    {
                        //When the VM is set up, us it to spawn the click eventHandelr of the checkbox
                        //This is done in faviour of the PropertyChanged Handler, since he postpones the Method Call
                        //until the next thread loop, what results in a undesired delay in the ip setting methoden
                        //call. The Invocation is a longlasting task and will generate an explicit latency.  
                        NetworkSettingsViewModel networkSettingVm = DataContext as NetworkSettingsViewModel;
                        // Detach the handler tied to the previous view model so a click never
                        // calls OnApply on a stale one. The handler is held in a field so it can
                        // be removed.
                        if (applyHandler != null) IsDHCPCheckBox.Click -= applyHandler;
                        if (networkSettingVm != null)
                        {
                            applyHandler = delegate { networkSettingVm.OnApply(); };
                            IsDHCPCheckBox.Click += applyHandler;
                        }
                    };


        }
    }
}
