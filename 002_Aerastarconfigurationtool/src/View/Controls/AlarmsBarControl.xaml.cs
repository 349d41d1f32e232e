/*
 * Code-behind for the alarms bar user control; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Interaktionslogik für AlarmsBarControl.xaml
    /// </summary>
    public partial class AlarmsBarControl : UserControl
    {
        public AlarmsBarControl()
        {
            InitializeComponent();
        }
    }
}
