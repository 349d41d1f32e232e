/*
 * Code-behind for the week-program settings control. It hands a command's parameter to the
 * week-program editor's speed command, and it asks the settings view model to apply its 4-hour
 * editor setting.
 */
using System.Windows;
using System.Windows.Controls;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    public partial class WeekProgramSettingsControl : UserControl
    {
        public WeekProgramSettingsControl()
        {
            InitializeComponent();
            this.IsVisibleChanged += WeekProgramSettingsControl_IsVisibleChanged;

        }

        /// <summary>
        /// Does nothing unless the DataContext is a SettingsViewModel with an editor view model.
        /// </summary>
        void CommandBinding_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            var vm = this.DataContext as Valbetra.Dornezo.Configurator.ViewModels.SettingsViewModel;
            if (vm != null && vm.WeekProgramEditorViewModel != null)
                vm.WeekProgramEditorViewModel.SetSpeedCommand.Execute(e.Parameter);
        }

        /// <summary>
        /// NewValue is not checked, so this runs both when the control is shown and when it is
        /// hidden.
        /// </summary>
        public void WeekProgramSettingsControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

            var vm = this.DataContext as Valbetra.Dornezo.Configurator.ViewModels.SettingsViewModel;

            if (vm != null && vm.WeekProgramEditorViewModel != null)
                vm.WeekProgramEditorSet4Hours();

        }

    }
}
