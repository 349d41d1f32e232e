/*
 * Asks for confirmation before the serial-number text box is edited. Every time the control
 * becomes visible, the first key press in that box shows an OK/Cancel warning. Cancel swallows the
 * key and keeps the guard on, so the next key asks again. OK lets the key through and turns the
 * guard off until the control is hidden and shown again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Configurator.Properties;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    public partial class UnitTypeSettingsControl : UserControl
    {
        public UnitTypeSettingsControl()
        {
            this.InitializeComponent();
            // Overrides the field's initial true, so no prompt appears before the control has been
            // made visible.
            confirmSerialChange = false;
            this.IsVisibleChanged += this.UnitTypeSettingsControl_IsVisibleChanged;
            this.TextBoxSerial.KeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_KeyDown);
        }

        void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (confirmSerialChange)
            {
                if (CustomMessageBox.Show(Valbetra.Dornezo.Configurator.Properties.Resources.Message_change_serial_number,
                    Valbetra.Dornezo.Configurator.Properties.Resources.Splash_WarningMessageWindowTitle,
                    MessageBoxButton.OKCancel,
                    MessageBoxImage.Exclamation) == MessageBoxResult.Cancel)
                {
                    // Marking the event handled stops the key from reaching the text box, so the
                    // serial number stays unchanged.
                    e.Handled = true;
                    return;
                }
                confirmSerialChange = false;
                e.Handled = false;
            }
            return;
        }

        /// <summary>
        /// Arms the guard on becoming visible and disarms it on hiding. This ties the confirmation
        /// to each showing of the control.
        /// </summary>
        public void UnitTypeSettingsControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (((bool)e.NewValue) == true)
            {
                confirmSerialChange = true;
                return;
            }
            confirmSerialChange = false;
        }
        bool confirmSerialChange = true;

    }
}
