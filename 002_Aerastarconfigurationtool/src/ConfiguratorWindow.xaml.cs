/*
 * Main window that serves as the configurator view. SetViewModel makes the view model its
 * DataContext, and the explicit interface members expose its Dispatcher and Show. It also listens
 * on the default MVVM Light messenger for DateTimeEditor windows and opens each one as a modal
 * dialog that it owns. Closing this window shuts down the application.
 */
using Valbetra.Dornezo.Configurator.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Valbetra.Dornezo.Configurator
{
    /// <summary>
    /// Interaction logic for ConfiguratorWindow.xaml
    /// </summary>
    public partial class ConfiguratorWindow : Window, IConfiguratorView
    {
        public ConfiguratorWindow()
        {
            InitializeComponent();
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<Valbetra.Dornezo.Configurator.View.DateTimeEditor>(this, ShowWindowAsDialog);
        }

        private void ShowWindowAsDialog(Valbetra.Dornezo.Configurator.View.DateTimeEditor obj)
        {
            if(obj is Valbetra.Dornezo.Configurator.View.DateTimeEditor){
                // An editor that already has an owner is ignored, so a window sent a second time
                // is not shown again.
                if (obj.Owner == null){
                    obj.Owner = this;
                    obj.ShowDialog();
                }
            }
        }

        private void WindowClosed(object sender, System.EventArgs e)
        {
            Application.Current.Shutdown();
        }

        #region IConfiguratorView + Factory

        public void SetViewModel(IConfiguratorViewModel vm)
        {
            DataContext = vm;
        }

        Dispatcher IConfiguratorView.Dispatcher
        {
            get { return Dispatcher; }
        }

        void IConfiguratorView.Show()
        {
            Show();
        }

        #endregion
    }
}
