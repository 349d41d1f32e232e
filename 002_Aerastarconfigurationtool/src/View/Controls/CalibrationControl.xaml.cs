using Valbetra.Dornezo.Configurator.ViewModels;

namespace Valbetra.Dornezo.Configurator.View.Controls {
    /// <summary>
    /// Interaction logic for CalibrationControl.xaml
    /// </summary>
    public partial class CalibrationControl {
        /// <summary>
        /// This only loads the XAML. No view model is wired up here.
        /// </summary>
        public CalibrationControl() {
            InitializeComponent();
        }
    }
}
