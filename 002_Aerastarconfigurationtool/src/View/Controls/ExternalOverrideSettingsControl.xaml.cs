/*
 * A user control that holds a timer which shows an attention message box when fired, and that
 * subscribes to its own visibility changes. The visibility handler acts only when the DataContext
 * is an ExternalOverrideSettingsViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Threading;

using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Configurator.Properties;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Interaction logic for ExternalOverrideSettingsControl.xaml
    /// </summary>
    public partial class ExternalOverrideSettingsControl : UserControl
    {
        private Timer stateTimer;

        public ExternalOverrideSettingsControl()
        {
            this.InitializeComponent();

            TimerCallback timerDelegate = new TimerCallback(ShowMessage);

            // Passing Timeout.Infinite for both due time and period creates the timer disarmed. It
            // fires only after Change is called on it.
            this.stateTimer = new System.Threading.Timer(timerDelegate, null, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);

            this.IsVisibleChanged += ExternalOverrideSettingsControl_IsVisibleChanged;
        }

        public void ExternalOverrideSettingsControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var viewModel = DataContext as ExternalOverrideSettingsViewModel;
            if (viewModel != null)
            {
                var isVisible = (bool)e.NewValue;
            }
        }

        /// <summary>
        /// A System.Threading.Timer runs this callback on a thread-pool thread, not on the UI
        /// thread.
        /// </summary>
        private void ShowMessage(object sender)
        {
            CustomMessageBox.Show(Properties.Resources.ExtOverrideSettings_AttensionMessage, Properties.Resources.ErrorMessageDialogTitel, MessageBoxButton.OK);
        }
    }
}
