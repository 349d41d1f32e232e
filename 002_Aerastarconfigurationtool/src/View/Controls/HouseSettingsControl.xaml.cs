/*
 * Code-behind for the house settings user control; the constructor only builds the XAML-declared
 * content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Interaction logic for HouseSettingsControl.xaml
    /// </summary>
    public partial class HouseSettingsControl : UserControl
    {
        public HouseSettingsControl()
        {
            this.InitializeComponent();
        }
    }
}
