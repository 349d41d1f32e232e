/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Interaction logic for PreheatTestControl.xaml
    /// </summary>
    public partial class PreheatTestControl : UserControl
    {
        public PreheatTestControl()
        {
            InitializeComponent();
        }
    }
}
