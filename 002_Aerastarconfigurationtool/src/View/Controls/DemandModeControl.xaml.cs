/*
 * Code-behind for a demand-mode view that turns the state of the radio buttons rbA1, rbA2 and rbA3
 * into a DemandModePrograms value and writes it to the bound DemandModeViewModel. The same handler
 * runs when a button is checked and when the DataContext changes, so a newly bound view model
 * receives the current selection at once.
 */
using System.Windows.Controls;
using Valbetra.Dornezo.Configurator.ViewModels;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Interaction logic for DemandModeControl.xaml
    /// </summary>
    public partial class DemandModeControl : UserControl
    {
        public DemandModeControl()
        {
            InitializeComponent();

            this.DataContextChanged += new System.Windows.DependencyPropertyChangedEventHandler(DemandModeControl_DataContextChanged);
        }


        void DemandModeControl_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Reuses the checked handler with null arguments, which it never reads, so a new
            // DataContext picks up whichever button is already checked.
            RadioButton_Checked(null, null);
        }


        private DemandModeViewModel ViewModel
        {
            get { return DataContext as DemandModeViewModel; }
        }

        private void RadioButton_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            // During binding the DataContext may be null or of another type; then nothing is
            // written.
            if (ViewModel != null)
            {
                ViewModel.Program = GetProgram(rbA1.IsChecked, rbA2.IsChecked, rbA3.IsChecked);
            }
        }

        /// <summary>
        /// A2 takes priority over A3. Any other state, including no checked button or a null
        /// IsChecked, falls back to A1, so a1 itself is never read.
        /// </summary>
        private DemandModePrograms GetProgram(bool? a1, bool? a2, bool? a3)
        {
            if (a2.HasValue && a2.Value)
                return DemandModePrograms.A2;
            if (a3.HasValue && a3.Value)
                return DemandModePrograms.A3;

            return DemandModePrograms.A1;
        }
    }
}
