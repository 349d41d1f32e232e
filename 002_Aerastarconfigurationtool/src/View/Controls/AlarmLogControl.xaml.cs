/*
 * Code-behind for the alarm log user control. The constructor only builds the XAML-declared
 * content, and its selection-changed and loaded handlers run no code, so all behavior comes from
 * the markup.
 */
using System.Windows;
using System.Windows.Controls;
using Valbetra.Dornezo.Configurator.ViewModels;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Interaction logic for AlarmLog.xaml
    /// </summary>
    public partial class AlarmLogControl : UserControl
    {
        public AlarmLogControl()
        {
            InitializeComponent();
        }

        private void list_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
           
        }
    }
}
