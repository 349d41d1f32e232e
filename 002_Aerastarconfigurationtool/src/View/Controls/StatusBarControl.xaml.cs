/*
 * Code-behind for the status bar user control; the constructor only builds the XAML-declared
 * content, so what the bar shows comes from the markup and its bindings.
 */
using System.Media;
using System.Windows;
using System.Windows.Controls;
using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Properties;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Interaction logic for StatusBarControl.xaml
    /// </summary>
    public partial class StatusBarControl : UserControl
    {
        public StatusBarControl()
        {
            this.InitializeComponent();
        }
    }
}
