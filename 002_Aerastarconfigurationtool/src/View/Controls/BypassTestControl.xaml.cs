/*
 * Code-behind for a user control that only loads its XAML layout and holds no logic.
 */
using System.Windows.Controls;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Interaction logic for BypassTestControl.xaml
    /// </summary>
    public partial class BypassTestControl : UserControl
    {
        public BypassTestControl()
        {
            InitializeComponent();
        }
    }
}
