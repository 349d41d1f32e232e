using System.Windows.Controls;

namespace Valbetra.Dornezo.Configurator.View.Controls {
    /// <summary>
    /// Interaction logic for LicensesControl.xaml
    /// </summary>
    public partial class LicensesControl : UserControl {
        /// <summary>
        /// InitializeComponent loads the XAML layout and must run before named elements are used.
        /// </summary>
        public LicensesControl() {
            InitializeComponent();
        }     
    }
}
