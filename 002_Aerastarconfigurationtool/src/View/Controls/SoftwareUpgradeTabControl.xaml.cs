/*
 * Code-behind of the software upgrade tab's WPF user control; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Interaction logic for SoftwareUpgradeTabControl.xaml
    /// </summary>
    public partial class SoftwareUpgradeTabControl : UserControl
    {
        public SoftwareUpgradeTabControl()
        {
            InitializeComponent();
        }
    }
}
