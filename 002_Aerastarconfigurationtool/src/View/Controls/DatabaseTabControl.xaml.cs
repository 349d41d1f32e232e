/*
 * Code-behind of the database tab's WPF user control; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Interaction logic for DatabaseTabControl.xaml
    /// </summary>
    public partial class DatabaseTabControl : UserControl
    {
        public DatabaseTabControl()
        {
            InitializeComponent();
        }
    }
}
