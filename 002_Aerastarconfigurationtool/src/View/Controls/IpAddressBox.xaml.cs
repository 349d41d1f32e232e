/*
 * Code-behind for a control of four numeric boxes that asks for confirmation through a message box
 * on the first value change after the control becomes visible. A static flag tracks whether that
 * prompt is still pending. Becoming visible arms it, hiding or confirming disarms it, and
 * cancelling puts back the box's previous value.
 */
using System.Windows;
using System.Windows.Controls;
using Valbetra.Dornezo.Configurator.Properties;
using Valbetra.Dornezo.Configurator.ViewModels;
using C1.WPF;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Interaction logic for IpAddressBox.xaml
    /// </summary>
    public partial class IpAddressBox : UserControl
    {
        /// <summary>
        /// Static, so one instance's visibility or confirmation changes the prompt state for every
        /// IpAddressBox.
        /// </summary>
        static bool FirstView = true;

        public IpAddressBox()
        {
            this.InitializeComponent();

            // Starts disarmed; only becoming visible arms the prompt.
            FirstView = false;

            data0.ValueChanged += new System.EventHandler<PropertyChangedEventArgs<double>>(Data_ValueChanged);
            data1.ValueChanged += new System.EventHandler<PropertyChangedEventArgs<double>>(Data_ValueChanged);
            data2.ValueChanged += new System.EventHandler<PropertyChangedEventArgs<double>>(Data_ValueChanged);
            data3.ValueChanged += new System.EventHandler<PropertyChangedEventArgs<double>>(Data_ValueChanged);

            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(IpAddressBox_IsVisibleChanged);
        }

        public void Data_ValueChanged(object sender, PropertyChangedEventArgs<double> e)
        {
            C1NumericBox data = (C1NumericBox)sender;

            if (FirstView)
            {
                if (CustomMessageBox.Show(Valbetra.Dornezo.Configurator.Properties.Resources.Settings_Network_Message_DynamicDhcpCaption, "", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk) == MessageBoxResult.Cancel)
                {
                    // Unsubscribing around the revert stops the restored old value from raising
                    // this handler and prompting again.
                    data.ValueChanged -= this.Data_ValueChanged;
                    data.Value = e.OldValue;
                    data.ValueChanged += this.Data_ValueChanged;
                }
                else
                {
                    // Confirmed once, so later edits pass without asking until the control is
                    // shown again.
                    FirstView = false;
                }
            }
        }

        public void IpAddressBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue == true)
            {
                FirstView = true;
            }
            else
            {
                FirstView = false;
            }
        }
    }
}
