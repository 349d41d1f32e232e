/*
 * Code-behind for the auto-setpoint settings view. Each time the control becomes visible, it
 * clears the CO and VOC list box selections when the bound view model reports that sensor as
 * disabled, so a disabled sensor never shows a chosen item.
 */
using System.Windows.Controls;
using Valbetra.Dornezo.Configurator.Properties;
using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Core.Containers;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Interaction logic for AutoSetpointSettingsControl.xaml
    /// </summary>
    public partial class AutoSetpointSettingsControl : UserControl
    {
        public AutoSetpointSettingsControl()
        {
            InitializeComponent();
            IsVisibleChanged += AutoSetpointSettingsControl_IsVisibleChanged;
        }

        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        public void AutoSetpointSettingsControl_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // The cast is not checked for null, so an AutoSetpointSettingsViewModel must already
            // be the DataContext before the control is first shown.
            var viewModel = DataContext as AutoSetpointSettingsViewModel;
            // NewValue is true only when the control turns visible; hiding it leaves the
            // selections unchanged.
            if ((bool)e.NewValue)
            {
                if (!viewModel.CO2Enabled)
                {
                    // In WPF, SelectedIndex -1 means no item is selected.
                    this.ListBox_CO.SelectedIndex = -1;
                }

                if (!viewModel.VOCEnabled)
                {
                    this.ListBox_VOC.SelectedIndex = -1;
                }
            }
        }
    }
}
