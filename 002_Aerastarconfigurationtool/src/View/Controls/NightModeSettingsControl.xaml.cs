/*
 * Code-behind for the night mode settings view, whose constructor only loads the layout defined in
 * XAML.
 */
using System.Windows.Controls;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Interaction logic for NightModeSettingsControl.xaml
    /// </summary>
    public partial class NightModeSettingsControl : UserControl
    {
        public NightModeSettingsControl()
        {
            InitializeComponent();
        }
    }
}
