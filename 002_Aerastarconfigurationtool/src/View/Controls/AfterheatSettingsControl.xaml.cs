/*
 * Code-behind for the afterheat settings view, whose constructor only loads the layout defined in
 * XAML.
 */
using System.Windows.Controls;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Interaction logic for AfterheatSettingsControl.xaml
    /// </summary>
    public partial class AfterheatSettingsControl : UserControl
    {
        public AfterheatSettingsControl()
        {
            InitializeComponent();
        }
    }
}
